/*
 * Card brands with their lowercase serialized texts; Unknown is 0, so a card whose brand was never
 * set reads as Unknown rather than as any brand.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum PaymentCardType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "visa")]
        Visa,
        [EnumMember(Value = "mastercard")]
        Mastercard,
        [EnumMember(Value = "amex")]
        Amex,
        [EnumMember(Value = "discover")]
        Discover,
        [EnumMember(Value = "diners")]
        Diners,
        [EnumMember(Value = "jcb")]
        Jcb,
    }
}
