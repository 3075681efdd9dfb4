/*
 * Holds the app's color palette as static read-only fields, so other code can share one set of
 * colors instead of repeating hex strings. Each value is built once, when the class is first used,
 * and most come from a six-digit hex string through Color.FromHex, which gives a fully opaque
 * color.
 */
using Xamarin.Forms;

namespace Mivolin.App {
    public static class Constants {
        /// <summary>
        /// White and Black reuse the built-in Xamarin.Forms colors instead of hex strings.
        /// </summary>
        public static readonly Color White = Color.White;
        public static readonly Color Black = Color.Black;
        public static readonly Color DeepOcean = Color.FromHex("#0068E2");
        public static readonly Color SoapBubble = Color.FromHex("#77CDFF");
        public static readonly Color DarkNavy = Color.FromHex("#080940");
        public static readonly Color FriendlyYellow = Color.FromHex("#FFDD09");
        public static readonly Color Cornflower = Color.FromHex("#FFBE07");
        public static readonly Color HighlighterGreen = Color.FromHex("#00DE4B");
        public static readonly Color GreyDark = Color.FromHex("#727272");
        public static readonly Color GreyMid = Color.FromHex("#E9E9E9");
        public static readonly Color BlueBackground = Color.FromHex("#F1F8FF");
        public static readonly Color BlueText = Color.FromHex("#5DA7EB");
        public static readonly Color TreeGreen = Color.FromHex("#007513");
    }
}
