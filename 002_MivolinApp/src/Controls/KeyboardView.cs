/*
 * Subclasses Grid without adding members, so it behaves like Grid.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public class KeyboardView : Grid
    {
        public KeyboardView()
        {
        }
    }
}
