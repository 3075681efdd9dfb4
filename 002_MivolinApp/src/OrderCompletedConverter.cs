/*
 * Maps an OrderStatus to a flag chosen by the parameter. It can report completed only, anything
 * still open (neither completed nor canceled), or canceled only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class OrderCompletedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In the three named modes, the value must be an OrderStatus, or the cast throws.
            if (parameter?.ToString() == "ShowForComplete")
            {
                OrderStatus status = (OrderStatus)value;
                if (status == OrderStatus.Completed)
                {
                    return true;
                }
                return false;
            }
            else if (parameter?.ToString() == "ShowForIncomplete")
            {
                OrderStatus status = (OrderStatus)value;
                // "Incomplete" means any status other than Completed or Canceled.
                if (status == OrderStatus.Completed || status == OrderStatus.Canceled)
                {
                    return false;
                }
                return true;
            }
            else if (parameter?.ToString() == "ShowForCanceled")
            {
                OrderStatus status = (OrderStatus)value;
                if (status == OrderStatus.Canceled)
                {
                    return true;
                }
                return false;
            }

            // A null or unknown parameter gives true without looking at the value.
            return true;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back returns the value unchanged.
            return value;
        }
    }
}
