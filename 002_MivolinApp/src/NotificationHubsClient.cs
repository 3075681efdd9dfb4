/* -------------------------------------------------------------------------------
 * THIS FILE WAS GENERATED:  DO NOT EDIT!
 * -------------------------------------------------------------------------------
 */

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;

using Neon.ModelGen;
namespace Mivolin.App
{
    /// <summary>
    /// Automatically generated <b>NotificationHubsClient</b>.
    /// </summary>
    public class NotificationHubsClient : IDisposable, IGeneratedServiceClient
    {
        private JsonClient     client;
        private bool           isDisposed;
        private IRetryPolicy   retryPolicy;

        /// <inheritdoc/>
        public string GeneratorVersion
        {
            get { return "2.1.0:1"; }
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public NotificationHubsClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            this.client      = new JsonClient(handler, disposeHandler);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            this.Notifications = new __Notifications(client, retryPolicy);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public NotificationHubsClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            Covenant.Requires<ArgumentNullException>(httpClient != null, "httpClient");

            this.client      = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            this.Notifications = new __Notifications(client, retryPolicy);
        }

        /// <inheritdoc/>
        ~NotificationHubsClient()
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        protected void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            client.Dispose();

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

        /// <summary>
        /// Returns the underlying <see cref="JsonClient"/>.
        /// </summary>
        public JsonClient JsonClient
        {
            get { return client; }
        }

        /// <summary>
        /// Returns the underlying <see cref="HttpClient"/>.
        /// </summary>
        public HttpClient HttpClient
        {
            get { return client.HttpClient; }
        }

        /// <summary>
        /// HTTP operation timeout (defautls to 60 seconds).
        /// </summary>
        public TimeSpan Timeout 
        { 
            get { return client.Timeout; }
            set { client.Timeout = value; }
        }

        /// <summary>
        /// Base API service URI.
        /// </summary>
        public Uri BaseAddress
        {
            get { return client.BaseAddress; }
            set { client.BaseAddress = value; }
        }

        /// <summary>
        /// Returns the default HTTP headers.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders
        {
            get { return client.DefaultRequestHeaders; }
        }

        /// <summary>
        /// The default <see cref="IRetryPolicy"/> that wraps all service operations, 
        /// unless a different policy is passed to the method.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get { return retryPolicy; }
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                this.Notifications = new __Notifications(client, retryPolicy);
            }
        }

        /// <summary>
        /// Client for the <b>Notifications</b> grouping of operations.
        /// </summary>
        public __Notifications Notifications { get; private set; }

        [GeneratedClient("v1")]
        public class __Notifications : IGeneratedServiceClient
        {
            private JsonClient   client;
            private IRetryPolicy retryPolicy;

            internal __Notifications(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion
            {
                get { return "2.1.0:1"; }
            }


            /// <summary>
            /// Opetaion <b>IsConnected</b> HTTP GET request to: <b>/v1/IsConnected</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "IsConnected", Returns = typeof(string), RouteTemplate = "IsConnected", HttpMethod = "GET")]
            public async Task<string> IsConnectedAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/IsConnected", null, null, _cancellationToken, _logActivity)).As<string>();
            }

            /// <summary>
            /// Opetaion <b>IsConnected</b> HTTP GET request to: <b>/v1/IsConnected</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeIsConnectedAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/IsConnected", null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>CreateOrUpdateInstallation</b> HTTP PUT request to: <b>/v1/installations/create</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "CreateOrUpdateInstallation", Returns = typeof(Installation), RouteTemplate = "installations/create", HttpMethod = "PUT")]
            public async Task<Installation> CreateOrUpdateInstallationAsync([GeneratedParam(PassAs.Body)]Installation installation, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return Installation.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/installations/create", (object)RoundtripDataHelper.Serialize(installation, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Opetaion <b>CreateOrUpdateInstallation</b> HTTP PUT request to: <b>/v1/installations/create</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeCreateOrUpdateInstallationAsync([GeneratedParam(PassAs.Body)]Installation installation, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/create", (object)RoundtripDataHelper.Serialize(installation, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>GetInstallation</b> HTTP GET request to: <b>/v1/installations/{installationId}</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetInstallation", Returns = typeof(Installation), RouteTemplate = "installations/{installationId}", HttpMethod = "GET")]
            public async Task<Installation> GetInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return Installation.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Opetaion <b>GetInstallation</b> HTTP GET request to: <b>/v1/installations/{installationId}</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeGetInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>DeleteInstallation</b> HTTP DELETE request to: <b>/v1/installations/{installationId}</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "DeleteInstallation", Returns = typeof(string), RouteTemplate = "installations/{installationId}", HttpMethod = "DELETE")]
            public async Task<string> DeleteInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return (await client.DeleteAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity)).As<string>();
            }

            /// <summary>
            /// Opetaion <b>DeleteInstallation</b> HTTP DELETE request to: <b>/v1/installations/{installationId}</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeDeleteInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>InstallationExists</b> HTTP GET request to: <b>/v1/installations/exists/{installationId}</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "InstallationExists", Returns = typeof(bool), RouteTemplate = "installations/exists/{installationId}", HttpMethod = "GET")]
            public async Task<bool> InstallationExistsAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/installations/exists/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity)).As<bool>();
            }

            /// <summary>
            /// Opetaion <b>InstallationExists</b> HTTP GET request to: <b>/v1/installations/exists/{installationId}</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeInstallationExistsAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/exists/" + Uri.EscapeDataString(installationId), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>PartialUpdateInstallation</b> HTTP PATCH request to: <b>/v1/installations/{installationId}</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "PartialUpdateInstallation", Returns = typeof(Installation), RouteTemplate = "installations/{installationId}", HttpMethod = "PATCH")]
            public async Task<Installation> PartialUpdateInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, [GeneratedParam(PassAs.Body)]IList<PartialUpdateOperation> partials, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return Installation.CreateFrom(await client.PatchAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), (object)RoundtripDataHelper.Serialize(partials, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Opetaion <b>PartialUpdateInstallation</b> HTTP PATCH request to: <b>/v1/installations/{installationId}</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafePartialUpdateInstallationAsync([GeneratedParam(PassAs.Query, Name = "installationId")]string installationId, [GeneratedParam(PassAs.Body)]IList<PartialUpdateOperation> partials, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.PatchUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/" + Uri.EscapeDataString(installationId), (object)RoundtripDataHelper.Serialize(partials, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Opetaion <b>SendNotification</b> HTTP POST request to: <b>/v1/send</b>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "SendNotification", Returns = typeof(NotificationOutcome), RouteTemplate = "send", HttpMethod = "POST")]
            public async Task<NotificationOutcome> SendNotificationAsync([GeneratedParam(PassAs.Body)]Dictionary<string, string> payload, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return NotificationOutcome.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/send", (object)RoundtripDataHelper.Serialize(payload, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Opetaion <b>SendNotification</b> HTTP POST request to: <b>/v1/send</b> that returns the low-level <see cref="JsonResponse"/>.
            /// </summary>
            public async Task<JsonResponse> UnsafeSendNotificationAsync([GeneratedParam(PassAs.Body)]Dictionary<string, string> payload, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                await SyncContext.ClearAsync;
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/send", (object)RoundtripDataHelper.Serialize(payload, Newtonsoft.Json.Formatting.None), null, null, _cancellationToken, _logActivity);
            }
        }
    }
}
