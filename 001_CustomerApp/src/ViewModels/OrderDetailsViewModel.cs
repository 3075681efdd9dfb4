/*
 * Drives an order screen for the product in App.SelectedProduct. It holds the pickup and delivery
 * dates, time windows, addresses, payment card, quantity and prices that the page binds to, and
 * turns them into a checkout request. The constructor wires the commands and message
 * subscriptions, then fills prices, addresses and window lists through InitializeProduct. Setters
 * for Product, PaymentCard, the addresses and PickupDate recompute dependent state, so one
 * assignment can run SetDeliveryDate, RenderTimeWindows and VerifyValidOrder. VerifyValidOrder
 * decides whether CheckoutCommand may run. That command builds App.CurrentOrder in CreateOrder,
 * sends it to the checkout API and navigates to the review page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CustomerApp.Helpers;
using Mivolin.App;
using Neon.Data;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class OrderDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Setting the product only re-runs validation. This setter raises no change notification
        /// of its own.
        /// </summary>
        CustomerProduct product { get; set; }
        public CustomerProduct Product
        {
            get => product;
            set
            {
                product = value;
                VerifyValidOrder();
            }
        }

        /// <summary>
        /// Added to the end of the earliest pickup window in GetDeliveryDate. It is assigned as the
        /// last step of the constructor, so it is still zero during the constructor's earlier
        /// PickupDate assignment.
        /// </summary>
        TimeSpan minTurnaroundTime { get; set; }
        public TimeSpan MinTurnaroundTime
        {
            get => minTurnaroundTime;
            set
            {
                minTurnaroundTime = value;
                OnPropertyChanged(nameof(MinTurnaroundTime));
            }
        }


        /// <summary>
        /// Set by SetPickupDate to today, or to tomorrow once the latest pickup window start of the
        /// day has passed.
        /// </summary>
        DateTime minPickupDate { get; set; }
        public DateTime MinPickupDate
        {
            get => minPickupDate;
            set
            {
                minPickupDate = value;
                OnPropertyChanged(nameof(MinPickupDate));
            }
        }

        /// <summary>
        /// Set by SetPickupDate to 14 days after today.
        /// </summary>
        DateTime maxPickupDate { get; set; }
        public DateTime MaxPickupDate
        {
            get => maxPickupDate;
            set
            {
                maxPickupDate = value;
                OnPropertyChanged(nameof(MaxPickupDate));
            }
        }

        /// <summary>
        /// SetPickupDate copies PreviousMonthTextColor into this when today can no longer be
        /// booked, so today gets the previous-month color.
        /// </summary>
        Color todayTextColor { get; set; }
        public Color TodayTextColor
        {
            get => todayTextColor;
            set
            {
                todayTextColor = value;
                OnPropertyChanged(nameof(TodayTextColor));
            }
        }
        Color previousMonthTextColor { get; set; }
        public Color PreviousMonthTextColor
        {
            get => previousMonthTextColor;
            set
            {
                previousMonthTextColor = value;
                OnPropertyChanged(nameof(PreviousMonthTextColor));
            }
        }

        /// <summary>
        /// Set once in the constructor from the product's header image, with no change
        /// notification.
        /// </summary>
        public string HeaderImageSource { get; set; }

        /// <summary>
        /// Undiscounted total for the order. It starts as a copy of the product's unit price and is
        /// replaced by CalculatePrice with (unit price + priced options) × quantity.
        /// </summary>
        CustomerPrice productPrice { get; set; }
        public CustomerPrice ProductPrice
        {
            get => productPrice;
            set
            {
                productPrice = value;
                OnPropertyChanged(nameof(ProductPrice));
            }
        }

        /// <summary>
        /// Result of GetDiscountedPrice applied to ProductPrice, rebuilt with the product's symbol
        /// and currency whenever CalculatePrice runs.
        /// </summary>
        CustomerPrice discountedPrice { get; set; }
        public CustomerPrice DiscountedPrice
        {
            get => discountedPrice;
            set
            {
                discountedPrice = value;
                OnPropertyChanged(nameof(DiscountedPrice));
            }
        }

        /// <summary>
        /// Order quantity. It starts at 1 in the constructor, and the add and subtract commands
        /// keep it between 1 and Product.MaxQty.
        /// </summary>
        int numberOfProducts;
        public int NumberOfProducts
        {
            get => numberOfProducts;
            set
            {
                numberOfProducts = value;
                OnPropertyChanged(nameof(NumberOfProducts));
            }
        }

        /// <summary>
        /// Built in InitializeProduct with quantity 1 and copied instruction groups. CreateOrder
        /// builds its own order product from Product instead of reading this one.
        /// </summary>
        public CustomerOrderProduct CustomerOrderProduct { get; set; }

        /// <summary>
        /// Selected options whose price is above zero, kept in step by OptionChangedCommand and
        /// summed by CalculatePrice. Because only options with a non-null positive Price enter it,
        /// CalculatePrice can read Price.Amount without a null check.
        /// </summary>
        public ObservableCollection<CustomerSpecialInstructionOption> PricedOptions;


        public int ExtraDuffels { get; set; }

        /// <summary>
        /// Comes from App.DefaultPaymentCard and from the NewDefaultCard and DefaultCardDeleted
        /// messages. A null card makes VerifyValidOrder report the order invalid.
        /// </summary>
        AbridgedPaymentCard paymentCard { get; set; }
        public AbridgedPaymentCard PaymentCard
        {
            get => paymentCard;
            set
            {
                paymentCard = value;
                OnPropertyChanged(nameof(PaymentCard));
                VerifyValidOrder();
            }
        }

        /// <summary>
        /// Besides storing the address, the setter derives the two display lines and re-runs
        /// validation.
        /// </summary>
        StreetAddress pickupAddress { get; set; }
        public StreetAddress PickupAddress
        {
            get => pickupAddress;
            set
            {
                pickupAddress = value;
                // The new value is dereferenced here, so it must not be null. InitializeProduct
                // passes an empty StreetAddress rather than null when no address is known. An
                // empty StreetAddress2 gives just StreetAddress1; otherwise the two are joined
                // with a comma and a space.
                if (!String.IsNullOrEmpty(PickupAddress.StreetAddress2))
                {
                    PickupLine1 = PickupAddress.StreetAddress1 + ", " + PickupAddress.StreetAddress2;
                }
                else
                {
                    PickupLine1 = PickupAddress.StreetAddress1;
                }
                // Second display line in the form "City, State Zip, Country".
                PickupLine2 = $"{pickupAddress.City}, {pickupAddress.State} {pickupAddress.ZipCode}, {pickupAddress.Country}";
                // An address whose StreetAddress1 is empty makes this validation mark the order
                // invalid.
                VerifyValidOrder();
                OnPropertyChanged(nameof(PickupAddress));
            }
        }

        /// <summary>
        /// Every assignment in this class sets it together with PickupAddress, to the same address.
        /// </summary>
        StreetAddress deliveryAddress { get; set; }
        public StreetAddress DeliveryAddress
        {
            get => deliveryAddress;
            set
            {
                deliveryAddress = value;
                VerifyValidOrder();
                OnPropertyChanged(nameof(DeliveryAddress));
            }
        }

        string pickupLine1 { get; set; }
        public string PickupLine1
        {
            get => pickupLine1;
            set
            {
                pickupLine1 = value;
                OnPropertyChanged(nameof(PickupLine1));
            }
        }

        string pickupLine2 { get; set; }
        public string PickupLine2
        {
            get => pickupLine2;
            set
            {
                pickupLine2 = value;
                OnPropertyChanged(nameof(PickupLine2));
            }
        }

        DateTime pickupDate { get; set; }
        public DateTime PickupDate
        {
            get => pickupDate;
            set
            {
                // The equality guard skips the delivery-date and window recomputation when the
                // same date is assigned again. This matters when SetPickupDate assigns a
                // MinPickupDate that equals the current date.
                if (value != pickupDate)
                {
                    pickupDate = value;
                    // The delivery date is set before the windows are rendered, because
                    // RenderTimeWindows filters delivery windows against DeliveryDate.
                    SetDeliveryDate();
                    RenderTimeWindows(value);
                    OnPropertyChanged(nameof(PickupDate));
                }
            }
        }

        /// <summary>
        /// Places the end of the earliest-ending pickup window on PickupDate and adds the
        /// turnaround's days, hours and minutes; its seconds are dropped. If the resulting time of
        /// day is later than the latest delivery window end, the date moves one day later and keeps
        /// the same time. Example: pickup on the 10th, earliest window ending 12:00, turnaround 1
        /// day 6 hours gives the 11th at 18:00; with the latest delivery window ending 17:00, 18:00
        /// &gt; 17:00 so the 12th at 18:00 is returned. Min and Max throw if the product has no
        /// pickup or no delivery windows.
        /// </summary>
        public DateTime GetDeliveryDate()
        {
            TimeSpan endPickupWindow = App.SelectedProduct.PickUpWindows.Min(tw => tw.EndTime);
            DateTime selectedPickupDatetime = new DateTime(PickupDate.Year, PickupDate.Month, PickupDate.Day, endPickupWindow.Hours, endPickupWindow.Minutes, endPickupWindow.Seconds);
            DateTime deliveryDatetime = selectedPickupDatetime.AddDays(MinTurnaroundTime.Days)
                .AddHours(MinTurnaroundTime.Hours)
                .AddMinutes(MinTurnaroundTime.Minutes);
            if (deliveryDatetime.TimeOfDay > App.SelectedProduct.DeliveryWindows.Max(tw => tw.EndTime))
            {
                return deliveryDatetime.AddDays(1);
            }
            return deliveryDatetime;
        }

        private void SetDeliveryDate()
        {
            // PickupTimeWindows is still null during the constructor's first PickupDate
            // assignment, which runs before InitializeProduct. In that case a placeholder of one
            // day after the current UTC time is used instead of GetDeliveryDate.
            if(PickupTimeWindows == null)
            {
                DeliveryDate = DateTime.UtcNow.AddDays(1);
                return;
            }
            DeliveryDate = GetDeliveryDate();
        }

        /// <summary>
        /// Uses the latest start time among the pickup windows. Once the local time is past it, no
        /// window remains today, so the minimum pickup date becomes tomorrow. Example: windows
        /// start at 08:00 and 14:00; at 15:00 the minimum is tomorrow, and at 13:00 it is today.
        /// PickupTimeWindows must be non-null and non-empty here, or Max throws.
        /// </summary>
        public void SetPickupDate(bool init)
        {
            TimeSpan firstStart = PickupTimeWindows.Max(tw => tw.StartTime);
            if (DateTime.Now.TimeOfDay > firstStart)
            {
                MinPickupDate = DateTime.Today.AddDays(1);
                TodayTextColor = PreviousMonthTextColor;
            }
            else
            {
                MinPickupDate = DateTime.Today;
            }

            // With init true the pickup date is always reset to the minimum; with false it moves
            // only if the current date fell before the minimum. Assigning it runs the PickupDate
            // setter when the date actually changes.
            if (init || PickupDate < MinPickupDate)
            {
                PickupDate = MinPickupDate;
            }

            MaxPickupDate = DateTime.Today.AddDays(14);

            // Recomputed here even when the PickupDate setter was skipped, because the quantity
            // commands call this after the date stays the same.
            DeliveryDate = GetDeliveryDate();
        }

        DateTime deliveryDate { get; set; }
        public DateTime DeliveryDate
        {
            get => deliveryDate;
            set
            {
                deliveryDate = value;
                OnPropertyChanged(nameof(DeliveryDate));
            }
        }

        /// <summary>
        /// Cleared by ClearNotesCommand and InitializeProduct, and copied into the order by
        /// CreateOrder.
        /// </summary>
        string notes { get; set; }
        public string Notes
        {
            get => notes;
            set
            {
                notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }

        string quantityInfo { get; set; }
        public string QuantityInfo
        {
            get => quantityInfo;
            set
            {
                quantityInfo = value;
                OnPropertyChanged(nameof(QuantityInfo));
            }
        }

        /// <summary>
        /// Filled from the product name in the constructor, with no change notification.
        /// </summary>
        public string HeaderLine1 { get; set; }
        public string HeaderLine2 { get; set; }

        /// <summary>
        /// Computed in InitializeProduct. Unlike the window heights, it raises no change
        /// notification.
        /// </summary>
        public double SpecialInstructionsHeight { get => specialInstructionsHeight; set => specialInstructionsHeight = value; }
        double specialInstructionsHeight;
        double pickUpWindowsHeight;
        /// <summary>
        /// 6 plus 50 per pickup window; for example, 3 windows give 156. It is recomputed wherever
        /// the pickup list is replaced.
        /// </summary>
        public double PickUpWindowsHeight
        {
            get => pickUpWindowsHeight;
            set
            {
                pickUpWindowsHeight = value;
                OnPropertyChanged(nameof(PickUpWindowsHeight));
            }
        }

        double deliveryWindowsHeight;
        /// <summary>
        /// Same formula as PickUpWindowsHeight, applied to the delivery windows.
        /// </summary>
        public double DeliveryWindowsHeight
        {
            get => deliveryWindowsHeight;
            set
            {
                deliveryWindowsHeight = value;
                OnPropertyChanged(nameof(DeliveryWindowsHeight));
            }
        }

        ObservableCollection<TimeWindow> deliveryTimeWindows;
        /// <summary>
        /// Replaced as a whole by RenderTimeWindows and PickupWindowCommand. InitializeProduct
        /// fills it with deep clones of the product's delivery windows.
        /// </summary>
        public ObservableCollection<TimeWindow> DeliveryTimeWindows
        {
            get => deliveryTimeWindows;
            set
            {
                deliveryTimeWindows = value;
                OnPropertyChanged(nameof(DeliveryTimeWindows));
            }
        }

        ObservableCollection<TimeWindow> pickupTimeWindows;
        /// <summary>
        /// Holds the product's own TimeWindow instances, not copies. IsSelected and IsVisible set
        /// on these entries therefore also change the windows in App.SelectedProduct. Validation
        /// and CreateOrder find the chosen window through its IsSelected flag.
        /// </summary>
        public ObservableCollection<TimeWindow> PickupTimeWindows
        {
            get => pickupTimeWindows;
            set
            {
                pickupTimeWindows = value;
                OnPropertyChanged(nameof(PickupTimeWindows));
            }
        }

        public ICommand AddressButtonCommand { get; private set; }
        public ICommand CheckoutCommand { get; set; }
        public ICommand ChoosePaymentMethodCommand { get; set; }
        public ICommand ClearNotesCommand { get; private set; }
        public ICommand OptionChangedCommand { get; private set; }
        bool isValidOrder;
        public bool IsValidOrder
        {
            get => isValidOrder;
            set
            {
                // ChangeCanExecute makes the checkout button follow this flag. The
                // null-conditional call skips assignments made in the constructor before
                // CheckoutCommand exists.
                isValidOrder = value;
                OnPropertyChanged(nameof(IsValidOrder));
                (CheckoutCommand as Command)?.ChangeCanExecute();
            }
        }

        bool hasDiscount { get; set; }
        /// <summary>
        /// Set once in the constructor from whether App.AppliedDiscount is present.
        /// </summary>
        public bool HasDiscount
        {
            get => hasDiscount;
            set
            {
                hasDiscount = value;
                OnPropertyChanged(nameof(HasDiscount));
            }
        }


        bool showProductInfo { get; set; }
        public bool ShowProductInfo
        {
            get => showProductInfo;
            set
            {
                showProductInfo = value;
                OnPropertyChanged(nameof(ShowProductInfo));
            }
        }

        bool canAddProducts { get; set; }
        /// <summary>
        /// Cleared by AddProductCommand when an increment reaches MaxQty, and set again by
        /// SubtractProductCommand.
        /// </summary>
        public bool CanAddProducts
        {
            get => canAddProducts;
            set
            {
                canAddProducts = value;
                OnPropertyChanged(nameof(CanAddProducts));
            }
        }


        TimeWindow selectedPickup { get; set; }
        /// <summary>
        /// Read by CheckoutCommand for the pickup start time. It is set by RenderTimeWindows when
        /// exactly one pickup window remains, and cleared by VerifyValidOrder when the chosen start
        /// has passed. Validation itself reads the IsSelected flags, not this property.
        /// </summary>
        public TimeWindow SelectedPickup
        {
            get
            {
                return selectedPickup;
            }
            set
            {
                selectedPickup = value;
                OnPropertyChanged(nameof(SelectedPickup));
            }
        }

        TimeWindow selectedDelivery { get; set; }
        /// <summary>
        /// Cleared whenever a pickup window is chosen, since the delivery choices are rebuilt for
        /// that pickup. It is set by RenderTimeWindows when only one delivery window remains.
        /// </summary>
        public TimeWindow SelectedDelivery
        {
            get => selectedDelivery;
            set
            {
                selectedDelivery = value;
                OnPropertyChanged(nameof(SelectedDelivery));
            }
        }

        public ICommand AddProductCommand { get; set; }
        public ICommand SubtractProductCommand { get; set; }

        public ICommand PickupWindowCommand { get; private set; }
        public ICommand DeliveryWindowCommand { get; private set; }



        public OrderDetailsViewModel()
        {
            // The discount flag reflects only whether a discount was present when the page was
            // created.
            if (App.AppliedDiscount != null)
            {
                HasDiscount = true;
            }
            else
            {
                HasDiscount = false;
            }

            // Starts invalid, so CheckoutCommand cannot run until VerifyValidOrder finds every
            // required part of the order.
            IsValidOrder = false;
            HeaderImageSource = ImageHelper.CreateImageUrl(App.SelectedProduct.HeaderImage);
            var names = App.SelectedProduct.Name.Split('\n');
            if (names.Length > 1)
            {
                HeaderLine1 = names[0];
                HeaderLine2 = names[1];
            }
            else
            {
                HeaderLine1 = "";
                HeaderLine2 = names[0];
            }

            ShowProductInfo = false;

            // Runs on a pickup carousel selection change. ResolvedParameter carries the bound
            // window collection, and the event args carry the new selection.
            PickupWindowCommand = new Command<EventToCommandArgs>((args) =>
            {
                var args2 = (args.ResolvedParameter as ObservableCollection<TimeWindow>);
                var selectionArgs = args.EventArgs as SelectionChangedEventArgs;
                var collectionViewer = args.Sender as CarouselView;

                SelectedDelivery = null;

                // An empty selection makes CurrentSelection[0] throw. The empty catch then ends
                // the handler, and any flags or lists already changed stay as they are.
                try
                {
                    var selectedPickupWindow = selectionArgs.CurrentSelection[0] as TimeWindow;
                    // Single selection is kept through IsSelected flags: the chosen window is
                    // flagged and every other window in the bound collection is unflagged.
                    selectedPickupWindow.IsSelected = true;
                    if (args2 != null)
                    {
                        foreach(var ti in args2)
                        {
                            if(ti != selectedPickupWindow)
                            {
                                ti.IsSelected = false;
                            }
                        }
                    }

                    // The product's delivery windows are copied into an array and handed to
                    // TimeWindowHelper together with the chosen pickup, the product turnaround and
                    // both dates. The result becomes the new delivery list.
                    var array = new TimeWindow[App.SelectedProduct.DeliveryWindows.Count()];
                    App.SelectedProduct.DeliveryWindows.CopyTo(array, 0);
                    DeliveryTimeWindows = new ObservableCollection<TimeWindow>();
                    DeliveryTimeWindows = TimeWindowHelper.PickupWindowSelected(selectedPickupWindow, Product.MinTurnaroundTime, array, PickupDate, DeliveryDate);

                    // Same height rule as elsewhere: 6 plus 50 per remaining delivery window.
                    DeliveryWindowsHeight = 6 + (50) * (DeliveryTimeWindows.Count());

                    // Delivery was just cleared, so this validation normally leaves the order
                    // invalid until a delivery window is chosen.
                    VerifyValidOrder();
                }
                catch
                {

                }
            });


            // Uses the same flag-based single selection as the pickup handler, with the same
            // silent exit on an empty selection. It then re-runs validation.
            DeliveryWindowCommand = new Command<EventToCommandArgs>((args) =>
            {
                var args2 = (args.ResolvedParameter as ObservableCollection<TimeWindow>);
                var selectionArgs = args.EventArgs as SelectionChangedEventArgs;
                try
                {
                    var selectedDeliveryWindow = selectionArgs.CurrentSelection[0] as TimeWindow;
                    selectedDeliveryWindow.IsSelected = true;
                    if (args2 != null)
                    {
                        foreach (var ti in args2)
                        {
                            if (ti != selectedDeliveryWindow)
                            {
                                ti.IsSelected = false;
                            }
                        }
                    }
                    VerifyValidOrder();
                }
                catch
                {

                }
            });

            AddressButtonCommand = new Command(() =>
            {
                // A newly entered address comes back through the "addressAdded" message subscribed
                // below.
                Shell.Current.GoToAsync($"/addaddress");
            });

            ClearNotesCommand = new Command(() =>
            {
                Notes = "";
            });

            ChoosePaymentMethodCommand = new Command(() =>
            {
                // With no saved cards the user goes to add a card; otherwise to the card picker.
                // Either way, the result returns through the card messages below.
                if (App.CustomerInfo.Cards == null || App.CustomerInfo.Cards.IsEmpty())
                {
                    Shell.Current.GoToAsync($"addcard");
                }
                else
                {
                    Shell.Current.GoToAsync($"paymentmethod");
                }
            });


            // Handles a selection inside one special-instruction group. The chosen option is
            // flagged and, if priced, added to PricedOptions; every other option in that group is
            // unflagged and, if priced, removed. Example: free "Standard" and a 5.00 option in one
            // group; choosing the 5.00 option adds it, and choosing "Standard" again removes it.
            // The price is then recomputed for the current quantity.
            OptionChangedCommand = new Command<EventToCommandArgs>((args) =>
            {
                var args2 = (args.ResolvedParameter as ObservableCollection<CustomerSpecialInstructionOption>);
                var selectionArgs = args.EventArgs as SelectionChangedEventArgs;
                try
                {
                    var selectedInstruction = selectionArgs.CurrentSelection[0] as CustomerSpecialInstructionOption;
                    selectedInstruction.IsSelected = true;
                    if (selectedInstruction.Price?.Amount > 0)
                    {
                        PricedOptions.Add(selectedInstruction);
                    }
                    foreach (CustomerSpecialInstructionOption otherInstruction in args2)
                    {
                        if (otherInstruction != selectedInstruction)
                        {
                            if (otherInstruction.Price?.Amount > 0)
                            {
                                PricedOptions.Remove(otherInstruction);
                            }
                            otherInstruction.IsSelected = false;
                        }
                    }

                    CalculatePrice(NumberOfProducts, PricedOptions);
                }
                catch
                {

                }
            });

            // A new address replaces both pickup and delivery. Going through the setters refreshes
            // the display lines and validation.
            MessagingCenter.Subscribe<AddAddressViewModel, StreetAddress>(this, "addressAdded", (sender, address) =>
            {
                PickupAddress = address;
                DeliveryAddress = address;
            });

            // Card changes go through the PaymentCard setter, so validation re-runs; a deleted
            // default card leaves the order invalid.
            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "NewDefaultCard", card =>
            {
                PaymentCard = card;
            });

            MessagingCenter.Subscribe<AbridgedPaymentCard>(this, "DefaultCardDeleted", card =>
            {
                PaymentCard = null;
            });

            // Order matters here. Setting Product validates against empty state, and the
            // PickupDate assignment runs SetDeliveryDate's null branch and RenderTimeWindows.
            // InitializeProduct then replaces both window lists with the product's full lists. For
            // pickup windows, which are the same instances, the earlier filtering survives only in
            // the IsVisible and IsSelected flags it set.
            Product = App.SelectedProduct;
            PickupDate = DateTime.Now.Date;
            PaymentCard = App.DefaultPaymentCard;
            InitializeProduct();

            // Logs a selectProduct analytics event with the user, price, currency and product
            // identifiers. The call is not awaited.
            var eventData = new string[] { "userId=" + App.CustomerInfo.User.GetKey(), $"value={Product.Price.Amount}", $"currency={Product.Price.Currency}", "productId=" + Product.GetKey(), "productName=" + Product.Name };
            AppHelper.LogEventAsync("selectProduct", eventData);

            IsValidOrder = false;
            // CheckoutCommand does not exist yet, so only the flag changes here. The command's
            // canExecute reads it once the command is created.
            VerifyValidOrder();

            CheckoutCommand = new Command(async () =>
            {
                // Dropping the flag makes the command report that it cannot execute while the
                // order is being placed. Every exit path below sets it back to true.
                IsValidOrder = false;
                // PickupDate is a date at midnight plus the window start. Example: the 10th plus
                // 09:00 is the 10th at 09:00, so tapping at 09:05 that day shows the alert and
                // re-renders the windows instead of ordering.
                if (DateTime.Now > this.PickupDate + this.SelectedPickup.StartTime)
                {
                    IsValidOrder = true;
                    await Application.Current.MainPage.DisplayAlert("Pickup Time Unavailable", "The pickup time is no longer available for the selected date. Please choose another time slot.", "OK");
                    RenderTimeWindows(MinPickupDate);
                    return;
                }
                // A failed order is logged and reported, and the user stays on this page with
                // checkout enabled again.
                try
                {
                    await CreateOrder();
                }
                catch (Exception e)
                {
                    IsValidOrder = true;
                    AppHelper.LogExceptionAsync(e);
                    await Application.Current.MainPage.DisplayAlert("Oops!", "There was an issue placing your order", "Ok");
                    return;
                }
                // App.CurrentOrder is now the API's returned order. Its first order product is the
                // main product, because CreateOrder adds any bag line after it.
                var eventData2 = new string[] { "userId=" + App.CustomerInfo.User.GetKey(), $"value={App.CurrentOrder.Total.Amount}", $"currency={App.CurrentOrder.Total.Currency}", "coupon=" + App.CurrentOrder.DiscountCode, "productId=" + App.CurrentOrder.OrderProducts[0].ProductId, "productName=" + App.CurrentOrder.OrderProducts[0].Name, "orderId=" + App.CurrentOrder.GetKey()};
                AppHelper.LogEventAsync("reviewAndCheckout", eventData2);
                // Re-renders the windows for the current pickup date before leaving the page.
                PageCleanup();

                await Shell.Current.GoToAsync($"/orderreview");

                IsValidOrder = true;
            }, () => this.IsValidOrder);

            // Quantity starts at one. The add and subtract commands below keep it within 1 to
            // Product.MaxQty.
            NumberOfProducts = 1;
            if (NumberOfProducts == Product.MaxQty - 1)
            {
                CanAddProducts = false;
            }
            CanAddProducts = true;

            // With MaxQty 3 and quantity 2, the first check clears CanAddProducts and the
            // increment reaches 3; at 3, further taps change nothing because 3 < 3 fails. Each
            // change re-derives the pickup limits and delivery date through SetPickupDate(false),
            // then reprices.
            AddProductCommand = new Command(() =>
            {
                if (NumberOfProducts == Product.MaxQty - 1)
                {
                    CanAddProducts = false;
                }
                if (NumberOfProducts > 0 && NumberOfProducts < Product.MaxQty)
                {
                    NumberOfProducts++;
                    SetPickupDate(false);
                    CalculatePrice(NumberOfProducts, PricedOptions);
                }

            });

            // This guard allows subtracting down to one.
            SubtractProductCommand = new Command(() =>
            {
                if (NumberOfProducts > 1 && NumberOfProducts <= Product.MaxQty)
                {
                    NumberOfProducts--;
                    SetPickupDate(false);
                    CalculatePrice(NumberOfProducts, PricedOptions);
                    // After a decrement the quantity is below MaxQty, so adding is allowed again.
                    CanAddProducts = true;
                }
            });

            // Rebuilt from days, hours, minutes and seconds, which drops any milliseconds of the
            // product's turnaround.
            MinTurnaroundTime = new TimeSpan(App.SelectedProduct.MinTurnaroundTime.Days, App.SelectedProduct.MinTurnaroundTime.Hours, App.SelectedProduct.MinTurnaroundTime.Minutes, App.SelectedProduct.MinTurnaroundTime.Seconds);
        }

        /// <summary>
        /// Which windows are kept depends on the current time, PickupDate and DeliveryDate. A
        /// pickup window stays only if its start on PickupDate is still ahead. Example: at 10:30 on
        /// the pickup date, a 09:00 window is hidden and unselected while a 12:00 window stays; on
        /// a later pickup date, every window stays.
        /// </summary>
        public void RenderTimeWindows(DateTime minDate)
        {
            var now = DateTime.Now;
            var minDatetime = new DateTime(minDate.Year, minDate.Month, minDate.Day, now.Hour, now.Minute, now.Second);
            ObservableCollection<TimeWindow> tempPickupWindows = new ObservableCollection<TimeWindow>();
            foreach (var pw in App.SelectedProduct.PickUpWindows)
            {
                if (now > new DateTime(PickupDate.Year, PickupDate.Month, PickupDate.Day, pw.StartTime.Hours, pw.StartTime.Minutes, pw.StartTime.Seconds))
                {
                    pw.IsVisible = false;
                    pw.IsSelected = false;
                }
                else
                {
                    tempPickupWindows.Add(pw);
                }
            }

            // A single remaining window is selected automatically. With none or several, existing
            // selections are left as they are.
            if (tempPickupWindows.Count() == 1)
            {
                tempPickupWindows.FirstOrDefault().IsSelected = true;
                SelectedPickup = tempPickupWindows.FirstOrDefault();
            }

            PickupTimeWindows = tempPickupWindows;
            PickUpWindowsHeight = 6 + (50) * (PickupTimeWindows.Count());

            ObservableCollection<TimeWindow> tempDeliveryWindows = new ObservableCollection<TimeWindow>();

            foreach (var dw in App.SelectedProduct.DeliveryWindows)
            {
                // A delivery window is dropped if now plus the turnaround is past its start on
                // DeliveryDate, or if it starts earlier in the day than the flagged pickup window.
                // Example: now 10:00, turnaround 1 day, delivery tomorrow; a 09:00 window is
                // dropped and a 14:00 window kept. With a 12:00 pickup flagged, an 11:00 delivery
                // window is also dropped.
                if (now.Add(App.SelectedProduct.MinTurnaroundTime) > new DateTime(DeliveryDate.Year, DeliveryDate.Month, DeliveryDate.Day, dw.StartTime.Hours, dw.StartTime.Minutes, dw.StartTime.Seconds)
                    || (PickupTimeWindows.Any(pw => pw.IsSelected) && dw.StartTime < PickupTimeWindows.Where(pw => pw.IsSelected).FirstOrDefault().StartTime))
                {
                    dw.IsVisible = false;
                    dw.IsSelected = false;
                }
                else
                {
                    tempDeliveryWindows.Add(dw);
                }
            }

            if (tempDeliveryWindows.Count() == 1)
            {
                tempDeliveryWindows.FirstOrDefault().IsSelected = true;
                SelectedDelivery = tempDeliveryWindows.FirstOrDefault();
            }

            DeliveryTimeWindows = tempDeliveryWindows;
            DeliveryWindowsHeight = 6 + (50) * (DeliveryTimeWindows.Count());
        }

        /// <summary>
        /// Resets the page state for Product: price copy, order product, instruction copies,
        /// addresses, full window lists and layout heights. Call order inside matters, because
        /// InitializeSpecialInstructions needs the CustomerOrderProduct created just before it.
        /// </summary>
        private void InitializeProduct()
        {
            IsValidOrder = false;
            Notes = "";
            ProductPrice = new CustomerPrice
            {
                Amount = Product.Price.Amount,
                Currency = Product.Price.Currency,
                Symbol = Product.Price.Symbol
            };
            DiscountedPrice = GetDiscountedPrice(ProductPrice);
            CustomerOrderProduct = new CustomerOrderProduct
            {
                ProductId = Product.GetKey(),
                Quantity = 1
            };
            InitializeSpecialInstructions();
            // Uses the app's default pickup address first, then the account's first address.
            // Otherwise it uses empty placeholders, whose empty StreetAddress1 keeps the order
            // invalid until the user adds an address.
            if (App.DefaultPickupAddress != null)
            {
                PickupAddress = App.DefaultPickupAddress;
                DeliveryAddress = App.DefaultPickupAddress;
            }
            else if (App.CustomerInfo.ActiveAccount.Addresses?.Any() == true)
            {
                PickupAddress = App.CustomerInfo.ActiveAccount.Addresses.FirstOrDefault();
                DeliveryAddress = App.CustomerInfo.ActiveAccount.Addresses.FirstOrDefault();
            }
            else
            {
                PickupAddress = new StreetAddress { StreetAddress1 = "", StreetAddress2 = "" };
                DeliveryAddress = new StreetAddress { StreetAddress1 = "", StreetAddress2 = "" };
            }

            // Pickup entries are the product's own instances, while delivery entries below are
            // deep clones. Flags set on pickup windows therefore reach App.SelectedProduct, and
            // flags on this delivery list do not.
            this.PickupTimeWindows = new ObservableCollection<TimeWindow>();
            foreach (var pw in Product.PickUpWindows)
            {
                pickupTimeWindows.Add(pw);
            }
            this.DeliveryTimeWindows = new ObservableCollection<TimeWindow>();
            foreach (var dw in Product.DeliveryWindows)
            {
                DeliveryTimeWindows.Add(dw.DeepClone());
            }

            PricedOptions = new ObservableCollection<CustomerSpecialInstructionOption>();


            // 65 per instruction plus 30, then 50 per option added below. Example: two
            // instructions with 3 and 2 options give 65×2+30 = 160, plus 150 and 100, for 410.
            SpecialInstructionsHeight = (65) * Product.SpecialInstructions.Count + 30;

            PickUpWindowsHeight = 6 + (50) * (PickupTimeWindows.Count());

            DeliveryWindowsHeight = 6 + (50) * (DeliveryTimeWindows.Count());

            foreach(var instruction in Product.SpecialInstructions)
            {
                SpecialInstructionsHeight += (instruction.Options.Count() * 50);
            }
        }

        private async Task CreateOrder()
        {
            // An order id stored locally by an earlier attempt is reused unless it is missing or
            // equals the customer's last or current order id. In those cases a new UUID is
            // generated and saved first.
            string currentOrderId = AppHelper.GetStringValueFromDocument(App.LocalDb, "currentOrderId", "id");
            if (currentOrderId == App.CustomerInfo.LastOrderId || currentOrderId == App.CustomerInfo.CurrentOrderId || currentOrderId == null)
            {
                currentOrderId = EntityHelper.CreateUuid();
                AppHelper.SaveStringValueToDocument(App.LocalDb, "currentOrderId", "id", currentOrderId);
            }
            App.CurrentOrder = new CustomerOrder();
            App.CurrentOrder.Id = currentOrderId;
            // The chosen windows are found through their IsSelected flags, not SelectedPickup or
            // SelectedDelivery. With nothing flagged they are null.
            TimeWindow selectedPickup = PickupTimeWindows.Where(timeWindow => timeWindow.IsSelected).FirstOrDefault();
            TimeWindow selectedDelivery = DeliveryTimeWindows.Where(timeWindow => timeWindow.IsSelected).FirstOrDefault();
            App.CurrentOrder.OrderStatus = OrderStatus.Placed;
            App.CurrentOrder.PickUpTimeWindow = selectedPickup;
            App.CurrentOrder.DeliveryTimeWindow = selectedDelivery;
            App.CurrentOrder.AccountId = App.CustomerInfo.ActiveAccount.GetKey();
            App.CurrentOrder.UserId = App.CustomerInfo.User.GetKey();
            App.CurrentOrder.PickUpAddress = PickupAddress;
            App.CurrentOrder.DeliveryAddress = DeliveryAddress;
            App.CurrentOrder.Total = new CustomerPrice();

            App.CurrentOrder.Notes = Notes;
            // Built from Product itself. Its instruction options are the same objects
            // CopyInstruction placed in CustomerOrderProduct, so their IsSelected flags are what
            // the total below counts.
            App.CurrentOrder.OrderProducts = new ObservableCollection<CustomerOrderProduct> { new CustomerOrderProduct
            {
                ProductId = Product.GetKey(),
                Name = Product.Name,
                Quantity = NumberOfProducts,
                Price = Product.Price,
                SpecialInstructions = Product.SpecialInstructions,
                ExtraSpecialInstructions = Product.ExtraSpecialInstructions
            }};

            App.CurrentOrder.DateTimeWindow = new DateTimeWindow { StartDate = PickupDate, EndDate = DeliveryDate };

            // For each order product, selected priced options and the unit price are both
            // multiplied by quantity. Example: unit 30, one selected 5.00 option, quantity 2 gives
            // 5×2 + 30×2 = 70. Any bag line is added after this loop and does not enter this
            // total.
            foreach (var orderProduct in App.CurrentOrder.OrderProducts)
            {
                if (orderProduct.SpecialInstructions?.Count() > 0)
                {
                    foreach (var specialInstruction in orderProduct.SpecialInstructions)
                    {
                        foreach (var option in specialInstruction.Options)
                        {
                            if (option.IsSelected && option.Price != null)
                            {
                                App.CurrentOrder.Total.Amount += option.Price.Amount * orderProduct.Quantity;
                            }
                        }
                    }
                }
                App.CurrentOrder.Total.Amount += orderProduct.Price.Amount * orderProduct.Quantity;
            }

            var totalProducts = App.CurrentOrder.OrderProducts.Sum(p => p.Quantity);
            // Adds a bag line when the customer has no bag list or fewer bags than items. With no
            // bags, the quantity is at least two: 1 item gives 2 bags and 3 items give 3.
            // Otherwise only the shortfall is added: 4 items and 1 bag give 3.
            if (totalProducts > App.CustomerInfo.Bags?.Count() || App.CustomerInfo.Bags == null)
            {
                CustomerProduct bag = App.Products.Where(p => p.GetKey() == "p::standard-duffel").FirstOrDefault();
                var q = 0;
                if (App.CustomerInfo.Bags?.Count() == 0 || App.CustomerInfo.Bags == null)
                {
                    q = Math.Max(totalProducts, 2);
                }
                else
                {
                    q = totalProducts - App.CustomerInfo.Bags.Count();
                }
                App.CurrentOrder.OrderProducts.Add(new CustomerOrderProduct
                {
                    ProductId = bag.Id,
                    Name = bag.Name,
                    Quantity = q,
                    Price = bag.Price,
                    SpecialInstructions = bag.SpecialInstructions,
                    ExtraSpecialInstructions = bag.ExtraSpecialInstructions
                });
            }

            // The API's returned order replaces the local one, and CheckoutCommand reads its
            // total, code and key afterwards.
            App.CurrentOrder = await App.CustomerApiClient.Checkout.ProcessConsumerCheckoutAsync(App.CurrentOrder);
        }

        /// <summary>
        /// The order is valid only if both window lists exist, a pickup and a delivery window are
        /// flagged, and the flagged pickup has not started on PickupDate. It also needs both
        /// addresses with a non-empty first line and a payment card. The result is collected in
        /// tempValid so IsValidOrder, and with it ChangeCanExecute, is set only once.
        /// </summary>
        public void VerifyValidOrder()
        {
            bool tempValid = true;
            if (PickupTimeWindows != null && DeliveryTimeWindows != null)
            {
                TimeWindow selectedPickup = PickupTimeWindows.Where(timeWindow => timeWindow.IsSelected).FirstOrDefault();
                if (selectedPickup == null)
                {
                    tempValid = false;
                }
                else
                {
                    // A pickup whose start has passed is cleared and announced with the
                    // "invalidPickup" message. The windows are then re-rendered, which unflags
                    // passed windows. RenderTimeWindows does not call back into this method, so
                    // this does not recurse.
                    if (DateTime.Now > new DateTime(PickupDate.Year, PickupDate.Month, PickupDate.Day, selectedPickup.StartTime.Hours, selectedPickup.StartTime.Minutes, selectedPickup.StartTime.Seconds))
                    {
                        tempValid = false;
                        SelectedPickup = null;
                        MessagingCenter.Send(this, "invalidPickup", true);
                        RenderTimeWindows(MinPickupDate);
                    }
                }
                TimeWindow selectedDelivery = DeliveryTimeWindows.Where(timeWindow => timeWindow.IsSelected).FirstOrDefault();
                if (selectedPickup == null)
                {
                    tempValid = false;
                }
                if (selectedDelivery == null)
                {
                    tempValid = false;
                }
            }
            else
            {
                tempValid = false;
            }
            if (PickupAddress?.StreetAddress1 == "" || PickupAddress == null)
            {
                tempValid = false;
            }
            if (DeliveryAddress?.StreetAddress1 == "" || DeliveryAddress == null)
            {
                tempValid = false;
            }

            if (PaymentCard == null)
            {
                tempValid = false;
            }

            IsValidOrder = tempValid;
        }

        /// <summary>
        /// Sums the prices of the given options and multiplies by the count together with the unit
        /// price. Example: unit 20, options 3 and 2, count 2 gives (20+5)×2 = 50. A null or empty
        /// option list means the unit price alone.
        /// </summary>
        public void CalculatePrice(int numOfBags, ObservableCollection<CustomerSpecialInstructionOption> specialInstructionOptions)
        {
            decimal optionsTotal= new decimal();
            if (specialInstructionOptions != null && specialInstructionOptions.Count() > 0)
            {
                foreach (var option in specialInstructionOptions)
                {
                    optionsTotal = optionsTotal + option.Price.Amount;
                }
            }
            var totalPrice = (Product.Price.Amount + optionsTotal) * numOfBags;
            ProductPrice = new CustomerPrice
            {
                Amount = totalPrice,
                Symbol = Product.Price.Symbol,
                Currency = Product.Price.Currency,
            };
            // The discounted amount is derived from the new undiscounted price, so the two prices
            // stay in step.
            var discountedAmount = GetDiscountedPrice(ProductPrice).Amount;
            DiscountedPrice = new CustomerPrice
            {
                Amount = discountedAmount,
                Symbol = Product.Price.Symbol,
                Currency = Product.Price.Currency,
            };
        }

        /// <summary>
        /// CustomerOrderProduct must already exist. Each instruction gets a new container, and
        /// ExtraSpecialInstructions is assigned directly.
        /// </summary>
        public void InitializeSpecialInstructions()
        {
            CustomerOrderProduct.SpecialInstructions = new ObservableCollection<CustomerSpecialInstruction>();
            foreach (var instruction in Product.SpecialInstructions)
            {
                CustomerOrderProduct.SpecialInstructions.Add(CopyInstruction(instruction));
            }
            CustomerOrderProduct.ExtraSpecialInstructions = Product.ExtraSpecialInstructions;
        }

        /// <summary>
        /// Only the instruction container is new. The option objects are the product's own, and
        /// each one's Group is set to the instruction name on the original option as it is added.
        /// </summary>
        CustomerSpecialInstruction CopyInstruction(CustomerSpecialInstruction customerSpecialInstruction)
        {
            CustomerSpecialInstruction specialInstruction = new CustomerSpecialInstruction { Options = new ObservableCollection<CustomerSpecialInstructionOption>(), Name = customerSpecialInstruction.Name, Type = customerSpecialInstruction.Type };
            foreach (var option in customerSpecialInstruction.Options)
            {
                option.Group = customerSpecialInstruction.Name;
                specialInstruction.Options.Add(option);
            }
            return specialInstruction;
        }

        /// <summary>
        /// Before navigating to the review page, re-filters both window lists for the current
        /// pickup date.
        /// </summary>
        void PageCleanup()
        {
            RenderTimeWindows(PickupDate);
        }
    }
}
