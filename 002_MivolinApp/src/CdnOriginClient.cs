using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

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
    /// Typed client for the image origin; it owns one JsonClient that every controller object
    /// shares and that Dispose releases.
    /// </summary>
    public class CdnOriginClient : IDisposable, IGeneratedServiceClient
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
        public CdnOriginClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            // Whether the handler is disposed with this client depends on disposeHandler; by
            // default the caller keeps ownership of it.
            this.client      = new JsonClient(handler, disposeHandler);
            // A null policy becomes NoRetryPolicy.Instance, so the RetryPolicy getter never
            // returns null.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // This controller object keeps this policy, like the one built by the HttpClient
            // constructor.
            this.Images = new __Images(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructor to be used when the service is accessed by the HTTP client passed.
        /// </summary>
        /// <param name="httpClient">The client to use for the service calls.</param>
        /// <param name="retryPolicy">The optional <see cref="IRetryPolicy"/>.</param>
        public CdnOriginClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            this.client      = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // The controller object keeps this policy; a later assignment to RetryPolicy builds
            // it again.
            this.Images = new __Images(client, this.retryPolicy);
        }

        /// <inheritdoc/>
        ~CdnOriginClient()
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
            // The guard makes repeated Dispose calls, and a finalizer run after Dispose, do
            // nothing.
            if (isDisposed)
            {
                return;
            }

            // The shared JsonClient is disposed on both the explicit and the finalizer path, so
            // Images must not be used afterwards.
            client.Dispose();

            if (disposing)
            {
                // The finalizer is skipped only after an explicit Dispose.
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
            // Assigning null restores NoRetryPolicy.Instance instead of storing null.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                this.Images = new __Images(client, this.retryPolicy);
            }
        }

        /// <summary>
        /// Returns the class performing operations for controller <b>Images</b>.
        /// </summary>
        public __Images Images { get; private set; }

        /// <summary>
        /// Interface for controller methods.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Images : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// The policy may be null; it is only the fallback when a call passes no policy of its
            /// own.
            /// </summary>
            internal __Images(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

        }
    }
}
