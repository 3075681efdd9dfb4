// Part of the phone stand-in: scrolling. A renderer scrolls an items view when the app asks
// (ScrollTo) and tells the app where it now is (Scrolled). Here an item of a horizontal list is
// one screen wide and an item of a vertical list one row high.

using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace PhoneHost
{
    internal static class Scrolling
    {
        private const double RowHeight = 50;

        private static readonly ConditionalWeakTable<ItemsView, object> s_watched = new ConditionalWeakTable<ItemsView, object>();

        /// <summary>Starts answering the scroll requests of an items view on the screen.</summary>
        public static void Watch(ItemsView view)
        {
            if (!s_watched.TryGetValue(view, out _))
            {
                s_watched.Add(view, null);
                view.ScrollToRequested += OnScrollToRequested;
            }
        }

        private static void OnScrollToRequested(object sender, ScrollToRequestEventArgs e)
        {
            var view = (ItemsView)sender;
            int index = e.Mode == ScrollToMode.Position ? e.Index : (view.ItemsSource ?? new object[0]).Cast<object>().ToList().IndexOf(e.Item);
            bool horizontal = view is CarouselView || ((view as StructuredItemsView)?.ItemsLayout as ItemsLayout)?.Orientation == ItemsLayoutOrientation.Horizontal;
            var scrolled = new ItemsViewScrolledEventArgs
            {
                FirstVisibleItemIndex = index,
                CenterItemIndex = index,
                LastVisibleItemIndex = index
            };
            if (horizontal)
            {
                scrolled.HorizontalOffset = index * Device.Info.ScaledScreenSize.Width;
            }
            else
            {
                scrolled.VerticalOffset = index * RowHeight;
            }
            view.SendScrolled(scrolled);
        }
    }
}
