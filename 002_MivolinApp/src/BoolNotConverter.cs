/*
 * Any value that is not the bool true, including null and values of other types, converts to true,
 * in both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// Negates a bool, both ways.
    /// </summary>
    public class BoolNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
