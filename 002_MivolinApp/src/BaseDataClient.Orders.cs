/*
 * Exposes the order endpoints: a filtered order list under /v1/orders, a filtered belnorel order
 * list under /v1/belnorel-orders, and fetch, create and replace of one order by id. Every method
 * awaits SyncContext.ClearAsync, uses the call's retry policy if given and the stored one
 * otherwise, and sends one request through the JsonClient shared with the owning BaseDataClient.
 * The list calls turn each non-null argument into a query argument of the same name, so an
 * all-null call requests the unfiltered list. Typed methods convert replies into Order,
 * BelnorelOrder or collections of them, and each has an Unsafe twin that returns the raw
 * JsonResponse.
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
        /// Direct client for controller <c>Orders</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Orders : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for every call here, replaced by a non-null _retryPolicy
            /// argument. Setting RetryPolicy on BaseDataClient builds a new Orders object rather
            /// than changing this field.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Orders(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient; disposing the owner
                // disposes it.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="Order"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="orderStatus">Indicates whether array order order in which to return results. Allowable values are "pending", "validated", "rejected", "cancelled", "washed", "residential", "delivered", "late". </param>
            /// <param name="orderId"></param>
            /// <param name="customerId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="accountId"></param>
            /// <param name="washerId"></param>
            /// <param name="city"></param>
            /// <param name="productId"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="zipQuery"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="prettyIdQuery"></param>
            [GeneratedMethod(DefinedAs = "GetOrdersAsync", Returns = typeof(ObservableCollection<Order>), RouteTemplate = "orders", HttpMethod = "GET")]
            public async Task<ObservableCollection<Order>> GetOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "orderStatus")] string orderStatus = default,
                [GeneratedParam(PassAs.Query, Name = "orderId")] string orderId = default,
                [GeneratedParam(PassAs.Query, Name = "customerId")] string customerId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "washerId")] string washerId = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "productId")] string productId = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "zipQuery")] string zipQuery = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The query starts empty and gains one entry per non-null argument. With all
                // fourteen filters left at their defaults, the GET carries no query arguments.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // orderStatus is sent as given. Nothing here checks it against the values listed
                // in its doc comment, so "Pending" goes out with its capital letter.
                if (orderStatus != null) { args.Add("orderStatus", orderStatus); }
                // orderId is a query filter here, not a path segment, so it does not pass through
                // Uri.EscapeDataString as the id in GetOrderByIdAsync does.
                if (orderId != null) { args.Add("orderId", orderId); }
                // customerId is checked on its own and can be combined with any other filter.
                if (customerId != null) { args.Add("customerId", customerId); }
                // customerFirstName and customerLastName are separate arguments from
                // customerNameQuery below, each added under its own null check.
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                // Example: customerLastName "Lee" with everything else null sends a single
                // argument, customerLastName=Lee.
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                // The key string is what the service receives, so renaming a key here changes the
                // request, not just the code.
                if (accountId != null) { args.Add("accountId", accountId); }
                // washerId exists on this list but not on GetBelnorelOrdersAsync below.
                if (washerId != null) { args.Add("washerId", washerId); }
                // city is added only when it is non-null; an empty string still counts as a value.
                if (city != null) { args.Add("city", city); }
                // productId is also only on this list, not on the belnorel one.
                if (productId != null) { args.Add("productId", productId); }
                // zip and zipQuery are two distinct arguments, and both may be sent in the same
                // request.
                if (zip != null) { args.Add("zip", zip); }
                // active is a bool?, so null leaves it out while false is added. False and null
                // therefore ask for different things.
                if (active != null) { args.Add("active", active); }
                // zipQuery is added under its own null check, independent of zip.
                if (zipQuery != null) { args.Add("zipQuery", zipQuery); }
                // customerNameQuery is independent of the first and last name filters above.
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                // prettyIdQuery is the last of the fourteen checks.
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // GET /v1/orders with args as its query. This path is shared with the POST of
                // CreateOrderAsync, and the two differ only by verb.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of Order.
                return response.As<ObservableCollection<Order>>();
            }

            /// <summary>
            /// Retrieves all <see cref="Order"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="orderStatus">Indicates whether array order order in which to return results. Allowable values are "pending", "validated", "rejected", "cancelled", "washed", "residential", "delivered", "late". </param>
            /// <param name="orderId"></param>
            /// <param name="customerId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="accountId"></param>
            /// <param name="washerId"></param>
            /// <param name="city"></param>
            /// <param name="productId"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="zipQuery"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="prettyIdQuery"></param>

            public async Task<JsonResponse> UnsafeGetOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "orderStatus")] string orderStatus = default,
                [GeneratedParam(PassAs.Query, Name = "orderId")] string orderId = default,
                [GeneratedParam(PassAs.Query, Name = "customerId")] string customerId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "washerId")] string washerId = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "productId")] string productId = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "zipQuery")] string zipQuery = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Builds the same fourteen possible arguments as GetOrdersAsync. A filter added to
                // or renamed in one method has to change in the other too, or the typed and raw
                // calls will query differently.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // orderStatus goes out unchecked here, as in the typed method.
                if (orderStatus != null) { args.Add("orderStatus", orderStatus); }
                // A null orderId adds nothing.
                if (orderId != null) { args.Add("orderId", orderId); }
                // Same rule for customerId.
                if (customerId != null) { args.Add("customerId", customerId); }
                // customerFirstName is skipped only when null.
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                // customerLastName is skipped only when null.
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                // accountId uses the same key as in the typed method.
                if (accountId != null) { args.Add("accountId", accountId); }
                // washerId, present on both order list methods.
                if (washerId != null) { args.Add("washerId", washerId); }
                // city follows the same null rule.
                if (city != null) { args.Add("city", city); }
                // productId follows the same null rule.
                if (productId != null) { args.Add("productId", productId); }
                // zip is independent of zipQuery.
                if (zip != null) { args.Add("zip", zip); }
                // A null active is omitted, while true or false is added.
                if (active != null) { args.Add("active", active); }
                // zipQuery follows the same null rule.
                if (zipQuery != null) { args.Add("zipQuery", zipQuery); }
                // customerNameQuery follows the same null rule.
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                // prettyIdQuery follows the same null rule.
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // Returns the JsonResponse from /v1/orders unconverted.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="BelnorelOrder"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="accountId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="city"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="zipQuery"></param>
            /// <param name="prettyIdQuery"></param>
            [GeneratedMethod(DefinedAs = "GetBelnorelOrdersAsync", Returns = typeof(ObservableCollection<BelnorelOrder>), RouteTemplate = "belnorel-orders", HttpMethod = "GET")]
            public async Task<ObservableCollection<BelnorelOrder>> GetBelnorelOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "zipQuery")] string zipQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // This call lives on the Orders controller but targets "belnorel-orders", which is
                // a different route from BelnorelOrders' "belnorel/orders".
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // This list takes nine filters and has no orderStatus, orderId, customerId,
                // washerId or productId; those are only available on GetOrdersAsync. accountId is
                // added only when non-null.
                if (accountId != null) { args.Add("accountId", accountId); }
                // customerFirstName follows the same null-skipping rule as in GetOrdersAsync.
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                // customerLastName is added on its own check.
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                // city follows the same null rule.
                if (city != null) { args.Add("city", city); }
                // zip follows the same null rule.
                if (zip != null) { args.Add("zip", zip); }
                // active is a bool?: null omits it, while false is sent as a filter value.
                if (active != null) { args.Add("active", active); }
                // customerNameQuery follows the same null rule.
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                // zipQuery comes before prettyIdQuery here, the reverse of its neighbours in
                // GetOrdersAsync. Each check stands alone, so the order of the checks does not
                // change which arguments are sent.
                if (zipQuery != null) { args.Add("zipQuery", zipQuery); }
                // prettyIdQuery follows the same null rule.
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // GET /v1/belnorel-orders with args as its query; with every argument null, no
                // query is sent.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel-orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // The reply is read as BelnorelOrder items, not Order.
                return response.As<ObservableCollection<BelnorelOrder>>();
            }

            /// <summary>
            /// Retrieves all <see cref="BelnorelOrder"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="accountId"></param>
            /// <param name="customerFirstName"></param>
            /// <param name="customerLastName"></param>
            /// <param name="city"></param>
            /// <param name="zip"></param>
            /// <param name="active"></param>
            /// <param name="customerNameQuery"></param>
            /// <param name="zipQuery"></param>
            /// <param name="prettyIdQuery"></param>

            public async Task<JsonResponse> UnsafeGetBelnorelOrdersAsync(
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                [GeneratedParam(PassAs.Query, Name = "customerFirstName")] string customerFirstName = default,
                [GeneratedParam(PassAs.Query, Name = "customerLastName")] string customerLastName = default,
                [GeneratedParam(PassAs.Query, Name = "city")] string city = default,
                [GeneratedParam(PassAs.Query, Name = "zip")] string zip = default,
                [GeneratedParam(PassAs.Query, Name = "active")] bool? active = default,
                [GeneratedParam(PassAs.Query, Name = "customerNameQuery")] string customerNameQuery = default,
                [GeneratedParam(PassAs.Query, Name = "zipQuery")] string zipQuery = default,
                [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")] string prettyIdQuery = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Mirrors GetBelnorelOrdersAsync above, with the same null-means-omit rule.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // accountId is the first of the nine checks, the same as in the typed method.
                if (accountId != null) { args.Add("accountId", accountId); }
                // customerFirstName follows the same null rule.
                if (customerFirstName != null) { args.Add("customerFirstName", customerFirstName); }
                // customerLastName follows the same null rule.
                if (customerLastName != null) { args.Add("customerLastName", customerLastName); }
                // city follows the same null rule.
                if (city != null) { args.Add("city", city); }
                // zip follows the same null rule.
                if (zip != null) { args.Add("zip", zip); }
                // active: null is omitted, false is sent.
                if (active != null) { args.Add("active", active); }
                // customerNameQuery follows the same null rule.
                if (customerNameQuery != null) { args.Add("customerNameQuery", customerNameQuery); }
                // zipQuery follows the same null rule.
                if (zipQuery != null) { args.Add("zipQuery", zipQuery); }
                // prettyIdQuery follows the same null rule.
                if (prettyIdQuery != null) { args.Add("prettyIdQuery", prettyIdQuery); }
                // Returns the JsonResponse from /v1/belnorel-orders without conversion.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/belnorel-orders", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="Order"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetOrderByIdAsync", Returns = typeof(Order), RouteTemplate = "orders/{id}", HttpMethod = "GET")]
            public async Task<Order> GetOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped, '/', '?' and '#' included, so it stays one path segment,
                // and a null id throws before any request is made.
                await SyncContext.ClearAsync;return Order.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="Order"/> by its GUID.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetOrderByIdAsync over the same escaped /v1/orders/{id} route.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="Order"/>.
            /// </summary>
            /// <param name="order">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateOrderAsync", Returns = typeof(Order), RouteTemplate = "orders", HttpMethod = "POST")]
            public async Task<Order> CreateOrderAsync([GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The order is serialized by RoundtripDataHelper into the POST body for
                // /v1/orders. Order.CreateFrom builds the result from the reply, so values the
                // service assigns appear on the returned object.
                await SyncContext.ClearAsync;return Order.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="Order"/>.
            /// </summary>
            /// <param name="order">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateOrderAsync([GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateOrderAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="Order"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="order">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "PutOrderAsync", Returns = typeof(Order), RouteTemplate = "orders/{id}", HttpMethod = "PUT")]
            public async Task<Order> PutOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Sends the whole order as the PUT body to /v1/orders/{id}. The route id and any
                // id inside the order are not compared here, and CreateFrom builds the returned
                // Order from the reply.
                await SyncContext.ClearAsync;return Order.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="Order"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="order">The item being updated.</param>

            public async Task<JsonResponse> UnsafePutOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as PutOrderAsync, reply left unconverted.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(order), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
