/*
 * Replaces each "\n" in a string with a delimiter taken from the parameter, or with a space when
 * the parameter is null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class RemoveNewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a non-null string, or Replace throws. A "\r" before each "\n" is
            // left in place.
            string text = value as string;
            string delimiter;
            if (parameter != null)
            {
                // A parameter that is not a string gives a null delimiter, and Replace then
                // removes the newlines outright.
                delimiter = parameter as string;
            }
            else
            {
                delimiter = " ";
            }
            return text.Replace("\n", delimiter);
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
