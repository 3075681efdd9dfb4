using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Mivolin;
using Neon.Common;
using Neon.Data;
using Neon.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Neon.Collections;
using Neon.Diagnostics;
using Neon.Retry;
using Neon.Net;
using Neon.ModelGen;
using Neon.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// A client wrapper for the <b>azuremailer</b> service.
    /// </summary>
    // $generator-version: 2.1.0:1
    [GeneratedClient("v1")]
    public class AzureMailerClient : IDisposable, IGeneratedServiceClient
    {
        /// <summary>
        /// All requests go through this JsonClient. Dispose releases it, and the HttpClient and
        /// DefaultRequestHeaders properties read from it.
        /// </summary>
        private JsonClient client;
        private bool isDisposed;
        private IRetryPolicy retryPolicy;

        /// <summary>
        /// Generator Version
        /// </summary>
        public string GeneratorVersion
        {
            // Matches the $generator-version marker on the class, so the value reports which
            // generator produced this client.
            get { return "2.1.0:1"; }
        }

        /// <summary>
        /// Constructs the client.
        /// </summary>
        /// <param name="handler">Optionally specifies the <see cref="HttpMessageHandler"/>.</param>
        /// <param name="disposeHandler">Optionally indicates that the handler is to be disposed with the client.</param>
        /// <param name="retryPolicy">Optionally specifies the retry policy to be applied to all requests made on this client instance. <see cref="NoRetryPolicy"/> will be used when this is not passed.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public AzureMailerClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            // When disposeHandler is false, the caller keeps ownership of the handler, and it
            // stays usable after this client is disposed.
            this.client = new JsonClient(handler, disposeHandler);
            // A null policy becomes NoRetryPolicy, so the request methods never receive a null
            // policy.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;
        }

        /// <summary>
        /// Constructs the client.
        /// </summary>
        /// <param name="httpClient">The <see cref="System.Net.Http.HttpClient"/> to use.</param>
        /// <param name="retryPolicy">Optionally specifies the retry policy to be applied to all requests made on this client instance. <see cref="NoRetryPolicy"/> will be used when this is not passed.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public AzureMailerClient(System.Net.Http.HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            // Checked before the JsonClient is built, so a null argument leaves no half-built
            // client behind.
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));
            this.client = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;
        }

        /// <summary>
        /// Releases all managed resources associated with this instance.
        /// </summary>
        ~AzureMailerClient()
        {
            // Passes false so that GC.SuppressFinalize is only called on the explicit Dispose
            // path.
            Dispose(false);
        }


        /// <summary>
        /// Releases all managed resources associated with this instance.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes of the instance's resources.
        /// </summary>
        /// <param name="disposing">Passed as true if dispose is being called explitly or false if it's being called during finalization.</param>
        [System.Diagnostics.DebuggerStepThrough]
        protected void Dispose(bool disposing)
        {
            // Makes repeated calls no-ops, so the client is disposed at most once.
            if (isDisposed)
            {
                return;
            }

            client.Dispose();

            if (disposing)
            {
                // After an explicit dispose the finalizer has nothing left to do, so it is taken
                // off the finalization queue.
                GC.SuppressFinalize(this);
            }

            // Set only after client.Dispose returns. If that call throws, the flag stays false and
            // a later call tries again.
            isDisposed = true;
        }

        /// <summary>
        /// Returns the <see cref="JsonClient"/> used to manage the connection pool.
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Returns the internal <see cref="System.Net.Http.HttpClient"/>.
        /// </summary>
        public System.Net.Http.HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// <para>
        /// Returns or sets the default HTTP operation timeout.
        /// </para>
        /// <note>
        /// You'll need to set <see cref="System.Net.Http.HttpClient.Timeout"/> for the connection pool
        /// handling a specific route, when you need to do that.
        /// </note>
        /// </summary>
        public TimeSpan Timeout
        {
            get { return client.Timeout; }
            set { client.Timeout = value; }
        }

        /// <summary>
        /// Specifies the URI base address to be prepended to all service operation request URIs.
        /// </summary>
        public Uri BaseAddress
        {
            get { return client.BaseAddress; }
            set { client.BaseAddress = value; }
        }

        /// <summary>
        /// <para>
        /// Returns any default HTTP headers to be sent with every request.
        /// </para>
        /// <note>
        /// You'll need to set headers for the connection pool handling a specific route
        /// when you need to do that.
        /// </note>
        /// </summary>
        public System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// Gets or sets the <see cref="IRetryPolicy"/> to be applied to all service methods by default.
        /// This defaults to <see cref="NoRetryPolicy.Instance"/>.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get { return retryPolicy; }
            // Assigning null restores NoRetryPolicy, so the getter never returns null.
            set { this.retryPolicy = value ?? NoRetryPolicy.Instance; }
        }

        // Service method implementations follow.

        /// <summary>
        /// Sends an email message.
        /// </summary>
        /// <param name="email">Describes.</param>
        /// <param name="_cancellationToken">Optional cancellation token.</param>
        /// <param name="_retryPolicy">Optional <see cref="IRetryPolicy"/> limited to this request/response only.</param>
        /// <param name="_logActivity">Optional <see cref="LogActivity"/> for distributed tracing.</param>
        /// <returns>The tracking <see cref="Task"/>.</returns>
        /// <exception cref="HttpRequestException">Thrown for a non-success HTTP response.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        [GeneratedMethod(DefinedAs = "SendEmailAsync", HttpMethod = "POST", Returns = typeof(void), RouteTemplate = "email")]
        public async Task SendEmailAsync(
            [GeneratedParam(PassAs = PassAs.Body)] EmailMessageInfo email,
            CancellationToken _cancellationToken = default,
            IRetryPolicy _retryPolicy = null,
            LogActivity _logActivity = default)
        {
            // Resumes off the caller's synchronization context, so the awaited request below does
            // not continue on it.
            await SyncContext.ClearAsync;

            // A per-call policy replaces the client-wide one for this request only. The body is
            // compact JSON, and both argument dictionaries are null, so no query arguments or
            // extra headers are added. The relative route is resolved against BaseAddress.
            await client.PostAsync(
                _retryPolicy ?? this.retryPolicy, 
                "/v1/email", 
                RoundtripDataHelper.Serialize(email, Formatting.None), 
                (ArgDictionary)null,
                (ArgDictionary)null,
                cancellationToken: _cancellationToken, 
                logActivity: _logActivity); 
        } 

        /// <summary>
        /// Sends an email message.
        /// </summary>
        /// <param name="email">Describes.</param>
        /// <param name="_cancellationToken">Optional cancellation token.</param>
        /// <param name="_retryPolicy">Optional <see cref="IRetryPolicy"/> limited to this request/response only.</param>
        /// <param name="_logActivity">Optional <see cref="LogActivity"/> for distributed tracing.</param>
        /// <returns>The <see cref="JsonResponse"/>.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public async Task<JsonResponse> UnsafeSendEmailAsync(
            [GeneratedParam(PassAs = PassAs.Body)] EmailMessageInfo email,
            CancellationToken _cancellationToken = default,
            IRetryPolicy _retryPolicy = null,
            LogActivity _logActivity = default)
        {
            await SyncContext.ClearAsync;

            // Unlike SendEmailAsync, this returns the JsonResponse so the caller can examine the
            // result itself. Policy, route and body handling are the same.
            return await client.PostUnsafeAsync(
                _retryPolicy ?? this.retryPolicy, 
                "/v1/email", 
                RoundtripDataHelper.Serialize(email, Formatting.None),
                (ArgDictionary)null,
                (ArgDictionary)null,
                cancellationToken: _cancellationToken, 
                logActivity: _logActivity); 
        } 
    } 
}
