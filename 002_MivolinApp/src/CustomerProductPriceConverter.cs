/*
 * Formats the line total of a CustomerOrderProduct as US-dollar text. The total is the base price
 * plus every selected, priced option, each multiplied by the quantity.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class CustomerProductPriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CustomerOrderProduct orderProduct = value as CustomerOrderProduct;
            // A null value, or any value that is not a CustomerOrderProduct, gives empty text.
            if (orderProduct == null)
            {
                return string.Empty;
            }

            decimal total = new decimal(0);

            if (orderProduct.SpecialInstructions?.Count > 0)
            {
                foreach (CustomerSpecialInstruction instruction in orderProduct.SpecialInstructions)
                {
                    foreach (CustomerSpecialInstructionOption option in instruction.Options)
                    {
                        // Options that are not selected, or that have no Price, add nothing. Each
                        // selected instruction's Options list must not be null.
                        if (option.IsSelected && option.Price != null)
                        {
                            total += option.Price.Amount * orderProduct.Quantity;
                        }
                    }
                }
            }

            // Price must not be null. For example, price 4.00 with quantity 2 and one selected
            // 0.50 option gives 1.00 + 8.00 = 9.00, shown as "$9.00".
            total += orderProduct.Price.Amount * orderProduct.Quantity;

            return total.ToString("C", CultureInfo.CreateSpecificCulture("en-US"));
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
