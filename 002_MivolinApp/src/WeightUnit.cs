/*
 * Defines weight units numbered 0 to 4, with Unknown first, serialized through their lowercase
 * EnumMember text.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum WeightUnit {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "ounce")]
        Ounce = 1,
        [EnumMember(Value = "pound")]
        Pound =2,
        [EnumMember(Value = "gram")]
        Gram =3,
        [EnumMember(Value = "kilogram")]
        Kilogram = 4
    }
}
