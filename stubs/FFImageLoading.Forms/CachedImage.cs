// Stand-in for FFImageLoading.Forms' CachedImage: a plain Xamarin.Forms Image, with no cache and no fade.

using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image that would be loaded through a cache; here it is a plain <see cref="Image"/>.
    /// </summary>
    public class CachedImage : Image
    {
        /// <summary>
        /// Whether the image fades in once loaded; kept, but nothing fades.
        /// </summary>
        public bool FadeAnimationEnabled { get; set; } = true;
    }
}
