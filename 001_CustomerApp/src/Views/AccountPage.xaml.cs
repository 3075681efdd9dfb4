using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    /// <summary>
    /// The account tab: the user's name, phone and the app version, and a button for each of
    /// <see cref="AccountViewModel"/>'s commands.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        public AccountPage()
        {
            InitializeComponent();
            BindingContext = new AccountViewModel();
        }
    }
}
