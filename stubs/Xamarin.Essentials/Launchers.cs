// Stand-in for Xamarin.Essentials: the browser, other apps and the share sheet, each printed as
// one line to standard output saying what it would open.

using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens web pages.
    /// </summary>
    public static class Browser
    {
        /// <summary>
        /// Opens the page: prints "[browser] URI".
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            PhoneOutput.Print("browser", uri.OriginalString);

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Where a page opens.
    /// </summary>
    public enum BrowserLaunchMode
    {
        /// <summary>
        /// In the browser the system prefers.
        /// </summary>
        SystemPreferred
    }

    /// <summary>
    /// Opens a URI in the app that handles it (tel:, mailto:, https:, market:, ...).
    /// </summary>
    public static class Launcher
    {
        /// <summary>
        /// Opens the URI: prints "[launcher] URI".
        /// </summary>
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            PhoneOutput.Print("launcher", uri.OriginalString);

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The share sheet.
    /// </summary>
    public static class Share
    {
        /// <summary>
        /// Shares the text: prints "[share] title: TITLE; text: TEXT".
        /// </summary>
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            PhoneOutput.Print("share", $"title: {request.Title}; text: {request.Text}");

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Text to share.
    /// </summary>
    public class ShareTextRequest
    {
        /// <summary>
        /// The title of the share sheet.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The text shared.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// Writes what the phone would open as one line to standard output.
    /// </summary>
    internal static class PhoneOutput
    {
        public static void Print(string tag, string text)
        {
            Console.Out.WriteLine($"[{tag}] " + (text ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n"));
        }
    }
}
