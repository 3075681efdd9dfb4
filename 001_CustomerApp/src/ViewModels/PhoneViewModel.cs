/*
 * Handles phone and zip code entry during signup. The button command validates the input and
 * checks that the zip code has a catalog. It then signs the phone number up with the API, saves
 * the zip locally, starts an automatic verifier if the platform provides one, and opens the code
 * confirmation page. An unserviceable zip or an API failure ends in an alert, and the finally
 * block re-enables the button in every case.
 */
using System;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CustomerApp.ViewModels
{
    /// <summary>
    /// Keeps all members through the linker, so bindings that reach them only by reflection still
    /// find them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PhoneViewModel : BaseViewModel
    {
        public PhonePageValidator PhonePageValidator { get; set; }

        private bool isVisible { get; set; }

        public ICommand ButtonClickedCommand { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        private bool nextButtonEnabled;
        public bool NextButtonEnabled
        {
            get => nextButtonEnabled;
            set
            {
                nextButtonEnabled = value;
                OnPropertyChanged("NextButtonEnabled");
            }
        }

        public PhoneViewModel()
        {
            PhonePageValidator = new PhonePageValidator();
            // Sets the backing field directly, so no change notification is raised for this
            // initial value.
            isVisible = true;
            NextButtonEnabled = true;

            ButtonClickedCommand = new Command(async () =>
            {
                try
                {
                    NextButtonEnabled = false;
                    if (PhonePageValidator.Validate() == true)
                    {
                        // A null or empty catalog for the zip is treated as no service in that
                        // area.
                        var serviceableZips = await App.CustomerApiClient.Catalog.GetCatalogByZipCodeAsync(PhonePageValidator.ZipCode);
                        if ((serviceableZips == null) || (serviceableZips.Count < 1))
                        {
                            AppHelper.LogEventAsync("zipNotServiceable", new string[] { $"zipcode={PhonePageValidator.ZipCode}" });
                            await Application.Current.MainPage.DisplayAlert("Oops", "We're sorry, Mivolin is currently unavailable in your area. Check back with us soon as we're continuing to expand!", "Ok");
                        }
                        else if (serviceableZips.Count > 0)
                        {
                            var signupPhone = new Phone()
                            {
                                CallingCode = "+1",
                                Number = PhonePageValidator.PhoneNumber.TrimPhone(),
                                Type = PhoneType.Mobile
                            };

                            App.CustomerInfo.User = (await App.CustomerApiClient.Users.SignupPhoneAsync(new CustomerAppSignupPhonePayload { Phone = signupPhone}, _retryPolicy: App.LinearRetryPolicy));
                            
                            // Saved under zip/token, which ProductViewModel.GetCatalogAsync reads
                            // later to load the catalog for this area.
                            AppHelper.SaveStringValueToDocument(App.LocalDb, "zip", "token", PhonePageValidator.ZipCode);

                            // Platforms without a registered IAutoVerifier skip this step.
                            var verifier = DependencyService.Get<IAutoVerifier>();
                            if (verifier != null)
                            {
                                verifier.StartVerifier();
                            }
                            
                            AppHelper.LogEventAsync("sendverificationcode", new string[] { $"zipcode={PhonePageValidator.ZipCode}", $"phone={signupPhone.CallingCode + signupPhone.Number}" });
                            // The confirm page is pushed wrapped in its own NavigationPage.
                            await Application.Current.MainPage.Navigation.PushAsync(new NavigationPage(new Views.ConfirmCodePage()));
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Oops", "The info that you entered is not valid. Try again.", "Ok");
                        }
                    }
                }
                catch (Exception e)
                {
                    _ = AppHelper.LogExceptionAsync(e);
                    await Application.Current.MainPage.DisplayAlert("Oops", "We had trouble verifying your account.  Try again or contact support.", "Ok");
                }
                finally
                {
                    // Runs after success, alert or failure, so the button is re-enabled whichever
                    // way the command ends.
                    NextButtonEnabled = true;
                }
            });
        }
    }
}
