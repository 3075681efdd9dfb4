/*
 * Formats a DateTime in one of four styles, chosen by an integer passed as the converter
 * parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class DateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is required and must parse as an int, or this line throws.
            int index = int.Parse(parameter.ToString());
            string result;

            DateTime date = (DateTime)value;
            // Style 0 appends the day number with no leading zero, such as "Tuesday, March 5".
            // These formats use the current thread culture, not the culture argument.
            if (index == 0)
            {
                string day = date.ToString("dddd, MMMM");
                string num = date.Day.ToString();
                result = day + " " + num;
            }
            else if (index == 1)
            {
                result = date.ToString("MM/dd/yy");
            }
            else if (index == 5)
            {
                // Style 5 shows only month and day. Every other number, including 2 to 4, falls
                // through to the long date pattern "D".
                result = date.ToString("MM/dd");
            }
            else
            {
                result = date.ToString("D");
            }

            return result;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
