/*
 * Kinds of phone number, toll-free or direct inward dial, by hyphenated text; Unknown is 0.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum PhoneNumberType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "toll-free")]
        TollFree,
        [EnumMember(Value = "direct-inward-dial")]
        DirectInwardDial,
    }
}
