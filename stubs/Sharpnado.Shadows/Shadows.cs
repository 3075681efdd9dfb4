// Stand-in for Sharpnado.Shadows' Shadows view: a plain ContentView that holds its shade settings and draws nothing.

using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace Sharpnado.Shades
{
    /// <summary>
    /// A content view that would draw shadows around its content; here it only keeps the settings.
    /// </summary>
    public class Shadows : ContentView
    {
        /// <summary>
        /// Backs <see cref="CornerRadius"/>.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        /// <summary>
        /// Backs <see cref="Shades"/>.
        /// </summary>
        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), Array.Empty<Shade>());

        /// <summary>
        /// The corner radius the shadows follow.
        /// </summary>
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// The shades drawn around the content.
        /// </summary>
        public IEnumerable<Shade> Shades
        {
            get { return (IEnumerable<Shade>)GetValue(ShadesProperty); }
            set { SetValue(ShadesProperty, value); }
        }
    }
}
