/*
 * Loads the active account's orders from the customer API and removes discount and duffel lines
 * from each order's product list. It then publishes the list with four visibility flags for a view
 * to bind to. The constructor starts the load at once, TryAgainCommand runs it again, and
 * NavigateCommand opens a receipt page for the tapped order's Id. While a load runs ShowSpinner is
 * true, and the load ends with exactly one of ShowOrderHistory, ShowNoOrders or ShowError set to
 * true.
 */
namespace CustomerApp.ViewModels
{ 
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Mivolin.App;
    using Neon.Data;
    using Neon.Diagnostics;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class OrderHistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing store for Orders; GetOrdersAsync declares a local with the same name, so only
        /// the assignment to Orders there changes this value.
        /// </summary>
        private ObservableCollection<Order> orders { get; set; }
        private bool showOrderHistory;
        private bool showNoOrders;
        private bool showError;
        private bool showSpinner;

        public ObservableCollection<Order> Orders
        {
            get { return orders; }
            set
            {
                orders = value;
                OnPropertyChanged(nameof(Orders));
            }
        }

        public bool ShowOrderHistory
        {
            get { return showOrderHistory; }
            set
            {
                showOrderHistory = value;
                OnPropertyChanged(nameof(ShowOrderHistory));
            }
        }

        public bool ShowNoOrders
        {
            get { return showNoOrders; }
            set
            {
                showNoOrders = value;
                OnPropertyChanged(nameof(ShowNoOrders));
            }
        }

        public bool ShowError
        {
            get { return showError; }
            set
            {
                showError = value;
                OnPropertyChanged(nameof(ShowError));
            }
        }

        public bool ShowSpinner
        {
            get { return showSpinner; }
            set
            {
                showSpinner = value;
                OnPropertyChanged(nameof(ShowSpinner));
            }
        }

        public ICommand NavigateCommand { get; set; }
        public ICommand TryAgainCommand { get; set; }
        public OrderHistoryViewModel()
        {
            // The load is not awaited, so the constructor returns before the orders arrive and the
            // commands below are assigned while the fetch is still pending.
            GetOrdersAsync();

            NavigateCommand = new Command((obj) =>
            {
                // The command parameter is expected to be the tapped Order; its Id becomes the
                // orderid query value of the receipt route.
                var button = obj as Order;
                _ = Shell.Current.GoToAsync($"//orders/orderreceipt?orderid={button.Id}");
            });

            TryAgainCommand = new Command(() =>
            {
                GetOrdersAsync();
            });
        }
        /// <summary>
        /// Fetches, filters and publishes orders, then picks the visible state; any exception
        /// thrown during the fetch, the filtering or the customer info refresh is logged and turns
        /// the view into the error state.
        /// </summary>
        public async void GetOrdersAsync()
        {
            ShowSpinner = true;
            try
            {
                // The API call runs on a thread-pool thread through Task.Run; this local shadows
                // the backing property, so the view sees nothing until it is assigned to Orders
                // below.
                ObservableCollection<Order> orders = await Task.Run(async () =>
                {
                    return await App.CustomerApiClient.Orders.GetOrdersByAccountIdAsync(App.CustomerInfo.ActiveAccount.GetKey(), 5);
                });

                var hasCurrentOrder = false;

                foreach (var order in orders)
                {
                    // One order with an in-progress status is enough to skip the customer info
                    // refresh after the loop.
                    if (order.OrderStatus.IsOrderInProgress())
                    {
                        hasCurrentOrder = true;
                    }

                    // Each order's product list is replaced by a new collection of only the lines
                    // whose Name is not "Discount" and whose ProductId is not "standard-duffel",
                    // e.g. lines [Wash, Discount, standard-duffel] become [Wash].
                    var orderProducts = new ObservableCollection<OrderProduct>();

                    foreach (var op in order.OrderProducts)
                    {
                        if (op.Name != "Discount" && op.ProductId != "standard-duffel")
                        {
                            orderProducts.Add(op);
                        }
                    }

                    order.OrderProducts = orderProducts;
                }

                // The app-wide customer info is refreshed only when no fetched order is in
                // progress, which includes an empty result.
                if (!hasCurrentOrder)
                {
                    await App.UpdateCustomerInfoAsync();
                }

                Orders = orders;

                // An empty result shows the no-orders state rather than an error.
                if (Orders.Count > 0)
                {
                    ShowError = false;
                    ShowNoOrders = false;
                    ShowOrderHistory = true;
                }

                else
                {
                    ShowOrderHistory = false;
                    ShowError = false;
                    ShowNoOrders = true;
                }
                ShowSpinner = false;

            }
            catch (Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
                ShowOrderHistory = false;
                ShowNoOrders = false;
                ShowError = true;
                ShowSpinner = false;
            }
        }
    }
}
