/*
 * Startup page bound to a new StartupViewModel. On appearing it starts a 25 ms timer that turns
 * the busy indicator on once, then awaits StartupViewModel.OnAppearing.
 */
using System;
using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupPage : ContentPage
    {
        private StartupViewModel startupViewModel;

        public StartupPage()
        {
            this.InitializeComponent();

            this.startupViewModel = new StartupViewModel();
            this.BindingContext = this.startupViewModel;
        }

        private Timer timer;

        protected override async void OnAppearing()
        {
            this.timer = new Timer();
            this.timer.Elapsed += OnTimedEvent;
            this.timer.Interval = 25;
            this.timer.Enabled = true;
            await StartupViewModel.OnAppearing();
        }

        /// <summary>
        /// Elapsed runs off the UI thread, so the indicator change is passed to the main thread.
        /// Disabling the timer stops any further ticks after the first.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                this.busyIndicator.IsRunning = true;
            });
            this.timer.Enabled = false;
        }
    }
}
