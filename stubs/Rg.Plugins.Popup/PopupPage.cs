// Stand-in for Rg.Plugins.Popup's PopupPage: a plain ContentPage with the popup settings the app sets.

using Rg.Plugins.Popup.Animations;

using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown on top of the current page by <see cref="Services.PopupNavigation"/>.
    /// </summary>
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// How the popup would come in and go out; kept, but nothing is animated.
        /// </summary>
        public IPopupAnimation Animation { get; set; }

        /// <summary>
        /// Whether a tap on the background outside the content closes the popup.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// Whether taps on the background go through to the page beneath.
        /// </summary>
        public bool BackgroundInputTransparent { get; set; }

        /// <summary>
        /// Whether the content is kept clear of the system bars.
        /// </summary>
        public bool HasSystemPadding { get; set; } = true;
    }
}
