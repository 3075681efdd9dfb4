using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    /// <summary>
    /// An Entry with its own type, so a platform renderer can style it apart (the code entry of
    /// the sign-up pages).
    /// </summary>
    public class ExtendedEntry : Entry
    {
    }
}
