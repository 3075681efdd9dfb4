using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// This list shares its texts with BelnorelOrderUpdateType, but the numbers differ: Cancel is 3
    /// here and 0 there. Convert between the two by text, not by number. A value that is never set
    /// is SetWasher.
    /// </summary>
    public enum OrderUpdateType
    {
        [EnumMember(Value = "set-washer")]
        SetWasher,
        [EnumMember(Value = "set-pickup-driver")]
        SetPickupDriver,
        [EnumMember(Value = "set-dropoff-driver")]
        SetDropoffDriver,
        [EnumMember(Value = "cancel")]
        Cancel,
        [EnumMember(Value = "set-pickup-date")]
        SetPickupDate,
        [EnumMember(Value = "set-pickup-time")]
        SetPickupTime,
        [EnumMember(Value = "set-delivery-date")]
        SetDeliveryDate,
        [EnumMember(Value = "set-delivery-time")]
        SetDeliveryTime,
        [EnumMember(Value = "update-cart")]
        UpdateCart,
        [EnumMember(Value = "update-notes")]
        UpdateNotes,
        [EnumMember(Value = "update-status")]
        UpdateStatus,
        [EnumMember(Value = "refund")]
        Refund,
        [EnumMember(Value = "postmates")]
        Postmates,
    }
}
