/*
 * Laundry service kinds; DryClean is written as dry-cleaning, and Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum ServiceType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "wash")]
        Wash,
        [EnumMember(Value = "wash-fold")]
        WashFold,
        [EnumMember(Value = "dry-cleaning")]
        DryClean,
    }
}
