/*
 * Backs the promotions screen: the constructor wires navigation to past promotions and a share
 * command. It then fills DiscountCodes from the account's referral discounts and sets HasDiscounts
 * from the count. GetDiscountCodes edits each referral discount in place, filling a missing expiry
 * and renaming two known ids, before the discount reaches the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class PromotionsViewModel : BaseViewModel
    {

        #region Properties

        public ICommand PastPromotionsCommand { get; set; }
        public ICommand DiscountSelectedCommand { get; set; }
        public ICommand ReferralCommand { get; set; }

        private ObservableCollection<DiscountCode> discountCodes;
        public ObservableCollection<DiscountCode> DiscountCodes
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

        private bool referralButtonEnabled { get; set; }
        public bool ReferralButtonEnabled
        {
            get => referralButtonEnabled;
            set
            {
                this.referralButtonEnabled = value;
                OnPropertyChanged("ReferralButtonEnabled");
            }
        }

        #endregion

        #region Constructors

        public PromotionsViewModel()
        {
            this.ReferralButtonEnabled = true;
            this.PastPromotionsCommand = new Command(() =>
            {
                _ = Shell.Current.GoToAsync("pastpromotions");
            });

            this.DiscountSelectedCommand = new Command<object>((arg) =>
            {

            });

            // Unlike the invitations screen, the shared text uses ReferralDiscount directly and a
            // download link without the code appended.
            this.ReferralCommand = new Command(async() =>
            {
                // The button is disabled while the share request is pending and enabled again when
                // it completes.
                this.ReferralButtonEnabled = false;
                await Share.RequestAsync(new ShareTextRequest
                {
                    Title = "Mivolin Discount Code",
                    Text = $"Need clean laundry delivered? Use discount code {App.CustomerInfo.ActiveAccount.ReferralDiscount} to get $5 off your first " +
                $"Mivolin Laundry order! Download Mivolin Laundry here https://mivolin.example/referral-download",
                });
                this.ReferralButtonEnabled = true;
            });
            // GetDiscountCodes returns an empty collection rather than null when there is nothing
            // to show, so Count gives 0 and HasDiscounts becomes false.
            this.DiscountCodes = this.GetDiscountCodes();
            if (DiscountCodes.Count > 0)
            {
                this.HasDiscounts = true;
            }
            else
            {
                this.HasDiscounts = false;
            }
        }

        #endregion

        #region Private Methods
        private ObservableCollection<DiscountCode> GetDiscountCodes()
        {
            ObservableCollection<DiscountCode> discountCodes = new ObservableCollection<DiscountCode>();
            // A null account or a null list makes the comparison null > 0, which is false, so the
            // collection stays empty.
            if (App.CustomerInfo.ActiveAccount?.ReferralDiscounts?.Count > 0)
            {
                foreach(var discount in App.CustomerInfo.ActiveAccount.ReferralDiscounts)
                {
                    // A discount with no expiration gets one 365 days from today. The object
                    // itself is updated, so that date is fixed the first time this runs and is not
                    // recomputed on later visits.
                    if (!discount.ExpirationDate.HasValue)
                    {
                        discount.ExpirationDate = DateTime.Today.AddDays(365);
                    }

                    // Only these two ids are renamed. Every other discount keeps its own Name.
                    if (discount.Id == "Refer1" || discount.Id == "Refer2")
                    {
                        discount.Name = "Referral Discount";
                    }

                    discountCodes.Add(discount);
                }
            }
            return discountCodes;
        }
        #endregion

    }
}
