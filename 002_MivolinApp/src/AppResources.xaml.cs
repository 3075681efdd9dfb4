/*
 * Builds a single shared resource dictionary that loads its compiled XAML, then merges in the
 * shared main and control style dictionaries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResources : ResourceDictionary
    {
        /// <summary>
        /// Creating this instance also creates both style singletons it merges.
        /// </summary>
        public static AppResources SharedInstance { get; } = new AppResources();

        public AppResources()
        {
            InitializeComponent();
            MergedDictionaries.Add(MainStyles.SharedInstance);
            MergedDictionaries.Add(ControlStyles.SharedInstance);
        }
    }
}
