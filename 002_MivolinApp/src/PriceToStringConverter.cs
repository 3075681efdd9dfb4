/*
 * Shows a Price as its symbol followed by the raw amount, with a null or non-Price value giving
 * empty text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class PriceToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Price price = value as Price;
            if (price == null)
                return string.Empty;
            // There is no currency formatting. The amount keeps its own decimal places and the
            // current culture's separator, so symbol "$" with amount 5.5 gives "$5.5".
            return string.Format("{0}{1}", price.Symbol, price.Amount);
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
