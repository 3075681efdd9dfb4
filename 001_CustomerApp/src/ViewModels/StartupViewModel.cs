/*
 * Decides which page the app opens on at startup. The static OnAppearing runs the whole sequence:
 * fetch remote config, log launch events, open the local database and read whether signup was
 * completed. It then asks the API for the service status and routes by that status. An Ok status
 * restores the session from a stored JWT, loads the customer and account, and restores saved
 * preferences; any failure along that path sends the user to onboarding or phone entry. The static
 * status field is preset by the constructor and used unchanged when the device is offline or the
 * status call fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CustomerApp.Helpers;
using CustomerApp.Views;
using Neon.Common;
using Mivolin.App;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;

namespace CustomerApp.ViewModels
{
    class StartupViewModel
    {
        /// <summary>
        /// Shared by the static methods; the constructor's default error status remains when no
        /// status is fetched.
        /// </summary>
        static MivolinStatus status { get; set; }

        public StartupViewModel()
        {
            // OnAppearing relies on this default, so an instance must be created before it is
            // called.
            status = new MivolinStatus
            {
                Status = StatusMessageType.Error,
                CanContinue = false,
                Message = "Mivolin is currently unavailable. Please try again later.",
                Page = ""
            };
        }

        /// <summary>
        /// Handles any instantiation and other logic required for the StartupPage.
        /// </summary>
        /// <returns></returns>
        public static async Task OnAppearing()
        {
            await InitializeAsync();
        }

        private static async Task InitializeAsync()
        {
            try
            {
                // A config fetch failure is only logged, and startup carries on.
                await App.FirebaseHelper.FetchFirebaseConfig();
            }
            catch (Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
            }

            // IsFirstLaunchEver is true only on the first launch after install, so firstLaunch is
            // logged once.
            if (VersionTracking.IsFirstLaunchEver)
            {
                AppHelper.LogEventAsync("firstLaunch");
            }
            AppHelper.LogEventAsync("appOpened");

            var signupcomplete = "false";
            try
            {
                if (App.LocalDb == null)
                {
                    // Opened only when unset, so a database already assigned to App.LocalDb is
                    // reused.
                    App.LocalDb = new Couchbase.Lite.Database("local.db");
                }
                // try to grab saved value  -> if success -> if true
                signupcomplete = AppHelper.GetStringValueFromDocument(App.LocalDb, "IsSignupComplete", "key");
            }
            catch
            {
                // if there is an exception, that means the dbvalue isn't there
            }
            // Only the exact string "true" counts; a missing value, null or a read failure all
            // leave signup incomplete.
            if (signupcomplete == "true")
            {
                App.IsSignupComplete = true;
            }
            else
            {
                // Signup pages are prepared only when signup is not marked complete.
                App.IsSignupComplete = false;
                // signup is not complete, prepare the signup pages
                SignupHelper.InitSignupPages();
            }

            try
            {
                // When offline, the call is skipped and status keeps the constructor's default
                // error, so the switch below shows the error page.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    status = await App.CustomerApiClient.Status.CheckMivolinStatusAsync(App.CurrentVersion, Device.RuntimePlatform, userid: App.CustomerInfo?.User?.Id, _retryPolicy: App.LinearRetryPolicy);
                }

            }
            catch (Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
                // A failed status call shows the current status on the error page and ends startup
                // here.
                App.Current.MainPage = new NavigationPage(new ErrorStatusPage(status));
                return;
            }

            // Error and unknown values show an error page, Info shows an info page, and Ok tries
            // to restore the session.
            switch (status.Status)
            {
                case StatusMessageType.Error:
                    _ = AppHelper.LogExceptionAsync(new Exception("Encountered an error status."));
                    App.Current.MainPage = new NavigationPage(new ErrorStatusPage(status));
                    break;

                case StatusMessageType.Info:
                    App.Current.MainPage = new NavigationPage(new InfoStatusPage(status));
                    break;

                case StatusMessageType.Ok:
                    try
                    {
                        // attempt to pull the jwt
                        // Checks to see if user should skip phone page or not.
                        var jwtSerialized = AppHelper.GetStringValueFromDocument(App.LocalDb, "jwt", "token");

                        //the jwt doesn't exist so we are forcing the exception...
                        if (jwtSerialized == null)
                        {
                            // Thrown on purpose so the catch below sends the user to onboarding or
                            // phone entry.
                            throw new Exception("Did not find a valid Jwt.");
                        }
                        else
                        {
                            // The JWT is stored as serialized JSON under jwt/token. Its token is
                            // set as the Bearer header before UpdateCustomerInfoAsync, so that
                            // call is authenticated.
                            App.Jwt = JsonConvert.DeserializeObject<JsonWebToken>(jwtSerialized);

                            // Set the JWT here so that it gets added as a Bearer token.
                            App.CustomerApiClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", App.Jwt.Token);

                            // get the current customer and valid account
                            await App.UpdateCustomerInfoAsync(AppHelper.GetStringValueFromDocument(App.LocalDb, "lastAccountId", "id"));

                            // If we didn't find a customer or a valid account
                            //  or they previously had an account that is now blocked, handle error
                            //  by throwing an exception to abruptly send them back into onboarding
                            if (App.CustomerInfo.User == null)
                            {
                                // Each of these three checks throws into the same catch, which
                                // routes the user away from home.
                                throw new Exception("Failed to find valid user.");
                            }
                            else if (App.CustomerInfo?.ActiveAccount == null)
                            {
                                throw new Exception("Failed to find valid account.");
                            }
                            else if (App.CustomerInfo.ActiveAccount.Status == AccountStatus.Blocked)
                            {
                                throw new Exception("Account blocked.");
                            }

                            // if we have a customer and a valid account, then set the last account they opened
                            try
                            {
                                // The active account key is stored so the next launch passes it to
                                // UpdateCustomerInfoAsync above; a save failure is only logged.
                                AppHelper.SaveStringValueToDocument(App.LocalDb, "lastAccountId", "id", App.CustomerInfo.ActiveAccount.GetKey());
                            }
                            catch (Exception e)
                            {
                                _ = AppHelper.LogExceptionAsync(e);
                            }

                            // get and set the customer's default payment card
                            try
                            {
                                var paymentCardSerialized = AppHelper.GetStringValueFromDocument(App.LocalDb, "paymentCards", "default");
                                if (paymentCardSerialized != null)
                                {
                                    var savedCard = JsonConvert.DeserializeObject<AbridgedPaymentCard>(paymentCardSerialized);
                                    // The saved card is restored only if its Stripe payment method
                                    // id still matches one of the customer's cards; a card no
                                    // longer on the customer is ignored.
                                    if (App.CustomerInfo.Cards?.Where(c => c.StripePaymentMethodId == savedCard.StripePaymentMethodId)?.Any() == true)
                                    {
                                        App.DefaultPaymentCard = savedCard;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                _ = AppHelper.LogExceptionAsync(e);
                            }

                            // read the user's saved default delivery address
                            try
                            {
                                AppHelper.GetStringValueFromDocument(App.LocalDb, "addresses", "default");
                            }
                            catch (Exception e)
                            {
                                _ = AppHelper.LogExceptionAsync(e);
                            }

                            // Both names must be present to go home; otherwise the user is sent to
                            // the name entry page.
                            if (!App.CustomerInfo.User.FirstName.IsNullOrEmpty() && !App.CustomerInfo.User.LastName.IsNullOrEmpty())
                            {
                                App.Current.MainPage = new AppShell();
                                await Shell.Current.GoToAsync("///home");
                            }
                            else
                            {
                                // Name Entry
                                App.Current.MainPage = new NavigationPage(new NameEntryPage());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _ = AppHelper.LogExceptionAsync(e);
                        // Without completed signup, the user starts again at App.InfoStartPage.
                        // With signup complete, the stale Authorization header is removed and the
                        // user goes to phone entry.
                        if (!App.IsSignupComplete)
                        {
                            App.Current.MainPage = App.InfoStartPage;
                        }
                        else // IsSignupComplete
                        {
                            // remove header since jwt doesn't exist
                            App.CustomerApiClient.DefaultRequestHeaders.Remove("Authorization");
                            App.Current.MainPage = new NavigationPage(new PhoneInputPage());
                        }
                    }
                    break;
                default:
                    // Any status value not handled above is logged by name and shown as a fixed
                    // error message.
                    _ = AppHelper.LogExceptionAsync(new Exception($"Encountered an unknown status of: {status.Status.ToMemberString()}."));
                    App.Current.MainPage = new NavigationPage(new ErrorStatusPage(new MivolinStatus
                    {
                        Status = StatusMessageType.Error,
                        CanContinue = false,
                        Message = "Cannot connect to Mivolin. Please try again later."
                    }));
                    break;
            }
        }

        /// <summary>
        /// Stores the last known location as strings on App. A null result leaves the previous
        /// values, and each exception is only written to the console.
        /// </summary>
        private async void GetCurrentLocation()
        {
            try
            {
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    App.Latitude = location.Latitude.ToString();
                    App.Longitude = location.Longitude.ToString();
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
                Console.WriteLine(fnsEx);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                // Handle not enabled on device exception
                Console.WriteLine(fneEx);
            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
                Console.WriteLine(pEx);
            }
            catch (Exception ex)
            {
                // Unable to get location
                Console.WriteLine(ex);
            }
        }
    }
}
