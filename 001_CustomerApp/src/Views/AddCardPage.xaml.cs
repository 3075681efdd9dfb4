/*
 * Binds the page to a new AddCardViewModel and, about 25 ms after each appearance, starts the busy
 * indicator through a timer that fires once.
 */
using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCardPage : ContentPage
    {
        /// <summary>
        /// Replaced on every appearance and disabled by its own handler after the first tick.
        /// </summary>
        System.Timers.Timer timer;

        AddCardViewModel ViewModel { get; set; }
        public AddCardPage()
        {
            InitializeComponent();
            ViewModel = new AddCardViewModel();
            BindingContext = ViewModel;
            ViewModel.IsVisable = false;
            ViewModel.ButtonColor = Color.FromHex("#0068E2");
        }
        protected override void OnAppearing()
        {
            timer = new System.Timers.Timer();
            timer.Elapsed += OnTimedEvent;
            // Interval is in milliseconds, so the first tick comes about 25 ms after the page
            // appears.
            timer.Interval = 25;
            timer.Enabled = true;
            base.OnAppearing();
        }
        void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the UI change is marshalled to the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                busyIndicator.IsRunning = true;
                   });
            // Stops further ticks, possibly before the queued UI update has run.
            timer.Enabled = false;
        }
    }
}
