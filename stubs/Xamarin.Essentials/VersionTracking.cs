// Stand-in for Xamarin.Essentials: version tracking, kept in a file in the app's data folder.

using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Tracks the app's launches, so the first launch ever can be told from later ones.
    /// </summary>
    public static class VersionTracking
    {
        private const string FileName = "version-tracking.txt";

        // Per data folder: whether the last launch tracked there by this process was the first ever.
        private static readonly Dictionary<string, bool> firstLaunch = new Dictionary<string, bool>(StringComparer.Ordinal);

        /// <summary>
        /// Records a launch of the app (the app calls it once as it starts); it is the first launch
        /// ever when no launch is recorded in the data folder yet.
        /// </summary>
        public static void Track()
        {
            string folder = FileSystem.AppDataDirectory;
            string path = Path.Combine(folder, FileName);

            lock (firstLaunch)
            {
                bool first = !File.Exists(path);

                // Keeps the last version and build launched.
                File.WriteAllText(path, CurrentVersion + " " + CurrentBuild + Environment.NewLine);
                firstLaunch[folder] = first;
            }
        }

        /// <summary>
        /// True when the launch last tracked is the app's very first; tracks one when none was.
        /// </summary>
        public static bool IsFirstLaunchEver
        {
            get
            {
                string folder = FileSystem.AppDataDirectory;

                lock (firstLaunch)
                {
                    if (!firstLaunch.ContainsKey(folder))
                    {
                        Track();
                    }

                    return firstLaunch[folder];
                }
            }
        }

        /// <summary>
        /// The running version, as <see cref="AppInfo.VersionString"/>.
        /// </summary>
        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>
        /// The running build, as <see cref="AppInfo.BuildString"/>.
        /// </summary>
        public static string CurrentBuild => AppInfo.BuildString;
    }
}
