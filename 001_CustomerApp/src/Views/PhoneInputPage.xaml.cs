/*
 * Code-behind for a phone-number entry page. It creates a PhoneViewModel as the binding context
 * for the XAML bindings, moves focus to the next button when the entry completes, and opens the
 * user agreement and privacy policy documents in a browser.
 */
using CustomerApp.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneInputPage : ContentPage
    {
        PhoneViewModel ViewModel { get; set; }

        public PhoneInputPage()
        {
            InitializeComponent();

            ViewModel = new PhoneViewModel();
            BindingContext = ViewModel;
        }

        private void EntryPhone_Completed(object sender, EventArgs e)
        {
            // When the keyboard's completion action fires, focus moves from the phone entry to the
            // next button.
            nextButton.Focus();
        }

        public async void Terms_Tapped(object sender, EventArgs e)
        {
            // SystemPreferred uses an in-app browser view where the platform offers one, and
            // otherwise the external browser.
            await Xamarin.Essentials.Browser.OpenAsync(new Uri("https://company.example/data/NewUserAgreement.pdf"), BrowserLaunchMode.SystemPreferred);
        }

        public async void Privacy_Tapped(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Browser.OpenAsync(new System.Uri("https://company.example/data/PrivacyPolicy.pdf"), BrowserLaunchMode.SystemPreferred);
        }
    }
}
