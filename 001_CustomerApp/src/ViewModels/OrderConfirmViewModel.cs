/*
 * Loads an order for the confirmation page when Shell passes in the order id: the OrderId setter
 * unescapes the value and starts SetModelsAsync without awaiting it. That method fetches the order
 * and then a static map image URL for its pickup address, and raises PropertyChanged for Order and
 * ImageUrl through its own event.
 */
using System;
using Mivolin.App;
using Neon.Data;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    /// <summary>
    /// Shell assigns the "orderid" query parameter to OrderId.
    /// </summary>
    [QueryProperty("OrderId", "orderid")]
    class OrderConfirmViewModel
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        
        /// <summary>
        /// The order is loaded once Shell sets the OrderId query property.
        /// </summary>
        public OrderConfirmViewModel()
        {
        }
        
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
                // Uri.UnescapeDataString throws on a null value. OrderId itself raises no change
                // notification, and each assignment starts a new load.
                orderid = (Uri.UnescapeDataString(value));
                _ = SetModelsAsync();
            }
        }
        
        private Order order { get; set; }
        public Order Order
        {
            get => order;
            set
            {
                order = value;
                OnPropertyChanged(nameof(Order));

            }
        }

        /// <summary>
        /// Order is assigned before the map is requested, so a failure in the map step leaves the
        /// order shown with ImageUrl unchanged. Coordinates are rounded to six decimals, so
        /// 1.23456789 becomes 1.234568, and "%7C" is a percent-encoded '|'.
        /// </summary>
        public async System.Threading.Tasks.Task SetModelsAsync()
        {
            try
            {
                // pull order down
                Order = await App.CustomerApiClient.Orders.GetOrderByIdAsync(orderid);

                string pickupAddress = $"{Order.PickUpAddress.StreetAddress1} {Order.PickUpAddress.City} {Order.PickUpAddress.State}";
                string markers = $"color:blue%7C{Math.Round(Order.PickUpAddress.Latitude, 6)},{Math.Round(Order.PickUpAddress.Longitude, 6)}";
                string zoom = "15";
                string size = "400x200";
                ImageUrl = await App.CustomerApiClient.Maps.GetStaticMapImageAsync(pickupAddress, zoom, size, markers: markers);
            }
            catch (Exception ex)
            {
                Mivolin.App.AppHelper.LogExceptionAsync(ex);
            }
        }
    }
}
