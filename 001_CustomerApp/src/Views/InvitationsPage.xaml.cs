/*
 * Loads the page's compiled XAML layout and binds it to an invitations view model.
 */
using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitationsPage : ContentPage
    {
        public InvitationsPage()
        {
            InitializeComponent();
            // Each page instance creates and binds its own view model.
            BindingContext = new InvitationsViewModel();
        }
    }
}
