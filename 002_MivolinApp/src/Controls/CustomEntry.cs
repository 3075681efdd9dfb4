/*
 * Subclasses Entry without adding members, so it behaves like Entry.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
        }
    }
}
