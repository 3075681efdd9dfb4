/*
 * Bag kinds, serialized by their EnumMember texts; Unknown is 0, so a bag whose type was never set
 * reads as Unknown.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum BagType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "standard")]
        Standard,
        [EnumMember(Value = "commercial-regular")]
        CommercialRegular,
        [EnumMember(Value = "commercial-large")]
        CommercialLarge,
    }
}
