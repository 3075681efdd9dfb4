/*
 * Drives the phone app through a PhoneRun from sign-up to receipt, reading each screen as text and
 * matching labels and amounts in it, and checks that the pickup calendar builds a week around its
 * last allowed day. The screen text shows a control's name in brackets followed by its kind and
 * label, which is why assertions look for strings such as a bracketed name before Label. Run and
 * WaitFor return that text, so checks can read straight from the latest screen.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using Mivolin.App;

using Xunit;

namespace Mivolin.Tests
{
    public class OrderTests
    {
        /// <summary>Adds a card on the add-card page that is open.</summary>
        internal static string AddCard(PhoneRun run, string number, string expiry)
        {
            // Waits for the first field so that typing does not start before the page has loaded.
            run.WaitFor("Card Number");
            run.TypeAfter("Card Number", number);
            run.TypeAfter("Name on Card", "Ada Lovelace");
            run.TypeAfter("Expiration Date", expiry);
            run.TypeAfter("Security Code", "123");
            run.TypeAfter("Zip Code", "98101");
            // Returns the screen after the tap, which may be an alert rather than the page that
            // follows.
            return run.Run("tap addCardButton");
        }

        /// <summary>The first dollar amount on the screen from the text on.</summary>
        private static decimal Dollars(string screen, string text)
        {
            // Searches only from the first occurrence of text, so the amount after that label is
            // taken. If text is absent, IndexOf gives -1 and Substring throws; if no dollar amount
            // follows, the empty group makes Parse throw. Invariant culture keeps the dot as the
            // decimal point.
            return decimal.Parse(Regex.Match(screen.Substring(screen.IndexOf(text)), @"\$([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void OrderGoesFromHomeToItsReceipt()
        {
            using (var run = new PhoneRun())
            {
                run.SignUp("5552223333");

                run.Tap("Wash & Fold - $29.99");
                var details = run.WaitFor("Pickup Time");
                // Checkout starts out disabled; it is tapped only after the windows, address and
                // card have been set below.
                Assert.Contains("(disabled)", details.Substring(details.IndexOf("[checkout]")));

                // The quantity does not go below one.
                Assert.Contains("[numberOfProducts] Label: 1 Standard Bag", run.Run("tap subtractProduct"));

                run.Tap("Hypoallergenic $2");
                // One bag at $29.99 plus the $2 option gives $31.99.
                Assert.Contains("[price] Label: $31.99", run.Phone.Show());
                run.Run("tap pickupWindows[0]");
                run.Run("tap deliveryWindows[0]");

                run.Run("tap pickupAddress");
                run.TypeAfter("Pickup address", "redmond");
                run.WaitFor("15000 NE 24th Street");
                run.Tap("15000 NE 24th Street");
                // Picking the first address raises an alert that must be answered before a second
                // search can be typed.
                run.WaitFor("Alert:");
                run.Run("answer Ok");
                run.TypeAfter("Pickup address", "pike");
                run.WaitFor("1500 Pike Place");
                run.Tap("1500 Pike Place");
                run.Tap("] Button: Done");
                Assert.Contains("1500 Pike Place", run.WaitFor("Pickup Time"));

                run.Run("tap paymentMethod");
                // The first number is refused with an alert, and afterwards only the number is
                // retyped, so this step relies on the other card fields keeping their values.
                AddCard(run, "4242424242424241", "0930");
                Assert.Contains("unable to verify this payment method", run.WaitFor("Alert:"));
                run.Run("answer Ok");
                run.TypeAfter("Card Number", "4242424242424242");
                run.Run("tap addCardButton");
                Assert.Contains("Label: 4242", run.WaitFor("Pickup Time"));

                run.Run("tap checkout");
                var review = run.WaitFor("Review Order");
                Assert.Contains("Hypoallergenic detergent", review);
                // Before any code is applied, the total equals the product price of $31.99.
                Assert.Contains("[total] Label: $31.99", review);

                run.Run("type promoCode NOSUCHCODE");
                run.Run("tap applyDiscount");
                // An unknown code leaves the total unchanged and adds no discount line.
                Assert.DoesNotContain("Discount:", run.WaitFor("[total] Label: $31.99"));

                run.Run("type promoCode SPRING10");
                run.Run("tap applyDiscount");
                // $28.79 is $31.99 less about a tenth; waiting on the exact label makes sure the
                // discount is shown before the screen is read.
                var discounted = run.WaitFor("[total] Label: $28.79");
                Assert.Contains("1 Discount:", discounted);
                Assert.Contains("Label: Total before tax", discounted);

                run.Run("tap placeOrder");
                run.WaitFor("Your order has been placed!");
                run.Tap("Label: Ok");
                // The first order placed in a fresh run is expected as MV1001, and its history
                // entry shows the discounted total.
                var history = run.WaitFor("Order #MV1001");
                Assert.Contains("$28.79", history);

                run.Tap("View Receipt");
                var receipt = run.WaitFor("Order Total:");
                Assert.Contains("Page: MV1001", receipt);
                // The receipt total must equal the total plus the tax shown on the review screen
                // after the discount.
                Assert.Equal(Dollars(discounted, "[total]") + Dollars(discounted, "[tax]"), Dollars(receipt, "Order Total:"));
                Assert.Contains("1500 Pike Place", receipt);
                // The receipt's map image is requested centred on the chosen pickup address.
                Assert.Contains("staticmaps/image?center=1500 Pike Place", receipt);
            }
        }

        [Fact]
        public void PickupCalendarHoldsItsLastDayTwoWeeksOn()
        {
            using (var run = new PhoneRun())
            {
                // The calendar takes its shadow style from the running app.
                run.Start();
                run.WaitFor("Welcome to Mivolin");

                // The range covers fourteen days from the first allowed day to the last.
                var calendar = new FastCalendar { MinDate = new DateTime(2026, 12, 17), MaxDate = new DateTime(2026, 12, 31) };

                // Passes only if some built week runs from Day1 to Day7 with MaxDate inside it, so
                // the last selectable day is not dropped.
                Assert.Contains(calendar.CalendarWeekCollection, week => week.Day1.Date <= calendar.MaxDate && calendar.MaxDate <= week.Day7.Date);
            }
        }
    }
}
