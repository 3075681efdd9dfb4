// Stand-in for SkiaSharp.Views.Forms' SKCanvasView: a plain View; there is no screen, so nothing is painted.

using System;

using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// A view drawn by its PaintSurface handlers.
    /// </summary>
    public class SKCanvasView : View
    {
#pragma warning disable CS0067 // Never raised: there is no screen to paint.
        /// <summary>
        /// Raised when the view would be painted; here nothing paints it.
        /// </summary>
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
#pragma warning restore CS0067

        /// <summary>
        /// Asks for a repaint; does nothing, since there is no screen.
        /// </summary>
        public void InvalidateSurface()
        {
        }
    }

    /// <summary>
    /// The surface to draw on and its size.
    /// </summary>
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        /// <summary>
        /// Makes the arguments for one paint.
        /// </summary>
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        /// <summary>
        /// The surface to draw on.
        /// </summary>
        public SKSurface Surface { get; }

        /// <summary>
        /// The surface's size and pixel format.
        /// </summary>
        public SKImageInfo Info { get; }
    }

    /// <summary>
    /// Conversions from Xamarin.Forms types to SkiaSharp types.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Converts a Xamarin.Forms colour (channels 0 to 1) to an SKColor (channels 0 to 255);
        /// Color.Default becomes transparent black.
        /// </summary>
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        static byte ToByte(double channel)
        {
            // Color.Default has -1 in every channel; it becomes 0.
            return (byte)Math.Round(Math.Clamp(channel, 0, 1) * 255);
        }
    }
}
