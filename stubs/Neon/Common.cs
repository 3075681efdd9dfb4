// Stand-in for Neon.Common: the helpers this project calls.

using System;

using Newtonsoft.Json;

namespace Neon.Common
{
    /// <summary>
    /// General helpers.
    /// </summary>
    public static class NeonHelper
    {
        /// <summary>
        /// Returns a deep copy of a value made by serializing it to JSON and reading it back.
        /// </summary>
        public static T JsonClone<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>
    /// Precondition checks.
    /// </summary>
    public static class Covenant
    {
        /// <summary>
        /// Throws a <typeparamref name="TException"/> when the condition is false.
        /// </summary>
        public static void Requires<TException>(bool condition, string message = null)
            where TException : Exception, new()
        {
            if (condition)
            {
                return;
            }

            if (message == null)
            {
                throw new TException();
            }

            throw (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
