/*
 * Shared font sizes and text colors, held as mutable static fields, so any code can change them
 * for everything that reads them afterwards.
 */
using Xamarin.Forms;

namespace Mivolin.App
{
    public static class Typography
    {
        public static double SmallBody = 13;
        public static double MediumBody = 14;
        public static double LargeBody = 16;
        public static double SmallHeader = 18;
        public static double MediumHeader = 21;
        public static double LargeHeader = 30;

        public static Color DarkTextColor = Mivolin.App.Constants.Black;
        public static Color MediumTextColor = Mivolin.App.Constants.DeepOcean;
        public static Color LightTextColor = Mivolin.App.Constants.GreyDark;
        public static Color WhiteTextColor = Mivolin.App.Constants.White;
        /// <summary>
        /// These five are never assigned here and hold the default Color value unless other code
        /// sets them.
        /// </summary>
        public static Color SuccessTextColor;
        public static Color InfoTextColor;
        public static Color WarningTextColor;
        public static Color DangerTextColor;
        public static Color ButtonTextColor;
        public static Color PromoTextColor = Mivolin.App.Constants.TreeGreen;
    }
}
