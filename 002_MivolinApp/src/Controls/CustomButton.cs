/*
 * Subclasses Button without adding members, so it behaves like Button.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public class CustomButton : Button
    {
        public CustomButton()
        {
        }
    }
}
