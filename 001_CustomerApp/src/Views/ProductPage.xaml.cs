/*
 * Shows a product page whose view model is created and bound once, refreshes discount state each
 * time the page appears, and pads its content by iOS safe-area insets that are read once and then
 * shared through static App fields.
 */
using Mivolin.App;
using Mivolin.App.Native;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using CustomerApp.ViewModels;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ProductPage : ContentPage
    {
        ProductViewModel ViewModel { get; set; }

        public ProductPage()
        {
            InitializeComponent();
            ViewModel = new ProductViewModel();
			BindingContext = ViewModel;
            AppHelper.LogEventAsync("viewproducts");
        }

		protected override void OnAppearing()
		{
            base.OnAppearing();
            if (ViewModel != null) {
                // Products are reloaded only when a discount is applied; with no discount the flag
                // is cleared but the product list is left as it was.
                if (App.AppliedDiscount != null) {
                    ViewModel.HasDiscount = true;
                    ViewModel.InitProducts();
                } else {
                    ViewModel.HasDiscount = false;
                }
            }
		}

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first page to be sized stores its insets in App; every later sizing of any page
            // reuses that cached value.
            if (!App.HasSetGlobalSafeInsets)
            {
                App.GlobalSafeInsets = On<iOS>().SafeAreaInsets();
                App.HasSetGlobalSafeInsets = true;
                contentView.Padding = App.GlobalSafeInsets;
            }
            else
            {
                contentView.Padding = App.GlobalSafeInsets;
            }

        }
    }
}
