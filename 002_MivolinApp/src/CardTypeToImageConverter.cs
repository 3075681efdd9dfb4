/*
 * Picks one of seven image sources for a card-type value by comparing the value's string form with
 * fixed names. The images come from the settable properties, and a value that is null or matches
 * no name gets the NotRecognized image. The conversion only goes one way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class CardTypeToImageConverter : IValueConverter
    {
        public ImageSource Visa { get; set; }

        public ImageSource MasterCard { get; set; }

        public ImageSource Amex { get; set; }

        public ImageSource Discover { get; set; }

        public ImageSource Diners { get; set; }

        public ImageSource JCB { get; set; }

        public ImageSource NotRecognized { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return NotRecognized;
            }

            // Matching is exact and case-sensitive, so "VISA" or "MasterCard" gets NotRecognized.
            // Any value whose ToString gives one of these names works, whatever its type.
            string val = value.ToString();
            if (val == "Visa")
            {
                return Visa;
            }
            if (val == "Mastercard")
            {
                return MasterCard;
            }
            if (val == "Amex")
            {
                return Amex;
            }
            if (val == "Discover")
            {
                return Discover;
            }
            if (val == "Diners")
            {
                return Diners;
            }
            if (val == "Jcb")
            {
                return JCB;
            }

            // Reached for any unmatched text, including an empty string.
            return NotRecognized;
        }

        /// <summary>
        /// Only one-way bindings can use this converter, because converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
