/*
 * Shows a confirmation page for the current order. When navigation supplies the "orderid" query
 * value, the setter unescapes it and starts SetBindingContext. That method loads App.CurrentOrder,
 * requests a static map image for the pickup address, and binds the page to itself. Each
 * appearance also starts a customer info refresh.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(OrderId), "orderid")]
    public partial class OrderConfirmPage : ContentPage
    {
        private string imageUrl;
        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                imageUrl = value;
                OnPropertyChanged(nameof(ImageUrl));
            }
        }
        private string orderid { get; set; }
        public string OrderId
        {
            get => orderid;
            set
            {
                // The id is only stored; the order shown is read from App.CurrentOrder.
                orderid = Uri.UnescapeDataString(value);
                // Starts setting the map URL and binding context without blocking the setter.
                _ = SetBindingContext();
            }
        }
        private Mivolin.App.CustomerOrder order { get; set; }
        public Mivolin.App.CustomerOrder Order
        {
            get => order;
            set
            {
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public OrderConfirmPage()
        {
            InitializeComponent();
        }

        public async Task SetBindingContext()
        {
            try
            {
                Order = App.CurrentOrder;
                ImageUrl = await App.CustomerApiClient.Maps.GetStaticMapImageAsync($"{Order.PickUpAddress.StreetAddress1}, {Order.PickUpAddress.City}, {Order.PickUpAddress.State}", zoom: "15",
                        size: "400x200",
                        markers: $"color:blue%7C{Math.Round(Order.PickUpAddress.Latitude, 6)},{Math.Round(Order.PickUpAddress.Longitude, 6)}");

                // Binding happens only after the map request succeeds. If anything above throws,
                // the catch logs the exception and the page stays unbound.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Mivolin.App.AppHelper.LogExceptionAsync(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.UpdateCustomerInfoAsync();
        }
    }
}
