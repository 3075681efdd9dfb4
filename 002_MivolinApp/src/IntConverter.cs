using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// Shows an int as text and reads the text back; text that is not a number gives 0.
    /// </summary>
    public class IntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int.TryParse(value?.ToString(), out var number);

            return number;
        }
    }
}
