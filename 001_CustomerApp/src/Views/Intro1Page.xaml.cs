/*
 * Code-behind for an intro page that loads its XAML layout and exposes the main screen width in
 * device-independent units.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Intro1Page
    {
        /// <summary>
        /// Computed once when the class is first used; dividing pixels by density converts them,
        /// e.g. 1080 pixels at density 3 gives 360.
        /// </summary>
        public static readonly double ScreenWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

        public Intro1Page()
        {
            InitializeComponent();
        }
    }
}
