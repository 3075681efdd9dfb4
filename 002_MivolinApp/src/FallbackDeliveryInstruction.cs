/*
 * Fallback delivery instructions, each serialized by its hyphenated text; Unknown is 0, so a
 * never-set instruction reads as Unknown, not as any action.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum FallbackDeliveryInstruction
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "leave-outside")]
        LeaveOutside,
        [EnumMember(Value = "return-to-sender")]
        ReturnToSender,
        [EnumMember(Value = "leave-inside-with-access-code")]
        LeaveInsideWithAccessCode,
    }
}
