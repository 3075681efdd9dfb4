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
        /// Called by the generated models so that their assembly keeps its reference to this one.
        /// </summary>
        public static void PackageReferenceToNeonCommonIsRequired()
        {
        }

        /// <summary>
        /// Returns a deep copy of a value made by serializing it to JSON and reading it back.
        /// </summary>
        public static T JsonClone<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Serializes a value to UTF-8 JSON bytes.
        /// </summary>
        public static byte[] JsonSerializeToBytes(object value)
        {
            return System.Text.Encoding.UTF8.GetBytes(Neon.Data.RoundtripDataHelper.Serialize(value));
        }
    }
}

namespace System
{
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
