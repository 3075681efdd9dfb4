/*
 * Holds one internal constant naming the app's service map.
 */
namespace CustomerApp.Helpers
{
    internal static class Secrets
    {
        internal const string ServiceMapName = "production-customer-app";
    }
}
