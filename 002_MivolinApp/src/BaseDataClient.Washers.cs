/*
 * Exposes the washer endpoints under /v1/washers: list all washer accounts, fetch the users of one
 * washer, fetch, create and update a washer account by id. Every method awaits
 * SyncContext.ClearAsync, uses the call's retry policy if given and the stored one otherwise, and
 * sends one request through the JsonClient shared with the owning BaseDataClient. Typed methods
 * convert replies into WasherAccount, a collection of WasherAccount, or a collection of User. Each
 * Unsafe twin sends the same request and returns the raw JsonResponse. Routes with an id escape it
 * into one path segment.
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
        /// Direct client for controller <c>Washers</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Washers : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, overridden by any non-null _retryPolicy argument.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Washers(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="WasherAccount"/>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetWashersAsync", Returns = typeof(ObservableCollection<WasherAccount>), RouteTemplate = "washers", HttpMethod = "GET")]
            public async Task<ObservableCollection<WasherAccount>> GetWashersAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Bare GET /v1/washers with no query arguments, so every call sends the same URL.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Reads the reply as an ObservableCollection of WasherAccount.
                return response.As<ObservableCollection<WasherAccount>>();
            }

            /// <summary>
            /// Retrieves all <see cref="WasherAccount"/>.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetWashersAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same GET as GetWashersAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves <see cref="User"/> associated with specific washer.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetWashersUsersByIdAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "washers/{id}/users", HttpMethod = "GET")]
            public async Task<ObservableCollection<User>> GetWashersUsersByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The escaped id sits between washers/ and /users, so "a/b" is sent as a%2Fb and
                // the users segment stays in place. A null id throws before sending.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}/users", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // The reply is read as a collection of User, so one washer id yields a list of
                // users.
                return response.As<ObservableCollection<User>>();
            }

            /// <summary>
            /// Retrieves <see cref="User"/> associated with specific washer.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetWashersUsersByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetWashersUsersByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}/users", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="WasherAccount"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetWasherAccountByIdAsync", Returns = typeof(WasherAccount), RouteTemplate = "washers/{id}", HttpMethod = "GET")]
            public async Task<WasherAccount> GetWasherAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // GET /v1/washers/{id} with the id escaped. CreateFrom builds a single
                // WasherAccount from the reply.
                await SyncContext.ClearAsync;return WasherAccount.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="WasherAccount"/> by its GUID.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetWasherAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same GET as GetWasherAccountByIdAsync, reply unconverted.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="WasherAccount"/>.
            /// </summary>
            /// <param name="account">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateWasherAccountAsync", Returns = typeof(WasherAccount), RouteTemplate = "washers", HttpMethod = "POST")]
            public async Task<WasherAccount> CreateWasherAccountAsync([GeneratedParam(PassAs.Body)]WasherAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The account is serialized by RoundtripDataHelper into the POST body for
                // /v1/washers, the path the list uses with GET. WasherAccount.CreateFrom builds
                // the result from the reply.
                await SyncContext.ClearAsync;return WasherAccount.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="WasherAccount"/>.
            /// </summary>
            /// <param name="account">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateWasherAccountAsync([GeneratedParam(PassAs.Body)]WasherAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateWasherAccountAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="WasherAccount"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="account">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateWasherAccountAsync", Returns = typeof(WasherAccount), RouteTemplate = "washers/{id}", HttpMethod = "PUT")]
            public async Task<WasherAccount> UpdateWasherAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]WasherAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/washers/{id} with the whole account as the body. The route id is not
                // checked against the body, and CreateFrom builds the returned account from the
                // reply.
                await SyncContext.ClearAsync;return WasherAccount.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="WasherAccount"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="account">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateWasherAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]WasherAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpdateWasherAccountAsync, reply left for the caller to read.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
