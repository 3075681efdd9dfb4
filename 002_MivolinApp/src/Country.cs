/*
 * Countries, written as uppercase codes; Unspecified is 0 and its text is lowercase.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum Country
    {
        [EnumMember(Value = "unspecified")]
        Unspecified,
        [EnumMember(Value = "US")]
        US,
    }
}
