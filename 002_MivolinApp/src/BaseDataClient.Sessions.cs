/*
 * Exposes the delivery session endpoints under /v1/sessions/mivolin-delivery: fetch a session by
 * id, create one, and create or replace one by id. Every method awaits SyncContext.ClearAsync,
 * uses the call's retry policy or the stored fallback, and sends one request through the
 * JsonClient shared with the owning BaseDataClient. Typed methods build the returned
 * MivolinDeliverySession with CreateFrom from the reply. Each Unsafe twin sends the same request
 * and returns the raw JsonResponse. The fetch and the upsert share one id path and differ only in
 * verb.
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
        /// Direct client for controller <c>Sessions</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Sessions : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, replaced per call by a non-null _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Sessions(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient and its other controller
                // clients.
                this.client = client;
                // Stored as passed.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves an individual <see cref="MivolinDeliverySession"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery/{id}", HttpMethod = "GET")]
            public async Task<MivolinDeliverySession> GetMivolinDeliverySessionAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // A null id throws in EscapeDataString.
                await SyncContext.ClearAsync;return MivolinDeliverySession.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="MivolinDeliverySession"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetMivolinDeliverySessionAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetMivolinDeliverySessionAsync: same escaped path, with the
                // JsonResponse returned as is.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="MivolinDeliverySession"/>.
            /// </summary>
            /// <param name="session">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery", HttpMethod = "POST")]
            public async Task<MivolinDeliverySession> CreateMivolinDeliverySessionAsync([GeneratedParam(PassAs.Body)]MivolinDeliverySession session, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The session is serialized by RoundtripDataHelper into the POST body for
                // /v1/sessions/mivolin-delivery, and CreateFrom builds the returned session from
                // the reply rather than from the argument.
                await SyncContext.ClearAsync;return MivolinDeliverySession.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery", Neon.Data.RoundtripDataHelper.Serialize(session), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="MivolinDeliverySession"/>.
            /// </summary>
            /// <param name="session">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateMivolinDeliverySessionAsync([GeneratedParam(PassAs.Body)]MivolinDeliverySession session, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateMivolinDeliverySessionAsync, reply unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery", Neon.Data.RoundtripDataHelper.Serialize(session), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates or Updates <see cref="MivolinDeliverySession"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="session">The item being created.</param>
            [GeneratedMethod(DefinedAs = "UpsertMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery/{id}", HttpMethod = "PUT")]
            public async Task<MivolinDeliverySession> UpsertMivolinDeliverySessionAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]MivolinDeliverySession session, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/sessions/mivolin-delivery/{id} with the session as the body; the same
                // call either creates or replaces. The escaped route id is not compared with
                // anything in the body.
                await SyncContext.ClearAsync;return MivolinDeliverySession.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(session), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates or Updates <see cref="MivolinDeliverySession"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="session">The item being created.</param>

            public async Task<JsonResponse> UnsafeUpsertMivolinDeliverySessionAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]MivolinDeliverySession session, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpsertMivolinDeliverySessionAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/sessions/mivolin-delivery/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(session), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
