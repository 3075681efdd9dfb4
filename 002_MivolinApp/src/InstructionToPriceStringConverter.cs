/*
 * Looks up the display price text for an instruction key in a string dictionary kept in the
 * application resources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class InstructionToPriceStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value.ToString();

            // The resource must exist and be a Dictionary<string, string>, and it must contain the
            // key. Otherwise the lookup throws.
            var dictionary = Application.Current.Resources["extraInstructionPriceStrings"] as Dictionary<string, string>;

            return dictionary[key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
