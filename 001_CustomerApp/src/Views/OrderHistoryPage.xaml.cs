using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Mivolin.App;
using CustomerApp.ViewModels;
namespace CustomerApp.Views
{
    public partial class OrderHistoryPage : ContentPage
    {
        public OrderHistoryPage()
        {
            // Builds the XAML layout; its bindings stay empty until a BindingContext is set.
            InitializeComponent();

            // The list's empty item template is filled by the order card of OrderCardTemplate.
            var itemTemplate = ordersList.ItemTemplate;
            var card = new OrderCardTemplate
            {
                parentValues = new object[] { itemTemplate, ordersList, pageLayout, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = card.LoadDataTemplate;

            BindingContext = new OrderHistoryViewModel();
        }

        /// <summary>
        /// Builds one order card; its parents, nearest first, give the resources and names it
        /// looks up.
        /// </summary>
        private sealed partial class OrderCardTemplate
        {
            public object[] parentValues;
            public OrderHistoryPage root;
        }
    }
}
