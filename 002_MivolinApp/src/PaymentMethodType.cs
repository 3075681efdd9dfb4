/*
 * Payment method kinds; Card is its own value and text, apart from CreditCard and DebitCard, and
 * Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum PaymentMethodType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "card")]
        Card,
        [EnumMember(Value = "credit-card")]
        CreditCard,
        [EnumMember(Value = "debit-card")]
        DebitCard,
        [EnumMember(Value = "paypal")]
        PayPal,
        [EnumMember(Value = "venmo")]
        Venmo,
    }
}
