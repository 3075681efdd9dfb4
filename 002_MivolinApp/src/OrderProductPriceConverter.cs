/*
 * Formats the line total of an OrderProduct as US-dollar text. The total is the base price plus
 * each selected option's price, each multiplied by the quantity. Each option carries a list of
 * prices, and only the first one is used.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class OrderProductPriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            OrderProduct orderProduct = value as OrderProduct;
            if (orderProduct == null)
            {
                return string.Empty;
            }

            decimal total = new decimal(0);

            if (orderProduct.SpecialInstructions?.Count > 0)
            {
                foreach (SpecialInstruction instruction in orderProduct.SpecialInstructions)
                {
                    foreach (SpecialInstructionOption option in instruction.Options)
                    {
                        // Each instruction's Options list must not be null.
                        if (option.IsSelected)
                        {
                            // A selected option with a null or empty Prices list adds nothing. If
                            // there are several prices, only the first is used.
                            if (option.Prices?.Count > 0)
                            {
                                total += option.Prices.FirstOrDefault().Amount * orderProduct.Quantity;
                            }
                        }
                    }
                }
            }

            // Price must not be null. For example, price 3.50 with quantity 3 and one selected
            // option priced 1.00 gives 3.00 + 10.50 = 13.50, shown as "$13.50".
            total += orderProduct.Price.Amount * orderProduct.Quantity;

            return total.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
