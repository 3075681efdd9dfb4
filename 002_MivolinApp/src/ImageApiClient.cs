using System;
using System.Net.Http;
using System.Threading;
using System.Diagnostics.Contracts;

using Newtonsoft.Json;

using Neon.Common;
using Neon.Data;
using Neon.Retry;
using Neon.Net;
using Neon.ModelGen;

// Ignore Spelling: Neon ModelGen

namespace Mivolin.App
{
    /// <summary>
    /// Image services client.
    /// </summary>
    public class ImageApiClient : IDisposable, IGeneratedServiceClient
    {
        private JsonClient      client;
        private bool            isDisposed;
        private IRetryPolicy    retryPolicy;

        /// <summary>
        /// Returns the proxy source/client generator version to help detect problems after updates.
        /// </summary>
        public string GeneratorVersion => "2.1.0:1";

        /// <summary>
        /// Constructs a client.
        /// </summary>
        /// <param name="handler">
        /// Optionally specifies the <see cref="HttpMessageHandler"/> used to perform
        /// low-level HTTP operations.
        /// </param>
        /// <param name="disposeHandler">
        /// Optionally specifies <paramref name="handler"/> be disposed when the client is disposed 
        /// (defaults to <c>false</c>).
        /// </param>
        /// <param name="retryPolicy">
        /// Optionally specifies the <see cref="IRetryPolicy"/>.
        /// </param>
        public ImageApiClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            this.client      = new JsonClient(handler, disposeHandler);
            // A missing policy falls back to NoRetryPolicy, so RetryPolicy never returns null from
            // the start.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            Images = new __Images(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructs a client.
        /// </summary>
        /// <param name="httpClient">The <see cref="HttpClient"/> to use.</param>
        /// <param name="retryPolicy">Optionally specifies the <see cref="IRetryPolicy"/>.</param>
        public ImageApiClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            // A null httpClient throws ArgumentNullException before any JsonClient or sub-client
            // is created.
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            this.client  = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // The sub-client keeps a reference to this same JsonClient, so disposing this client
            // also disposes the client it uses.
            Images = new __Images(client, this.retryPolicy);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~ImageApiClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            // Guard makes disposal idempotent, so the JsonClient is disposed at most once even if
            // Dispose is called twice or the finalizer runs after an explicit Dispose.
            if (isDisposed)
            {
                return;
            }

            client.Dispose();

            if (disposing)
            {
                // Suppress finalization only on an explicit Dispose; when the finalizer runs,
                // disposing is false and this step is skipped.
                GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

        /// <summary>
        /// Service client for <b>Images</b>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Images : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Images(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the proxy source/client generator version to help detect problems after updates.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

        }

        /// <summary>
        /// Gets the underlying <see cref="JsonClient"/>.
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Gets the underlying <see cref="HttpClient"/>.
        /// </summary>
        public HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// Gets/sets the underlying HTTP client timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get => client.Timeout;
            // Timeout is read and written straight through to the shared JsonClient, so a change
            // applies to every sub-client.
            set => client.Timeout = value;
        }

        /// <summary>
        /// Accesses to the HTTP endpoint's base address.
        /// </summary>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            // BaseAddress lives on the shared JsonClient, so all Images requests use whatever
            // value is set here.
            set => client.BaseAddress = value;
        }

        /// <summary>
        /// Gets the client's default HTTP request headers.
        /// </summary>
        public System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// Gets or sets the <see cref="IRetryPolicy"/> used to decide whether a request should be 
        /// retried when a transient error is detected.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get => retryPolicy;
            // Null is replaced with NoRetryPolicy so the stored policy is never null, matching
            // what both constructors establish.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                Images = new __Images(client, this.retryPolicy);
            }
        }

        /// <summary>
        /// Access to the service's <b>Images</b> endpoint.
        /// </summary>
        public __Images Images { get; private set; }
    }
}
