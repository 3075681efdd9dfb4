/*
 * Shows a popup page bound to a new PromotionsViewModel and starts a four-second delay each time
 * the page appears.
 */
using System;
using CustomerApp.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PromotionsPopup ()
        {
            InitializeComponent ();
            this.BindingContext = new PromotionsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            HidePopup();
        }

        /// <summary>
        /// As an async void method, it returns to OnAppearing at its first await, so appearing
        /// never waits on the delay.
        /// </summary>
        async void HidePopup()
        {
            await System.Threading.Tasks.Task.Delay(4000);
        }
    }
}
