/*
 * Item sizes; ExtraLarge is written as xlarge, and Small is 0, so an unset size reads as Small.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum PostmatesItemSize {
        [EnumMember(Value = "small")]
        Small,
        [EnumMember(Value = "medium")]
        Medium,
        [EnumMember(Value = "large")]
        Large,
        [EnumMember(Value = "xlarge")]
        ExtraLarge,
    }
}
