/*
 * A multi-binding converter that computes a discounted price and formats it as US currency. Among
 * the bound values, a string that parses as a number becomes the discount and a decimal becomes
 * the price. A discount below one is taken as a fraction of the price, and a discount above one as
 * a fixed amount taken off.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class DiscountPriceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array returns UnsetValue, so the binding falls back to its fallback
            // value.
            if (values == null)
            {
                return BindableProperty.UnsetValue;
            }

            // This is a zero with one decimal place, 0.0. It serves as the default for both the
            // discount and the price.
            decimal discount = new decimal(0, 0, 0, false, 1);
            decimal price = new decimal(0, 0, 0, false, 1);

            // If several strings or decimals are bound, the last one of each kind wins. Values of
            // other types, and strings that do not parse, are ignored.
            foreach (object val in values) 
            {
                string stringValue = val as string;
                if (stringValue != null) 
                {
                    decimal d;
                    if (decimal.TryParse(stringValue, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                    {
                        discount = d;
                    }
                }
                else if (val is decimal)
                {
                    decimal p = (decimal)val;
                    price = p;
                }
            }

            // For example, price 20 with discount "0.25" gives 20 − 5 = 15, shown as "$15.00".
            // Discount "5" also gives 15. With no discount bound, the full price is shown.
            if (discount < decimal.One)
            {
                return (price - (price * discount)).ToString("C", CultureInfo.CreateSpecificCulture("en-US")) ?? "";
            }
            else if (discount > decimal.One)
            {
                return (price - (discount)).ToString("C", CultureInfo.CreateSpecificCulture("en-US")) ?? "";
            }

            // A discount of exactly one returns the decimal zero rather than formatted text.
            return decimal.Zero;
             
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
