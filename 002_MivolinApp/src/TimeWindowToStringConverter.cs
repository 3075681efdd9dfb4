/*
 * Renders a TimeWindow in one of three wordings chosen by the parameter: a start-to-end range, a
 * leave-out instruction, or a bare time. The last two show the start time moved 15 minutes
 * earlier.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class TimeWindowToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must not be null. Unknown parameter text gives an empty string and
            // never touches the value.
            string windowType = parameter.ToString();
            // For the three known parameters the value must be a TimeWindow, or reading its times
            // throws.
            TimeWindow window = value as TimeWindow;

            string prettyString = "";

            if (windowType == "range")
            {
                // Times are laid on today's date so that "h:mm tt" gives a 12-hour clock, which is
                // then lowercased; 09:00 gives "9:00 am". The AM/PM text comes from the current
                // culture.
                DateTime start = DateTime.Today;
                start = start.Add(window.StartTime);
                string startString = start.ToString("h:mm tt").ToLower();

                DateTime end = DateTime.Today;
                end = end.Add(window.EndTime);
                string endString = end.ToString("h:mm tt").ToLower();

                prettyString = "Between " + startString + " and " + endString;
            }
            else if (windowType == "instructions")
            {
                DateTime date = DateTime.Today;
                // Start 09:00 gives "8:45 am". A start before 00:15 moves into the previous day,
                // so 00:10 gives "11:55 pm".
                TimeSpan delta = new TimeSpan(0, 15, 0);
                date = date.Add(window.StartTime);
                date = date.Subtract(delta);

                string time = date.ToString("h:mm tt").ToLower();

                prettyString = "Leave bag outside by " + time;
            }
            else if (windowType == "hourMin")
            {
                DateTime date = DateTime.Today;
                TimeSpan delta = new TimeSpan(0, 15, 0);
                date = date.Add(window.StartTime);
                date = date.Subtract(delta);

                prettyString = date.ToString("h:mm tt").ToLower() ?? "";
            }

            return prettyString;

        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
