/*
 * Sets up the order details screen. The constructor builds the row templates for the pickup and
 * delivery window lists and the special instruction blocks, binds a new view model, sets up the
 * calendar and asks the view model to render time windows. SetCalendar is async void, so it runs
 * synchronously only until its first await. At that point the calendar's MinDate already holds the
 * view model's MinPickupDate, and that is the date passed to RenderTimeWindows. The holiday
 * blackout dates and the final date range are applied later, after the settings call returns. The
 * delivery notes handler rejects any edit that adds a line break.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Mivolin.Common;
using Mivolin.App;
using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Neon.Common;
using Neon.Diagnostics;
using System.Collections.ObjectModel;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailsPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and used as the page's BindingContext, so every binding
        /// and SetCalendar share this one instance.
        /// </summary>
        private OrderDetailsViewModel orderDetailsViewModel;

        public OrderDetailsPage()
        {
            InitializeComponent();

            // the time window rows, and the special instruction blocks built by q
            pickupWindows.ItemTemplate = CreateTimeSlotTemplate();
            deliveryWindows.ItemTemplate = CreateTimeSlotTemplate();
            var instructionTemplate = new DataTemplate();
            // parentValues runs from nearest to farthest: the DataTemplate, the
            // specialInstructions layout, pageLayout, then the page itself.
            var instructionBlock = new SpecialInstructionTemplate
            {
                parentValues = new object[] { instructionTemplate, specialInstructions, pageLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)instructionTemplate).LoadTemplate = instructionBlock.LoadDataTemplate;
            // The template only produces views when its LoadTemplate is called, so assigning
            // LoadTemplate first means specialInstructions gets working blocks.
            BindableLayout.SetItemTemplate(specialInstructions, instructionTemplate);

            // create the view model
            orderDetailsViewModel = new OrderDetailsViewModel();

            // bind the page to the view model
            BindingContext = orderDetailsViewModel;

            // set the calendar
            SetCalendar();

            // render time windows for delivery
            orderDetailsViewModel.RenderTimeWindows(pickupCalendar.MinDate);

            // listen for invalid pickup time alert
            MessagingCenter.Subscribe<OrderDetailsViewModel, bool>(this, "invalidPickup", async (sender, isValid) =>
            {
                await DisplayAlert("Oops!", "The selected pickup time is no longer available.", "Ok");
            });
        }

        async void SetCalendar()
        {
            // set calendar dates
            pickupCalendar.MinDate = orderDetailsViewModel.MinPickupDate;
            pickupCalendar.MaxDate = orderDetailsViewModel.MaxPickupDate;
            ObservableCollection<DateTime> blackoutDates = new ObservableCollection<DateTime>();


            // Errors from the settings call are swallowed, so the calendar keeps running with no
            // blackout dates.
            try
            {
                // set black out dates
                var mivolinSettings = await App.CustomerApiClient.Status.CheckMivolinSettingsAsync();
                var holidays = mivolinSettings.Holidays;
                foreach (var holiday in holidays)
                {
                    blackoutDates.Add(holiday.Date);
                }
                pickupCalendar.BlackoutDates = blackoutDates;
            }
            catch { }


            // get the maximum pickup time
            var selectedProductMaxStartTime = App.SelectedProduct.PickUpWindows.Max(tw => tw.StartTime);
            
            // set date range
            if (DateTime.Now.TimeOfDay > selectedProductMaxStartTime)
            {
                orderDetailsViewModel.MinPickupDate = DateTime.Today.AddDays(1);
            }
            else // still have time to order
            {
                orderDetailsViewModel.MinPickupDate = DateTime.Today;
            }

            orderDetailsViewModel.PickupDate = pickupCalendar.MinDate;
            // Pickup can be booked at most 30 days ahead of today.
            orderDetailsViewModel.MaxPickupDate = DateTime.Today.AddDays(30);
            orderDetailsViewModel.PickupDate = orderDetailsViewModel.MinPickupDate;
            pickupCalendar.MaxDate = orderDetailsViewModel.MaxPickupDate;
            pickupCalendar.MinDate = orderDetailsViewModel.MinPickupDate;
            // Runs last so the delivery date is derived from the final PickupDate.
            orderDetailsViewModel.DeliveryDate = orderDetailsViewModel.GetDeliveryDate();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Builds one special instruction block; its parents, nearest first, give the resources
        /// and names it looks up. Its option rows are built by
        /// InstructionOptionTemplate.
        /// </summary>
        private sealed partial class SpecialInstructionTemplate
        {
            public object[] parentValues;
            public OrderDetailsPage root;

            private sealed class InstructionOptionTemplate
            {
                public object[] parentValues;
                public OrderDetailsPage root;

                internal object LoadDataTemplate()
                {
                    return root.LoadDataTemplate();
                }
            }
        }

        private void DeliveryNotes_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newText = e.NewTextValue;
            // A null or empty old value counts as "", so the first edit can still be compared.
            var oldText = "";
            if (!String.IsNullOrEmpty(e.OldTextValue))
            {
                oldText = e.OldTextValue;
            }
            // Removing each NewLine and comparing lengths gives the occurrence count times the
            // NewLine length. That is enough to spot an added break. For example, old "ab" and new
            // "ab\n" with a "\n" NewLine give counts 0 and 1.
            var newLinesCount = newText.Length - newText.Replace(Environment.NewLine, string.Empty).Length;
            var oldLinesCount = oldText.Length - oldText.Replace(Environment.NewLine, string.Empty).Length;
            if (newLinesCount > oldLinesCount) 
            {
                // revert the text to its old value
                deliveryNotes.Text = oldText;
                deliveryNotes.Unfocus();
            }
        }
    }
}
