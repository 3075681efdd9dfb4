using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// An enumeration representing different types of updates to a <see cref="Order"/>
    /// object.
    /// </summary>
    public enum BelnorelOrderUpdateType
    {
        /// <summary>
        /// Represents an operation that cancels the order.
        /// </summary>
        [EnumMember(Value = "cancel")]
        Cancel,

        /// <summary>
        /// Represents an operation that sets the pickup date of the order.
        /// </summary>
        [EnumMember(Value = "set-pickup-date")]
        SetPickupDate,

        /// <summary>
        /// Represents an operation that sets the pickup time of the order.
        /// </summary>
        [EnumMember(Value = "set-pickup-time")]
        SetPickupTime,

        /// <summary>
        /// Represents an operation that sets the delivery date of the order.
        /// </summary>
        [EnumMember(Value = "set-delivery-date")]
        SetDeliveryDate,

        /// <summary>
        /// Represents an operation that sets the delivery time of the order.
        /// </summary>
        [EnumMember(Value = "set-delivery-time")]
        SetDeliveryTime,

        /// <summary>
        /// Represents an operation that updates the shopping cart on the order.
        /// </summary>
        [EnumMember(Value = "update-cart")]
        UpdateCart,

        /// <summary>
        /// Represents an operation that updates the notes on the order.
        /// </summary>
        [EnumMember(Value = "update-notes")]
        UpdateNotes,

        /// <summary>
        /// Represents an operation that updates the status of the order.
        /// </summary>
        [EnumMember(Value = "update-status")]
        UpdateStatus,
        
        /// <summary>
        /// Represents a refund operation on the order.
        /// </summary>
        [EnumMember(Value = "refund")]
        Refund,

        /// <summary>
        /// Represents an operation that updates the Postmates delivery details.
        /// </summary>
        [EnumMember(Value = "postmates")]
        Postmates,
    }
}
