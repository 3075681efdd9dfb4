using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mivolin.App;
using Mivolin.Common;
using Xamarin.Essentials;
using Sharpnado.Shadows;
using Rg.Plugins.Popup.Services;

namespace CustomerApp.ViewModels
{
    /// <summary>
    /// Shared base for the view models. It raises PropertyChanged for bindings and holds the
    /// discount price calculation.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns a new CustomerPrice and never mutates priceParam. With no applied discount, or a
        /// type other than Amount or Percent, the copy keeps the original amount.
        /// </summary>
        public CustomerPrice GetDiscountedPrice(CustomerPrice priceParam)
        {
            CustomerPrice discountedPrice = new CustomerPrice
            {
                Amount = priceParam.Amount,
                Currency = priceParam.Currency,
                Symbol = priceParam.Symbol,
                Tax = priceParam.Tax
            };
            if (App.AppliedDiscount != null)
            {
                var discount = App.AppliedDiscount;
                if (discount.DiscountType == DiscountType.Amount)
                {
                    // Amount subtracts the discount amount directly. For example, 20.00 with a 5.00
                    // discount gives 15.00. Tax is copied unchanged.
                    discountedPrice.Amount = discountedPrice.Amount - discount.Amount;
                    return discountedPrice;
                }
                else if (discount.DiscountType == DiscountType.Percent)
                {
                    // Percent treats Amount as a fraction, not a whole percentage. For example,
                    // 20.00 with 0.15 gives 20.00 - 3.00 = 17.00.
                    discountedPrice.Amount = discountedPrice.Amount - (discountedPrice.Amount * discount.Amount);
                    return discountedPrice;
                }
            }
            return discountedPrice;
        }
    }
}
