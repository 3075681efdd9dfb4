// Stand-in for Microsoft.AppCenter: starting the services, written to the log (standard error).

using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Starts the AppCenter services.
    /// </summary>
    public static class AppCenter
    {
        private static readonly HashSet<Type> started = new HashSet<Type>();

        /// <summary>
        /// Starts the given services (e.g. <c>typeof(Analytics)</c>) for the app with this secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            if (string.IsNullOrEmpty(appSecret))
            {
                Log("not started: no app secret");

                return;
            }

            Type[] given = (services ?? Array.Empty<Type>()).Where(service => service != null).ToArray();

            lock (started)
            {
                foreach (Type service in given)
                {
                    started.Add(service);
                }
            }

            Log("started: " + string.Join(", ", given.Select(service => service.Name)));
        }

        /// <summary>
        /// True when <see cref="Start"/> has started this service.
        /// </summary>
        internal static bool IsStarted(Type service)
        {
            lock (started)
            {
                return started.Contains(service);
            }
        }

        /// <summary>
        /// Writes one line to the log, line breaks in the text written as \n.
        /// </summary>
        internal static void Log(string text)
        {
            Console.Error.WriteLine("[AppCenter] " + (text ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n"));
        }
    }
}
