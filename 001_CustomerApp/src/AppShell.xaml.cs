using CustomerApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp
{
    /// <summary>
    /// The signed-in app: home, orders and account tabs in a flyout, and the pages the view models
    /// go to by route.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            Routing.RegisterRoute("orderdetails", typeof(OrderDetailsPage));
            Routing.RegisterRoute("addaddress", typeof(AddAddressPage));
            Routing.RegisterRoute("addcard", typeof(AddCardPage));
            Routing.RegisterRoute("paymentmethod", typeof(PaymentMethodPage));
            Routing.RegisterRoute("orderreview", typeof(OrderReviewPage));
            Routing.RegisterRoute("orders/orderreceipt", typeof(OrderReceiptPage));
            Routing.RegisterRoute("promotions", typeof(PromotionsPage));
            Routing.RegisterRoute("pastpromotions", typeof(PastPromotionsPage));
            Routing.RegisterRoute("invitations", typeof(InvitationsPage));
            Routing.RegisterRoute("support", typeof(SupportPage));
        }
    }
}
