/*
 * Drives the checkout review screen for the order held in App.CurrentOrder. The constructor copies
 * that order's product lines, prices and selected special-instruction options into bindable
 * properties, and sizes two lists from their item counts. ApplyDiscountAsync sends the order with
 * the entered promo code through the checkout API and replaces it with the server's version,
 * marking a discount when a "Discount" line comes back. PlaceOrderAsync pays with the default
 * card, shows a confirmation popup, records the placed order and its addresses in app state and
 * local storage, then returns to the orders tab. The displayed card follows messages about default
 * card changes.
 */
namespace CustomerApp.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using CustomerApp.Views;
    using Mivolin.App;
    using Microsoft.AppCenter.Analytics;
    using Neon.Collections;
    using Neon.Data;
    using Neon.Diagnostics;
    using Newtonsoft.Json;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using AppHelper = Mivolin.App.AppHelper;

    /// <summary>
    /// View model for order review page.
    /// </summary>
    internal class OrderReviewViewModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Row heights for the product grid and the instruction list, computed from item counts: 20
        /// or 22 per product line and 22 per instruction.
        /// </summary>
        private int productGridHeight;
        private int optionCollectionHeight;

        #endregion

        #region Public Properties

        private CustomerOrder order { get; set; }

        /// <summary>
        /// Order to be displayed on the review page
        /// </summary>
        public CustomerOrder Order
        {
            get { return order; }
            set
            {
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        private CustomerPrice discountedPrice { get; set; }

        /// <summary>
        /// The price of the order after discount
        /// </summary>
        public CustomerPrice DiscountedPrice
        {
            get { return discountedPrice; }
            set
            {
                discountedPrice = value;
                OnPropertyChanged(nameof(DiscountedPrice));
            }
        }

        private CustomerPrice productPrice { get; set; }

        /// <summary>
        /// The price of the products in the orders
        /// </summary>
        public CustomerPrice ProductPrice
        {
            get { return productPrice; }
            set
            {
                productPrice = value;
                OnPropertyChanged(nameof(ProductPrice));
            }
        }

        private bool hasDiscount { get; set; }

        /// <summary>
        /// Bool stating if the order has a discount
        /// </summary>
        public bool HasDiscount
        {
            get { return hasDiscount; }
            set
            {
                hasDiscount = value;
                OnPropertyChanged(nameof(HasDiscount));
            }
        }

        private bool orderButtonEnabled { get; set; }

        /// <summary>
        /// Enables and disables the order button
        /// </summary>
        public bool OrderButtonEnabled
        {
            get { return orderButtonEnabled; }
            set
            {
                orderButtonEnabled = value;
                OnPropertyChanged(nameof(OrderButtonEnabled));
            }
        }

        private bool applyDiscountButtonEnabled { get; set; }

        /// <summary>
        /// Enables and disables the discount code button
        /// </summary>
        public bool ApplyDiscountButtonEnabled
        {
            get { return applyDiscountButtonEnabled; }
            set
            {
                applyDiscountButtonEnabled = value;
                OnPropertyChanged(nameof(ApplyDiscountButtonEnabled));
            }
        }

        private string promoCodeText { get; set; }

        /// <summary>
        /// The discount code entered by the customer
        /// </summary>
        public string PromoCodeText
        {
            get { return promoCodeText; }
            set
            {
                promoCodeText = value;
                OnPropertyChanged(nameof(PromoCodeText));
            }
        }

        private CustomerOrderProduct orderProduct { get; set; }

        /// <summary>
        /// The first order product on the order that is neither a discount nor a duffel
        /// </summary>
        public CustomerOrderProduct OrderProduct
        {
            get { return orderProduct; }
            set
            {
                orderProduct = value;
                OnPropertyChanged(nameof(OrderProduct));
            }
        }

        private ObservableCollection<CustomerOrderProduct> orderProducts { get; set; }

        /// <summary>
        /// The order products on the order
        /// </summary>
        public ObservableCollection<CustomerOrderProduct> OrderProducts
        {
            get { return orderProducts; }
            set
            {
                orderProducts = value;
                // Every assignment also recomputes OrderProduct as the first line that is neither
                // "Discount" nor "standard-duffel"; FirstOrDefault leaves it null when no such
                // line exists.
                OrderProduct = value.Where(p => p.Name != "Discount" && p.ProductId != "standard-duffel").FirstOrDefault();
                OnPropertyChanged(nameof(OrderProducts));
            }
        }

        private ObservableCollection<CustomerSpecialInstructionOption> customerSpecialInstructionOptions { get; set; }

        /// <summary>
        /// The instructions in the wash and fold instructions
        /// </summary>
        public ObservableCollection<CustomerSpecialInstructionOption> CustomerSpecialInstructionOptions
        {
            get { return customerSpecialInstructionOptions; }
            set
            {
                customerSpecialInstructionOptions = value;
                OnPropertyChanged(nameof(CustomerSpecialInstructionOptions));
            }
        }

        private ObservableCollection<string> specialWashInstructions { get; set; }

        /// <summary>
        /// Display strings built in the constructor, each the selected option's name followed by
        /// the lower-cased instruction name, e.g. option "Cold" on instruction "Water" gives "Cold
        /// water".
        /// </summary>
        public ObservableCollection<string> SpecialWashInstructions
        {
            get { return specialWashInstructions; }
            set
            {
                specialWashInstructions = value;
                OnPropertyChanged(nameof(SpecialWashInstructions));
            }
        }

        private AbridgedPaymentCard paymentCard { get; set; }

        /// <summary>
        /// Card to be used for the payment of the order
        /// </summary>
        public AbridgedPaymentCard PaymentCard
        {
            get { return paymentCard; }
            set
            {
                paymentCard = value;
                OnPropertyChanged(nameof(PaymentCard));
            }
        }

        public int ProductGridHeight
        {
            get { return productGridHeight; }
            set
            {
                productGridHeight = value;
                OnPropertyChanged(nameof(ProductGridHeight));
            }
        }

        public int OptionCollectionHeight
        {
            get { return optionCollectionHeight; }
            set
            {
                optionCollectionHeight = value;
                OnPropertyChanged(nameof(OptionCollectionHeight));
            }
        }
        #endregion

        #region ICommands
        public ICommand ChoosePaymentMethodCommand { get; set; }

        public ICommand ApplyDiscountCommand { get; set; }

        public ICommand PlaceOrderCommand { get; set; }

        #endregion

        #region Constructor

        public OrderReviewViewModel()
        {
            ApplyDiscountButtonEnabled = true;
            // Starts empty, so ApplyDiscountAsync sends an empty code unless the customer types
            // one.
            PromoCodeText = "";

            // HasDiscount starts from App.AppliedDiscount; applying a valid promo code later sets
            // it.
            if (App.AppliedDiscount != null)
            {
                HasDiscount = true;
            }
            else
            {
                HasDiscount = false;
            }

            ChoosePaymentMethodCommand = new Command(() =>
            {
                // The returned navigation task is not awaited.
                Shell.Current.GoToAsync($"paymentmethod");
            });

            ApplyDiscountCommand = new Command(async () =>
            {
                await ApplyDiscountAsync();
            });

            PlaceOrderCommand = new Command(async () =>
            {
                await PlaceOrderAsync();
            });

            // Order is the same object as App.CurrentOrder, so setting DiscountCode on Order in
            // ApplyDiscountAsync also changes App.CurrentOrder until Order is replaced by the
            // server response.
            Order = App.CurrentOrder;
            OrderProducts = App.CurrentOrder.OrderProducts;
            // Counts every line, including discount and duffel lines, at 20 each; after a discount
            // is applied the grid is sized at 22 each, e.g. 3 lines give 60 here and 66
            // afterwards.
            ProductGridHeight = 20 * App.CurrentOrder.OrderProducts.Count();
            // A separate copy of the total; ApplyDiscountAsync never assigns it, so it keeps the
            // total the review page opened with.
            ProductPrice = new CustomerPrice { Amount = Order.Total.Amount, Currency = Order.Total.Currency, Symbol = Order.Total.Symbol };
            DiscountedPrice = GetDiscountedPrice(Order.Total);
            SpecialWashInstructions = new ObservableCollection<string>();

            // Assumes at least one product that is neither Discount nor duffel; otherwise
            // FirstOrDefault returns null and the constructor throws. An instruction with no
            // selected option is skipped.
            foreach (var instruction in OrderProducts.Where(p => p.Name != "Discount" && p.ProductId != "standard-duffel").FirstOrDefault().SpecialInstructions)
            {
                // Only the first option with IsSelected true is used for each instruction.
                var specialInstruction = (instruction.Options.Where(o => o.IsSelected == true)).FirstOrDefault();
                if (specialInstruction == null)
                {
                    continue;
                }
                SpecialWashInstructions.Add(specialInstruction.Name + " " + instruction.Name.ToLower());
            }

            // 22 per instruction line, e.g. two selected instructions give 44.
            OptionCollectionHeight = SpecialWashInstructions.Count() * 22;


            // May be null when no default card exists; PlaceOrderAsync reads
            // App.DefaultPaymentCard directly rather than this property.
            PaymentCard = App.DefaultPaymentCard;

            // Both subscriptions are registered for this instance; a new default card replaces the
            // displayed one, and any deletion message clears it regardless of which card the
            // message carries.
            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "NewDefaultCard", (card) =>
            {
                PaymentCard = card;
            });

            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "DefaultCardDeleted", (card) =>
            {
                PaymentCard = null;
            });
        }
        #endregion

        /// <summary>
        /// Applies the discount code to the current customer order if the code exist
        /// </summary>
        public async Task ApplyDiscountAsync()
        {
            try
            {
                // Disabled during the request to block repeat taps; both the success path and the
                // catch turn it back on.
                ApplyDiscountButtonEnabled = false;
                // The promo code travels on the order itself, and the checkout call returns a
                // recalculated order.
                Order.DiscountCode = PromoCodeText;
                CustomerOrder newOrder = await App.CustomerApiClient.Checkout.ProcessConsumerCheckoutAsync(Order);

                // The server's order replaces the local one, and the OrderProducts setter
                // recomputes OrderProduct from its lines.
                Order = newOrder;
                OrderProducts = Order.OrderProducts;
                ProductGridHeight = 22 * Order.OrderProducts.Count();

                // A code counts as applied only if the returned order contains a line named
                // "Discount"; a code the server ignores is logged as a failure without any alert.
                if (Order.OrderProducts.Where(d => d.Name == "Discount").Count() > 0)
                {
                    HasDiscount = true;
                    await AppHelper.LogEventAsync("successAddedDiscount", $"discount={Order.DiscountCode}");
                }
                else
                {
                    await AppHelper.LogEventAsync("failAddedDiscount", $"discount={PromoCodeText}");
                }

                // DiscountedPrice is updated only when the order has a discount.
                if (HasDiscount)
                {
                    // HasDiscount is never set back to false in this method, so once a discount
                    // exists from App.AppliedDiscount or an earlier code, DiscountedPrice follows
                    // the returned total even when this code adds no discount line.
                    DiscountedPrice = new CustomerPrice { Amount = Order.Total.Amount, Currency = Order.Total.Currency, Symbol = Order.Total.Symbol };
                }

                ApplyDiscountButtonEnabled = true;
            }
            catch (Exception e)
            {
                // On an exception the previous Order is kept; the button is re-enabled and the
                // failure is logged before the alert is shown.
                ApplyDiscountButtonEnabled = true;
                await AppHelper.LogEventAsync("failAddedDiscount", $"discount={PromoCodeText}");
                _ = AppHelper.LogExceptionAsync(e);
                await Application.Current.MainPage.DisplayAlert("Oops!", "Could not apply discount", "Ok");
            }
        }

        /// <summary>
        /// Submits the order to the server
        /// </summary>
        public async Task PlaceOrderAsync()
        {
            try
            {
                // Disabled for the whole attempt; the finally block turns it back on at every
                // exit, including the early return for payment errors and after the final
                // navigation.
                OrderButtonEnabled = false;
                var defaultCard = App.DefaultPaymentCard;

                if (defaultCard == null)
                {
                    // Throwing sends a missing card to the outer catch, so the customer sees the
                    // general error alert.
                    throw new NullReferenceException("Default card is null.");
                }

                // The default card's Stripe payment method id is attached to the order before it
                // is submitted.
                Order.PaymentMethodId = defaultCard.StripePaymentMethodId;

                PlaceCustomerOrderResult placeOrderResult = await App.CustomerApiClient.Orders.PlaceOrderAsync(new PlaceCustomerOrderPayload
                {
                    CustomerOrder = Order
                });

                if (placeOrderResult.Error != null)
                {
                    // Error codes that parse as a StripeErrorCodes value are shown as a payment
                    // problem and the method returns without changing app state; any other error
                    // is thrown into the outer catch.
                    if (Enum.TryParse(placeOrderResult.Error.ErrorCode, out StripeErrorCodes stripeError))
                    {
                        await Application.Current.MainPage.DisplayAlert("Payment Error", $"{placeOrderResult.Error.Description}. Please check your payment info.", "Ok");
                        return;
                    }
                    else
                    {
                        throw new Exception(placeOrderResult.Error.Description);
                    }
                }

                // The confirmation popup is pushed before any app state is updated.
                await PopupNavigation.Instance.PushAsync(new OrderConfirmPopup(), true);

                // From here App.CurrentOrder is the placed order returned by the server, not the
                // reviewed one.
                App.CurrentOrder = placeOrderResult.CustomerOrder;
                var orderProduct = App.CurrentOrder.OrderProducts.Where(p => p.Name != "Discount" && p.ProductId != "standard-duffel").FirstOrDefault();
                // Logged without awaiting; the currency is passed as "USD" whatever Total.Currency
                // holds.
                _ = AppHelper.LogPurchaseAsync(orderProduct.ProductId, orderProduct.Name, orderProduct.Quantity, (double)App.CurrentOrder.Total.Amount, (double)App.CurrentOrder.Total.Tax, "USD", App.CurrentOrder.DiscountCode);
                App.HasOrderInProgress = true;
                // Writes a freshly generated UUID under the currentOrderId key of the local
                // database.
                AppHelper.SaveStringValueToDocument(App.LocalDb, "currentOrderId", "id", EntityHelper.CreateUuid());

                // The list is created when absent so the pickup and delivery addresses can be
                // added; Contains uses StreetAddress's equality to decide whether an address is
                // already present.
                if (App.CustomerInfo.ActiveAccount.Addresses == null)
                {
                    App.CustomerInfo.ActiveAccount.Addresses = new ObservableCollection<StreetAddress>();
                }

                var address = App.CurrentOrder.PickUpAddress;

                if (address != null && !App.CustomerInfo.ActiveAccount.Addresses.Contains(address))
                {
                    App.CustomerInfo.ActiveAccount.Addresses.Add(address);
                }

                address = App.CurrentOrder.DeliveryAddress;

                if (address != null && !App.CustomerInfo.ActiveAccount.Addresses.Contains(address))
                {
                    App.CustomerInfo.ActiveAccount.Addresses.Add(address);
                }

                // The pickup address becomes the default and is saved as JSON under
                // addresses/default; a failed save is only logged, so the order flow continues.
                App.DefaultPickupAddress = App.CurrentOrder.PickUpAddress;

                try
                {
                    AppHelper.SaveStringValueToDocument(App.LocalDb, "addresses", "default", JsonConvert.SerializeObject(App.DefaultPickupAddress));
                }
                catch (Exception e)
                {
                    _ = AppHelper.LogExceptionAsync(e);
                }

                App.HasOrderInProgress = true;

                // Waits 3 seconds, then clears the navigation stack without animation and switches
                // to the orders route.
                await Task.Delay(3000);
                await Shell.Current.Navigation.PopToRootAsync(false).ConfigureAwait(true);
                await Shell.Current.GoToAsync("//orders");
            }
            catch (Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
                // The alert offers Ok and Cancel, but the choice is discarded and the method
                // returns either way.
                await Application.Current.MainPage.DisplayAlert("Error", "An error occurred placing your order. Please try again.", "Ok", "Cancel");
                return;
            }
            finally
            {
                OrderButtonEnabled = true;
            }
        }
    }
}
