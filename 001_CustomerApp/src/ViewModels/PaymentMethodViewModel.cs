/*
 * Backs the wallet screen by listing the cards in App.CustomerInfo.Cards and rebuilding that list
 * whenever an "AddCard" message arrives. Its commands open the add-card page and switch on an
 * editing flag. DeleteCardAsync removes a card on the server first and only then from the list and
 * from local card storage.
 */
namespace CustomerApp.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using CustomerApp.Helpers;
    using CustomerApp.Views;
    using Mivolin.App;
    using Microsoft.AppCenter.Crashes;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;

    /// <summary>
    /// Wallet View Model
    /// </summary>
    public class PaymentMethodViewModel : BaseViewModel
    {
        #region Private Fields

        private ObservableCollection<AbridgedPaymentCard> paymentMethods;

        private bool editingEnabled;

        #endregion

        #region Public Properties

        public ObservableCollection<AbridgedPaymentCard> PaymentMethods
        {
            get { return paymentMethods; }
            set
            {
                paymentMethods = value;
                OnPropertyChanged(nameof(PaymentMethods));
            }
        }

        public bool EditingEnabled
        {
            get { return editingEnabled; }
            set
            {
                editingEnabled = value;
                OnPropertyChanged(nameof(EditingEnabled));
            }
        }

        #endregion

        #region ICommands
        public ICommand AddCardCommand { get; set; }
        public ICommand EditCardCommand { get; set; }
        public ICommand CardTappedCommand { get; set; }
        #endregion

        #region Constructors
        public PaymentMethodViewModel()
        {
            // A new collection holding the cards from App.CustomerInfo.Cards; removing items from
            // PaymentMethods does not remove them from that source list.
            PaymentMethods = new ObservableCollection<AbridgedPaymentCard>(App.CustomerInfo.Cards);

            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "AddCard", (card) =>
            {
                // The message payload is ignored; the list is rebuilt from App.CustomerInfo.Cards,
                // so the sender must update that list before sending.
                PaymentMethods = new ObservableCollection<AbridgedPaymentCard>(App.CustomerInfo.Cards);
            });

            AddCardCommand = new Command(() =>
            {
                Shell.Current.GoToAsync($"addcard");
            });

            EditCardCommand = new Command(() =>
            {
                // Nothing in this class sets EditingEnabled back to false.
                EditingEnabled = true;
            });
        }
        #endregion

        /// <summary>
        /// Deletes the given card on the server, removes it from the list
        /// and from local card storage
        /// </summary>
        public async Task DeleteCardAsync(AbridgedPaymentCard card)
        {
            try
            {
                // Server deletion runs first; if it throws, the catch only logs the exception and
                // the card stays both in PaymentMethods and in local storage.
                await App.CustomerApiClient.AbridgedPaymentCards.DeleteAbridgedPaymentCardByIdAsync(card.Id, App.CustomerInfo.ActiveAccount.Id);
                PaymentMethods.Remove(card);
                CardStorageHelper.RemoveCard(card);
            }
            catch(Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
            }
        }
    }
}
