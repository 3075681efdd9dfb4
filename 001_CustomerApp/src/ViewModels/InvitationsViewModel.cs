/*
 * Backs the invite-friends screen: the constructor copies the account's referral code and referral
 * count into bindable properties and builds three commands. Each command clears its own enabled
 * flag while it works and sets it again afterwards, so the bound control can be greyed out during
 * the action. Copying puts the code on the clipboard and reports the outcome in an alert. Sharing
 * builds a download link that ends with the code and opens the platform share sheet.
 */
using Mivolin.App;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class InvitationsViewModel : BaseViewModel
    {

        #region Properties

        private string referralCode;
        public string ReferralCode
        {
            get => this.referralCode;
            set
            {
                this.referralCode = value;
                OnPropertyChanged("ReferralCode");
            }
        }

        public ICommand LearnMoreCommand { get; set; }

        public ICommand ReferralCommand { get; set; }

        public ICommand CopyCodeCommand { get; set; }

        private bool learnMoreEnabled;
        public bool LearnMoreEnabled
        {
            get => learnMoreEnabled;
            set
            {
                this.learnMoreEnabled = value;
                OnPropertyChanged("LearnMoreEnabled");
            }
        }

        private bool codeFrameEnabled;
        public bool CodeFrameEnabled 
        { 
            get => codeFrameEnabled;
            set
            {
                this.codeFrameEnabled = value;
                OnPropertyChanged("CodeFrameEnabled");
            }
        }

        private bool referralButtonEnabled;
        public bool ReferralButtonEnabled
        {
            get => referralButtonEnabled;
            set
            {
                this.referralButtonEnabled = value;
                OnPropertyChanged("ReferralButtonEnabled");
            }
        }

        private bool hasInvitedFriends;
        public bool HasInvitedFriends
        {
            get => hasInvitedFriends;
            set
            {
                this.hasInvitedFriends = value;
                OnPropertyChanged("HasInvitedFriends");
            }
        }

        #endregion

        #region Constructors

        public InvitationsViewModel()
        {
            // ReferralDiscount holds the code text that the commands below copy and share.
            this.ReferralCode = App.CustomerInfo.ActiveAccount.ReferralDiscount;
            this.LearnMoreEnabled = true;
            this.CodeFrameEnabled = true;
            this.ReferralButtonEnabled = true;

            // HasInvitedFriends is only ever set true here. With no referrals it keeps its default
            // of false.
            if(App.CustomerInfo.ActiveAccount.ReferralCount > 0)
            {
                this.HasInvitedFriends = true;
            }

            this.LearnMoreCommand = new Command(() =>
            {
                this.LearnMoreEnabled = false;
                Launcher.OpenAsync(new Uri("https://www.mivolin.example"));
                this.LearnMoreEnabled = true;
            });

            this.CopyCodeCommand = new Command(async() =>
            {
                this.CodeFrameEnabled = false;
                // The copy event is logged before the clipboard write, so it is recorded whether
                // or not the copy succeeds.
                await AppHelper.LogEventAsync("referralCodeCopied");
                try
                {
                    await Clipboard.SetTextAsync(ReferralCode);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Success", $"Code copied", "Ok");
                }
                catch(Exception e)
                {
                    // Exception logging is started without awaiting it, so the failure alert
                    // appears straight away.
                    _ = AppHelper.LogExceptionAsync(e);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Oops!", "Could not copy code", "Ok");
                }
                this.CodeFrameEnabled = true;
            });

            this.ReferralCommand = new Command(async() =>
            {
                this.ReferralButtonEnabled = false;
                // The code is appended to the path as it stands: a code of ABC gives a link ending
                // in /referral-download/ABC.
                string link = "https://mivolin.example/referral-download/" + this.ReferralCode;
                await AppHelper.LogEventAsync("inviteFriendsButtonClicked");
                // The button stays disabled until the share request task completes.
                await Share.RequestAsync(new ShareTextRequest
                {
                    Title = "Mivolin Discount Code",
                    Text = $"Need clean laundry delivered? Use discount code {this.ReferralCode} to get $5 off your first " +
                    $"Mivolin Laundry order! Download Mivolin Laundry here {link}",
                });
                this.ReferralButtonEnabled = true;
            });
        }

        #endregion

    }
}
