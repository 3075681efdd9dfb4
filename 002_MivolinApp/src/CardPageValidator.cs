/*
 * Holds the five card-form fields and one error message per field, raising PropertyChanged so a
 * bound page refreshes both. HasErrors checks one field by name, writes that field's message
 * (empty when valid) and returns whether it failed; Validate runs it over all five. Value setters
 * raise only on a real change, while error setters raise on every assignment, so re-validating
 * always re-notifies the error text.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    /// <summary>
    /// Preserve keeps all members from being stripped by the Xamarin linker, since bindings reach
    /// these properties only by name at runtime.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CardPageValidator : INotifyPropertyChanged
    {
        string cardNumber, cardName, cardExpirationDate, cardSecurity, zipCode;
        string cardNumberError, cardNameError, cardExpirationDateError, cardSecurityError, zipCodeError;

        public string CardNumber
        {
            get { return cardNumber; }
            set
            {
                // Strings compare by value, so assigning the same text again raises no
                // notification.
                if (value != cardNumber)
                {
                    cardNumber = value;
                    OnPropertyChanged("CardNumber");
                }
            }
        }

        public string CardName
        {
            get { return cardName; }
            set
            {
                if (value != cardName)
                {
                    cardName = value;
                    OnPropertyChanged("CardName");
                }
            }
        }

        public string CardExpirationDate
        {
            get { return cardExpirationDate; }
            set
            {
                if (value != cardExpirationDate)
                {
                    cardExpirationDate = value;
                    OnPropertyChanged("CardExpirationDate");
                }
            }
        }

        public string CardSecurity
        {
            get { return cardSecurity; }
            set
            {
                if (value != cardSecurity)
                {
                    cardSecurity = value;
                    OnPropertyChanged("CardSecurity");
                }
            }
        }

        public string ZipCode
        {
            get { return zipCode; }
            set
            {
                if (value != ZipCode)
                {
                    zipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }

        public string CardNumberError
        {
            get { return cardNumberError; }
            // No equality check here, unlike the value setters: assigning an identical message
            // still raises CardNumberError, so each HasErrors call re-notifies.
            set
            {
                cardNumberError = value;
                OnPropertyChanged("CardNumberError");
            }
        }

        public string CardNameError
        {
            get { return cardNameError; }
            set
            {
                cardNameError = value;
                OnPropertyChanged("CardNameError");
            }
        }

        public string CardExpirationDateError
        {
            get { return cardExpirationDateError; }
            set
            {
                cardExpirationDateError = value;
                OnPropertyChanged("CardExpirationDateError");
            }
        }

        public string CardSecurityError
        {
            get { return cardSecurityError; }
            set
            {
                cardSecurityError = value;
                OnPropertyChanged("CardSecurityError");
            }
        }

        public string ZipCodeError
        {
            get { return zipCodeError; }
            set
            {
                zipCodeError = value;
                OnPropertyChanged("ZipCodeError");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts every field and message as empty rather than null; no handler can be attached
        /// yet, so these assignments notify nobody.
        /// </summary>
        public CardPageValidator()
        {
            CardNumber = string.Empty;
            CardName = string.Empty;
            CardExpirationDate = string.Empty;
            CardSecurity = string.Empty;
            ZipCode = string.Empty;
            CardNameError = string.Empty;
            CardNumberError = string.Empty;
            CardExpirationDateError = string.Empty;
            CardSecurityError = string.Empty;
            ZipCodeError = string.Empty;
        }

        /// <summary>
        /// Validates only the field named by propertyName, matched exactly and case-sensitively,
        /// and returns true when it fails. A null name returns false with no message touched.
        /// </summary>
        public bool HasErrors(string propertyName)
        {
            if (propertyName == null)
                return false;

            if (propertyName == "CardNumber")
            {
                if (string.IsNullOrEmpty(CardNumber))
                {
                    CardNumberError = "Please enter card number.";
                    return true;
                }
                else
                {
                    // IsValidCreditCard is a string extension method; an empty number never
                    // reaches it because the empty case returns first.
                    if (!CardNumber.IsValidCreditCard())
                    {
                        CardNumberError = "Invalid card number.";
                        return true;
                    }
                    else
                    {
                        CardNumberError = string.Empty;
                        return false;
                    }
                }
            }
            else if (propertyName == "CardName")
            {
                if (string.IsNullOrEmpty(CardName))
                {
                    CardNameError = "Name on card required.";
                    return true;
                }
                else
                {
                    CardNameError = string.Empty;
                    return false;
                }
            }
            else if (propertyName == "CardExpirationDate")
            {
                if (string.IsNullOrEmpty(CardExpirationDate))
                {
                    CardExpirationDateError = "Expiration date required.";
                    return true;
                }

                // Only the text before the first '/' is read as the month, and a failed TryParse
                // leaves month at 0, which fails the range check. For example "07/25" gives 7 and
                // passes, "13/25" gives 13 and "ab/25" gives 0, both failing; "0725" with no slash
                // parses as 725 and fails. The year part is never examined.
                long.TryParse(CardExpirationDate.Split('/')[0], out long month);
                if (month < 1 || month > 12)
                {
                    CardExpirationDateError = "Invalid date";
                    return true;
                }

                CardExpirationDateError = string.Empty;
                return false;

            }
            else if (propertyName == "CardSecurity")
            {
                if (string.IsNullOrEmpty(CardSecurity))
                {
                    CardSecurityError = "Please enter cvv.";
                    return true;
                }
                else
                {
                    CardSecurityError = string.Empty;
                    return false;
                }
            }
            else if (propertyName == "ZipCode")
            {
                // Empty is reported first; after that only the length is checked, so any five
                // characters pass ("1234a" passes, "1234" and "123456" fail). ToString on a string
                // returns that same string.
                if (string.IsNullOrEmpty(ZipCode))
                {
                    ZipCodeError = "Please enter zip code.";
                    return true;
                }
                else if (ZipCode.ToString().Length != 5)
                {
                    ZipCodeError = "There should be 5 digits.";
                    return true;
                }
                else
                {
                    ZipCodeError = string.Empty;
                    return false;
                }
            }

            // Any other name ends up here and clears all five messages while reporting no error,
            // so an unknown name such as "Email" wipes messages shown for the real fields.
            CardNumberError = string.Empty;
            CardNameError = string.Empty;
            CardExpirationDateError = string.Empty;
            CardSecurityError = string.Empty;
            ZipCodeError = string.Empty;
            return false;
        }

        public bool Validate()
        {
            // All five checks run and are stored before the combined test, so every field's
            // message is refreshed in one pass; a single || expression would short-circuit and
            // leave later messages stale.
            var isInvalidCardNumber = HasErrors("CardNumber");
            var isInvalidName = HasErrors("CardName");
            var isInvalidDate = HasErrors("CardExpirationDate");
            var isInvalidSecurityCode = HasErrors("CardSecurity");
            var isInvalidZip = HasErrors("ZipCode");

            if (isInvalidCardNumber || isInvalidName || isInvalidDate || isInvalidSecurityCode || isInvalidZip)
                return false;

            return true;
        }

        /// <summary>
        /// The null-conditional invoke makes raising a no-op when nothing is subscribed.
        /// </summary>
        void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
