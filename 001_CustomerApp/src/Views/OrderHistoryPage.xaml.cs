using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Mivolin.App;
namespace CustomerApp.Views
{
    public partial class OrderHistoryPage : ContentPage
    {
        public OrderHistoryPage()
        {
            // Builds the XAML layout; its bindings stay empty until a BindingContext is set.
            InitializeComponent();
        }
    }
}
