/*
 * Loads the page's compiled XAML layout, then binds it to a fresh view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomerApp.ViewModels;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionsPage : ContentPage
    {
        public PromotionsPage()
        {
            InitializeComponent();
            // Each page instance owns its own view model.
            BindingContext = new PromotionsViewModel();
        }
    }
}
