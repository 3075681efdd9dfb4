/*
 * Sends analytics events, purchases and exception reports to App Center and to the AppsFlyer,
 * Facebook and Firebase helpers resolved through DependencyService. It also wraps reading, writing
 * and deleting single string values in Couchbase Lite documents. Every event carries the per-run
 * SessionGuid under the key "sid". LogEventAsync and LogPurchaseAsync catch their own failures and
 * pass them to LogExceptionAsync, which reports only to App Center. The document helpers also send
 * storage failures there instead of throwing them. Remote configuration lookups are handed to the
 * Firebase helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AppCenter.Analytics;
using Couchbase.Lite;
using Xamarin.Forms;

using Mivolin.App.Native;

namespace Mivolin.App
{
    public static class AppHelper
    {
        //---------------------------------------------------------------------
        // Constants
        
        public const string SyncfusionKey = "YOUR_SYNCFUSION_LICENSE_KEY";

        public const string ResolutionGroupName = "mivolin";

        //---------------------------------------------------------------------
        // Static fields

        public static readonly bool IsWhiteListed;
        /// <summary>
        /// Created once, by the static constructor on first use of the class, so it stays the same
        /// for the whole process and lets every event of one run be grouped together.
        /// </summary>
        public static readonly string SessionGuid;

        //---------------------------------------------------------------------
        // Static constructors
        
        static AppHelper()
        {
            SessionGuid = Guid.NewGuid().ToString();
        }

        //---------------------------------------------------------------------
        // Static methods

        public static async Task LogEventAsync(string name, params string[] properties)
        {
            try
            {
                // When IsWhiteListed is set, nothing is sent and no exception is reported; each
                // logging method below has the same early return.
                if (IsWhiteListed)
                {
                    return;
                }

                // A null or empty name fails this check, and the exception it throws is caught
                // below and reported through LogExceptionAsync instead of reaching the caller.
                Covenant.Requires<ArgumentNullException>(!String.IsNullOrEmpty(name));

                var propertyDictionary = new Dictionary<string, string>();

                // "sid" goes in first, so a caller's own "sid=..." item replaces it through the
                // indexer below, while a bare "sid" item reaches Add and throws on the duplicate
                // key.
                propertyDictionary.Add("sid", SessionGuid);

                if (properties != null && properties.Length > 0)
                {
                    foreach (string item in properties)
                    {
                        if (item != null)
                        {
                            if (String.IsNullOrWhiteSpace(item))
                            {
                                continue;
                            }

                            // Splits on the first '=' only, so " plan = pro=x " yields key "plan"
                            // and value "pro=x", while an item with no '=' becomes a key with an
                            // empty value.
                            var index = item.IndexOf('=');

                            if (index == -1)
                            {
                                // Add throws on a key that is already present, which sends the
                                // whole event to the catch unsent; the '=' branch uses the
                                // indexer, so later duplicates just overwrite.
                                propertyDictionary.Add(item.Trim(), String.Empty);
                            }
                            else
                            {
                                var key = item.Substring(0, index).Trim();
                                var value = item.Substring(index + 1).Trim();

                                propertyDictionary[key] = value;
                            }
                        }
                    }
                }

                // NOTE: We're leaving "Analytics" Track here because App Center has more robust stats
                await Task.Run(() => Analytics.TrackEvent(name, propertyDictionary));

                // The trackers are awaited one after another, so a failure in any of them skips
                // the ones after it.
                var appsFlyer = DependencyService.Get<IAppsFlyer>();

                await Task.Run(() => appsFlyer.TrackEvent(name, propertyDictionary));

                var facebookHelper = DependencyService.Get<IFacebookHelper>();

                await Task.Run(() => facebookHelper.TrackEvent(name, propertyDictionary));

                var firebaseHelper = DependencyService.Get<IFirebaseHelper>();

                await Task.Run(() => firebaseHelper.TrackEvent(name, propertyDictionary));
            }
            catch (Exception ex)
            {
                // Not awaited, so this method completes without waiting for the exception report.
                LogExceptionAsync(ex);
            }
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless the calling build defines TRACE,
        /// and because it is async void, callers cannot await it.
        /// </summary>
        [Conditional("TRACE")]
        public static async void LogTraceEventAsync(params string[] properties)
        {
            if (IsWhiteListed)
            {
                return;
            }

            // Copies the caller's items and appends the session id, so ("step=2") becomes
            // ["step=2", "sid=<guid>"]; LogEventAsync then overwrites its own sid entry with the
            // same value.
            var array = new string[properties.Length + 1];

            for (int n = 0; n < properties.Length; n++)
            {
                array[n] = properties[n];
            }

            array[properties.Length] = $"sid={SessionGuid}";

            await LogEventAsync("trace", array);
        }

        public static async Task LogExceptionAsync(Exception e)
        {
            if (IsWhiteListed)
            {
                return;
            }

            if (e == null)
                return;

            // display all Inner Exception types

            var stringBuilder = new StringBuilder();

            var ix = e.InnerException;

            // Walks at most ten levels of inner exceptions, writing one line each as "FullName:
            // Message", or just the type name when the message is empty; deeper levels are
            // dropped.
            for (var n = 0; n < 10; n++)
            {
                if (ix == null)
                {
                    break;
                }

                if (!String.IsNullOrEmpty(ix.Message))
                {
                    stringBuilder.AppendLine(ix.GetType().FullName + ": " + ix.Message);
                }
                else
                {
                    stringBuilder.AppendLine(ix.GetType().FullName);
                }

                ix = ix.InnerException;
            }

            // get exception type and message

            var eProperties = new Dictionary<string, string>();

            // The outer exception gets its own property, so for an exception wrapping A, which
            // wraps B, inner-exceptions holds two lines: A, then B.
            if (String.IsNullOrEmpty(e.Message))
            {
                eProperties.Add("exception", e.GetType().FullName);
            }
            else
            {
                eProperties.Add("exception", e.GetType().FullName + ": " + e.Message);
            }

            // inner exceptions

            eProperties.Add("inner-exceptions", stringBuilder.ToString());

            // stack

            eProperties.Add("stack-trace", e.StackTrace);
            eProperties.Add("sid", SessionGuid);

            // Exception reports go only to App Center, and because there is no try/catch here, a
            // failure in TrackEvent faults the returned task.
            await Task.Run(() => Analytics.TrackEvent("exception", eProperties));
        }

        public static async Task LogPurchaseAsync(string productId, string productName, int quantity, double amount, double tax,  string currency = "USD", string discountCode = null, string orderId = null)
        {
            try
            {
                if (IsWhiteListed)
                {
                    return;
                }

                // Invariant culture keeps '.' as the decimal point, so 1234.5 is sent as "1234.5"
                // even on a device whose locale writes "1234,5".
                string strAmount = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string strTax = tax.ToString(System.Globalization.CultureInfo.InvariantCulture);

                var properties = new Dictionary<string, string>();

                // The "NULL" substitution applies only to the App Center properties; the trackers
                // below receive the raw, possibly null, arguments.
                properties.Add("product-id", productId ?? "NULL");
                properties.Add("product-name", productName ?? "NULL");
                properties.Add("quantity", quantity.ToString());
                properties.Add("amount", strAmount);
                properties.Add("tax", strTax);
                properties.Add("currency", currency);
                properties.Add("sid", SessionGuid);

                if (!String.IsNullOrEmpty(discountCode))
                {
                    properties.Add("discount-code", discountCode);
                }

                // NOTE: We're leaving "Analytics" Track here because App Center has more robust stats
                await Task.Run(() => Analytics.TrackEvent("purchase", properties));

                var appsFlyer = DependencyService.Get<IAppsFlyer>();

                // tax is sent only to App Center, and orderId only to Firebase.
                await Task.Run(() => appsFlyer.TrackPurchase(productId, productName, quantity, amount, SessionGuid, currency, discountCode));

                var facebookHelper = DependencyService.Get<IFacebookHelper>();

                await Task.Run(() => facebookHelper.TrackPurchase(productId, productName, quantity, amount, SessionGuid, currency, discountCode));

                var firebaseHelper = DependencyService.Get<IFirebaseHelper>();

                await Task.Run(() => firebaseHelper.TrackPurchase(productId, productName, quantity, amount, SessionGuid, currency, discountCode, orderId));
            }
            catch (Exception ex)
            {
                LogExceptionAsync(ex);
            }
        }

        /// <summary>
        /// Invalid arguments throw, while a storage failure is logged and reported as false
        /// instead.
        /// </summary>
        public static bool SaveStringValueToDocument(this Database db, string id, string key, string value)
        {
            if (db == null)
            {
                throw new Exception("Database cannot be null.");
            }

            if (id == null || id.IsEmpty())
            {
                throw new Exception("Document Id cannot be null or empty.");
            }

            if (key == null || key.IsEmpty())
            {
                throw new Exception("Document key cannot be null or empty.");
            }

            try
            {
                // A new MutableDocument is built rather than loading the stored one, so the saved
                // body holds only this key and any other keys under the same id are not carried
                // over.
                using (var document = new MutableDocument(id))
                {
                    document.SetString(key, value);

                    db.Save(document);
                }
            }
            catch (Exception ex)
            {
                LogExceptionAsync(ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for a missing document, a missing key or a failed read alike, so callers
        /// cannot tell these cases apart.
        /// </summary>
        public static string GetStringValueFromDocument(Database db, string id, string key)
        {
            if (db == null)
            {
                throw new Exception("Database cannot be null.");
            }

            if (id == null || id.IsEmpty())
            {
                throw new Exception("Document Id cannot be null or empty.");
            }

            if (key == null || key.IsEmpty())
            {
                throw new Exception("Document key cannot be null or empty.");
            }

            string value = null;

            try
            {
                using (var document = db.GetDocument(id))
                {
                    if (document != null)
                    {
                        value = document.GetString(key);
                    }
                }
            }
            catch (Exception ex)
            {
                LogExceptionAsync(ex);

                value = null;
            }

            return value;
        }

        /// <summary>
        /// A missing document is a no-op, and a failed delete is logged and swallowed, so the
        /// caller gets no signal either way.
        /// </summary>
        public static void DeleteDocument(Database db, string id)
        {
            if (db == null)
            {
                throw new Exception("Database cannot be null.");
            }

            if (id == null || id.IsEmpty())
            {
                throw new Exception("Document Id cannot be null or empty.");
            }

            try
            {
                using (var document = db.GetDocument(id))
                {
                    if (document != null)
                    {
                        db.Delete(document);
                    }
                }
            }
            catch (Exception ex)
            {
                LogExceptionAsync(ex);
            }
        }

        /// <summary>
        /// The lifecycle events pass sid explicitly even though LogEventAsync adds it anyway; the
        /// value is the same, so the indexer just overwrites it.
        /// </summary>
        public static async Task LogOnStartAsync()
        {
            if (IsWhiteListed)
            {
                return;
            }

            await LogEventAsync("OnStart", $"sid={SessionGuid}");
        }

        public static async Task LogOnResumeAsync()
        {
            if (IsWhiteListed)
            {
                return;
            }

            await LogEventAsync("OnResume", $"sid={SessionGuid}");
        }

        public static async Task LogOnSleepAsync()
        {
            if (IsWhiteListed)
            {
                return;
            }

            await LogEventAsync("OnSleep", $"sid={SessionGuid}");
        }


        /// <summary>
        /// There is no IsWhiteListed check and no catch, so a failure from the Firebase helper
        /// reaches the caller.
        /// </summary>
        public static async Task<T> GetRemoteConfigAsync<T> (string key)
        {
            var firebaseHelper = DependencyService.Get<IFirebaseHelper> ();
            
            return await firebaseHelper.GetRemoteConfigValueAsync<T>(key);
        }
   }
}
