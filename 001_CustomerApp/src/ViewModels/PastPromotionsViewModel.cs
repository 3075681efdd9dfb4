/*
 * Turns the active account's discount history into a bindable list for the past-promotions screen,
 * normalising each entry in place before adding it. HasDiscounts tells the view whether the
 * history had any entries.
 */
using Castle.Core.Internal;
using Mivolin.App;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class PastPromotionsViewModel : BaseViewModel
    {

        #region Properties

        private ObservableCollection<ConsumerDiscountHistory> discountCodes;
        public ObservableCollection<ConsumerDiscountHistory> DiscountCodes
        {
            get => this.discountCodes;
            set
            {
                this.discountCodes = value;
                OnPropertyChanged("DiscountCodes");
            }
        }

        private bool hasDiscounts;
        public bool HasDiscounts
        {
            get => this.hasDiscounts;
            set
            {
                this.hasDiscounts = value;
                OnPropertyChanged("HasDiscounts");
            }
        }

        #endregion
        
        public PastPromotionsViewModel()
        {
            ObservableCollection<ConsumerDiscountHistory> discountCodes = new ObservableCollection<ConsumerDiscountHistory>();
            // The entries are the account's own objects, so the changes below stay on
            // App.CustomerInfo and are applied again if the page is built again.
            if (App.CustomerInfo.ActiveAccount.DiscountHistory.Count > 0)
            {
                this.HasDiscounts = true;
                foreach (var discountCode in App.CustomerInfo.ActiveAccount.DiscountHistory)
                {
                    if (string.IsNullOrEmpty(discountCode.Name))
                    {
                        discountCode.Name = "Discount";
                    }
                    // Abs shows every amount as positive, so -5.00 and 5.00 both display as 5.00.
                    discountCode.Amount = System.Math.Abs(discountCode.Amount);
                    // ToLocalTime treats a date of unspecified kind as UTC and returns a date
                    // already marked local unchanged.
                    discountCode.DateUsed = discountCode.DateUsed.ToLocalTime();
                    discountCodes.Add(discountCode);
                }
            }
            else
            {
                this.HasDiscounts = false;
            }
            DiscountCodes = discountCodes;
        }

    }
}
