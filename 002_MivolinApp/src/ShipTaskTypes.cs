/*
 * Shipping task kinds whose texts are spaced title-case phrases such as Express Orders;
 * Unspecified is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum ShipTaskTypes {
        [EnumMember(Value = "Unspecified")]
        Unspecified,
        [EnumMember(Value = "Express Orders")]
        ExpressOrders,
        [EnumMember(Value = "Standard Orders")]
        StandardOrders,
        [EnumMember(Value = "Washer Boxes")]
        WasherBoxes,
    }
}
