/*
 * A XAML-compiled resource dictionary of styles, with a single static instance built when the type
 * initializes and exposed for reuse.
 */
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainStyles : ResourceDictionary
    {
        static MainStyles sharedInstance = new MainStyles();
        public static MainStyles SharedInstance => sharedInstance;

        public MainStyles()
        {
            // Loads the compiled XAML entries into this dictionary; without this call it stays
            // empty.
            this.InitializeComponent();
        }
    }
}
