/*
 * Builds the account screen's state from App.CustomerInfo once, in the constructor: visibility
 * flags first, then display strings, then the navigation commands. InitStrings reads
 * HasInvitedFriends, so InitVisibility has to run before it. None of the values are refreshed
 * later, so they show the account as it was at construction. Each command either opens an external
 * web page through Launcher or moves to a Shell route by name, and discards the returned task.
 */
using Castle.Core.Internal;
using Mivolin.App;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        /// <summary>
        /// Each private auto-property backs a public property whose setter raises PropertyChanged
        /// with the literal property name, so bound views refresh. The event fires on every set,
        /// even when the value is unchanged.
        /// </summary>
        private string name { get; set; }
        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        private string phone { get; set; }
        public string Phone
        {
            get => phone;
            set
            {
                phone = value;
                OnPropertyChanged("Phone");
            }
        }
        private string appVersion { get; set; }
        public string AppVersion
        {
            get => appVersion;
            set
            {
                appVersion = value;
                OnPropertyChanged("AppVersion");
            }
        }

        private string inviteButtonSubText { get; set; }
        public string InviteButtonSubText
        {
            get => this.inviteButtonSubText;
            set
            {
                this.inviteButtonSubText = value;
                OnPropertyChanged("InviteButtonSubText");
            }
        }
        private bool hasCoupons { get; set; }
        public bool HasCoupons
        {
            get => this.hasCoupons;
            set
            {
                this.hasCoupons = value;
                OnPropertyChanged("HasCoupons");
            }
        }

        private bool hasNewCoupons { get; set; }
        public bool HasNewCoupons
        {
            get => this.hasNewCoupons;
            set
            {
                this.hasNewCoupons = value;
                OnPropertyChanged("HasNewCoupons");
            }
        }

        private bool hasInvitedFriends { get; set; }
        public bool HasInvitedFriends
        {
            get => this.hasInvitedFriends;
            set
            {
                this.hasInvitedFriends = value;
                OnPropertyChanged("HasInvitedFriends");
            }
        }

        public ICommand CovidCommand { get; set; }
        public ICommand ManageAccountCommand { get; set; }
        public ICommand PaymentMethodCommand { get; set; }
        public ICommand CouponCommand { get; set; }
        public ICommand ReferralCommand { get; set; }
        public ICommand SupportCommand { get; set; }
        public ICommand AboutCommand { get; set; }

        /// <summary>
        /// Order matters: InitStrings picks the invite sub-text from HasInvitedFriends, which
        /// InitVisibility sets.
        /// </summary>
        public AccountViewModel()
        {
            this.InitVisibility();
            this.InitStrings();
            InitNavCommands();
        }

        private void InitNavCommands()
        {
            this.CovidCommand = new Command(() =>
            {
                // The task from OpenAsync is not awaited, so the command returns before the
                // browser opens.
                Launcher.OpenAsync(new Uri("https://www.mivolin.example"));
            });

            this.ManageAccountCommand = new Command(() =>
            {
                Launcher.OpenAsync(new Uri("https://www.mivolin.example"));
            });

            this.PaymentMethodCommand = new Command(() =>
            {
                // The route strings are resolved by Shell's registered routes. The GoToAsync task
                // is discarded, so the command does not wait for navigation to finish.
                _ = Shell.Current.GoToAsync("paymentmethod");
            });

            this.CouponCommand = new Command(() =>
            {
                _ = Shell.Current.GoToAsync("promotions");
            });

            this.ReferralCommand = new Command(() =>
            {
                _ = Shell.Current.GoToAsync("invitations");
            });

            SupportCommand = new Command(() =>
            {
                _ = Shell.Current.GoToAsync("support");
            });

            this.AboutCommand = new Command(() =>
            {
                Launcher.OpenAsync(new Uri("https://www.mivolin.example"));
            });
        }

        private void InitVisibility()
        {
            // HasCoupons is true when any discount source exists on the account. HasNewCoupons is
            // set true whatever the account holds.
            this.HasCoupons = CheckDiscounts();
            this.HasNewCoupons = true;
            // A referral count of 1 or more marks friends as invited. A count of 0 or below sets
            // it false.
            if (App.CustomerInfo.ActiveAccount.ReferralCount > 0)
            {
                this.HasInvitedFriends = true;
            }
            else
            {
                this.HasInvitedFriends = false;
            }
        }

        private void InitStrings()
        {
            this.Name = App.CustomerInfo.User.FirstName + " " + App.CustomerInfo.User.LastName;
            this.Phone = App.CustomerInfo.User.Phone.Number.ToPhoneNumber();
            // VersionTracking supplies the installed version and build, giving the word Version,
            // then the version string, then the build in parentheses.
            this.AppVersion = $"Version {VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})";
            // Users who have already referred someone see the smaller reward text. Everyone else
            // sees the free-bag text.
            if (HasInvitedFriends)
            {
                this.InviteButtonSubText = $"Get $5 off your next bag";
            }
            else
            {
                this.InviteButtonSubText = $"Get your next bag free!";
            }
        }

        /// <summary>
        /// Checks four discount sources in a fixed order and returns true at the first one present:
        /// a new-user discount, a non-empty referral list, a non-empty discount code, then a
        /// support discount. A null ReferralDiscounts makes the comparison null &gt; 0, which is
        /// false. Example: no new-user discount, a null list, an empty code and a support discount
        /// set give false, false, false, then true.
        /// </summary>
        private bool CheckDiscounts()
        {
            if(App.CustomerInfo.ActiveAccount.NewUserDiscount != null)
            {
                return true;
            }
            else if (App.CustomerInfo.ActiveAccount.ReferralDiscounts?.Count > 0)
            {
                return true;
            }
            else if (!App.CustomerInfo.ActiveAccount.DiscountCode.IsNullOrEmpty())
            {
                return true;
            }
            else if (App.CustomerInfo.ActiveAccount.SupportDiscount != null)
            {
                return true;
            }
            return false;
        }
    }
}
