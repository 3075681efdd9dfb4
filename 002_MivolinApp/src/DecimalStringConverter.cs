/*
 * Formats a decimal in one of three styles chosen by the parameter text: plain US currency,
 * currency followed by " OFF", or a whole-number percentage followed by " OFF".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class DecimalStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must not be null. The value must be a boxed decimal, so a double or
            // int makes the cast throw.
            if (parameter.ToString() == "currency")
            {
                decimal currency = (decimal)value;
                return currency.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
            }
            if (parameter.ToString() == "discountCurrency")
            {
                decimal discountCurrency = (decimal)value;
                return discountCurrency.ToString("C", CultureInfo.CreateSpecificCulture("en-US")) + " OFF";
            }
            if (parameter.ToString() == "discountPercent")
            {
                // The culture is newly created, so its NumberFormat can be changed here. Pattern 1
                // puts the percent sign right after the number, with no space.
                var cultureInfo = CultureInfo.CreateSpecificCulture("en-US").NumberFormat;
                cultureInfo.PercentDecimalDigits = 0;
                cultureInfo.PercentPositivePattern = 1;

                decimal discountPercent = (decimal)value;
                // For example, 0.15 gives "15% OFF". The fraction is multiplied by 100 and rounded
                // to no decimals.
                return discountPercent.ToString("P", cultureInfo) + " OFF";
            }

            // Any other parameter text gives an empty string.
            return string.Empty;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
