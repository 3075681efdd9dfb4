/*
 * Exposes read-only operator endpoints under /v1/operators: all operator accounts, the users of
 * all operators, and the users for one id. Every method awaits SyncContext.ClearAsync, uses the
 * call's retry policy or else the stored one, and sends one GET through the JsonClient shared with
 * the owning BaseDataClient. Typed methods convert replies into ObservableCollections: of
 * OperatorAccount for the first call and of User for the other two. Each Unsafe twin returns the
 * raw JsonResponse instead.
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
        /// Direct client for controller <c>Operators</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Operators : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, used when a call's _retryPolicy is null.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Operators(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as passed.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Retrieves all <see cref="OperatorAccount"/>.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetOperatorsAsync", Returns = typeof(ObservableCollection<OperatorAccount>), RouteTemplate = "operators", HttpMethod = "GET")]
            public async Task<ObservableCollection<OperatorAccount>> GetOperatorsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Bare GET /v1/operators with no query arguments.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Reads the reply as an ObservableCollection of OperatorAccount.
                return response.As<ObservableCollection<OperatorAccount>>();
            }

            /// <summary>
            /// Retrieves all <see cref="OperatorAccount"/>.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetOperatorsAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same GET as GetOperatorsAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> accosiated with all operators.
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetOperatorUsersAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "operators/users", HttpMethod = "GET")]
            public async Task<ObservableCollection<User>> GetOperatorUsersAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // GET /v1/operators/users, a fixed path with the same shape as operators/{id}.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/users", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Reads User items, not OperatorAccount, even though the path sits under
                // operators.
                return response.As<ObservableCollection<User>>();
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> accosiated with all operators.
            /// </summary>

            public async Task<JsonResponse> UnsafeGetOperatorUsersAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetOperatorUsersAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/users", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> accosiated with a specific ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetOperatorsByIdAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "operators/{id}", HttpMethod = "GET")]
            public async Task<ObservableCollection<User>> GetOperatorsByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into the segment after operators, and a null id throws before
                // sending. An id of "users" gives /v1/operators/users, the same URL
                // GetOperatorUsersAsync sends.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // The reply is read as a collection of User, so a single id yields a list.
                return response.As<ObservableCollection<User>>();
            }

            /// <summary>
            /// Retrieves all <see cref="User"/> accosiated with a specific ID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetOperatorsByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same escaped GET as GetOperatorsByIdAsync, reply returned raw.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
