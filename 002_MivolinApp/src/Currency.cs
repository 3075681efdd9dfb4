/*
 * Currencies, written as uppercase codes such as USD; Unspecified is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum Currency
    {
        [EnumMember(Value = "unspecified")]
        Unspecified,
        [EnumMember(Value = "USD")]
        USD,
    }
}
