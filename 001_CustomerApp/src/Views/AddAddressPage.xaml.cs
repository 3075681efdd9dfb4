/*
 * Page for picking a pickup address, backed by an AddAddressViewModel that also serves as its
 * binding context. Each selection in the location list is passed to the view model; the result
 * decides whether a "addedAddress" event is logged or an alert is shown. Each time the page
 * appears, a new 25 ms timer is started, and its first tick switches on the busy indicator on the
 * main thread and then disables the timer.
 */
using System;
using System.Threading;
using CustomerApp.ViewModels;
using Mivolin.App;
using Neon.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddressPage : ContentPage
    {
        System.Timers.Timer timer;

        AddAddressViewModel addAddressViewModel;

        public AddAddressPage()
        {
            InitializeComponent();

            addAddressViewModel = new AddAddressViewModel();
            this.BindingContext = addAddressViewModel;

            // The Shell back button runs the view model's DoneCommand.
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior
            {
                Command = addAddressViewModel.DoneCommand
            });
        }

        public async void OnPickupLocationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with an empty selection,
            // and this return ends that second call.
            if (e.CurrentSelection.Count == 0)
            {
                return;
            }

            var locationView = sender as CollectionView;
            var success = await addAddressViewModel.OnPickupLocationSelectionChanged(sender, e);
            // Clearing the selection lets the same location be tapped again.
            locationView.SelectedItem = null;
            if (success)
            {
                AppHelper.LogEventAsync("addedAddress");
            }
            else
            {
                await DisplayAlert("Oops!", "This product is not available for this pickup address. Please select another address, or try again.", "Ok");
            }

        }


        protected override void OnAppearing()
        {
            timer = new System.Timers.Timer();
            timer.Elapsed += OnTimedEvent;
            timer.Interval = 25;
            timer.Enabled = true;
            base.OnAppearing();
        }

        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {

            // Elapsed runs on a thread-pool thread, so the indicator must be changed on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                busyIndicator.IsRunning = true;
            });

            timer.Enabled = false;

        }
    }
}
