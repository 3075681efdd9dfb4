/*
 * Subclasses Frame without adding members, so it behaves like Frame.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public class CustomSquareFrame : Frame
    {
        public CustomSquareFrame()
        {
        }
    }
}
