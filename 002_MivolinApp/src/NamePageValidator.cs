/*
 * Holds the name-form fields, an EmailVisibility switch and one error message per field, raising
 * PropertyChanged for bound views. HasErrors checks a single field by name and sets its message;
 * Validate checks all three and reports whether any failed. Email is validated only while
 * EmailVisibility is true, so a hidden email field neither blocks validation nor has its message
 * updated.
 */
using System.ComponentModel;

using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    [Preserve(AllMembers = true)]
    public class NamePageValidator : INotifyPropertyChanged
    {
        string firstName, lastName, email;
        string firstNameError, lastNameError, emailError;
        /// <summary>
        /// Decides whether Email takes part in validation; starts false.
        /// </summary>
        bool emailVisibility;

        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (value != firstName)
                {
                    firstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                if (value != LastName)
                {
                    lastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                if (value != email)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        public bool EmailVisibility
        {
            get { return emailVisibility; }
            set
            {
                if (value != emailVisibility)
                {
                    emailVisibility = value;
                    OnPropertyChanged("EmailVisibility");
                }
            }
        }

        public string FirstNameError
        {
            get { return firstNameError; }
            set
            {
                firstNameError = value;
                OnPropertyChanged("FirstNameError");
            }
        }

        public string LastNameError
        {
            get { return lastNameError; }
            set
            {
                lastNameError = value;
                OnPropertyChanged("LastNameError");
            }
        }

        public string EmailError
        {
            get { return emailError; }
            set
            {
                // Unlike the other two error setters, this one raises only when the message
                // actually changes.
                if (value != emailError)
                {
                    emailError = value;
                    OnPropertyChanged("EmailError");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts all text fields and messages empty rather than null, with the email field
        /// excluded from validation.
        /// </summary>
        public NamePageValidator()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            Email = string.Empty;
            EmailVisibility = false;
            FirstNameError = string.Empty;
            LastNameError = string.Empty;
            EmailError = string.Empty;
        }

        /// <summary>
        /// Returns true when the named field fails and sets that field's message. A null name, or
        /// any name not matched below, returns false and leaves every message untouched, unlike the
        /// catch-all in the card and phone validators.
        /// </summary>
        public bool HasErrors(string propertyName)
        {
            if (propertyName == null)
                return false;

            if (propertyName == "FirstName")
            {
                if (string.IsNullOrEmpty(FirstName))
                {
                    FirstNameError = "Please enter your first name.";
                    return true;
                }
                else
                {
                    FirstNameError = string.Empty;
                    return false;
                }
            }
            else if (propertyName == "LastName")
            {
                if (string.IsNullOrEmpty(LastName))
                {
                    LastNameError = "Please enter your last name.";
                    return true;
                }
                else
                {
                    LastNameError = string.Empty;
                    return false;
                }
            }
            else if (propertyName == "Email" && EmailVisibility)
            {
                // Reached only while EmailVisibility is true; otherwise "Email" falls through to
                // return false and any earlier EmailError stays as it was. IsValidEmail, a string
                // extension method, runs only on non-empty text.
                if (string.IsNullOrEmpty(Email))
                {
                    EmailError = "Please enter your email.";
                    return true;
                }
                else if (!Email.IsValidEmail())
                {
                    EmailError = "Please enter a valid email address.";
                    return true;
                }
                else
                {
                    EmailError = string.Empty;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// All three checks are evaluated before the results are combined, so each message is
        /// refreshed even when an earlier check fails.
        /// </summary>
        public bool Validate()
        {
            var firstNameError = HasErrors("LastName");
            var lastNameError = HasErrors("FirstName");
            var emailError = HasErrors("Email");

            if (firstNameError || lastNameError || emailError)
                return false;
            return true;
        }

        void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
