/*
 * A routing effect that resolves to the platform effect registered as
 * "mivolin.EntryNoUnderlineEffect".
 */
using Xamarin.Forms;

namespace Mivolin.App
{
    public class EntryNoUnderlineEffect : RoutingEffect
    {
        public EntryNoUnderlineEffect() : base("mivolin.EntryNoUnderlineEffect")
        {
        }
    }
}
