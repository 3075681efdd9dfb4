// Stand-in for Microsoft.AppCenter.Crashes: the service type that the app passes to AppCenter.Start.

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The crash reporting service; the app only names it when starting AppCenter.
    /// </summary>
    public static class Crashes
    {
    }
}
