/*
 * Exposes three delivery calls: fetch a delivery by id, create one, and create or replace one by
 * id, each sent through the JsonClient shared with the owning BaseDataClient. Every method awaits
 * SyncContext.ClearAsync and uses the call's retry policy when given and the stored one otherwise.
 * Typed methods build the returned delivery object with its CreateFrom from the reply. Each Unsafe
 * twin sends the identical request but returns the raw JsonResponse. The fetch and the upsert use
 * the same id path and differ only in verb.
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
        /// Direct client for controller <c>Postmates</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Postmates : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for calls whose _retryPolicy is null.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Postmates(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored without a null check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves an individual <see cref="MivolinPostmatesDelivery"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetMivolinPostmatesDeliveryAsync", Returns = typeof(MivolinPostmatesDelivery), RouteTemplate = "postmates/delivery/{id}", HttpMethod = "GET")]
            public async Task<MivolinPostmatesDelivery> GetMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped by Uri.EscapeDataString into the last segment of the delivery
                // path, so "a/b" becomes a%2Fb, and a null id throws before sending. CreateFrom
                // turns the reply into the delivery object.
                await SyncContext.ClearAsync;return MivolinPostmatesDelivery.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="MivolinPostmatesDelivery"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same escaped GET, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="MivolinPostmatesDelivery"/>.
            /// </summary>
            /// <param name="delivery">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateMivolinPostmatesDeliveryAsync", Returns = typeof(MivolinPostmatesDelivery), RouteTemplate = "postmates/delivery", HttpMethod = "POST")]
            public async Task<MivolinPostmatesDelivery> CreateMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Body)]MivolinPostmatesDelivery delivery, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The delivery is serialized by RoundtripDataHelper into the POST body on the
                // delivery path with no id. The returned object is built from the reply, not
                // copied from the argument.
                await SyncContext.ClearAsync;return MivolinPostmatesDelivery.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery", Neon.Data.RoundtripDataHelper.Serialize(delivery), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="MivolinPostmatesDelivery"/>.
            /// </summary>
            /// <param name="delivery">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Body)]MivolinPostmatesDelivery delivery, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as the typed create, reply returned raw.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery", Neon.Data.RoundtripDataHelper.Serialize(delivery), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates or Updates <see cref="MivolinPostmatesDelivery"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="delivery">The item being created.</param>
            [GeneratedMethod(DefinedAs = "UpsertMivolinPostmatesDeliveryAsync", Returns = typeof(MivolinPostmatesDelivery), RouteTemplate = "postmates/delivery/{id}", HttpMethod = "PUT")]
            public async Task<MivolinPostmatesDelivery> UpsertMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]MivolinPostmatesDelivery delivery, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to the delivery path with the escaped id. Because PUT both creates and
                // replaces here, a caller can use it without first knowing whether the id exists.
                // The reply goes through CreateFrom.
                await SyncContext.ClearAsync;return MivolinPostmatesDelivery.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(delivery), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates or Updates <see cref="MivolinPostmatesDelivery"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="delivery">The item being created.</param>

            public async Task<JsonResponse> UnsafeUpsertMivolinPostmatesDeliveryAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]MivolinPostmatesDelivery delivery, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT and body as UpsertMivolinPostmatesDeliveryAsync, returning the
                // JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/delivery/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(delivery), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
