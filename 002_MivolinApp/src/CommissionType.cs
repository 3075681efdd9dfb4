/*
 * Commission kinds with their serialized texts; Unknown is 0, the unset default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum CommissionType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "percentage")]
        Percentage,
        /// <summary>
        /// Its text is camel-case "fixedAmount", not hyphenated, and stored data must use exactly
        /// that.
        /// </summary>
        [EnumMember(Value = "fixedAmount")]
        FixedAmount,
    }
}
