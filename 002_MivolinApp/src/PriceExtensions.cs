/*
 * Totals a Price as amount plus tax minus discount. For example, 10 + 0.80 − 2 = 8.80.
 */
using Mivolin.Common;

namespace Mivolin.App
{
    public static class PriceExtensions
    {
        public static decimal GetTotal(this Price price)
        {
            return price.Amount + price.Tax - price.Discount;
        }
    }
}
