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
        /// Direct client for controller <c>BelnorelOrders</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __BelnorelOrders : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// May be null when built through the handler constructor. A per-call policy overrides
            /// it.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __BelnorelOrders(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client = client;
                // Captured once at construction.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="BelnorelOrder"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="orderStatus">Indicates whether array order order in which to return results. Allowable values are "pending", "validated", "rejected", "cancelled", "washed", "residential", "delivered", "late". </param>
            /// <param name="orderId"></param>
            /// <param name="customerId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="accountId"></param>
            /// <param name="city"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="prettyIdQuery"></param>
            [GeneratedMethod(DefinedAs = "GetBelnorelOrdersAsync", Returns = typeof(ObservableCollection<BelnorelOrder>), RouteTemplate = "belnorel/orders", HttpMethod = "GET")]
            public async Task<ObservableCollection<BelnorelOrder>> GetBelnorelOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "orderStatus")] string orderStatus = default,
                [GeneratedParam(PassAs.Query, Name = "orderId")] string orderId = default,
                [GeneratedParam(PassAs.Query, Name = "customerId")] string customerId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Only non-null filters are added. With no filters, every belnorel order is
                // requested.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // orderStatus is passed through unvalidated.
                if (orderStatus != null) { args.Add("orderStatus", orderStatus); }
                if (orderId != null) { args.Add("orderId", orderId); }
                if (customerId != null) { args.Add("customerId", customerId); }
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                if (accountId != null) { args.Add("accountId", accountId); }
                if (city != null) { args.Add("city", city); }
                if (zip != null) { args.Add("zip", zip); }
                // Nullable: false is sent as a filter, and null omits it.
                if (active != null) { args.Add("active", active); }
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // Note the "belnorel/orders" path, unlike the Orders client's "belnorel-orders".
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // The response array becomes a new collection; an empty array gives an empty one.
                return response.As<ObservableCollection<BelnorelOrder>>();
            }

            /// <summary>
            /// Retrieves all <see cref="BelnorelOrder"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="orderStatus">Indicates whether array order order in which to return results. Allowable values are "pending", "validated", "rejected", "cancelled", "washed", "residential", "delivered", "late". </param>
            /// <param name="orderId"></param>
            /// <param name="customerId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="accountId"></param>
            /// <param name="city"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="prettyIdQuery"></param>

            public async Task<JsonResponse> UnsafeGetBelnorelOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "orderStatus")] string orderStatus = default,
                [GeneratedParam(PassAs.Query, Name = "orderId")] string orderId = default,
                [GeneratedParam(PassAs.Query, Name = "customerId")] string customerId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same argument building as the typed call.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                if (orderStatus != null) { args.Add("orderStatus", orderStatus); }
                if (orderId != null) { args.Add("orderId", orderId); }
                if (customerId != null) { args.Add("customerId", customerId); }
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                if (accountId != null) { args.Add("accountId", accountId); }
                if (city != null) { args.Add("city", city); }
                if (zip != null) { args.Add("zip", zip); }
                // false is sent and null is omitted.
                if (active != null) { args.Add("active", active); }
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // The raw response is returned with its status intact.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="BelnorelOrder"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetBelnorelOrderByIdAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "belnorel/orders/{id}", HttpMethod = "GET")]
            public async Task<BelnorelOrder> GetBelnorelOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // A null id throws in EscapeDataString before any request is sent.
                await SyncContext.ClearAsync;return BelnorelOrder.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="BelnorelOrder"/> by its GUID.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetBelnorelOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw variant of the lookup.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="BelnorelOrder"/>.
            /// </summary>
            /// <param name="order">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateBelnorelOrderAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "belnorel/orders", HttpMethod = "POST")]
            public async Task<BelnorelOrder> CreateBelnorelOrderAsync([GeneratedParam(PassAs.Body)]BelnorelOrder order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The returned BelnorelOrder carries the identity the server assigned.
                await SyncContext.ClearAsync;return BelnorelOrder.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="BelnorelOrder"/>.
            /// </summary>
            /// <param name="order">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateBelnorelOrderAsync([GeneratedParam(PassAs.Body)]BelnorelOrder order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw variant of create.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="BelnorelOrder"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="order">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "PutBelnorelOrderAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "belnorel/orders/{id}", HttpMethod = "PUT")]
            public async Task<BelnorelOrder> PutBelnorelOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]BelnorelOrder order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The route id, not any id in the body, chooses the record that is updated.
                await SyncContext.ClearAsync;return BelnorelOrder.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="BelnorelOrder"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="order">The item being updated.</param>

            public async Task<JsonResponse> UnsafePutBelnorelOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]BelnorelOrder order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw variant of the update.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel/orders/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
