/*
 * Multiplies a numeric value by a factor given as the parameter, and divides by that factor when
 * converting back. For example, value 3 with parameter "0.5" gives 1.5, and 1.5 converts back to
 * 3.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class DoubleMultiplierConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value?.ToString();
            double multiplier;
            // The parameter is parsed with the invariant culture. A missing or non-numeric
            // parameter means a factor of 1.
            if (!double.TryParse(parameter as string, NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier))
            {
                multiplier = 1.0;
            }
            double number;
            // The value is parsed with the current culture. A null or unparseable value counts as
            // 0.
            double.TryParse(stringValue, out number);

            return number * multiplier;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double multiplier;
            if (!double.TryParse(parameter as string, NumberStyles.Float, CultureInfo.InvariantCulture, out multiplier))
            {
                multiplier = 1.0;
            }

            // A value that cannot be parsed becomes 0.
            double number;
            double.TryParse(value?.ToString(), out number);
            // Parameter "0" divides by zero. With doubles this gives infinity or NaN rather than
            // an exception.
            return number / multiplier;
        }
    }
}
