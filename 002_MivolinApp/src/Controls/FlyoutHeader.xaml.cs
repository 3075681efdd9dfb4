/*
 * Code-behind whose constructor loads the view's XAML layout through InitializeComponent.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public partial class FlyoutHeader : ContentView
    {
        public FlyoutHeader()
        {
            InitializeComponent();
        }
    }
}
