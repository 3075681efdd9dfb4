/*
 * Kinds of account update; with no unknown member, an unset value is ReferralApplied.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum AccountUpdateType
    {
        [EnumMember(Value = "referral-applied")]
        ReferralApplied,
        [EnumMember(Value = "set-best-discount")]
        SetBestDiscount,
    }
}
