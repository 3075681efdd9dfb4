// Stand-in for Rg.Plugins.Popup's INavigation extensions: they go to PopupNavigation.Instance.

using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// Popup calls on a page's <see cref="INavigation"/>.
    /// </summary>
    public static class NavigationExtension
    {
        /// <summary>
        /// Opens a popup through <see cref="PopupNavigation.Instance"/>.
        /// </summary>
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
