/*
 * Shows a page bound to a MivolinStatus and, when its update button is clicked, opens the app's
 * store listing through the Xamarin.Essentials Launcher.
 */
using System;
using Mivolin.App;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoStatusPage : ContentPage
    {
        public MivolinStatus Status { get; set; }
        public InfoStatusPage(MivolinStatus status)
        {
            InitializeComponent();
            Status = status;
            // Status is assigned first so bindings against this page already see it, since the
            // property raises no change notification.
            BindingContext = this;
        }

        private async void UpdateButton_Clicked(object sender, EventArgs e)
        {
            // On platforms other than iOS and Android, the click opens nothing.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    await Launcher.OpenAsync(new Uri("itms-apps://itunes.apple.com/app/apple-store/idYOUR_APP_STORE_ID"));
                    break;
                case Device.Android:
                    try {
                        await Launcher.OpenAsync(new Uri("market://details?id=YOUR_PACKAGE_ID"));
                    } catch {
                        await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID"));
                    }
                    break;
            }
        }
    }
}
