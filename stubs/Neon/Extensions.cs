// Stand-in for the Neon extension methods this project calls.

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System
{
    /// <summary>
    /// Sequence extensions.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Returns <c>true</c> when the sequence has no items.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }
    }

    /// <summary>
    /// Enum extensions.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the text a member is serialized as: its <see cref="EnumMemberAttribute"/> value,
        /// else its name.
        /// </summary>
        public static string ToMemberString(this Enum value)
        {
            var name = value.ToString();
            var member = value.GetType().GetField(name)?.GetCustomAttribute<EnumMemberAttribute>();

            return member?.Value ?? name;
        }
    }
}

namespace Neon.Data
{
    /// <summary>
    /// JSON extensions for the models.
    /// </summary>
    public static class RoundtripDataExtensions
    {
        /// <summary>
        /// Serializes a value as <see cref="RoundtripDataHelper.Serialize"/> does.
        /// </summary>
        public static string Serialize(this object value, Formatting formatting)
        {
            return RoundtripDataHelper.Serialize(value, formatting);
        }

        /// <summary>
        /// Reads a token as a <typeparamref name="T"/> with the given serializer.
        /// </summary>
        public static T ToObject<T>(this JToken token, JsonSerializer serializer)
        {
            return token.ToObject<T>(jsonSerializer: serializer);
        }
    }
}
