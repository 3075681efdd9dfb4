/*
 * Exposes the user endpoints under /v1/users: a filtered list, fetch, create, update and delete by
 * id, and the consumer accounts linked to one user. Every method awaits SyncContext.ClearAsync,
 * uses the call's retry policy or the stored fallback, and sends one request through the
 * JsonClient shared with the owning BaseDataClient. Typed methods convert replies into User,
 * ConsumerAccount collections or nothing. Each Unsafe twin sends the same request and returns the
 * raw JsonResponse. The delete is sent as a POST with no body on the same path the fetch and
 * update use.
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
        /// Direct client for controller <c>Users</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Users : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, used when a call passes no _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Users(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient; this class never disposes
                // it.
                this.client = client;
                // Stored as passed.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="firstName"></param>
            /// <param name="lastName"></param>
            /// <param name="phone"></param>
            /// <param name="email"></param>
            [GeneratedMethod(DefinedAs = "GetUsersAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "users", HttpMethod = "GET")]
            public async Task<ObservableCollection<User>> GetUsersAsync(
                [GeneratedParam(PassAs.Query, Name = "firstName")] string firstName = default,
                [GeneratedParam(PassAs.Query, Name = "lastName")] string lastName = default,
                [GeneratedParam(PassAs.Query, Name = "phone")] string phone = default,
                [GeneratedParam(PassAs.Query, Name = "email")] string email = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The query starts empty. With firstName, lastName, phone and email all null, the
                // GET asks for users with no filter.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Only null is skipped, so firstName "" is still added.
                if (firstName != null) { args.Add("firstName", firstName); }
                // lastName is checked on its own. Example: lastName "Lee" with the rest null sends
                // only lastName=Lee.
                if (lastName != null) { args.Add("lastName", lastName); }
                // phone follows the same null rule.
                if (phone != null) { args.Add("phone", phone); }
                // email is the last of the four independent checks.
                if (email != null) { args.Add("email", email); }
                // GET /v1/users with args as its query, the same path CreateUserAsync posts to.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of User.
                return response.As<ObservableCollection<User>>();
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="firstName"></param>
            /// <param name="lastName"></param>
            /// <param name="phone"></param>
            /// <param name="email"></param>

            public async Task<JsonResponse> UnsafeGetUsersAsync(
                [GeneratedParam(PassAs.Query, Name = "firstName")] string firstName = default,
                [GeneratedParam(PassAs.Query, Name = "lastName")] string lastName = default,
                [GeneratedParam(PassAs.Query, Name = "phone")] string phone = default,
                [GeneratedParam(PassAs.Query, Name = "email")] string email = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same argument building as GetUsersAsync; the two lists have to stay in step.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // firstName follows the same null rule.
                if (firstName != null) { args.Add("firstName", firstName); }
                // lastName follows the same null rule.
                if (lastName != null) { args.Add("lastName", lastName); }
                // phone follows the same null rule.
                if (phone != null) { args.Add("phone", phone); }
                // email follows the same null rule.
                if (email != null) { args.Add("email", email); }
                // Returns the JsonResponse from /v1/users unconverted.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="User"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetUserByIdAsync", Returns = typeof(User), RouteTemplate = "users/{id}", HttpMethod = "GET")]
            public async Task<User> GetUserByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into one segment, so "a b" becomes /v1/users/a%20b, and a null
                // id throws before sending. CreateFrom builds the User from the reply.
                await SyncContext.ClearAsync;return User.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="User"/> by its GUID.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetUserByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetUserByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="User"/>.
            /// </summary>
            /// <param name="user">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateUserAsync", Returns = typeof(User), RouteTemplate = "users", HttpMethod = "POST")]
            public async Task<User> CreateUserAsync([GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The user is serialized by RoundtripDataHelper into the POST body for /v1/users,
                // and User.CreateFrom builds the result from the reply, not from the argument.
                await SyncContext.ClearAsync;return User.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/users", Neon.Data.RoundtripDataHelper.Serialize(user), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="User"/>.
            /// </summary>
            /// <param name="user">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateUserAsync([GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateUserAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users", Neon.Data.RoundtripDataHelper.Serialize(user), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="User"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="user">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateUserAsync", Returns = typeof(User), RouteTemplate = "users/{id}", HttpMethod = "PUT")]
            public async Task<User> UpdateUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/users/{id} with the user as the body. The route id and the body are
                // not compared here, and CreateFrom builds the returned User from the reply.
                await SyncContext.ClearAsync;return User.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(user), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="User"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="user">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpdateUserAsync, reply unconverted.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(user), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="User"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>
            [GeneratedMethod(DefinedAs = "DeleteUserAsync", Returns = typeof(void), RouteTemplate = "users/{id}", HttpMethod = "POST")]
            public async Task DeleteUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Deletion is sent as a POST with no body to /v1/users/{id}, the path that the GET
                // and PUT by id also use. Example: id "u1" sends POST /v1/users/u1. The reply is
                // awaited and dropped.
                await SyncContext.ClearAsync;await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes and existing <see cref="User"/> by ID.
            /// </summary>
            /// <param name="id">The item being deleted.</param>

            public async Task<JsonResponse> UnsafeDeleteUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same bodiless POST as DeleteUserAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves <see cref="ConsumerAccount"/> matching user.
            /// </summary>
            /// <param name="id"></param>
            [GeneratedMethod(DefinedAs = "GetConsumerAccountsByUserAsync", Returns = typeof(ObservableCollection<ConsumerAccount>), RouteTemplate = "users/{id}/accounts", HttpMethod = "GET")]
            public async Task<ObservableCollection<ConsumerAccount>> GetConsumerAccountsByUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The escaped id sits between users/ and /accounts, so an id of "a/b" cannot shift
                // the accounts segment. The whole reply is kept for conversion.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}/accounts", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Reads the reply as an ObservableCollection of ConsumerAccount, not of User.
                return response.As<ObservableCollection<ConsumerAccount>>();
            }

            /// <summary>
            /// Retrieves <see cref="ConsumerAccount"/> matching user.
            /// </summary>
            /// <param name="id"></param>

            public async Task<JsonResponse> UnsafeGetConsumerAccountsByUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetConsumerAccountsByUserAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}/accounts", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
