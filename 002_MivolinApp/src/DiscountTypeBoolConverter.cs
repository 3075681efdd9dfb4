using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// True when the <see cref="DiscountType"/> is the one named by the parameter, e.g. "Amount"
    /// or "Percent".
    /// </summary>
    public class DiscountTypeBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DiscountType discountType && string.Equals(discountType.ToString(), parameter?.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
