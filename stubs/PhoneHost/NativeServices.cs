// Part of the phone stand-in: the services a phone's platform project registers with the
// DependencyService. Analytics calls write a line to the log, remote config comes from
// remote-config.json beside the program, the push token is made up once per phone.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using CustomerApp;
using Mivolin.App.Native;
using Newtonsoft.Json.Linq;

namespace PhoneHost
{
    /// <summary>Firebase analytics and remote config of the phone.</summary>
    public sealed class PhoneFirebase : IFirebaseHelper
    {
        private JObject config = new JObject();

        public void TrackEvent(string name, Dictionary<string, string> properties) => Log.Line("firebase", $"event {name} {Log.Format(properties)}");

        public void TrackPurchase(string productId, string productName, int quantity, double amount, string sid, string currency, string discountCode, string orderId)
            => Log.Line("firebase", $"purchase {productId} x{quantity} {amount} {currency} code={discountCode} order={orderId}");

        public void SetUserId(string userId) => Log.Line("firebase", $"user {userId}");

        public Task FetchFirebaseConfig()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "remote-config.json");

            config = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();

            return Task.CompletedTask;
        }

        public T GetRemoteConfigValue<T>(string key) => config.TryGetValue(key, out var value) ? value.ToObject<T>() : default;

        public Task<T> GetRemoteConfigValueAsync<T>(string key) => Task.FromResult(GetRemoteConfigValue<T>(key));
    }

    /// <summary>AppsFlyer attribution of the phone.</summary>
    public sealed class PhoneAppsFlyer : IAppsFlyer
    {
        public void TrackEvent(string name, Dictionary<string, string> properties) => Log.Line("appsflyer", $"event {name} {Log.Format(properties)}");

        public void TrackPurchase(string productId, string productName, int quantity, double amount, string sid, string currency, string discountCode)
            => Log.Line("appsflyer", $"purchase {productId} x{quantity} {amount} {currency} code={discountCode}");
    }

    /// <summary>Facebook app events of the phone.</summary>
    public sealed class PhoneFacebook : IFacebookHelper
    {
        public void TrackEvent(string name, Dictionary<string, string> properties) => Log.Line("facebook", $"event {name} {Log.Format(properties)}");

        public void TrackPurchase(string productId, string productName, int quantity, double amount, string sid, string currency, string discountCode)
            => Log.Line("facebook", $"purchase {productId} x{quantity} {amount} {currency} code={discountCode}");
    }

    /// <summary>The SMS reader; the stand-in reads no SMS, so the code is typed by hand.</summary>
    public sealed class PhoneAutoVerifier : IAutoVerifier
    {
        public void StartVerifier() => Log.Line("auto-verifier", "started");
    }

    /// <summary>The push service; its token is made once per phone and kept in the phone's data folder.</summary>
    public sealed class PhonePushTokens : IPNSGrabber
    {
        public Task<string> GetToken()
        {
            var path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "push-token.txt");

            if (!File.Exists(path))
            {
                File.WriteAllText(path, "pns-" + Guid.NewGuid().ToString("N"));
            }

            return Task.FromResult(File.ReadAllText(path));
        }
    }

    internal static class Log
    {
        public static void Line(string source, string text) => Console.Error.WriteLine($"[{source}] {text}");

        public static string Format(Dictionary<string, string> properties) => string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"));
    }
}
