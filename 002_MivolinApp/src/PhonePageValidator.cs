/*
 * Holds the phone and ZIP fields with their error messages, raising PropertyChanged for bound
 * views. HasErrors validates one field by name, sets its message and, when the field passes, sends
 * an event carrying the entered value to AppHelper.LogEventAsync; Validate runs both checks.
 * Because logging happens inside HasErrors, every successful check logs again, including on each
 * call to Validate.
 */
using System.ComponentModel;

using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    [Preserve(AllMembers = true)]
    public class PhonePageValidator : INotifyPropertyChanged
    {
        string phoneNumber, zipCode;
        string phoneError, zipCodeError;

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                if (value != PhoneNumber)
                {
                    phoneNumber = value;
                    OnPropertyChanged("PhoneNumber");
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

        public string PhoneError
        {
            get { return phoneError; }
            set
            {
                phoneError = value;
                OnPropertyChanged("PhoneError");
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

        public PhonePageValidator()
        {
            PhoneNumber = string.Empty;
            ZipCode = string.Empty;
            PhoneError = string.Empty;
            ZipCodeError = string.Empty;
        }

        public bool HasErrors(string propertyName)
        {
            if (propertyName == null)
                return false;

            if (propertyName == "PhoneNumber")
            {
                // Null or empty is caught first, so TrimPhone never runs on it; the trimmed result
                // must then be exactly 10 characters long.
                if (string.IsNullOrEmpty(PhoneNumber))
                {
                    PhoneError = "Please enter phone number.";
                    return true;

                }
                else if (PhoneNumber.TrimPhone().Length != 10)
                {
                    PhoneError = "There should be 10 digits.";
                    return true;

                }
                else
                {
                    PhoneError = string.Empty;

                    // The return value of LogEventAsync is neither awaited nor stored, so
                    // validation returns without waiting for the log call, and any failure it
                    // reports is not observed here.
                    AppHelper.LogEventAsync("addedPhone", 
                        "phone=" + PhoneNumber);

                    return false;
                }
            }
            else if (propertyName == "ZipCode")
            {
                // As in the card form, only the length is checked, so any five characters pass.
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

                    AppHelper.LogEventAsync("addedZip", 
                        "zip=" + ZipCode);

                    return false;
                }
            }
            // Unknown names clear both messages and report no error.
            PhoneError = string.Empty;
            ZipCodeError = string.Empty;
            return false;
        }

        public bool Validate()
        {
            // Both checks run before the results are combined, so both messages refresh; ZIP is
            // checked first, so its log event, if any, comes before the phone's.
            var isInvalidZip = HasErrors("ZipCode");
            var isInvalidPhoneNumber = HasErrors("PhoneNumber");

            if (isInvalidZip || isInvalidPhoneNumber)
            {
                return false;
            }
            return true;
        }

        void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
