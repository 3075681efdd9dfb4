// Stand-in for Sharpnado.Shadows' Shade and ImmutableShades: one shadow's settings, and a list of them for XAML.

using System.Collections.Generic;

using Xamarin.Forms;

namespace Sharpnado.Shades
{
    /// <summary>
    /// The settings of one shadow.
    /// </summary>
    public class Shade : BindableObject
    {
        /// <summary>
        /// How far the shadow is moved from the content.
        /// </summary>
        public Point Offset { get; set; }

        /// <summary>
        /// How far the shadow is blurred.
        /// </summary>
        public double BlurRadius { get; set; }

        /// <summary>
        /// The shadow's opacity, from 0 to 1.
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// The shadow's colour.
        /// </summary>
        public Color Color { get; set; }
    }

    /// <summary>
    /// A list of shades; XAML adds its child elements through <see cref="List{T}.Add"/>.
    /// </summary>
    public class ImmutableShades : List<Shade>
    {
    }
}
