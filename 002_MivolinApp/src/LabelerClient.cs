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
    /// Labeler services client.
    /// </summary>
    public class LabelerClient : IDisposable, IGeneratedServiceClient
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
        public LabelerClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            this.client      = new JsonClient(handler, disposeHandler);
            // Without a supplied policy the client falls back to NoRetryPolicy, so RetryPolicy
            // never returns null.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            Labels = new __Labels(client, this.retryPolicy);
            Cards = new __Cards(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructs a client.
        /// </summary>
        /// <param name="httpClient">The <see cref="HttpClient"/> to use.</param>
        /// <param name="retryPolicy">Optionally specifies the <see cref="IRetryPolicy"/>.</param>
        public LabelerClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            // A null httpClient throws ArgumentNullException here, before any JsonClient or
            // sub-client exists.
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            this.client  = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // Labels and Cards share one JsonClient and the same policy instance as this client,
            // so they see the same headers, timeout and base address.
            Labels = new __Labels(client, this.retryPolicy);
            Cards = new __Cards(client, this.retryPolicy);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~LabelerClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Guarded by isDisposed below, so repeated Dispose calls or a later finalizer run dispose
        /// the shared JsonClient only once.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            // Disposing here also ends the JsonClient held by the Labels and Cards sub-clients,
            // since they hold no client of their own.
            client.Dispose();

            if (disposing)
            {
                // Only an explicit Dispose suppresses the finalizer; the finalizer path passes
                // false and leaves finalization as is.
                GC.SuppressFinalize(this);
            }

            // The flag is set only after client.Dispose returns, so if that call throws, a later
            // Dispose attempts it again.
            isDisposed = true;
        }

        /// <summary>
        /// Service client for <b>Labels</b>.
        /// </summary>
        [GeneratedClient("v1")]
        public class __Labels : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Labels(JsonClient client, IRetryPolicy retryPolicy = null)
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
        /// Service client for <b>Cards</b>.
        /// </summary>
        [GeneratedClient("v1")]
        public class __Cards : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Cards(JsonClient client, IRetryPolicy retryPolicy = null)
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
            // Timeout passes straight through to the shared JsonClient, so setting it changes the
            // timeout used by both Labels and Cards.
            set => client.Timeout = value;
        }

        /// <summary>
        /// Accesses to the HTTP endpoint's base address.
        /// </summary>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            // BaseAddress is stored on the shared JsonClient, so one value serves both the Labels
            // and Cards endpoints.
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
            // Assigning null stores NoRetryPolicy instead, keeping the invariant that the policy
            // field is never null.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                Labels = new __Labels(client, this.retryPolicy);
                Cards = new __Cards(client, this.retryPolicy);
            }
        }

        /// <summary>
        /// Access to the service's <b>Labels</b> endpoint.
        /// </summary>
        public __Labels Labels { get; private set; }

        /// <summary>
        /// Access to the service's <b>Cards</b> endpoint.
        /// </summary>
        public __Cards Cards { get; private set; }
    }
}
