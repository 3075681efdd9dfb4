using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// An enumeration representing the status of a <see cref="BelnorelOrder"/> object.
    /// </summary>
    public enum BelnorelOrderStatus
    {
        /// <summary>
        /// Represents an unknown order status.
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown,

        /// <summary>
        /// Represents an order that has been placed but is yet to be processed by Mivolin.
        /// </summary>
        [EnumMember(Value = "placed")]
        Placed,

        /// <summary>
        /// Represents the order status where Mivolin is in the process of sending an email
        /// receipt to the store.
        /// </summary>
        [EnumMember(Value = "sending-email-receipt")]
        SendingEmailReceipt,

        /// <summary>
        /// Represents the order status where Mivolin is in the process of sending an SMS
        /// receipt to the store.
        /// </summary>
        [EnumMember(Value = "sending-sms-receipt")]
        SendingSmsReceipt,

        /// <summary>
        /// Represents the order status where Mivolin is in the process of locating a driver for
        /// the pickup.
        /// </summary>
        [EnumMember(Value = "locating-driver")]
        LocatingDriver,

        /// <summary>
        /// Represents the order status where a driver for pickup has been located but is yet to
        /// go out to the pickup location.
        /// </summary>
        [EnumMember(Value = "pending-pickup")]
        PendingPickup,

        /// <summary>
        /// Represents the order status where the driver assigned to do the pickups as gone out to
        /// the pickup location.
        /// </summary>
        [EnumMember(Value = "picking-up")]
        PickingUp,

        /// <summary>
        /// Represents the order status where packages that were assigned to a driver have been
        /// picked up and the driver is on their way to the washer location.
        /// </summary>
        [EnumMember(Value = "enroute-to-delivery")]
        EnrouteToDelivery,

        /// <summary>
        /// Represents the order status where the driver assigned to do the deliveries has made a
        /// drop off.
        /// </summary>
        [EnumMember(Value = "dropping-off")]
        DroppingOff,

        /// <summary>
        /// Represents the order status where the packages were delivered to their destination.
        /// </summary>
        [EnumMember(Value = "delivered")]
        Delivered,

        /// <summary>
        /// Represents the order status where the order has been completed.
        /// </summary>
        [EnumMember(Value = "completed")]
        Completed,


        /// <summary>
        /// Represents the order status where the order has failed.
        /// </summary>
        [EnumMember(Value = "failed")]
        Failed = 500,

        /// <summary>
        /// Represents the order status where the order was canceled.
        /// </summary>
        [EnumMember(Value = "canceled")]
        Canceled = 501,

        /// <summary>
        /// Represents the order status where the order has failed due to a payment failure.
        /// </summary>
        [EnumMember(Value = "payment-failed")]
        PaymentFailed = 502,
    }
}
