// Namespaces of the Neon libraries that the project imports without using a type of them;
// each holds an internal marker so that the namespace exists.

namespace Neon
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Time
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Cryptography
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Couchbase
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Couchbase.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Json
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Abstractions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Neon.Xamarin.Maps
{
    internal static class NamespaceMarker
    {
    }
}
