/*
 * Steps of a delivery ordering session: the address page, delivery quote, order details, payment
 * details and confirmation each have a pending state and a finished one, followed by the cancel
 * states and order placed. Members number by position from Unknown at 0, so inserting one
 * renumbers all that follow, including any numbers already stored.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum MivolinDeliverySessionStatus {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "new-session")]
        NewSession,
        [EnumMember(Value = "address-page-pending")]
        AddressPagePending,
        [EnumMember(Value = "address-page-complete")]
        AddressPageComplete,
        [EnumMember(Value = "delivery-quote-pending")]
        DeliveryQuotePending,
        /// <summary>
        /// The quote step finishes as accepted rather than complete.
        /// </summary>
        [EnumMember(Value = "delivery-quote-accepted")]
        DeliveryQuoteAccepted,
        [EnumMember(Value = "order-details-pending")]
        OrderDetailsPending,
        [EnumMember(Value = "order-details-complete")]
        OrderDetailsComplete,
        [EnumMember(Value = "payment-details-pending")]
        PaymentDetailsPending,
        [EnumMember(Value = "payment-details-complete")]
        PaymentDetailsComplete,
        [EnumMember(Value = "order-confirm-pending")]
        OrderConfirmPending,
        [EnumMember(Value = "order-confirm-complete")]
        OrderConfirmComplete,
        [EnumMember(Value = "order-cancel-pending")]
        OrderCancelPending,
        [EnumMember(Value = "order-cancel-complete")]
        OrderCancelComplete,
        [EnumMember(Value = "order-placed")]
        OrderPlaced,
    }
}
