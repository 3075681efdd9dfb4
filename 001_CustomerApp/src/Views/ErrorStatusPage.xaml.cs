/*
 * Shows the Mivolin status passed in or set by query, bound to the page itself. Each time the page
 * appears it polls the status endpoint once a second while internet is available, until the
 * service reports Ok. It then replaces the app's main page with a fresh StartupPage. If setup in
 * the constructor throws, it logs the exception and shows a fixed, non-continuable error status
 * instead.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System;
using Mivolin.App;
using Neon.Common;
using Xamarin.Essentials;
using Device = Xamarin.Forms.Device;
using System.Threading.Tasks;

namespace CustomerApp.Views
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("Status", "status")]
    public partial class ErrorStatusPage : ContentPage
    {
        /// <summary>
        /// Filled either by the constructor or by the Shell query parameter "status" through the
        /// QueryProperty attribute.
        /// </summary>
        public MivolinStatus Status { get; set; }

        /// <summary>
        /// With no argument, Status stays null unless a query value sets it later.
        /// </summary>
        public ErrorStatusPage(MivolinStatus status = null)
        {
            InitializeComponent();
            try
            {
                this.Status = status;
                // The page is its own binding context, so XAML bindings resolve against Status.
                this.BindingContext = this;
            }
            catch (Exception e)
            {
                // Not awaited, so the fallback status below is applied without waiting for
                // logging.
                AppHelper.LogExceptionAsync(e);

                Status = new MivolinStatus()
                {
                    Status = StatusMessageType.Error,
                    CanContinue = false,
                    Message = "Mivolin is currently unavailable. Please try again later.",
                    Page = ""
                };
                this.BindingContext = this;
            }
        }

        protected override async void OnAppearing()
        {
            bool success = false;

            while (!success)
            {
                // When offline, no request is sent and the loop only waits and checks again.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        // The user id is null when there is no customer info or user, and the
                        // linear retry policy applies inside this single call.
                        var response = await App.CustomerApiClient.Status.UnsafeCheckMivolinStatusAsync(App.CurrentVersion,
                                                                                  Device.RuntimePlatform,
                                                                                  App.CustomerInfo?.User?.Id,
                                                                                  _retryPolicy: App.LinearRetryPolicy);
                        // Any status other than Ok, or a failed response, leaves success false
                        // and polling continues.
                        if(response.IsSuccess)
                        {
                            var status = response.As<MivolinStatus>();
                            if(status.Status == StatusMessageType.Ok)
                            {
                                success = true;
                            }
                        }
                    }
                    catch
                    {
                        // Do nothing.
                    }
                }

                // Pause for a second before checking again.
                await Task.Delay(1000);
            }

            // Assigning MainPage drops the current navigation stack, this page included, so
            // startup runs from a clean root.
            Application.Current.MainPage = new NavigationPage(new StartupPage());
        }
    }
}
