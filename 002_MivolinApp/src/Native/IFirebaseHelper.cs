using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mivolin.App.Native
{
    /// <summary>
    /// The platform's Firebase analytics and remote config, registered with the DependencyService
    /// by the platform project.
    /// </summary>
    public interface IFirebaseHelper
    {
        void TrackEvent(string name, Dictionary<string, string> properties);

        void TrackPurchase(string productId, string productName, int quantity, double amount, string sid, string currency, string discountCode, string orderId);

        void SetUserId(string userId);

        /// <summary>
        /// Fetches the remote config values and makes them current.
        /// </summary>
        Task FetchFirebaseConfig();

        T GetRemoteConfigValue<T>(string key);

        Task<T> GetRemoteConfigValueAsync<T>(string key);
    }
}
