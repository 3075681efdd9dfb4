/*
 * Fills an AppUserAgent with app, device, culture and time-zone details from the running
 * environment, plus an install identifier kept in a file under local application data. That
 * identifier is created once, then reused on later calls until the file is removed or emptied.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Essentials;

namespace Mivolin.Common
{
    /// <summary>
    /// Provides extensions into the <see cref="AppUserAgent" /> class.
    /// </summary>
    public static class AppUserAgentExtensions
    {

        /// <summary>
        /// Loads information about the user agent from the current environment.
        /// </summary>
        /// <param name="userAgent">The user agent.</param>
        public static void Load(this AppUserAgent userAgent)
        {
            userAgent.AppBuild = AppInfo.BuildString;
            userAgent.AppIdentifier = AppInfo.PackageName;
            userAgent.AppVersion = AppInfo.VersionString;
            userAgent.Device = DeviceInfo.Model;
            userAgent.Manufacturer = DeviceInfo.Manufacturer;
            userAgent.OsVersion = DeviceInfo.VersionString;
            userAgent.Platform = DeviceInfo.Platform.ToString();
            userAgent.Culture = CultureInfo.CurrentCulture.Name;
            userAgent.TzOffset = DateTimeOffset.Now.Offset;
            var rootFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var fileName = Path.Combine(rootFolder, "app-install.id");
            // Cleared first so any identifier already on the object is dropped, and only the
            // file's content decides the value.
            userAgent.InstallId = null;
            if (File.Exists(fileName))
                userAgent.InstallId = File.ReadAllText(fileName)
                    .Trim();

            // A missing file, an empty one, or one holding only whitespace (trimmed to empty) all
            // reach this branch, and the file is then overwritten with the new identifier.
            if (string.IsNullOrEmpty(userAgent.InstallId))
            {
                // The "d" format gives 32 hex digits in hyphenated groups, with no braces.
                userAgent.InstallId = Guid.NewGuid()
                    .ToString("d");
                File.WriteAllText(fileName, userAgent.InstallId);
            }

            userAgent.Normalize();
        }
    }
}
