/*
 * Converts a DateTime to device-local time and formats it as weekday, month/day and 12-hour time,
 * such as "Friday, 03/08 at 2:30 PM".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class UtcToTimeZoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time = (DateTime)value;

            // ToLocalTime treats an Unspecified kind as UTC and leaves a Local kind unchanged.
            DateTime localTime = time.ToLocalTime();

            return localTime.ToString("dddd") + ", " + localTime.ToString("MM/dd") + " at " + localTime.ToString("h:mm tt");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
