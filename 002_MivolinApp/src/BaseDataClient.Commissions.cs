/*
 * Exposes the commission endpoints under /v1/commissions: list all commissions, fetch one by id
 * and create one. Every method awaits SyncContext.ClearAsync, prefers the call's retry policy over
 * the stored one, and sends a single request through the JsonClient shared with the owning
 * BaseDataClient. Typed methods turn the reply into a Commission or an ObservableCollection of
 * Commission. Each Unsafe twin sends the same request and returns the raw JsonResponse. The list
 * takes no filters, so it always requests the bare path.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.ObjectModel;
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
        /// Direct client for controller <c>Commissions</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Commissions : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, used when a call passes no _retryPolicy of its own.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Commissions(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient and its other controller
                // clients.
                this.client = client;
                // Stored without a null check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="Commission"/>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetCommissionsAsync", Returns = typeof(ObservableCollection<Commission>), RouteTemplate = "commissions", HttpMethod = "GET")]
            public async Task<ObservableCollection<Commission>> GetCommissionsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // GET /v1/commissions with no query arguments; the whole reply is kept for
                // conversion.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of Commission.
                return response.As<ObservableCollection<Commission>>();
            }

            /// <summary>
            /// Retrieves all <see cref="Commission"/>.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetCommissionsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same bare GET as GetCommissionsAsync, reply returned unconverted.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="Commission"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetCommissionByIdAsync", Returns = typeof(Commission), RouteTemplate = "commissions/{id}", HttpMethod = "GET")]
            public async Task<Commission> GetCommissionByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Uri.EscapeDataString throws on a null id. It escapes '/', '?' and '#',
                // so the id stays a single path segment.
                await SyncContext.ClearAsync;return Commission.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="Commission"/> by its GUID.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetCommissionByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetCommissionByIdAsync over the same escaped route.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="Commission"/>.
            /// </summary>
            /// <param name="commission">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateCommissionAsync", Returns = typeof(Commission), RouteTemplate = "commissions", HttpMethod = "POST")]
            public async Task<Commission> CreateCommissionAsync([GeneratedParam(PassAs.Body)]Commission commission, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The commission is serialized by RoundtripDataHelper into the POST body, and
                // Commission.CreateFrom builds the result from the reply. The target path is
                // /v1/commissions, the same one the list uses with GET.
                await SyncContext.ClearAsync;return Commission.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions", Neon.Data.RoundtripDataHelper.Serialize(commission), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="Commission"/>.
            /// </summary>
            /// <param name="commission">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateCommissionAsync([GeneratedParam(PassAs.Body)]Commission commission, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateCommissionAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/commissions", Neon.Data.RoundtripDataHelper.Serialize(commission), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
