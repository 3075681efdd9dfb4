/*
 * Exposes the consumer account endpoints under /v1/accounts: a filtered list, lookup by id or by
 * referral id, and create, update and delete by id. Every method awaits SyncContext.ClearAsync,
 * uses the call's retry policy if one is passed and the stored one otherwise, and sends one
 * request through the JsonClient shared with the owning BaseDataClient. Typed methods convert the
 * reply into a ConsumerAccount or an ObservableCollection of them. Each has an Unsafe twin that
 * builds the same request but returns the raw JsonResponse. Route ids are escaped into one path
 * segment, and query filters are sent only when they are non-null.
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
        /// Direct client for controller <c>Accounts</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Accounts : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Default retry policy for this class, used only when a method's _retryPolicy argument
            /// is null. Setting RetryPolicy on BaseDataClient replaces the whole Accounts object,
            /// so a caller still holding the old instance keeps the old policy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Accounts(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // Shared with every other controller client built by the same BaseDataClient;
                // nothing in this class disposes it.
                this.client = client;
                // Kept exactly as passed, even when null.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="ConsumerAccount"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="phone"></param>
            /// <param name="email"></param>
            [GeneratedMethod(DefinedAs = "GetConsumerAccountsAsync", Returns = typeof(ObservableCollection<ConsumerAccount>), RouteTemplate = "accounts/consumers", HttpMethod = "GET")]
            public async Task<ObservableCollection<ConsumerAccount>> GetConsumerAccountsAsync(
                [GeneratedParam(PassAs.Query, Name = "userId")] string userId = default,
                [GeneratedParam(PassAs.Query, Name = "phone")] string phone = default,
                [GeneratedParam(PassAs.Query, Name = "email")] string email = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // After SyncContext.ClearAsync an empty ArgDictionary is started. If userId, phone
                // and email are all null it stays empty, and the GET carries no query arguments at
                // all.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Only a null filter is skipped; an empty string is not null, so a userId of "" is
                // still added as an argument.
                if (userId != null) { args.Add("userId", userId); }
                // Example: phone "555" with userId and email left null gives an argument list that
                // holds only phone.
                if (phone != null) { args.Add("phone", phone); }
                // The three checks are independent, so any combination of filters can be sent; how
                // several filters combine is decided by the service, not here.
                if (email != null) { args.Add("email", email); }
                // The GET goes to /v1/accounts/consumers with args as its query. This is the same
                // path CreateConsumerAccountAsync posts to, and the two are told apart only by the
                // HTTP method.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> converts the JSON body of the reply into an ObservableCollection of
                // ConsumerAccount.
                return response.As<ObservableCollection<ConsumerAccount>>();
            }

            /// <summary>
            /// Retrieves all <see cref="ConsumerAccount"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="phone"></param>
            /// <param name="email"></param>

            public async Task<JsonResponse> UnsafeGetConsumerAccountsAsync(
                [GeneratedParam(PassAs.Query, Name = "userId")] string userId = default,
                [GeneratedParam(PassAs.Query, Name = "phone")] string phone = default,
                [GeneratedParam(PassAs.Query, Name = "email")] string email = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Repeats the filter building of GetConsumerAccountsAsync. The two lists must be
                // kept in step, or the typed and raw calls would send different queries for the
                // same arguments.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Same null check as the typed method: a null userId sends no userId argument at
                // all.
                if (userId != null) { args.Add("userId", userId); }
                // phone follows the same rule, so leaving it out and passing null produce the same
                // request.
                if (phone != null) { args.Add("phone", phone); }
                // email is added last; all three keys differ, so no Add here collides with an
                // earlier one.
                if (email != null) { args.Add("email", email); }
                // Returns the JsonResponse unconverted, leaving status and body handling to the
                // caller.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="ConsumerAccount"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetConsumerAccountByIdAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "GET")]
            public async Task<ConsumerAccount> GetConsumerAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped with Uri.EscapeDataString, so "x y" is sent as
                // /v1/accounts/consumers/x%20y, and a null id throws before any request.
                // CreateFrom turns the reply into a ConsumerAccount.
                await SyncContext.ClearAsync;return ConsumerAccount.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="ConsumerAccount"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetConsumerAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same escaped GET as GetConsumerAccountByIdAsync, with the reply returned as the
                // raw JsonResponse.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="ConsumerAccount"/>.
            /// </summary>
            /// <param name="account">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers", HttpMethod = "POST")]
            public async Task<ConsumerAccount> CreateConsumerAccountAsync([GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The account is serialized by RoundtripDataHelper into the POST body. The
                // ConsumerAccount returned is built by CreateFrom from the service's reply, so
                // values the service fills in appear there rather than on the object passed in.
                await SyncContext.ClearAsync;return ConsumerAccount.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="ConsumerAccount"/>.
            /// </summary>
            /// <param name="account">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateConsumerAccountAsync([GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateConsumerAccountAsync, with the reply left unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="ConsumerAccount"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="account">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "PUT")]
            public async Task<ConsumerAccount> UpdateConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id in the route and the account in the body are passed separately, and
                // nothing here checks that they describe the same account; the service receives
                // both as given. CreateFrom builds a new ConsumerAccount from the reply.
                await SyncContext.ClearAsync;return ConsumerAccount.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="ConsumerAccount"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="account">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT, with the same id and body as UpdateConsumerAccountAsync, returning the
                // raw JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(account), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="ConsumerAccount"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>
            [GeneratedMethod(DefinedAs = "DeleteConsumerAccountAsync", Returns = typeof(void), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "DELETE")]
            public async Task DeleteConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // DELETE on /v1/accounts/consumers/{id}, the same path that the GET and PUT by id
                // use; only the verb differs. The reply is awaited and then discarded.
                await SyncContext.ClearAsync;await client.DeleteAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="ConsumerAccount"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>

            public async Task<JsonResponse> UnsafeDeleteConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same DELETE, but the JsonResponse is returned so the caller can read what the
                // service answered.
                await SyncContext.ClearAsync;return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="ConsumerAccount"/> by its referral ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetAccountByReferralIdAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/referrals/{id}", HttpMethod = "GET")]
            public async Task<ConsumerAccount> GetAccountByReferralIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Looks under /v1/accounts/referrals/{id} rather than the consumers path. The id
                // is escaped the same way, and the reply is still read as a single
                // ConsumerAccount.
                await SyncContext.ClearAsync;return ConsumerAccount.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/referrals/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="ConsumerAccount"/> by its referral ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetAccountByReferralIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetAccountByReferralIdAsync over the same referrals route.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/referrals/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
