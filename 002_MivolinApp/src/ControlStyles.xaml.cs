/*
 * A XAML-compiled resource dictionary of control styles, also offered as one shared static
 * instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlStyles : ResourceDictionary
    {
        public static ControlStyles SharedInstance { get; } = new ControlStyles();

        public ControlStyles()
        {
            // Loads the styles declared in the paired XAML into this dictionary.
            InitializeComponent();
        }
    }
}
