/*
 * Shows a page whose code only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    public partial class OopsPage : ContentPage
    {
        public OopsPage()
        {
            InitializeComponent();
        }
    }
}
