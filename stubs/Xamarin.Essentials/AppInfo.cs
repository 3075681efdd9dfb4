// Stand-in for Xamarin.Essentials: the app's own package name, version and build.

using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The installed app's name, version and build.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// The app's package name.
        /// </summary>
        public static string PackageName => "com.mivolin.customerapp";

        /// <summary>
        /// The app's version: environment variable MIVOLIN_APP_VERSION, else "1.0".
        /// </summary>
        public static string VersionString => Setting("MIVOLIN_APP_VERSION", "1.0");

        /// <summary>
        /// The app's build number: environment variable MIVOLIN_APP_BUILD, else "1".
        /// </summary>
        public static string BuildString => Setting("MIVOLIN_APP_BUILD", "1");

        private static string Setting(string variable, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(variable);

            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
