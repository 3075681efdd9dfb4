/*
 * Exposes the single settings endpoint, a GET to /v1/settings, as a typed method that returns
 * MivolinSettings and an Unsafe twin that returns the raw JsonResponse. Both await
 * SyncContext.ClearAsync, use the call's retry policy or the stored one, and send through the
 * JsonClient shared with the owning BaseDataClient.
 */
using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Retry;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Neon.ModelGen;

namespace Mivolin.App
{
    public partial class BaseDataClient
    {
        /// <summary>
        /// Direct client for controller <c>Settings</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Settings : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for calls that pass none.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Settings(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves the Mivolin settings.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetSettingsAsync", Returns = typeof(MivolinSettings), RouteTemplate = "settings", HttpMethod = "GET")]
            public async Task<MivolinSettings> GetSettingsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Bare GET with no arguments; MivolinSettings.CreateFrom builds one settings
                // object from the reply.
                await SyncContext.ClearAsync;return MivolinSettings.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/settings", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves the Mivolin settings.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetSettingsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same GET, with the JsonResponse returned unconverted.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/settings", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
