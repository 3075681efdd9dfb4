/*
 * Turns OrderStatus values into short labels for display and decides whether an order is still
 * active. Both methods are plain switches over the enum with no shared state, so they can be
 * called in any order. The label mapping and the in-progress test list their cases separately, so
 * a status missing from either switch falls to that switch's default.
 */
using System.Globalization;
using System.Linq;
using Mivolin.App;

/// <summary>
/// Defines extensions on order.
/// </summary>
public static class OrderStatusExtension
{
    private static readonly CultureInfo _cultureInfo = CultureInfo.InvariantCulture;

    /// <summary>
    /// Gets the order status in a human readable form.
    /// </summary>
    /// <param name="value">The order status.</param>
    /// <returns>The string.</returns>
    public static string ToPrettyOrderStatus(this OrderStatus value)
    {
        // Several stages collapse to one label. DeliveredToWasher, Drying, PendingWash,
        // PendingWasherPickup and Washing all return "With Washer", so callers cannot tell those
        // stages apart from the text alone.
        switch (value)
        {
            case OrderStatus.Canceled:
                return "Canceled";
            case OrderStatus.Completed:
                return "Completed";
            case OrderStatus.DeliveredToCustomer:
                return "Delivered to Customer";
            case OrderStatus.DeliveredToWasher:
                return "With Washer";
            case OrderStatus.Drying:
                return "With Washer";
            case OrderStatus.EnrouteToCustomer:
                return "Delivering to Customer";
            case OrderStatus.EnrouteToWasher:
                return "Delivering to Washer";
            case OrderStatus.PaymentFailed:
                return "Payment Failed";
            case OrderStatus.PendingCustomerPickup:
                return "Pending Pickup from Customer";
            case OrderStatus.PendingWash:
                return "With Washer";
            case OrderStatus.PendingWasherPickup:
                return "With Washer";
            case OrderStatus.PickedUpFromCustomer:
                return "Picked up from Customer";
            case OrderStatus.PickedUpFromWasher:
                return "Picked up from Washer";
            case OrderStatus.Washing:
                return "With Washer";
            // The four ship-room and discount stages, whether processing or processed, all read
            // "Processing".
            case OrderStatus.ShipRoomProcessed:
                return "Processing";
            case OrderStatus.DiscountsProcessed:
                return "Processing";
            case OrderStatus.DiscountsProcessing:
                return "Processing";
            case OrderStatus.ShipRoomProcessing:
                return "Processing";
            // Statuses without a case, such as Folding, Placed, PaymentProcessing or
            // PaymentProcessed, fall back to the enum member name. For example, Folding yields
            // "Folding" and PaymentProcessing yields the unspaced "PaymentProcessing".
            default:
                return value.ToString();
        }

    }
    /// <summary>
    /// Inspects the order status to see if the order is currently being managed by the app or not.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>True if the order is in-progress, otherwise false.</returns>
    public static bool IsOrderInProgress(this OrderStatus value)
    {
        // Canceled, Completed, DeliveredToCustomer and PaymentFailed are the end states. Every
        // other listed stage, from placed through delivery, counts as in progress.
        switch (value)
        {
            case OrderStatus.Canceled:
                return false;
            case OrderStatus.Completed:
                return false;
            case OrderStatus.DeliveredToCustomer:
                return false;
            case OrderStatus.DeliveredToWasher:
                return true;
            case OrderStatus.Drying:
                return true;
            case OrderStatus.EnrouteToCustomer:
                return true;
            case OrderStatus.EnrouteToWasher:
                return true;
            case OrderStatus.PaymentFailed:
                return false;
            case OrderStatus.PendingCustomerPickup:
                return true;
            case OrderStatus.PendingWash:
                return true;
            case OrderStatus.PendingWasherPickup:
                return true;
            case OrderStatus.PickedUpFromCustomer:
                return true;
            case OrderStatus.PickedUpFromWasher:
                return true;
            case OrderStatus.Washing:
                return true;
            // Folding counts as in progress here, though the label switch has no case for it and
            // shows it by its raw name.
            case OrderStatus.Folding:
                return true;
            case OrderStatus.ShipRoomProcessed:
                return true;
            case OrderStatus.DiscountsProcessed:
                return true;
            case OrderStatus.DiscountsProcessing:
                return true;
            case OrderStatus.ShipRoomProcessing:
                return true;
            case OrderStatus.Placed:
                return true;
            case OrderStatus.PaymentProcessing:
                return true;
            case OrderStatus.PaymentProcessed:
                return true;
            // Any value without a case, including an integer cast to OrderStatus that matches no
            // member, counts as not in progress. A status missing from this list is therefore
            // treated as finished.
            default:
                return false;
        }

    }
}
