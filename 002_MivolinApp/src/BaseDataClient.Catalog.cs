/*
 * Exposes the product catalog endpoints under /v1/catalog: products for one geofence, all products
 * with an optional name filter, one product by id, and creation of a catalog item. Every method
 * awaits SyncContext.ClearAsync, uses the call's retry policy if given and the stored one
 * otherwise, and sends one request through the JsonClient shared with the owning BaseDataClient.
 * Typed methods convert replies into Product or an ObservableCollection of Product. Each Unsafe
 * twin sends the identical request and returns the raw JsonResponse. Three GET routes share the
 * catalog prefix, which matters when a path value matches a fixed route word.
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
        /// Direct client for controller <c>Catalog</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Catalog : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for each call whose _retryPolicy argument is null.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Catalog(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // Keeps the JsonClient shared with the other controller clients of the same
                // BaseDataClient.
                this.client = client;
                // Stored as passed, with no check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns <see cref="Product"/> collection for a giving GeoFence.
            /// </summary>
            /// <param name="geoFenceId">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetCatalogAsync", Returns = typeof(ObservableCollection<Product>), RouteTemplate = "catalog/{geoFenceId}", HttpMethod = "GET")]
            public async Task<ObservableCollection<Product>> GetCatalogAsync([GeneratedParam(PassAs.Route, Name = "geoFenceId")]string geoFenceId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The geofence id fills the last path segment. An id of "all" produces
                // /v1/catalog/all, which is the same URL GetProductsAsync sends when name is null.
                // A null id throws in Uri.EscapeDataString before sending.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(geoFenceId)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of Product.
                return response.As<ObservableCollection<Product>>();
            }

            /// <summary>
            /// Returns <see cref="Product"/> collection for a giving GeoFence.
            /// </summary>
            /// <param name="geoFenceId">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetCatalogAsync([GeneratedParam(PassAs.Route, Name = "geoFenceId")]string geoFenceId, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetCatalogAsync, same escaped geofence path.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(geoFenceId)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Create a catalog item 
            /// </summary>
            /// <param name="product">Product Data Container </param>
            [GeneratedMethod(DefinedAs = "CreateCatalogItemAsync", Returns = typeof(Product), RouteTemplate = "catalog", HttpMethod = "POST")]
            public async Task<Product> CreateCatalogItemAsync([GeneratedParam(PassAs.Body)]Product product, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The product is serialized into the POST body for /v1/catalog. Product.CreateFrom
                // builds the returned Product from the reply rather than echoing the argument.
                await SyncContext.ClearAsync;return Product.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", Neon.Data.RoundtripDataHelper.Serialize(product), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Create a catalog item 
            /// </summary>
            /// <param name="product">Product Data Container </param>

            public async Task<JsonResponse> UnsafeCreateCatalogItemAsync([GeneratedParam(PassAs.Body)]Product product, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateCatalogItemAsync, with the JsonResponse returned unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", Neon.Data.RoundtripDataHelper.Serialize(product), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Returns all <see cref="Product"/> items, optionally matching by name.
            /// </summary>
            /// <param name="name"></param>
            [GeneratedMethod(DefinedAs = "GetProductsAsync", Returns = typeof(ObservableCollection<Product>), RouteTemplate = "catalog/all", HttpMethod = "GET")]
            public async Task<ObservableCollection<Product>> GetProductsAsync([GeneratedParam(PassAs.Query, Name = "name")] string name = default, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The optional name filter goes into an ArgDictionary, which stays empty when name
                // is null.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Only null is skipped. Passing "" still adds a name argument, which is a
                // different request from leaving it out.
                if (name != null) { args.Add("name", name); }
                // GET /v1/catalog/all with args as its query. Example: name "soap" sends one
                // argument, name=soap, while no name sends none.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/all", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Converts the reply into an ObservableCollection of Product.
                return response.As<ObservableCollection<Product>>();
            }

            /// <summary>
            /// Returns all <see cref="Product"/> items, optionally matching by name.
            /// </summary>
            /// <param name="name"></param>

            public async Task<JsonResponse> UnsafeGetProductsAsync([GeneratedParam(PassAs.Query, Name = "name")] string name = default, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Builds the same arguments as GetProductsAsync; the two methods have to stay in
                // step.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // name is added under the same condition as in the typed method.
                if (name != null) { args.Add("name", name); }
                // Returns the reply from /v1/catalog/all without conversion.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/all", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="Product"/> by its ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetProductAsync", Returns = typeof(Product), RouteTemplate = "catalog/products/{id}", HttpMethod = "GET")]
            public async Task<Product> GetProductAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The product lookup uses catalog/products/{id}, two segments after catalog, so it
                // never matches the one-segment geofence route. The id is escaped, and a null id
                // throws before sending.
                await SyncContext.ClearAsync;return Product.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/products/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="Product"/> by its ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetProductAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetProductAsync over the same route.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/products/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
