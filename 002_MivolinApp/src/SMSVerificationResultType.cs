/*
 * Outcomes of an SMS verification, written as PascalCase texts; Verified is 0, so an unset result
 * reads as Verified, not Failed.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum SMSVerificationResultType {
        [EnumMember(Value = "Verified")]
        Verified,
        [EnumMember(Value = "NotEqual")]
        NotEqual,
        [EnumMember(Value = "Expired")]
        Expired,
        [EnumMember(Value = "Resend")]
        Resend,
        [EnumMember(Value = "Blocked")]
        Blocked,
        [EnumMember(Value = "Failed")]
        Failed,
    }
}
