/*
 * Shows a popup that closes when tapped, but first waits out the rest of a 3000 ms hold, set up
 * each time the popup appears.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class OrderConfirmPopup : PopupPage
  {
    private Timer timer;
    private double timeToDelayClose;

    public OrderConfirmPopup()
    {
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Every 200 ms tick takes 250 off, so the hold reaches 0 after 12 ticks (2.4 s).
      timeToDelayClose = 3000;
      timer = new Timer();
      timer.Elapsed += OnTimedEvent;
      timer.Interval = 200;
      timer.Enabled = true;
    }

    private void OnTimedEvent(Object source, ElapsedEventArgs e)
    {
      // System.Timers raises this on a pool thread, not the UI thread.
      timeToDelayClose -= 250;
      if (timeToDelayClose < 0)
      {
        timer.Enabled = false;
      }
    }

    async private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
      if (timeToDelayClose > 0)
      {
        busyIndicator.IsEnabled = true;
        busyIndicator.IsVisible = true;
        busyIndicator.IsRunning = true;

        // For example, a tap after 4 ticks waits the remaining 2000 ms with the indicator shown.
        await Task.Delay(Convert.ToInt32(timeToDelayClose));

        busyIndicator.IsEnabled = false;
        busyIndicator.IsVisible = false;
        busyIndicator.IsRunning = false;
      }
      await PopupNavigation.Instance.RemovePageAsync(this);
    }
  }
}
