// Stand-in for Xamarin.Essentials: the phone's clipboard, held in memory.

using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The clipboard.
    /// </summary>
    public static class Clipboard
    {
        private static readonly object sync = new object();
        private static string text;

        /// <summary>
        /// Puts the text on the clipboard.
        /// </summary>
        public static Task SetTextAsync(string text)
        {
            lock (sync)
            {
                Clipboard.text = text;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the text on the clipboard, or null when there is none.
        /// </summary>
        public static Task<string> GetTextAsync()
        {
            lock (sync)
            {
                return Task.FromResult(text);
            }
        }
    }
}
