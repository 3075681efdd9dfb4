// Stand-in for Rg.Plugins.Popup's popup navigation: a real stack of open popups, with nothing drawn.

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Opens and closes popup pages.
    /// </summary>
    public interface IPopupNavigation
    {
        /// <summary>
        /// Raised after a popup is pushed or removed, so a host can redraw the top one.
        /// </summary>
        event EventHandler PopupStackChanged;

        /// <summary>
        /// The open popups, the top one last.
        /// </summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>
        /// Opens a popup on top of the others.
        /// </summary>
        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>
        /// Closes the top popup.
        /// </summary>
        Task PopAsync(bool animate = true);

        /// <summary>
        /// Closes the given popup, wherever it is in the stack.
        /// </summary>
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    /// <summary>
    /// Gives the app's one <see cref="IPopupNavigation"/>.
    /// </summary>
    public static class PopupNavigation
    {
        static readonly IPopupNavigation instance = new PopupNavigationImpl();

        /// <summary>
        /// The popup navigation the app uses.
        /// </summary>
        public static IPopupNavigation Instance
        {
            get { return instance; }
        }
    }

    /// <summary>
    /// Keeps the open popups in a list, the top one last.
    /// </summary>
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        /// <summary>
        /// Raised after a popup is pushed or removed.
        /// </summary>
        public event EventHandler PopupStackChanged;

        /// <summary>
        /// The open popups, the top one last.
        /// </summary>
        public IReadOnlyList<PopupPage> PopupStack
        {
            get { return stack.AsReadOnly(); }
        }

        /// <summary>
        /// Puts the page on top, gives it the application as parent (for its resources) and
        /// raises its Appearing.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (stack.Contains(page))
            {
                throw new InvalidOperationException("The popup is already open.");
            }

            if (page.Parent == null && Application.Current != null)
            {
                page.Parent = Application.Current;
            }

            stack.Add(page);
            PopupStackChanged?.Invoke(this, EventArgs.Empty);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes the top popup; throws <see cref="InvalidOperationException"/> when none is open.
        /// </summary>
        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
            {
                throw new InvalidOperationException("No popup is open.");
            }

            return RemovePageAsync(stack[stack.Count - 1], animate);
        }

        /// <summary>
        /// Closes the given popup and raises its Disappearing; does nothing if it is not open.
        /// </summary>
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (!stack.Remove(page))
            {
                return Task.CompletedTask;
            }

            PopupStackChanged?.Invoke(this, EventArgs.Empty);
            page.SendDisappearing();

            if (page.Parent == Application.Current)
            {
                page.Parent = null;
            }

            return Task.CompletedTask;
        }
    }
}
