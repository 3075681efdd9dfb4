/*
 * Runs the phone-verification step of sign-in. A six-digit code, either typed or delivered through
 * the "Broadcast" message, is sent to the users API, and the result type decides whether an alert
 * is shown or the session is set up. On success the returned JWT goes into App.Jwt, becomes the
 * API client's bearer header and is saved to the local database. Current user info is then
 * fetched, and the app routes either to the shell's home route or to a name entry page. The
 * isVerifying flag allows one verification at a time, since both the button and the text-changed
 * handler can start it.
 */
using System;
using System.Net.Http.Headers;
using Mivolin.App;
using Neon.Diagnostics;
using Neon.Time;
using Neon.Retry;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading;
using CustomerApp.ViewModels;
using System.Timers;
using System.Net;
using Castle.Core.Internal;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmCodePage : ContentPage
    {
        /// <summary>
        /// Created anew each time the page appears, and disabled after its first tick.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Set while OnButtonClicked runs and cleared in its finally block, so a call arriving
        /// meanwhile returns at once.
        /// </summary>
        private bool isVerifying;

        public ConfirmCodePage()
        {
            InitializeComponent();
            BindingContext = new ConfirmViewModel();

            (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#0068E2");
            (Application.Current.MainPage as NavigationPage).BarTextColor = Color.White;

            // Listens for autoverification code
            MessagingCenter.Subscribe<string>(this, "Broadcast", (sender) =>
            {
                // Clearing first makes the next assignment a real change even when the same code
                // arrives twice, so TextChanged fires and a six-character code starts
                // verification.
                codeEntry.Text = "";
                codeEntry.Text = sender;
            });
        }

        protected override void OnAppearing()
        {
            // Elapsed fires on a thread-pool thread, which is why OnTimedEvent marshals its UI
            // work to the main thread.
            timer = new System.Timers.Timer();
            timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            timer.Interval = 25;
            timer.Enabled = true;
            base.OnAppearing();
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Controls may only be changed on the main thread, so the indicator update is queued
            // there.
            Device.BeginInvokeOnMainThread(() =>
            {
                busyIndicator.IsRunning = true;
            });
            // Turns off timer after it performs the above action once
            timer.Enabled = false;
        }

        /// <summary>
        /// Reached from the button and from codeEntry_TextChanged. Every path, including the early
        /// returns inside the switch, ends in the finally block that re-enables resend and clears
        /// isVerifying.
        /// </summary>
        private async void OnButtonClicked(object sender, EventArgs args)
        {
            if (isVerifying)
            {
                return;
            }
            isVerifying = true;
            try
            {
                resendButton.IsEnabled = false;
                busyIndicator.IsEnabled = true;
                busyIndicator.IsVisible = true;

                // Surrounding spaces are dropped before the checks, so " 123456 " is treated as
                // "123456".
                var codeText = codeEntry.Text.Trim();

                if (String.IsNullOrEmpty(codeText))
                {
                    AppHelper.LogEventAsync("emptyCode", "phone=" + App.CustomerInfo.User.Phone.CallingCode+App.CustomerInfo.User.Phone.Number,
                        "code=" + codeText);
                    await DisplayAlert("Oops!", "Please enter a 6-digit verification code.", "OK");
                    codeEntry.Text = string.Empty;
                    busyIndicator.IsEnabled = false;
                    busyIndicator.IsVisible = false;
                    return;
                }
                // Both tests must pass. "012345" parses to 12345 and has length 6, so it is sent.
                // "12a456" fails to parse, and "1234567" fails on length; both go to the else
                // branch.
                if (int.TryParse(codeText, out var code) && codeText.Length == 6)
                {
                    var verificationPayload = new SMSVerificationPayload
                    {
                        Phone = App.CustomerInfo.User.Phone,
                        VerificationCode = code
                    };
                    // The default token means the call is never cancelled, while transient
                    // failures are retried as App.LinearRetryPolicy dictates.
                    var response = await App.CustomerApiClient.Users.VerifyPhoneAsync(verificationPayload, default(CancellationToken), App.LinearRetryPolicy);
                    // Each non-Verified case hides the indicator, shows an alert, clears the entry
                    // and returns, so it never reaches the JWT handling below.
                    switch (response.ResultType)
                    {
                        case SMSVerificationResultType.NotEqual:
                            {
                                busyIndicator.IsVisible = false;
                                busyIndicator.IsEnabled = false;
                                await DisplayAlert("Oops!", "Verification code did not match. Try again or \"Resend\"", "OK");
                                codeEntry.Text = "";
                                AppHelper.LogEventAsync("incorrectCode", "phone=" + 
                                    App.CustomerInfo.User.Phone.CallingCode + 
                                    App.CustomerInfo.User.Phone.Number,
                                    "code=" + codeText);
                            }

                            return;
                        case SMSVerificationResultType.Expired:
                            {
                                busyIndicator.IsVisible = false;
                                busyIndicator.IsEnabled = false;
                                await DisplayAlert("Oops!", "Verification code has expired. We will send you a new one right away!", "OK");
                                codeEntry.Text = "";
                                AppHelper.LogEventAsync("expiredCode", "phone=" +
                                    App.CustomerInfo.User.Phone.CallingCode +
                                    App.CustomerInfo.User.Phone.Number,
                                    "code=" + codeText);
                            }

                            return;
                        case SMSVerificationResultType.Blocked: // user has been blocked
                            {
                                busyIndicator.IsVisible = false;
                                busyIndicator.IsEnabled = false;
                                await DisplayAlert("Blocked", "Your account is blocked.  Please contact Mivolin directly for more information.", "Ok");
                                codeEntry.Text = "";
                            }

                            return;
                        case SMSVerificationResultType.Verified:
                            {
                                AppHelper.LogEventAsync("verifiedCode", "phone=" + 
                                    App.CustomerInfo.User.Phone.CallingCode +
                                    App.CustomerInfo.User.Phone.Number,
                                    "code=" + codeText);
                            }

                            break;
                    }
                    // Only Verified breaks out of the switch, but any result type without a case
                    // also lands here and fails this check when no JWT came back.
                    if (response.JWT == null)
                    {
                        // Every exception thrown from here on is caught below, which logs it,
                        // shows a generic alert and resets the entry and indicator.
                        throw new Exception($"Signup failed to create valid JWT.");
                    }

                    if (response.WorkflowError != null)
                    {
                        throw new Exception(response.WorkflowError.Description);
                    }

                    // The token is stored and set as the client's bearer header before
                    // GetCurrentUserInfoAsync, so that request goes out with the new token.
                    App.Jwt = response.JWT;

                    // ADD TO API CLIENT
                    App.CustomerApiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", App.Jwt.Token);

                    // SAVE JWT TO DATABASE
                    App.LocalDb.SaveStringValueToDocument("jwt", "token", JsonConvert.SerializeObject(App.Jwt));

                    // This replaces the CustomerInfo whose Phone was used for the payload and the
                    // log messages above.
                    App.CustomerInfo = await App.CustomerApiClient.Users.GetCurrentUserInfoAsync(null, default(CancellationToken), App.LinearRetryPolicy);
                    if (App.CustomerInfo.User == null) {
                        throw new Exception($"Failed to find valid user.");
                    }

                    if (App.CustomerInfo?.ActiveAccount == null)
                    {
                        throw new Exception($"Failed to find valid account.");
                    }

                    // A failure to save the last account id is only logged, and sign-in carries
                    // on.
                    try
                    {
                        App.LocalDb.SaveStringValueToDocument("lastAccountId", "id", App.CustomerInfo.ActiveAccount.GetKey());
                    }
                    catch (Exception e)
                    {
                        // Only error if database somehow corrupts
                        AppHelper.LogExceptionAsync(e);
                    }

                    // Checks if name has already been saved under user - if not, it will route to name entry page
                    if (!App.CustomerInfo.User.FirstName.IsNullOrEmpty() ||
                        !App.CustomerInfo.User.LastName.IsNullOrEmpty())
                    {
                        // Reached when either the first or the last name is present. The stored
                        // info is refreshed for the active account before the shell is built.
                        await App.UpdateCustomerInfoAsync(App.CustomerInfo.ActiveAccount.GetKey());
                        // The new AppShell must become MainPage first, because Shell.Current
                        // refers to the active shell when GoToAsync navigates.
                        Application.Current.MainPage = new AppShell();
                        await Shell.Current.GoToAsync("///home");
                        return;
                    }
                    // With neither name saved, name entry opens modally inside its own
                    // NavigationPage.
                    await Navigation.PushModalAsync(new NavigationPage(new NameEntryPage()));
                }
                else
                {
                    // Non-numeric input, or input that is not exactly six characters long, is
                    // logged with the phone number and rejected without calling the API.
                    AppHelper.LogEventAsync("invalidCode", "phone=" +
                        App.CustomerInfo.User.Phone.CallingCode + 
                        App.CustomerInfo.User.Phone.Number,
                        "code=" + codeText);
                    await DisplayAlert("Oops!", "Please enter a valid verification code.", "Ok");
                    codeEntry.Text = "";
                    busyIndicator.IsVisible = false;
                    busyIndicator.IsEnabled = false;
                }
            }
            catch (Exception e)
            {
                AppHelper.LogExceptionAsync(e);
                await DisplayAlert("Oops!", "Something went wrong during signin! Please try again.", "Ok");
                codeEntry.Text = "";
                busyIndicator.IsVisible = false;
                busyIndicator.IsEnabled = false;
            }
            finally
            {
                // Runs after success, every early return and the catch alike, so the page is ready
                // for another attempt.
                resendButton.IsEnabled = true;
                isVerifying = false;
            }
            
        }

        /// <summary>
        /// Requests a fresh code. The resend button stays disabled and the indicator stays visible
        /// until the request finishes either way.
        /// </summary>
        private async void ResendButtonClicked(object sender, EventArgs args)
        {
            resendButton.IsEnabled = false;
            codeEntry.Text = "";
            busyIndicator.IsEnabled = true;
            busyIndicator.IsVisible = true;
            try
            {
                // DependencyService gives null when no platform implementation is registered, and
                // the resend then proceeds without an auto-verifier.
                var autoVerification = DependencyService.Get<IAutoVerifier>();
                if (autoVerification != null)
                {
                    autoVerification.StartVerifier();
                }
                // Sends the stored phone number in its formatted form; only a Resend result counts
                // as success.
                var response = await App.CustomerApiClient.Users.ResendVerificationCodeAsync(App.CustomerInfo.User.Phone.FormatPhoneNumber());
                // Any result other than Resend is treated as a failure and goes to the catch below.
                if (response != SMSVerificationResultType.Resend)
                {
                    throw new Exception("Could not resend verification code.");
                }
            }
            catch (Exception e)
            {
                AppHelper.LogExceptionAsync(e);
                await DisplayAlert("Oops!", "Something went wrong during signin! Please try again.", "OK");
                // The finally block still runs after this return, so the button and indicator are
                // restored.
                return;
            }
            finally
            {
                resendButton.IsEnabled = true;
                busyIndicator.IsEnabled = false;
                busyIndicator.IsVisible = false;
            }
        }

        // The back button in Android pops the modal back to the signin page if the user doesn't return a verification code
        protected override bool OnBackButtonPressed()
        {
            // Pops this page with animation from the navigation stack before the base handling
            // runs.
            Navigation.PopAsync(true);
            base.OnBackButtonPressed();
            return false;
        }
        private void codeEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Exactly six characters starts verification as if the button had been pressed;
            // isVerifying stops a second, overlapping run.
            if (e.NewTextValue.Length == 6)
            {
                OnButtonClicked(sender, e);
            }
        }
    }
}
