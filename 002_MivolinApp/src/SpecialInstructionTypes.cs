/*
 * Whether a special instruction takes one choice or several; SelectOne is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum SpecialInstructionTypes
    {
        [EnumMember(Value = "select-one")]
        SelectOne,
        [EnumMember(Value = "select-many")]
        SelectMany,
    }
}
