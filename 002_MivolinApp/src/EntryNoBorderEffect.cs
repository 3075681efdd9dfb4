/*
 * A routing effect that resolves to the platform effect registered as
 * "mivolin.EntryNoBorderEffect".
 */
using Xamarin.Forms;

namespace Mivolin.App
{
    public class EntryNoBorderEffect : RoutingEffect
    {
        public EntryNoBorderEffect() : base("mivolin.EntryNoBorderEffect")
        {
        }
    }
}
