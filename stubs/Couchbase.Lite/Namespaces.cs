// Stand-in for Couchbase.Lite and Couchbase.Linq: namespaces the app only imports. Couchbase and
// Couchbase.Linq exist as the parents of Couchbase.Lite and Couchbase.Linq.Filters.

namespace Couchbase.Core
{
    /// <summary>
    /// Keeps the namespace, which the app imports and does not use.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Couchbase.Linq.Extensions
{
    /// <summary>
    /// Keeps the namespace, which the app imports and does not use.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Couchbase.Lite.Query
{
    /// <summary>
    /// Keeps the namespace, which the app imports and does not use.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Couchbase.Lite.Sync
{
    /// <summary>
    /// Keeps the namespace, which the app imports and does not use.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
