/*
 * Turns a bag quantity into a label. The "history" parameter gives "Bag" wording; any other
 * parameter gives "Standard Bag" wording.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class NumOfBagsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int quantity;

            // The value must not be null, and its string form must parse as an int. Unparseable
            // text gives "1 Standard Bag", whatever the parameter.
            if (int.TryParse(value.ToString(), out quantity))
            {
                if (parameter?.ToString() == "history")
                {
                    // Only exactly 1 is singular. For example, 0 gives "0 Bags" here, and 3 gives
                    // "3 Standard Bags" below.
                    if (quantity == 1)
                    {
                        return "1 Bag";
                    }
                    else
                    {
                        return string.Format("{0} Bags", quantity);
                    }
                }
                if (quantity == 1)
                {
                    return "1 Standard Bag";
                }
                else
                {
                    return string.Format("{0} Standard Bags", quantity);
                }
            }

            return "1 Standard Bag";
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
