/*
 * Formats a time of day held in a TimeSpan as a 12-hour clock time with AM or PM.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class TimeSpanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a TimeSpan. Only its Hours and Minutes parts are used, so days and
            // seconds are dropped; for example, 1.02:00:30 gives "2:00 AM".
            TimeSpan ts = (TimeSpan)value;
            var prettyTime = "";
            var partOfDay = "";

            if (ts.Hours < 12)
            {
                partOfDay = "AM";
                // TrimStart removes the leading zero of the hour. Midnight, 00:30, is shown as "12:30
                // AM".
                prettyTime = ts.Hours == 0 ? "12" + ts.ToString(@"\:mm") : ts.ToString(@"hh\:mm").TrimStart('0');
                prettyTime = prettyTime + " " + partOfDay;
            }
            else
            {
                partOfDay = "PM";
                var hours = ts.Hours;
                if (hours != 12)
                {
                    // Hour 12 stays 12, so 12:45 gives "12:45 PM". Hour 13:05 becomes 1:05 and
                    // shows as "1:05 PM".
                    hours = hours - 12;
                }
                var minutes = ts.Minutes;
                TimeSpan prettyTs = new TimeSpan(hours, minutes, 00);
                // The hour is padded to two digits ("01:05") and then trimmed. It is never 0 here,
                // so the trim cannot empty it.
                prettyTime = prettyTs.ToString(@"hh\:mm").TrimStart('0');
                prettyTime = prettyTime + " " + partOfDay;
            }

            return prettyTime;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
