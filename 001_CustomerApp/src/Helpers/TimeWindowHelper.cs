using System;
using System.Collections.ObjectModel;
using System.Linq;
using Mivolin.App;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace CustomerApp.Helpers
{
    public class TimeWindowHelper
    {
        /// <summary>
        /// Delivery slots start no earlier than pickup start plus the turnaround, e.g. pickup at
        /// 09:00 with 48h turnaround gives Wednesday 09:00 from Monday.
        /// </summary>
        public static ObservableCollection<TimeWindow> PickupWindowSelected(TimeWindow selectedPickupWindow, TimeSpan minTurnaroundTime, TimeWindow[] deliveryTimeWindows, DateTime pickupDate, DateTime deliveryDate)
        {
            //pickup window is selected and matching delivery windows are displayed
            DateTime minDeliveryDateTime = pickupDate.Date + selectedPickupWindow.StartTime + minTurnaroundTime;

            ObservableCollection<TimeWindow> matchingDeliveryWindows = new ObservableCollection<TimeWindow>();

            foreach (TimeWindow window in deliveryTimeWindows)
            {
                if(deliveryDate.Date + window.StartTime >= minDeliveryDateTime)
                {
                    matchingDeliveryWindows.Add(window);
                }
                else
                {
                    // Slots that no longer fit are deselected so a stale choice cannot survive a
                    // new pickup selection.
                    window.IsSelected = false;
                }
            }

            // With a single delivery slot it is selected automatically, provided it is also a
            // matching one.
            if (deliveryTimeWindows.Count() == 1 && matchingDeliveryWindows.Count == 1)
            {
                deliveryTimeWindows.FirstOrDefault().IsSelected = true;
            }

            return matchingDeliveryWindows;
        }

        /// <summary>
        /// pickupDate carries a time of day; a window must start strictly after it, so a slot
        /// starting right now is excluded.
        /// </summary>
        public static ObservableCollection<TimeWindow> AvailablePickupWindows(DateTime pickupDate, ObservableCollection<TimeWindow> pickupTimeWindows)
        {
            //pickup date is selected and only pickup windows compatible with the current time are retrieved
            //this is necessary if trying to arrange a pickup for the same day
            ObservableCollection<TimeWindow> availablePickupWindows = new ObservableCollection<TimeWindow>();

            foreach (TimeWindow window in pickupTimeWindows)
            {
                if (window.StartTime > pickupDate.TimeOfDay)
                {
                    availablePickupWindows.Add(window);
                    
                }
                else
                {
                    window.IsSelected = false;
                }
            }

            // A lone pickup slot is selected automatically, provided it is still available.
            if (pickupTimeWindows.Count() == 1 && availablePickupWindows.Count == 1)
            {
                pickupTimeWindows.FirstOrDefault().IsSelected = true;
            }

            return availablePickupWindows;
        }
    }
}
