/*
 * Kinds of shipping item with PascalCase texts equal to the member names; Unspecified is the 0
 * default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum ShipItemTypes {
        [EnumMember(Value = "Unspecified")]
        Unspecified,
        [EnumMember(Value = "Tag")]
        Tag,
        [EnumMember(Value = "Sticker")]
        Sticker,
        [EnumMember(Value = "Shipping")]
        Shipping,
    }
}
