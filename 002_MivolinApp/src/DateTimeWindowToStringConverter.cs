/*
 * Shows the start date of a DateTimeWindow as an English month name followed by an ordinal day,
 * such as "March 3rd".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class DateTimeWindowToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a DateTimeWindow, or the cast throws.
            DateTimeWindow window = (DateTimeWindow)value;
            DateTime dateTime = window.StartDate;

            // 11, 12 and 13 take "th" even though they end in 1, 2 and 3. For example, 22 gives
            // "nd" and 12 gives "th".
            string suffix = (dateTime.Day % 10 == 1 && dateTime.Day != 11) ? "st" :
              ((dateTime.Day % 10 == 2 && dateTime.Day != 12) ? "nd" :
              ((dateTime.Day % 10 == 3 && dateTime.Day != 13) ? "rd" : "th"));

            // The month name uses the invariant culture, so it is always English.
            return string.Format("{0} {1}{2}",
                dateTime.ToString("MMMM", CultureInfo.InvariantCulture),
                dateTime.Day,
                suffix);
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
