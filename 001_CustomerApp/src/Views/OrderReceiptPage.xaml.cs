/*
 * Shows one order's receipt, loaded from the order ID given in the navigation query. Setting
 * OrderId schedules SetBindingContext on the main thread. That method fetches the order and picks
 * the product to show. It then computes a tax-inclusive total, requests a map image for the pickup
 * address and turns the selected wash options into display lines. Each public property raises a
 * change notification, and the page becomes its own binding context only after every value is
 * filled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomerApp.ViewModels;
using Mivolin.App;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("OrderId", "orderid")]
    public partial class OrderReceiptPage : ContentPage
    {
        private string imageUrl;
        private FFImageLoading.Forms.CachedImage webImage;
        private Label taxLabel;

        /// <summary>
        /// Builds one row of the wash instruction list: the checked entry of
        /// <see cref="CreateCheckedItemTemplate"/>.
        /// </summary>
        private sealed class WashInstructionTemplate
        {
            /// <summary>
            /// Both fields must be set before LoadDataTemplate runs, since it calls through root.
            /// </summary>
            public object[] parentValues;
            public OrderReceiptPage root;

            internal object LoadDataTemplate()
            {
                return root.CreateCheckedItemTemplate().CreateContent();
            }
        }

        string orderid { get; set; }
        public string OrderId
        {
            set
            {
                // The query value arrives URL-escaped, so "%20" becomes a space before the API
                // lookup uses it.
                orderid = Uri.UnescapeDataString(value);
                // Loading runs on the UI thread without blocking the setter. SetBindingContext
                // catches its own exceptions, so load failures are not rethrown here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SetBindingContext();
                });
            }
        }
        Order order { get; set; }

        public Order Order
        {
            get => order;
            set
            {
                order = value;
                OnPropertyChanged("Order");
            }
        }

        OrderProduct orderProduct { get; set; }

        public OrderProduct OrderProduct
        {
            get => orderProduct;
            set
            {
                orderProduct = value;
                OnPropertyChanged();
            }
        }

        Price orderTotal { get; set; }

        public Price OrderTotal
        {
            get => orderTotal;
            set
            {
                orderTotal = value;
                OnPropertyChanged();
            }
        }

        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                imageUrl = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<string> specialWashInstructions { get; set; }

        public ObservableCollection<string> SpecialWashInstructions
        {
            get => specialWashInstructions;
            set
            {
                specialWashInstructions = value;
                OnPropertyChanged();
            }
        }

        double washInstructionsHeight { get; set; }

        public double WashInstructionsHeight
        {
            get => washInstructionsHeight;
            set
            {
                washInstructionsHeight = value;
                OnPropertyChanged();
            }
        }

        public OrderReceiptPage()
        {
            InitializeComponent();
        }

        public async Task SetBindingContext()
        {
            try
            {
                Order order = await App.CustomerApiClient.Orders.GetOrderByIdAsync(orderid);
                Order = order;
                // Takes the first product that is neither named "Discount" nor has ProductId
                // "standard-duffel". If none matches, this is null and no wash instructions are
                // built.
                OrderProduct = Order.OrderProducts.Where(p => p.Name != "Discount" && p.ProductId != "standard-duffel").FirstOrDefault();

                OrderTotal = Order.Total;

                OrderTotal.Symbol = Order.Total.Symbol;

                // The displayed total includes tax: an Amount of 20 and a Tax of 1.6 give 21.6.
                OrderTotal.Amount = Order.Total.Amount + Order.Total.Tax;

                // The marker string pins the pickup coordinates rounded to six decimals, so
                // 40.7127753 becomes 40.712775.
                string imageSource = await App.CustomerApiClient.Maps.GetStaticMapImageAsync(
                    $"{Order.PickUpAddress.StreetAddress1}, {Order.PickUpAddress.City}, {Order.PickUpAddress.State}",
                    "15",
                    "400x200",
                   null,
                   null,
                   null,
                   null,
                   null,
                   $"color:blue%7C{Math.Round(Order.PickUpAddress.Latitude, 6)},{Math.Round(Order.PickUpAddress.Longitude, 6)}");

                ImageUrl = imageSource;

                SpecialWashInstructions = new ObservableCollection<string>();
                if (OrderProduct != null)
                foreach (SpecialInstruction si in OrderProduct.SpecialInstructions)
                {
                    // Only the first selected option counts, and an instruction with no selected
                    // option adds no line.
                    SpecialInstructionOption option = si.Options.Where(o => o.IsSelected).FirstOrDefault();
                    if (option != null)
                        SpecialWashInstructions.Add(option.Name + " " + si.Name.ToLower());
                }
                // Each line gets 22 units of height, so three instructions give 66.
                WashInstructionsHeight = (SpecialWashInstructions.Count() * 22);

                // The binding context is set last, so it stays unchanged if any earlier step
                // throws.
                BindingContext = this;
            }
            catch (Exception eX)
            {
                // Failures from either API call, or from a null order or address, end up here and
                // are logged instead of rethrown.
                AppHelper.LogExceptionAsync(eX);
            }
        }
    }
}
