using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// Formats a CustomerPrice amount as US dollars whatever the device culture, e.g. 12.5 becomes
    /// "$12.50".
    /// </summary>
    public class CustomerPriceToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a CustomerPrice; any other input, including null, gives empty
            // text.
            CustomerPrice val = value as CustomerPrice;
            return val == null ? string.Empty : val.Amount.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
