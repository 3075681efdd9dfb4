using System;
using System.Linq;

namespace Mivolin.Common
{
    /// <summary>
    /// Describes the app and device that send a request; <see cref="ToString"/> gives the
    /// User-Agent header text, e.g. "com.example.app/1.2 (Android 13; Acme Phone; build 45;
    /// en-US; tz -05:00; install 0f8e...)".
    /// </summary>
    public class AppUserAgent
    {
        public string AppBuild { get; set; }

        public string AppIdentifier { get; set; }

        public string AppVersion { get; set; }

        public string Device { get; set; }

        public string Manufacturer { get; set; }

        public string OsVersion { get; set; }

        public string Platform { get; set; }

        public string Culture { get; set; }

        public string InstallId { get; set; }

        public TimeSpan TzOffset { get; set; }

        /// <summary>
        /// Makes every field safe for the User-Agent header: a missing value becomes "unknown",
        /// parentheses, semicolons and control characters are dropped, and the app identifier and
        /// version, which form the product token, lose their spaces and slashes.
        /// </summary>
        public void Normalize()
        {
            AppBuild      = Clean(AppBuild);
            AppIdentifier = Token(AppIdentifier);
            AppVersion    = Token(AppVersion);
            Device        = Clean(Device);
            Manufacturer  = Clean(Manufacturer);
            OsVersion     = Clean(OsVersion);
            Platform      = Clean(Platform);
            Culture       = Clean(Culture);
            InstallId     = Clean(InstallId);
        }

        public override string ToString()
        {
            var offset = (TzOffset < TimeSpan.Zero ? "-" : "+") + TzOffset.ToString(@"hh\:mm");

            return $"{Token(AppIdentifier)}/{Token(AppVersion)} ({Clean(Platform)} {Clean(OsVersion)}; {Clean(Manufacturer)} {Clean(Device)}; build {Clean(AppBuild)}; {Clean(Culture)}; tz {offset}; install {Clean(InstallId)})";
        }

        private static string Clean(string value)
        {
            var text = new string((value ?? string.Empty).Where(c => !char.IsControl(c) && c != '(' && c != ')' && c != ';').ToArray()).Trim();

            return text.Length == 0 ? "unknown" : text;
        }

        private static string Token(string value)
        {
            return Clean(value).Replace(" ", "-").Replace("/", "-");
        }
    }
}
