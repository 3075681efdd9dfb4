// Stand-in for Xamarin.Essentials: the app's data folder on the phone.

using System;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's folders.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The app's data folder: environment variable MIVOLIN_PHONE_DATA, else the current
        /// directory; made when missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("MIVOLIN_PHONE_DATA");

                if (string.IsNullOrEmpty(folder))
                {
                    folder = Directory.GetCurrentDirectory();
                }

                folder = Path.GetFullPath(folder);
                Directory.CreateDirectory(folder);

                return folder;
            }
        }
    }
}
