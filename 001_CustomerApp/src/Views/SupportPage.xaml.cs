/*
 * Support page whose click handlers pass a fixed tel: or mailto: URI to the platform launcher, so
 * the device's dialer or mail app takes over.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage
    {
        public SupportPage()
        {
            InitializeComponent();
        }

        void supportPhone_Clicked(System.Object sender, System.EventArgs e)
        {
            // The tel: scheme asks the system to open its phone dialer with this number.
            Launcher.OpenAsync(new Uri($"tel:{"+15550100100"}"));
        }

        void supportEmail_Clicked(System.Object sender, System.EventArgs e)
        {
            // The mailto: scheme opens the default mail app addressed to this recipient.
            Launcher.OpenAsync(new Uri($"mailto:{"support@helpdesk.example"}"));
        }
    }
}
