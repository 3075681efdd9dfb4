/*
 * Payment providers by serialized text; Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum PaymentProvider
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "stripe")]
        Stripe,
    }
}
