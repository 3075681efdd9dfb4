// Stand-in for the Neon extension methods this project calls.

using System.Collections.Generic;
using System.Linq;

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
}
