/*
 * Exposes the discount code endpoints under /v1/discounts: create, fetch and update by id, and a
 * history lookup that posts a list of DiscountHistory and gets matching codes back. Every method
 * awaits SyncContext.ClearAsync, prefers the call's retry policy to the stored one, and sends one
 * request through the JsonClient shared with the owning BaseDataClient. Typed methods convert
 * replies into DiscountCode or an ObservableCollection of DiscountCode, and each Unsafe twin sends
 * the same request but returns the raw JsonResponse. The history lookup reads data yet is sent as
 * a POST, so its criteria travel in the body.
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
        /// Direct client for controller <c>Discounts</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Discounts : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, overridden per call by a non-null _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Discounts(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient; this class never disposes
                // it.
                this.client = client;
                // Stored without a check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="DiscountCode"/>.
            /// </summary>
            /// <param name="discountCode">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateDiscountAsync", Returns = typeof(DiscountCode), RouteTemplate = "discounts", HttpMethod = "POST")]
            public async Task<DiscountCode> CreateDiscountAsync([GeneratedParam(PassAs.Body)]DiscountCode discountCode, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The discount code is serialized by RoundtripDataHelper into the POST body for
                // /v1/discounts. DiscountCode.CreateFrom builds the result from the reply, so
                // server-set values appear on the returned object, not on the argument.
                await SyncContext.ClearAsync;return DiscountCode.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts", Neon.Data.RoundtripDataHelper.Serialize(discountCode), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="DiscountCode"/>.
            /// </summary>
            /// <param name="discountCode">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateDiscountAsync([GeneratedParam(PassAs.Body)]DiscountCode discountCode, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateDiscountAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts", Neon.Data.RoundtripDataHelper.Serialize(discountCode), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="DiscountCode"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetDiscountByIdAsync", Returns = typeof(DiscountCode), RouteTemplate = "discounts/{id}", HttpMethod = "GET")]
            public async Task<DiscountCode> GetDiscountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into one segment, and a null id throws before sending. An id
                // of "history" yields /v1/discounts/history, the path of the history lookup, but
                // this call uses GET while the lookup uses POST.
                await SyncContext.ClearAsync;return DiscountCode.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="DiscountCode"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetDiscountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetDiscountByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="DiscountCode"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="discountCode">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateDiscountCodeAsync", Returns = typeof(DiscountCode), RouteTemplate = "discounts/{id}", HttpMethod = "PUT")]
            public async Task<DiscountCode> UpdateDiscountCodeAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]DiscountCode discountCode, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/discounts/{id} with the code as the body. The route id and the body
                // are not checked against each other here, and CreateFrom builds the returned code
                // from the reply.
                await SyncContext.ClearAsync;return DiscountCode.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(discountCode), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="DiscountCode"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="discountCode">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateDiscountCodeAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]DiscountCode discountCode, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT, reply returned unconverted.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(discountCode), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="DiscountCode"/> by a matching discount history.
            /// </summary>
            /// <param name="discountHistory">The discount history to match.</param>
            [GeneratedMethod(DefinedAs = "GetDiscountHistoryAsync", Returns = typeof(ObservableCollection<DiscountCode>), RouteTemplate = "discounts/history", HttpMethod = "POST")]
            public async Task<ObservableCollection<DiscountCode>> GetDiscountHistoryAsync([GeneratedParam(PassAs.Body)]ObservableCollection<DiscountHistory> discountHistory, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The whole discountHistory collection is serialized by RoundtripDataHelper as the
                // POST body for /v1/discounts/history. An empty collection is still serialized and
                // sent, and what it matches is decided by the service.
                await SyncContext.ClearAsync;var response = await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/history", Neon.Data.RoundtripDataHelper.Serialize(discountHistory), cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of DiscountCode: history
                // entries go in, codes come back.
                return response.As<ObservableCollection<DiscountCode>>();
            }

            /// <summary>
            /// Retrieves all <see cref="DiscountCode"/> by a matching discount history.
            /// </summary>
            /// <param name="discountHistory">The discount history to match.</param>

            public async Task<JsonResponse> UnsafeGetDiscountHistoryAsync([GeneratedParam(PassAs.Body)]ObservableCollection<DiscountHistory> discountHistory, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST and body as GetDiscountHistoryAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/discounts/history", Neon.Data.RoundtripDataHelper.Serialize(discountHistory), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
