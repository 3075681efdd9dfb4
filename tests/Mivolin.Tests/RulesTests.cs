/*
 * Tests the app's rules against small hand-built inputs. Converters and validators are built
 * directly and called, the radio button is tapped through its gesture recognizer, and the local
 * store is written, closed and reopened. Validators are reused after a failing call, so the second
 * Validate must succeed on the corrected values alone.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

using Couchbase.Lite;
using Mivolin.App;
using Xamarin.Forms;

using Xunit;

namespace Mivolin.Tests
{
    /// <summary>
    /// The rules the order and sign-up pages rest on: card brands and checks, the phone and name
    /// checks, the prices and time windows the order pages show, and the local store.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The Mastercard case has dashes, so separators must not change the brand, and a
        /// four-digit number gives Unknown.
        /// </summary>
        [Theory]
        [InlineData("4111111111111111", PaymentCardType.Visa)]
        [InlineData("5555-5555-5555-4444", PaymentCardType.Mastercard)]
        [InlineData("378282246310005", PaymentCardType.Amex)]
        [InlineData("6011111111111117", PaymentCardType.Discover)]
        [InlineData("30569309025904", PaymentCardType.Diners)]
        [InlineData("3530111333300000", PaymentCardType.Jcb)]
        [InlineData("1234", PaymentCardType.Unknown)]
        public void CardBrandIsToldFromTheNumber(string number, PaymentCardType brand)
        {
            // Convert returns object, hence the cast back to the enum.
            Assert.Equal(brand, (PaymentCardType)CardNumberToTypeHelper.Convert(number));
        }

        [Fact]
        public void CardValidatorRefusesABadNumberAndMonth()
        {
            // The number differs from the accepted one only in its last digit, and month 13 cannot
            // exist, so exactly these two fields fail.
            var card = new CardPageValidator { CardNumber = "4111-1111-1111-1112", CardName = "Sam Lee", CardExpirationDate = "13/30", CardSecurity = "123", ZipCode = "98101" };

            // Validate returns the outcome and also fills the per-field error texts read below.
            Assert.False(card.Validate());
            Assert.Equal("Invalid card number.", card.CardNumberError);
            Assert.Equal("Invalid date", card.CardExpirationDateError);

            card.CardNumber = "4111-1111-1111-1111";
            card.CardExpirationDate = "09/30";

            // The same validator passes once the two fields are corrected, so errors from the
            // earlier call must not hold it back.
            Assert.True(card.Validate());
        }

        [Fact]
        public void PhoneValidatorWantsTenDigitsAndAFiveDigitZip()
        {
            // The phone number has nine digits and the zip four. The brackets, space and dash are
            // not counted, since the ten-digit form with them passes.
            var phone = new PhonePageValidator { PhoneNumber = "(555) 123-456", ZipCode = "9810" };

            Assert.False(phone.Validate());
            Assert.Equal("There should be 10 digits.", phone.PhoneError);
            Assert.Equal("There should be 5 digits.", phone.ZipCodeError);

            phone.PhoneNumber = "(555) 123-4567";
            phone.ZipCode = "98101";

            Assert.True(phone.Validate());
        }

        [Fact]
        public void NameValidatorWantsBothNamesAndAValidEmail()
        {
            // The email field is marked visible, and the address has nothing after its at sign.
            var name = new NamePageValidator { FirstName = "Sam", LastName = "", Email = "sam@", EmailVisibility = true };

            Assert.False(name.Validate());
            Assert.NotEmpty(name.LastNameError);
            Assert.Equal("Please enter a valid email address.", name.EmailError);

            name.LastName = "Lee";
            name.Email = "sam@example.com";

            Assert.True(name.Validate());
        }

        [Fact]
        public void OrderProductPriceCountsSelectedOptionsPerBag()
        {
            // Three bags at $5 with two selected options, one at $1 and one with no price, give 3
            // × (5 + 1) = $18.00; counting the unselected $4 option would give $30.00.
            var product = new CustomerOrderProduct
            {
                Quantity = 3,
                Price = new CustomerPrice { Amount = 5m },
                SpecialInstructions = new ObservableCollection<CustomerSpecialInstruction>
                {
                    new CustomerSpecialInstruction
                    {
                        Options = new ObservableCollection<CustomerSpecialInstructionOption>
                        {
                            new CustomerSpecialInstructionOption { IsSelected = true, Price = new CustomerPrice { Amount = 1m } },
                            new CustomerSpecialInstructionOption { IsSelected = false, Price = new CustomerPrice { Amount = 4m } },
                            new CustomerSpecialInstructionOption { IsSelected = true }
                        }
                    }
                }
            };

            // The product is passed as the value to convert, and the result comes back with a
            // dollar sign and two decimals.
            Assert.Equal("$18.00", new CustomerProductPriceConverter().Convert(product, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TimeWindowShowsItsRangeAndBagOutTime()
        {
            var window = new TimeWindow { StartTime = new TimeSpan(8, 0, 0), EndTime = new TimeSpan(10, 30, 0) };
            var converter = new TimeWindowToStringConverter();

            // The parameter picks the text: range gives the window's bounds, and instructions
            // gives a time fifteen minutes before the start, so 8:00 less 15 minutes is 7:45.
            Assert.Equal("Between 8:00 am and 10:30 am", converter.Convert(window, typeof(string), "range", CultureInfo.InvariantCulture));
            Assert.Equal("Leave bag outside by 7:45 am", converter.Convert(window, typeof(string), "instructions", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void RadioButtonTogglesOnATapOnceTapsAreEnabled()
        {
            var radio = new Mivolin.App.Controls.RadioButton { IsTapEnabled = true };

            // Single throws unless exactly one tap recognizer is attached; SendTapped fires it as
            // a user tap would, turning IsSelected from its default false to true.
            radio.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(radio);

            Assert.True(radio.IsSelected);
        }

        [Fact]
        public void LocalStoreKeepsValuesAcrossARestart()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            // The folder is named in the variable before any Database is opened.
            Environment.SetEnvironmentVariable("MIVOLIN_PHONE_DATA", folder);

            // The first database is disposed before the second opens the same name, so the reads
            // below see only what was stored.
            using (var db = new Database("local.db"))
            {
                // Saving returns true on success; the zip document is saved and then deleted, so
                // only jwt should remain.
                Assert.True(db.SaveStringValueToDocument("jwt", "token", "abc"));
                AppHelper.SaveStringValueToDocument(db, "zip", "token", "98101");
                AppHelper.DeleteDocument(db, "zip");
            }

            using (var db = new Database("local.db"))
            {
                Assert.Equal("abc", AppHelper.GetStringValueFromDocument(db, "jwt", "token"));
                // A deleted document and a missing key in an existing document both read as null.
                Assert.Null(AppHelper.GetStringValueFromDocument(db, "zip", "token"));
                Assert.Null(AppHelper.GetStringValueFromDocument(db, "jwt", "other"));
            }
        }
    }
}
