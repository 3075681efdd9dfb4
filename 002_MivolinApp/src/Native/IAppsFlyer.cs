using System.Collections.Generic;

namespace Mivolin.App.Native
{
    /// <summary>
    /// The platform's AppsFlyer attribution tracker, registered with the DependencyService by the
    /// platform project.
    /// </summary>
    public interface IAppsFlyer
    {
        void TrackEvent(string name, Dictionary<string, string> properties);

        void TrackPurchase(string productId, string productName, int quantity, double amount, string sid, string currency, string discountCode);
    }
}
