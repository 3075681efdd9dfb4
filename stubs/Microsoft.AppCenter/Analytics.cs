// Stand-in for Microsoft.AppCenter.Analytics: events written to the log (standard error).

using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Tracks the app's events.
    /// </summary>
    public static class Analytics
    {
        /// <summary>
        /// Records an event with its properties; dropped when Analytics has not been started.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Analytics)))
            {
                AppCenter.Log($"Analytics not started, event dropped: {name}");

                return;
            }

            string text = $"event: {name}";

            if (properties != null && properties.Count > 0)
            {
                text += " {" + string.Join(", ", properties.Select(pair => $"{pair.Key}={pair.Value}")) + "}";
            }

            AppCenter.Log(text);
        }
    }
}
