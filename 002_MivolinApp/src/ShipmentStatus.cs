/*
 * Shipment states (pending, processing, completed and canceled) with lowercase texts; Unknown is
 * 0, the value of an unset status.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum ShipmentStatus
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "processing")]
        Processing,
        [EnumMember(Value = "completed")]
        Completed,
        [EnumMember(Value = "canceled")]
        Canceled,
    }
}
