/*
 * Builds the compiled XAML page for past promotions and binds it to a new view model.
 */
using CustomerApp.ViewModels;
using Mivolin.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PastPromotionsPage : ContentPage
	{
		public PastPromotionsPage()
		{
			InitializeComponent();
			// Each page instance gets its own view model, so no binding state is shared between
			// instances.
			BindingContext = new PastPromotionsViewModel();
		}
	}
}
