/*
 * How a discount is given, as a percent or an amount; Unspecified is 0, the unset default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum DiscountType {
        [EnumMember(Value = "unspecified")]
        Unspecified,
        [EnumMember(Value = "percent")]
        Percent,
        [EnumMember(Value = "amount")]
        Amount,
    }
}
