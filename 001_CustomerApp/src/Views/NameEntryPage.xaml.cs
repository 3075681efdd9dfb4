/*
 * Builds a Xamarin.Forms page from its XAML and binds it to its own new NameViewModel.
 */
using CustomerApp.ViewModels;
using Mivolin.App;
using Mivolin.App.Controls;
using Xamarin.Forms;

namespace CustomerApp.Views
{
    public partial class NameEntryPage : ContentPage
    {
        public NameEntryPage()
        {
            InitializeComponent();
            // Each constructed page gets a separate view model instance, so no binding state
            // carries between pages.
            BindingContext = new NameViewModel();
        }
    }
}
