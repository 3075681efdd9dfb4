/*
 * Shows the view model's payment cards and re-assigns the list's source when "AddCard" or
 * "CardDeleted" messages arrive. Selecting a card saves it through CardStorageHelper and
 * broadcasts "NewDefaultCard". The clear button asks for confirmation before deleting through the
 * view model.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomerApp.ViewModels;
using CustomerApp.Helpers;
using Mivolin.App;

namespace CustomerApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodPage : ContentPage
    {
        /// <summary>
        /// One view model instance serves as binding context, list source and delete target.
        /// </summary>
        PaymentMethodViewModel paymentMethodViewModel;

        public PaymentMethodPage()
        {
            InitializeComponent();

            paymentMethodViewModel = new PaymentMethodViewModel();
            BindingContext = paymentMethodViewModel;

            cardListView.ItemsSource = paymentMethodViewModel.PaymentMethods;

            //Update view when new card is added.
            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "AddCard", card =>
            {
                cardListView.ItemsSource = paymentMethodViewModel.PaymentMethods;
            });

            //Update view when card is deleted.
            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "CardDeleted", card =>
            {
                cardListView.ItemsSource = paymentMethodViewModel.PaymentMethods;
            });
        }

        void cardListView_ItemTapped(object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            // The selection can be empty, for example when it is cleared, so a null card returns
            // early.
            var selectedCard = e.CurrentSelection.FirstOrDefault() as AbridgedPaymentCard;
            if (selectedCard == null)
                return;

            CardStorageHelper.SaveCard(selectedCard);
            
            MessagingCenter.Send(selectedCard, "NewDefaultCard");
        }

        async void clearButton_Clicked(object sender, EventArgs e)
        {
            // Each row's button inherits that row's card as its binding context.
            AbridgedPaymentCard card = ((ImageButton)sender).BindingContext as AbridgedPaymentCard;

            bool confirmed = await DisplayAlert("Confirm Removal", "Delete card ending in " + card.LastFour + "?", "Yes", "Cancel");

            if (confirmed)
            {
                await paymentMethodViewModel.DeleteCardAsync(card);
            }
            // Editing is switched off whether the user confirmed or cancelled.
            paymentMethodViewModel.EditingEnabled = false;
        }
    }
}
