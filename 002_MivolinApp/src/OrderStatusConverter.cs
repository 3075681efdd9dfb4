using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// Shows an <see cref="OrderStatus"/> in its human readable form
    /// (<see cref="OrderStatusExtension.ToPrettyOrderStatus"/>).
    /// </summary>
    public class OrderStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is OrderStatus status ? status.ToPrettyOrderStatus() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
