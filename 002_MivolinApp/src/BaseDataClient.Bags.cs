/*
 * Exposes the bag endpoints under /v1/bags: fetch one bag by id, list the bags of an account,
 * create a bag and delete one by id. Each method awaits SyncContext.ClearAsync, takes the call's
 * retry policy or the stored fallback, and sends a single request through the JsonClient shared
 * with the owning BaseDataClient. Typed methods convert replies into a Bag or an
 * ObservableCollection of Bag. Each Unsafe twin sends the same request and returns the raw
 * JsonResponse. Every id goes into the path through Uri.EscapeDataString.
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
        /// Direct client for controller <c>Bags</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Bags : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, used whenever a call's own _retryPolicy is null.
            /// BaseDataClient passes a non-null policy, so instances it builds always have one.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Bags(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // Stores the JsonClient shared with the owning BaseDataClient; disposing that
                // owner disposes this same client.
                this.client = client;
                // Stored without a null check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves an individual <see cref="Bag"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetBagByIdAsync", Returns = typeof(Bag), RouteTemplate = "bags/{id}", HttpMethod = "GET")]
            public async Task<Bag> GetBagByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into one segment, so "a/b" is sent as /v1/bags/a%2Fb instead
                // of reaching a deeper route. A null id throws ArgumentNullException before
                // anything is sent.
                await SyncContext.ClearAsync;return Bag.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="Bag"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetBagByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetBagByIdAsync: same escaped path, reply returned unconverted.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieve a collection of <see cref="Bag"/> by Account Id.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetBagsByAccountIdAsync", Returns = typeof(ObservableCollection<Bag>), RouteTemplate = "bags/account/{id}", HttpMethod = "GET")]
            public async Task<ObservableCollection<Bag>> GetBagsByAccountIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The account id sits after bags/account/. An id of "account" passed to
                // GetBagByIdAsync yields /v1/bags/account, one segment short of this list route,
                // so the two stay apart. The whole reply is kept for the conversion below.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/account/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> turns the JSON array in the reply into an ObservableCollection of Bag.
                return response.As<ObservableCollection<Bag>>();
            }

            /// <summary>
            /// Retrieve a collection of <see cref="Bag"/> by Account Id.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetBagsByAccountIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same GET as GetBagsByAccountIdAsync, returning the JsonResponse for the caller
                // to read.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/account/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="Bag"/>.
            /// </summary>
            /// <param name="bag">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateBagAsync", Returns = typeof(Bag), RouteTemplate = "bags", HttpMethod = "POST")]
            public async Task<Bag> CreateBagAsync([GeneratedParam(PassAs.Body)]Bag bag, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The bag is serialized by RoundtripDataHelper as the POST body for /v1/bags, and
                // Bag.CreateFrom builds the returned Bag from the reply rather than echoing the
                // argument.
                await SyncContext.ClearAsync;return Bag.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/bags", Neon.Data.RoundtripDataHelper.Serialize(bag), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="Bag"/>.
            /// </summary>
            /// <param name="bag">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateBagAsync([GeneratedParam(PassAs.Body)]Bag bag, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateBagAsync, reply not converted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/bags", Neon.Data.RoundtripDataHelper.Serialize(bag), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="Bag"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>
            [GeneratedMethod(DefinedAs = "DeleteBagAsync", Returns = typeof(void), RouteTemplate = "bags/{id}", HttpMethod = "DELETE")]
            public async Task DeleteBagAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // DELETE uses /v1/bags/{id}, the same path that the fetch by id uses, with only
                // the verb differing. Nothing is read from the reply.
                await SyncContext.ClearAsync;await client.DeleteAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="Bag"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>

            public async Task<JsonResponse> UnsafeDeleteBagAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same DELETE as DeleteBagAsync, but the JsonResponse is handed back.
                await SyncContext.ClearAsync;return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/bags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
