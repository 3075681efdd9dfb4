/*
 * Exposes two issue endpoints under /v1/issues: one posts an Issue and gets a string back, the
 * other lists every Issue. Both typed methods and their Unsafe twins await SyncContext.ClearAsync,
 * use the call's retry policy or the stored one, and send through the JsonClient shared with the
 * owning BaseDataClient. The twins return the raw JsonResponse instead of converting it.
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
        /// Direct client for controller <c>Issues</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Issues : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for calls without their own _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Issues(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="Issue"/> message.
            /// </summary>
            /// <param name="issue">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateIssueAsync", Returns = typeof(string), RouteTemplate = "issues/create", HttpMethod = "POST")]
            public async Task<string> CreateIssueAsync([GeneratedParam(PassAs.Body)]Issue issue, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // POST to /v1/issues/create, an explicit action path rather than the bare
                // collection path, with the issue serialized by RoundtripDataHelper as the body.
                await SyncContext.ClearAsync;var response = await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/create", Neon.Data.RoundtripDataHelper.Serialize(issue), cancellationToken: _cancellationToken, logActivity: _logActivity);
                // The reply is read as a plain string with As<string>, not as an Issue; what the
                // string holds is decided by the service.
                return response.As<string>();
            }

            /// <summary>
            /// Creates a new <see cref="Issue"/> message.
            /// </summary>
            /// <param name="issue">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateIssueAsync([GeneratedParam(PassAs.Body)]Issue issue, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateIssueAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/create", Neon.Data.RoundtripDataHelper.Serialize(issue), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="Issue"/> .
            /// </summary>
            [GeneratedMethod(DefinedAs = "GetIssuesAsync", Returns = typeof(ObservableCollection<Issue>), RouteTemplate = "issues/all", HttpMethod = "GET")]
            public async Task<ObservableCollection<Issue>> GetIssuesAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // GET /v1/issues/all takes no filters, so every call sends the same URL.
                await SyncContext.ClearAsync;var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/all", cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Converts the reply into an ObservableCollection of Issue.
                return response.As<ObservableCollection<Issue>>();
            }

            /// <summary>
            /// Retrieves all <see cref="Issue"/> .
            /// </summary>

            public async Task<JsonResponse> UnsafeGetIssuesAsync(CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetIssuesAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/all", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
