using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Neon.Collections;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.ModelGen;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Typed client for the support assistant service; the Support controller object shares its
    /// JsonClient, so disposing this client ends use of Support.
    /// </summary>
    public class CustomerServiceApiClient : IDisposable, IGeneratedServiceClient
    {
        private JsonClient      client;
        private bool            isDisposed = false;
        private IRetryPolicy    retryPolicy;

        public string GeneratorVersion => "2.1.0:1";

        /// <summary>
        /// Constructor to be used for unit testing.
        /// </summary>
        /// <param name="handler">The optional HTTP message handler.</param>
        /// <param name="disposeHandler">Optionally disposes he HTTP message handler when the service is disposed.</param>
        /// <param name="retryPolicy">The optional <see cref="IRetryPolicy"/>.</param>
        public CustomerServiceApiClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            // Whether the handler is disposed with this client depends on disposeHandler; by
            // default the caller keeps ownership of it.
            this.client      = new JsonClient(handler, disposeHandler);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // The Support object keeps this policy; a policy passed to a call still takes
            // precedence over it.
            this.Support = new __Support(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructor to be used when the service is accessed by the HTTP client passed.
        /// </summary>
        /// <param name="httpClient">The client to use for the service calls.</param>
        /// <param name="retryPolicy">The optional <see cref="IRetryPolicy"/>.</param>
        public CustomerServiceApiClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            this.client      = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // Support keeps this policy; a later assignment to RetryPolicy builds it again.
            this.Support = new __Support(client, this.retryPolicy);
        }

        /// <inheritdoc/>
        ~CustomerServiceApiClient()
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <inheritdoc/>
        protected void Dispose(bool disposing)
        {
            // Repeated Dispose calls, or a finalizer run after Dispose, return here without
            // touching the client again.
            if (isDisposed)
            {
                return;
            }

            // This runs on both the explicit and the finalizer path.
            client.Dispose();

            if (disposing)
            {
                // The finalizer is skipped only when Dispose was called explicitly.
                GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

        /// <summary>
        /// Returns the underlying JSON client (for testing.)
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Returns the underlying HTTP client client (for testing.)
        /// </summary>
        public HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// Returns or sets the client execution timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get => client.Timeout;
            set => client.Timeout = value;
        }

        /// <summary>
        /// Returns or sets the base address for all service requests.
        /// </summary>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            set => client.BaseAddress = value;
        }

        /// <summary>
        /// Returns the request message headers.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// Returns or sets the <see cref="IRetryPolicy"/> for the client.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get => retryPolicy;
            // Assigning null restores NoRetryPolicy.Instance, so the getter never yields null.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                this.Support = new __Support(client, this.retryPolicy);
            }
        }

        /// <summary>
        /// Returns the class performing operations for controller <b>Support</b>.
        /// </summary>
        public __Support Support { get; private set; }

        /// <summary>
        /// Interface for controller methods.
        /// </summary>
        [GeneratedClient("v1")]
        public class __Support : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// The policy may be null; a per-call policy always takes precedence over it.
            /// </summary>
            internal __Support(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// <para>
            /// Returns the number to which calls placed through the customer service
            /// virtual assistant should be transferred.
            /// </para>
            /// <note>
            /// The <paramref name="dialedNumber"/> will be have a leading "+" that
            /// needs to be escaped as "%2B" when passed as a URI.  For example, for
            /// the DID "+15550100123", we'd build a URI like:
            /// <code>
            /// /v1/transfer?dialedNumber=%2B15550100123&amp;transferId=12345
            /// </code>
            /// </note>
            /// </summary>
            /// <param name="dialedNumber">The customer's toll-free dialed number (DID).</param>
            /// <param name="transferId">The transfer ID logged by Call Routing Service.</param>
            /// <param name="_cancellationToken">The optional cancellation token.</param>
            /// <param name="_retryPolicy">The optional <see cref="IRetryPolicy"/> to be used for this call.</param>
            /// <param name="_logActivity">Optionally specifies log activity.</param>
            /// <returns>The task returning the transfer number as a string.</returns>
            [GeneratedMethod(DefinedAs = "GetTransferNumberAsync", HttpMethod = "GET", RouteTemplate = "transfer", Returns = typeof(string))]
            public async Task<string> GetTransferNumberAsync(
                [GeneratedParam(PassAs.Query, Name = "dialedNumber")]
                string              dialedNumber, 
                [GeneratedParam(PassAs.Query, Name = "transferId")]
                string              transferId,
                CancellationToken   _cancellationToken = default,
                IRetryPolicy        _retryPolicy = null,
                LogActivity         _logActivity = default)
            {
                // The rest of the call continues off the caller's synchronization context, so the
                // awaits do not return to a UI thread.
                await SyncContext.ClearAsync;
                // These names must match the query keys the route expects, for example
                // dialedNumber and transferId.
                var arguments = new ArgDictionary
                {
                    { "dialedNumber", dialedNumber },
                    { "transferId", transferId },
                };

                // The per-call policy wins over the Support object's policy; the response body is
                // read as a plain string holding the transfer number.
                return (await client.GetAsync((_retryPolicy ?? retryPolicy), $"/v1/transfer", arguments, null, _cancellationToken, _logActivity)).As<string>();
            }

            /// <summary>
            /// <para>
            /// Returns the number to which calls placed through the customer service
            /// virtual assistant should be transferred.
            /// </para>
            /// <note>
            /// The <paramref name="dialedNumber"/> will be have a leading "+" that
            /// needs to be escaped as "%2B" when passed as a URI.  For example, for
            /// the DID "+15550100123", we'd build a URI like:
            /// <code>
            /// /v1/transfer?dialedNumber=%2B15550100123&amp;transferId=12345
            /// </code>
            /// </note>
            /// </summary>
            /// <param name="dialedNumber">The customer's toll-free dialed number (DID).</param>
            /// <param name="transferId">The transfer ID logged by Call Routing Service.</param>
            /// <param name="_cancellationToken">The optional cancellation token.</param>
            /// <param name="_retryPolicy">The optional <see cref="IRetryPolicy"/> to be used for this call.</param>
            /// <param name="_logActivity">Optionally specifies log activity.</param>
            /// <returns>The task returning the transfer number.</returns>
            public async Task<JsonResponse> UnsafeGetTransferNumberAsync(
                [GeneratedParam(PassAs.Query, Name = "dialedNumber")]
                string              dialedNumber, 
                [GeneratedParam(PassAs.Query, Name = "transferId")]
                string              transferId,
                CancellationToken   _cancellationToken = default,
                IRetryPolicy        _retryPolicy = null,
                LogActivity         _logActivity = default)
            {
                await SyncContext.ClearAsync;
                var arguments = new ArgDictionary
                {
                    { "dialedNumber", dialedNumber },
                    { "transferId", transferId },
                };

                // The raw JsonResponse is returned unconverted, so the caller reads the status and
                // body itself, with the same policy choice as GetTransferNumberAsync.
                return await client.GetUnsafeAsync((_retryPolicy ?? retryPolicy), $"/v1/transfer", arguments, null, _cancellationToken, _logActivity);
            }

        }
    }
}
