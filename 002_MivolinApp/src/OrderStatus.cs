/*
 * Order states run from placement through discounts, payment, ship room, pickup from the customer,
 * washing, drying, folding and delivery back to the customer, up to Completed, and are numbered 0
 * to 20 by position. The three end states for failure, cancel and failed payment are fixed at 500,
 * 501 and 502, apart from the progress numbers. Unknown is 0, the unset default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum OrderStatus
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "placed")]
        Placed,
        [EnumMember(Value = "discounts-processing")]
        DiscountsProcessing,
        [EnumMember(Value = "discounts-processed")]
        DiscountsProcessed,
        [EnumMember(Value = "payment-processing")]
        PaymentProcessing,
        [EnumMember(Value = "payment-processed")]
        PaymentProcessed,
        [EnumMember(Value = "ship-room-processing")]
        ShipRoomProcessing,
        [EnumMember(Value = "ship-room-processed")]
        ShipRoomProcessed,
        [EnumMember(Value = "pending-customer-pickup")]
        PendingCustomerPickup,
        [EnumMember(Value = "picked-up-from-customer")]
        PickedUpFromCustomer,
        [EnumMember(Value = "enroute-to-washer")]
        EnrouteToWasher,
        [EnumMember(Value = "delivered-to-washer")]
        DeliveredToWasher,
        [EnumMember(Value = "pending-wash")]
        PendingWash,
        [EnumMember(Value = "washing")]
        Washing,
        [EnumMember(Value = "drying")]
        Drying,
        [EnumMember(Value = "folding")]
        Folding,
        [EnumMember(Value = "pending-washer-pickup")]
        PendingWasherPickup,
        [EnumMember(Value = "picked-up-from-washer")]
        PickedUpFromWasher,
        [EnumMember(Value = "enroute-to-customer")]
        EnrouteToCustomer,
        [EnumMember(Value = "delivered-to-customer")]
        DeliveredToCustomer,
        /// <summary>
        /// Completed is 20; a step added before it shifts it to 21 and moves every later progress
        /// number, while the 500s stay put.
        /// </summary>
        [EnumMember(Value = "completed")]
        Completed,
        /// <summary>
        /// Fixed numbers keep the failure states stable whatever is added to the progress steps
        /// above.
        /// </summary>
        [EnumMember(Value = "failed")]
        Failed = 500,
        [EnumMember(Value = "canceled")]
        Canceled = 501,
        [EnumMember(Value = "payment-failed")]
        PaymentFailed = 502,
    }
}
