/*
 * Subclasses Editor without adding members, so it behaves like Editor.
 */
using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    public class CustomEditor : Editor
    {
        public CustomEditor()
        {
        }
    }
}
