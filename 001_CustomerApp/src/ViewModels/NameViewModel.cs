/*
 * Collects the user's first and last name, plus an optional email, then saves them to the server
 * and opens the main shell. The command disables the button while it runs and copies the validated
 * values into App.CustomerInfo.User. It then replaces that user with the one returned by the
 * update call and navigates home. A failed validation simply re-enables the button; any exception
 * is logged and shown as a generic alert.
 */
using System;
using Mivolin.App;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class NameViewModel : BaseViewModel
    {
        private bool nextButtonEnabled { get; set; }

        public bool NextButtonEnabled
        {
            get => nextButtonEnabled;
            set
            {
                nextButtonEnabled = value;
                OnPropertyChanged("NextButtonEnabled");
            }
        }

        public Command NextCommand { get; set; }
        public NamePageValidator NamePageValidator { get; set; }


        public NameViewModel()
        {
            NextButtonEnabled = true;
            App.FirebaseHelper.GetRemoteConfigValue<bool>("email_signup_enabled");

            NamePageValidator = new NamePageValidator();
            // The email field is shown by default; when it is hidden, the next command ignores any
            // typed email.
            NamePageValidator.EmailVisibility = true;

            NextCommand = new Command(async () =>
            {
                try
                {
                    // Cleared first so a bound button stays disabled while the update is being
                    // awaited.
                    NextButtonEnabled = false;
                    //If validator is true
                    if (NamePageValidator.Validate())
                    {
                        App.CustomerInfo.User.FirstName = NamePageValidator.FirstName;
                        App.CustomerInfo.User.LastName = NamePageValidator.LastName;
                        // An email is attached only when the field is visible and not empty. It is
                        // stored unverified, not opted out of marketing, and marked as the
                        // default.
                        if (NamePageValidator.EmailVisibility && !string.IsNullOrEmpty(NamePageValidator.Email))
                        {
                            App.CustomerInfo.User.Email = new Email
                            {
                                Address = NamePageValidator.Email,
                                MarketingOptOut = false,
                                IsVerified = false,
                                Default = true
                            };
                            await AppHelper.LogEventAsync("addedEmail");
                        }
                        // The server's returned user replaces the local one, so later screens see
                        // whatever the update call sent back.
                        App.CustomerInfo.User = await App.CustomerApiClient.Users.UpdateUserNameAsync(App.CustomerInfo.User.Id, App.CustomerInfo.User);

                        // Replacing MainPage with a new shell makes Shell.Current that shell
                        // before GoToAsync. The absolute route ///home then resets navigation to
                        // the home page.
                        App.Current.MainPage = new AppShell();
                        await Shell.Current.GoToAsync("///home");
                    }

                    NextButtonEnabled = true;
                }
                catch (Exception e)
                {
                    _ = AppHelper.LogExceptionAsync(e);
                    await App.Current.MainPage.DisplayAlert("Oops!", "Something went wrong", "Ok");
                    NextButtonEnabled = true;
                }
            });
        }
    }
}
