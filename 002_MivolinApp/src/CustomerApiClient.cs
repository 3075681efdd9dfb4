#pragma warning disable 0436 // Client library name/version conflict with imports.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.ModelGen;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mivolin;
using Mivolin.Web;

namespace Mivolin.App
{
    /// <summary>
    /// Implements a typed Service Client for <b>Mivolin.Api v1</b> service.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    public class CustomerApiClient : IDisposable, IGeneratedServiceClient
    {
        private JsonClient      client;
        private bool            isDisposed;
        private IRetryPolicy    retryPolicy;

        /// <summary>
        /// Exposes the underlying <see cref="JsonClient"/>.
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Exposes the underlying <see cref="HttpClient"/>.
        /// </summary>
        public HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// Gets or sets the client timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get => client.Timeout;
            set => client.Timeout = value;
        }

        /// <summary>
        /// Gets or sets the base address.
        /// </summary>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            set => client.BaseAddress = value;
        }

        /// <summary>
        /// Returns the <see cref="HttpRequestHeaders" /> for the client.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// Returns the service version if it is available.
        /// </summary>
        public string GeneratorVersion => "2.1.0:1";

        /// <summary>
        /// Gets or sets the transient error detection, backoff and retry policy for this client.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get => retryPolicy;
            // A null assignment falls back to NoRetryPolicy.Instance, so this field is never null.
            // The service clients below are built again with the new policy.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                this.Catalog = new __Catalog(client, this.retryPolicy);
                this.Images = new __Images(client, this.retryPolicy);
                this.Maps = new __Maps(client, this.retryPolicy);
                this.Orders = new __Orders(client, this.retryPolicy);
                this.Payments = new __Payments(client, this.retryPolicy);
                this.Status = new __Status(client, this.retryPolicy);
                this.Users = new __Users(client, this.retryPolicy);
                this.AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
                this.Checkout = new __Checkout(client, this.retryPolicy);
                this.Notifications = new __Notifications(client, this.retryPolicy);
            }
        }

        /// <summary>
        /// Returns the <b>Catalog</b> service client.
        /// </summary>
        public __Catalog Catalog { get; private set; }

        /// <summary>
        /// Returns the <b>Images</b> service client.
        /// </summary>
        public __Images Images { get; private set; }

        /// <summary>
        /// Returns the <b>Maps</b> service client.
        /// </summary>
        public __Maps Maps { get; private set; }

        /// <summary>
        /// Returns the <b>Orders</b> service client.
        /// </summary>
        public __Orders Orders { get; private set; }

        /// <summary>
        /// Returns the <b>Payments</b> service client.
        /// </summary>
        public __Payments Payments { get; private set; }

        /// <summary>
        /// Returns the <b>Status</b> service client.
        /// </summary>
        public __Status Status { get; private set; }

        /// <summary>
        /// Returns the <b>Users</b> service client.
        /// </summary>
        public __Users Users { get; private set; }

        /// <summary>
        /// Returns the <b>AbridgedPaymentCards</b> service client.
        /// </summary>
        public __AbridgedPaymentCards AbridgedPaymentCards { get; private set; }

        /// <summary>
        /// Returns the <b>Checkout</b> service client.
        /// </summary>
        public __Checkout Checkout { get; private set; }

        /// <summary>
        /// Returns the <b>Notifications</b> service client.
        /// </summary>
        public __Notifications Notifications { get; private set; }

        /// <summary>
        /// Constructs the typed service client.
        /// </summary>
        /// <param name="handler">
        /// <para>
        /// Optionally specifies the default HTTP handler to use for the service connection.  You can pass
        /// an instance of <see cref="HttpClientHandler"/> to specify a proxy to be used when making service
        /// requests, to disable automatic GZIP decompression of response messages,  and setting/detecting the
        /// maximum number of redirections to perform. See <see cref="HttpClient"/> for more information.
        /// </para>
        /// <para>
        /// You can also pass mocked <see cref="HttpMessageHandler" /> instances for the purposes of
        /// built-in unit testing. See <c>Neon.XUnitTest.MockHttpHandler</c> for more information.
        /// </para>
        /// </param>
        /// <param name="disposeHandler">
        /// Specifies whether the HTTP handler should also be disposed to the client is disposed.
        /// </param>
        /// <param name="retryPolicy">
        /// Optionally specifies an <see cref="IRetryPolicy"/> implementing the transient error detection, backoff
        /// and retry strategy to be used when <b>retryPolicy</b> is not nulm for making service requests. Pass 
        /// <see cref="NoRetryPolicy.Instance"/> to disable retries.
        /// </param>
        [DebuggerStepThrough]
        public CustomerApiClient(
	        HttpMessageHandler  handler = null,
	        bool                disposeHandler = false,
	        IRetryPolicy        retryPolicy = null)
        {
            // The handler is passed to JsonClient together with disposeHandler, so disposing this
            // client disposes the handler only when disposeHandler is true.
            this.client      = new JsonClient(handler, disposeHandler);
            // Falling back to NoRetryPolicy.Instance keeps the policy handed to every service
            // client non-null. Their `_retryPolicy ?? retryPolicy` calls therefore always get a
            // policy.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // Every service client shares this one JsonClient. Timeout, BaseAddress and
            // DefaultRequestHeaders set on the outer client apply to all of them, and disposing
            // the outer client disposes the transport they all use.
            this.Catalog = new __Catalog(client, this.retryPolicy);
            this.Images = new __Images(client, this.retryPolicy);
            this.Maps = new __Maps(client, this.retryPolicy);
            this.Orders = new __Orders(client, this.retryPolicy);
            this.Payments = new __Payments(client, this.retryPolicy);
            this.Status = new __Status(client, this.retryPolicy);
            this.Users = new __Users(client, this.retryPolicy);
            this.AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
            this.Checkout = new __Checkout(client, this.retryPolicy);
            this.Notifications = new __Notifications(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructs the typed service client.
        /// </summary>
        /// <param name="httpClient">
        /// Optionally specifies an <see cref="HttpClient" /> to be used.  If this parameter
        /// is passed, the <b>httpMessageHandler</b> parameter will be ignored.
        /// </param>
        /// <param name="retryPolicy">
        /// Optionally specifies an <see cref="IRetryPolicy"/> implementing the transient error detection, backoff
        /// and retry strategy to be used when <b>retryPolicy</b> is not nulm for making service requests. Pass 
        /// <see cref="NoRetryPolicy.Instance"/> to disable retries.
        /// </param>
        [DebuggerStepThrough]
        public CustomerApiClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            // This constructor has no handler to fall back on, so a null HttpClient is rejected at
            // once rather than failing on the first request.
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            // JsonClient wraps the HttpClient given by the caller.
            this.client      = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // These are built the same way as in the handler-based constructor, with the policy
            // already resolved to non-null.
            this.Catalog = new __Catalog(client, this.retryPolicy);
            this.Images = new __Images(client, this.retryPolicy);
            this.Maps = new __Maps(client, this.retryPolicy);
            this.Orders = new __Orders(client, this.retryPolicy);
            this.Payments = new __Payments(client, this.retryPolicy);
            this.Status = new __Status(client, this.retryPolicy);
            this.Users = new __Users(client, this.retryPolicy);
            this.AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
            this.Checkout = new __Checkout(client, this.retryPolicy);
            this.Notifications = new __Notifications(client, this.retryPolicy);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by the <see cref="JsonClient" />.
        /// </summary>
        ~CustomerApiClient()
        {
            // On the finalizer path, disposing is false, so GC.SuppressFinalize is skipped. The
            // JsonClient is still disposed.
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by the <see cref="JsonClient" />.
        /// </summary>
        [DebuggerStepThrough]
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by the <see cref="JsonClient" />.
        /// </summary>
        /// <param name="disposing">Pass <c>true</c> if we're disposing, <c>false</c> if we're being finalized.</param> 
        [DebuggerStepThrough]
        protected void Dispose(bool disposing)
        {
            // This guard makes Dispose idempotent. A second Dispose call, or the finalizer running
            // after an explicit Dispose, returns here without touching the JsonClient again.
            if (isDisposed)
            {
                return;
            }

            // The JsonClient is disposed on both the explicit path and the finalizer path. Every
            // service client shares it, so none of them can send requests after this point.
            client.Dispose();

            if (disposing)
            {
                // The finalizer is suppressed only after an explicit Dispose, because finalization
                // is already under way on the other path.
                GC.SuppressFinalize(this);
            }

            // The flag is set last, so a throw from client.Dispose leaves it false.
            isDisposed = true;
        }

        /// <summary>
        /// Service：<b>Images</b> <para>Service that manages images.</para>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Images : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            /// <summary>
            /// Gets the requested image asynchronously as a raw image, optionally using <c>ETag</c> caching or resizing
            /// the image to a smaller size.
            /// </summary>
            /// <param name="imageId">The image ID (determined by the requested resource.</param>
            /// <param name="ifNoneMatch">
            /// <para>
            /// Specifies the image version requested by the client.
            /// </para>
            /// <note>
            /// Image IDs are typically permanent while their ETAG is changed any time the image is updated.
            /// This allows clients to request and image by its resource URI/UUID but the image data served
            /// will depend on the current ETAG.
            /// </note>
            /// <para>
            /// The caller may optionally pass an <b>ifNoneMatch</b> header identifying the specific version
            /// of the image resource requested.  This is useful when the caller already has an image and
            /// wants to see if it has changed before downloading and saving a new copy.
            /// </para>
            /// <para>
            /// If the <b>ifNoneMatch</b> version is still current, an empty response will be returned.
            /// Otherwise, the image resource will be returned with its current ETAG value.
            /// </para>
            /// </param>
            /// <param name="width">Optionally specifies the image width in pixels, otherwise the original width will be used.</param>
            /// <param name="height">Optionally specifies the image height in pixels, otherwise the original height will be used.</param>
            /// <param name="quality">
            /// <para>
            /// Optionally specifies the image quality when the image is a JPG or WEBP and is being scaled up
            /// or down.  This specifies the quality as a percentage from 0-100.
            /// </para>
            /// <para>
            /// This value defaults to 100%.
            /// </para>
            /// </param>
            /// <param name="format">Specifies the output image format.  This defaults to <see cref="ImageFormat.Png" />.</param>
            /// <returns>The <see cref="HttpResponseMessage" />.</returns>
            public async Task<HttpResponseMessage> GetImageAsBytesAsync(string imageId, string ifNoneMatch = null, double? width = null, double? height = null, long? quality = 100, ImageFormat format = ImageFormat.Png, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                // These headers are passed with the GET below rather than set on
                // DefaultRequestHeaders, so If-None-Match never leaks into other requests that
                // share the HttpClient.
                ArgDictionary headers = new ArgDictionary();

                // If-None-Match is added only when the caller supplied a version. Without it the
                // server has nothing to compare against and sends the image.
                if (ifNoneMatch != null)
                {
                    headers.Add("If-None-Match", ifNoneMatch ?? "");
                }

                // A width or height without a value is still sent, as "width=" or "height=" with
                // nothing after it. For example, width 200 with no height gives "width=200" and
                // "height=". Quality defaults to 100 and format defaults to ImageFormat.Png, so
                // those two segments always carry a value.
                var pathSegments = new string[]
                {
                    "width=" + (width.HasValue ? width.ToString() : string.Empty),
                    "height=" + (height.HasValue ? height.ToString() : string.Empty),
                    $"quality={quality}",
                    $"format={format}",
                };

                // The raw HttpResponseMessage is returned without a status check. The caller
                // handles a 304 or an error status and disposes the response. ResponseContentRead
                // buffers the whole body before the task completes.
                var response = await client.HttpClient.GetAsync(WebHelper.FormatPath($"images/{imageId}", "v1", pathSegments), headers, HttpCompletionOption.ResponseContentRead);

                return response;
            }

            internal __Images(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";
        }

        /// <summary>
        /// Service：<b>Catalog</b>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Catalog : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Catalog(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetCatalogAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="location">Includes details defining the customers current location.</param>
            /// <returns>Returns the corresponding <see cref="ObservableCollection{CustomerProduct}" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetCatalogAsync", RouteTemplate = "catalog", Returns = typeof(ObservableCollection<CustomerProduct>), HttpMethod = "POST")]
            public async Task<ObservableCollection<CustomerProduct>> GetCatalogAsync(
                [GeneratedParam(PassAs.Body)]
                        Location location, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                // The rest of the method runs without the caller's synchronization context, so
                // continuations do not queue back onto the UI thread.
                await SyncContext.ClearAsync;

                // The Location goes in the POST body. PostAsync throws HttpResponseException on a
                // non-success status, so As<> only ever sees a successful response.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/catalog", RoundtripDataHelper.Serialize(location), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                // The body is deserialized into a new ObservableCollection that callers can bind
                // to directly.
                return response.As<ObservableCollection<CustomerProduct>>();
            }

            /// <summary>
            /// Invokes the <b>GetCatalogAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="location">Includes details defining the customers current location.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetCatalogAsync(
                [GeneratedParam(PassAs.Body)]
                        Location location, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The Unsafe variant returns the JsonResponse whatever the status, leaving the
                // status check to the caller.
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/catalog", RoundtripDataHelper.Serialize(location), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetCatalogByZipCodeAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="zipcode">Includes details defining the customers current location.</param>
            /// <returns>Returns the corresponding <see cref="ObservableCollection{CustomerProduct}" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetCatalogByZipCodeAsync", RouteTemplate = "catalog/zip", Returns = typeof(ObservableCollection<CustomerProduct>), HttpMethod = "POST")]
            public async Task<ObservableCollection<CustomerProduct>> GetCatalogByZipCodeAsync(
                [GeneratedParam(PassAs.Body)]
                        string zipcode, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The zip code is serialized as the whole request body, not wrapped in an object.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/catalog/zip", RoundtripDataHelper.Serialize(zipcode), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<ObservableCollection<CustomerProduct>>();
            }

            /// <summary>
            /// Invokes the <b>GetCatalogByZipCodeAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="zipcode">Includes details defining the customers current location.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetCatalogByZipCodeAsync(
                [GeneratedParam(PassAs.Body)]
                        string zipcode, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/catalog/zip", RoundtripDataHelper.Serialize(zipcode), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetProductByLocationAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="id">Product ID.</param>
            /// <param name="location">Includes details defining the customers current location.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.CustomerProduct" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetProductByLocationAsync", RouteTemplate = "catalog/{id}", Returns = typeof(CustomerProduct), HttpMethod = "POST")]
            public async Task<CustomerProduct> GetProductByLocationAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
                [GeneratedParam(PassAs.Body)]
                        Location location, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The id is escaped into the route. A null id throws NullReferenceException from
                // ToString before any request is sent.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(id.ToString())}", RoundtripDataHelper.Serialize(location), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                // CreateFrom builds the typed product from the successful response.
                return CustomerProduct.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetProductByLocationAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="id">Product ID.</param>
            /// <param name="location">Includes details defining the customers current location.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetProductByLocationAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
                [GeneratedParam(PassAs.Body)]
                        Location location, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same route and body as the safe variant, without the status check or
                // deserialization.
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(id.ToString())}", RoundtripDataHelper.Serialize(location), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetServiceableAddressAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="placeId">Google Places API ID.</param>
            /// <param name="productId">Product Id.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.StreetAddress" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetServiceableAddressAsync", RouteTemplate = "catalog/location", Returns = typeof(StreetAddress), HttpMethod = "GET")]
            public async Task<StreetAddress> GetServiceableAddressAsync(
                [GeneratedParam(PassAs.Query, Name="placeId")]
                        string placeId, 
                [GeneratedParam(PassAs.Query, Name="productId")]
                        string productId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Both query arguments are always included, even when null, so the server receives
                // both keys on every call.
                var arguments = new ArgDictionary{{ "placeId", placeId }, { "productId", productId } }; 
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/location", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                return StreetAddress.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetServiceableAddressAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="placeId">Google Places API ID.</param>
            /// <param name="productId">Product Id.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetServiceableAddressAsync(
                [GeneratedParam(PassAs.Query, Name="placeId")]
                        string placeId, 
                [GeneratedParam(PassAs.Query, Name="productId")]
                        string productId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                var arguments = new ArgDictionary{{ "placeId", placeId }, { "productId", productId } }; 
                // Same arguments as the safe variant. The status check is left to the caller.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/location", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Maps</b>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Maps : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Maps(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetStaticMapImageAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="center">Specifies the latitude, longitude.</param>
            /// <param name="zoom">Specifies the zoom level of the map.</param>
            /// <param name="size">Specifies the desired width x height of the map.</param>
            /// <param name="scale">Specifies whether you want to show labels on map. <c>1</c> = no labels, default value; <c>2</c> = show labels.</param>
            /// <param name="format">Specifies the image format.  Choices are: <b>png8, png, png32, gif, jpg, jpg-baseline</b>.</param>
            /// <param name="maptype">Specifies the map type.  Choices are: <b>roadmap, satellite, terrain, hybrid.</b></param>
            /// <param name="language">Sets the language.</param>
            /// <param name="region">Sets the appropriate borders and labels. Ex. usa, es, etc.</param>
            /// <param name="markers">Adds markers.  Ex. "color:yellow|size:large|label:Y|location-1|location-2|"</param>
            /// <param name="path">Defines a single path of two or more connected points. Ex. "color:0x0000ff|weight:5|point-1|point-2"</param>
            /// <param name="visible">Specifies the area that have to be in the generated map.</param>
            /// <param name="style">Specifies the style to be applied. Ex. "feature:administrative.land_parcel|element:labels|visibility:off"</param>
            /// <returns>Returns the corresponding <see cref="string" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetStaticMapImageAsync", RouteTemplate = "staticmaps", Returns = typeof(string), HttpMethod = "GET")]
            public async Task<string> GetStaticMapImageAsync(
                [GeneratedParam(PassAs.Query, Name="center")]
                        string center, 
                [GeneratedParam(PassAs.Query, Name="zoom")]
                        string zoom, 
                [GeneratedParam(PassAs.Query, Name="size")]
                        string size, 
                [GeneratedParam(PassAs.Query, Name="scale")]
                        string scale = null, 
                [GeneratedParam(PassAs.Query, Name="format")]
                        string format = null, 
                [GeneratedParam(PassAs.Query, Name="maptype")]
                        string maptype = null, 
                [GeneratedParam(PassAs.Query, Name="language")]
                        string language = null, 
                [GeneratedParam(PassAs.Query, Name="region")]
                        string region = null, 
                [GeneratedParam(PassAs.Query, Name="markers")]
                        string markers = null, 
                [GeneratedParam(PassAs.Query, Name="path")]
                        string path = null, 
                [GeneratedParam(PassAs.Query, Name="visible")]
                        string visible = null, 
                [GeneratedParam(PassAs.Query, Name="style")]
                        string style = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // center, zoom and size are always sent. Each optional argument is added only when
                // it is non-null, so an empty string is still sent as an empty value, while null
                // leaves the key out.
                var arguments = new ArgDictionary { { "center", center }, { "zoom", zoom }, { "size", size } };
                if (scale != null)
                {
                    arguments.Add("scale", scale);
                }
                if (format != null)
                {
                    arguments.Add("format", format);
                }
                if (maptype != null)
                {
                    arguments.Add("maptype", maptype);
                }
                if (language != null)
                {
                    arguments.Add("language", language);
                }
                if (region != null)
                {
                    arguments.Add("region", region);
                }
                if (markers != null)
                {
                    arguments.Add("markers", markers);
                }
                if (path != null)
                {
                    arguments.Add("path", path);
                }
                if (visible != null)
                {
                    arguments.Add("visible", visible);
                }
                if (style != null)
                {
                    arguments.Add("style", style);
                } 
                // The static map response is read as a string.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/staticmaps", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<string>();
            }

            /// <summary>
            /// Invokes the <b>GetStaticMapImageAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="center">Specifies the latitude, longitude.</param>
            /// <param name="zoom">Specifies the zoom level of the map.</param>
            /// <param name="size">Specifies the desired width x height of the map.</param>
            /// <param name="scale">Specifies whether you want to show labels on map. <c>1</c> = no labels, default value; <c>2</c> = show labels.</param>
            /// <param name="format">Specifies the image format.  Choices are: <b>png8, png, png32, gif, jpg, jpg-baseline</b>.</param>
            /// <param name="maptype">Specifies the map type.  Choices are: <b>roadmap, satellite, terrain, hybrid.</b></param>
            /// <param name="language">Sets the language.</param>
            /// <param name="region">Sets the appropriate borders and labels. Ex. usa, es, etc.</param>
            /// <param name="markers">Adds markers.  Ex. "color:yellow|size:large|label:Y|location-1|location-2|"</param>
            /// <param name="path">Defines a single path of two or more connected points. Ex. "color:0x0000ff|weight:5|point-1|point-2"</param>
            /// <param name="visible">Specifies the area that have to be in the generated map.</param>
            /// <param name="style">Specifies the style to be applied. Ex. "feature:administrative.land_parcel|element:labels|visibility:off"</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetStaticMapImageAsync(
                [GeneratedParam(PassAs.Query, Name="center")]
                        string center, 
                [GeneratedParam(PassAs.Query, Name="zoom")]
                        string zoom, 
                [GeneratedParam(PassAs.Query, Name="size")]
                        string size, 
                [GeneratedParam(PassAs.Query, Name="scale")]
                        string scale = null, 
                [GeneratedParam(PassAs.Query, Name="format")]
                        string format = null, 
                [GeneratedParam(PassAs.Query, Name="maptype")]
                        string maptype = null, 
                [GeneratedParam(PassAs.Query, Name="language")]
                        string language = null, 
                [GeneratedParam(PassAs.Query, Name="region")]
                        string region = null, 
                [GeneratedParam(PassAs.Query, Name="markers")]
                        string markers = null, 
                [GeneratedParam(PassAs.Query, Name="path")]
                        string path = null, 
                [GeneratedParam(PassAs.Query, Name="visible")]
                        string visible = null, 
                [GeneratedParam(PassAs.Query, Name="style")]
                        string style = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same argument rules as the safe variant: three required keys, optional keys only
                // when non-null.
                var arguments = new ArgDictionary { { "center", center }, { "zoom", zoom }, { "size", size } };
                if (scale != null)
                {
                    arguments.Add("scale", scale);
                }
                if (format != null)
                {
                    arguments.Add("format", format);
                }
                if (maptype != null)
                {
                    arguments.Add("maptype", maptype);
                }
                if (language != null)
                {
                    arguments.Add("language", language);
                }
                if (region != null)
                {
                    arguments.Add("region", region);
                }
                if (markers != null)
                {
                    arguments.Add("markers", markers);
                }
                if (path != null)
                {
                    arguments.Add("path", path);
                }
                if (visible != null)
                {
                    arguments.Add("visible", visible);
                }
                if (style != null)
                {
                    arguments.Add("style", style);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/staticmaps", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetStaticMapImageMarkersAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="markers">Adds markers.  Ex. "color:yellow|size:large|label:Y|location-1|location-2|"</param>
            /// <param name="size">Specifies the desired width x height of the map.</param>
            /// <param name="center">Specifies the latitude, longitude.</param>
            /// <param name="zoom">Specifies the zoom level of the map.</param>
            /// <param name="scale">Specifies whether you want to show labels on map. <c>1</c> = no labels, default value; <c>2</c> = show labels.</param>
            /// <param name="format">Specifies the image format.  Choices are: <b>png8, png, png32, gif, jpg, jpg-baseline</b>.</param>
            /// <param name="maptype">Specifies the map type.  Choices are: <b>roadmap, satellite, terrain, hybrid.</b></param>
            /// <param name="language">Sets the language.</param>
            /// <param name="region">Sets the appropriate borders and labels. Ex. usa, es, etc.</param>
            /// <param name="path">Defines a single path of two or more connected points. Ex. "color:0x0000ff|weight:5|point-1|point-2"</param>
            /// <param name="visible">Specifies the area that have to be in the generated map.</param>
            /// <param name="style">Specifies the style to be applied. Ex. "feature:administrative.land_parcel|element:labels|visibility:off"</param>
            /// <returns>Returns the corresponding <see cref="string" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetStaticMapImageMarkersAsync", RouteTemplate = "staticmaps/markers", Returns = typeof(string), HttpMethod = "GET")]
            public async Task<string> GetStaticMapImageMarkersAsync(
                [GeneratedParam(PassAs.Query, Name="markers")]
                        string markers, 
                [GeneratedParam(PassAs.Query, Name="size")]
                        string size, 
                [GeneratedParam(PassAs.Query, Name="center")]
                        string center = null, 
                [GeneratedParam(PassAs.Query, Name="zoom")]
                        string zoom = null, 
                [GeneratedParam(PassAs.Query, Name="scale")]
                        string scale = null, 
                [GeneratedParam(PassAs.Query, Name="format")]
                        string format = null, 
                [GeneratedParam(PassAs.Query, Name="maptype")]
                        string maptype = null, 
                [GeneratedParam(PassAs.Query, Name="language")]
                        string language = null, 
                [GeneratedParam(PassAs.Query, Name="region")]
                        string region = null, 
                [GeneratedParam(PassAs.Query, Name="path")]
                        string path = null, 
                [GeneratedParam(PassAs.Query, Name="visible")]
                        string visible = null, 
                [GeneratedParam(PassAs.Query, Name="style")]
                        string style = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Only markers and size are required here, because markers can place the map
                // without a center or zoom. center and zoom join the optional group.
                var arguments = new ArgDictionary { { "markers", markers }, { "size", size } };
                if (center != null)
                {
                    arguments.Add("center", center);
                }
                if (zoom != null)
                {
                    arguments.Add("zoom", zoom);
                }
                if (scale != null)
                {
                    arguments.Add("scale", scale);
                }
                if (format != null)
                {
                    arguments.Add("format", format);
                }
                if (maptype != null)
                {
                    arguments.Add("maptype", maptype);
                }
                if (language != null)
                {
                    arguments.Add("language", language);
                }
                if (region != null)
                {
                    arguments.Add("region", region);
                }
                if (path != null)
                {
                    arguments.Add("path", path);
                }
                if (visible != null)
                {
                    arguments.Add("visible", visible);
                }
                if (style != null)
                {
                    arguments.Add("style", style);
                } 
                // Uses a separate route from the plain static map.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/staticmaps/markers", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<string>();
            }

            /// <summary>
            /// Invokes the <b>GetStaticMapImageMarkersAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="markers">Adds markers.  Ex. "color:yellow|size:large|label:Y|location-1|location-2|"</param>
            /// <param name="size">Specifies the desired width x height of the map.</param>
            /// <param name="center">Specifies the latitude, longitude.</param>
            /// <param name="zoom">Specifies the zoom level of the map.</param>
            /// <param name="scale">Specifies whether you want to show labels on map. <c>1</c> = no labels, default value; <c>2</c> = show labels.</param>
            /// <param name="format">Specifies the image format.  Choices are: <b>png8, png, png32, gif, jpg, jpg-baseline</b>.</param>
            /// <param name="maptype">Specifies the map type.  Choices are: <b>roadmap, satellite, terrain, hybrid.</b></param>
            /// <param name="language">Sets the language.</param>
            /// <param name="region">Sets the appropriate borders and labels. Ex. usa, es, etc.</param>
            /// <param name="path">Defines a single path of two or more connected points. Ex. "color:0x0000ff|weight:5|point-1|point-2"</param>
            /// <param name="visible">Specifies the area that have to be in the generated map.</param>
            /// <param name="style">Specifies the style to be applied. Ex. "feature:administrative.land_parcel|element:labels|visibility:off"</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetStaticMapImageMarkersAsync(
                [GeneratedParam(PassAs.Query, Name="markers")]
                        string markers, 
                [GeneratedParam(PassAs.Query, Name="size")]
                        string size, 
                [GeneratedParam(PassAs.Query, Name="center")]
                        string center = null, 
                [GeneratedParam(PassAs.Query, Name="zoom")]
                        string zoom = null, 
                [GeneratedParam(PassAs.Query, Name="scale")]
                        string scale = null, 
                [GeneratedParam(PassAs.Query, Name="format")]
                        string format = null, 
                [GeneratedParam(PassAs.Query, Name="maptype")]
                        string maptype = null, 
                [GeneratedParam(PassAs.Query, Name="language")]
                        string language = null, 
                [GeneratedParam(PassAs.Query, Name="region")]
                        string region = null, 
                [GeneratedParam(PassAs.Query, Name="path")]
                        string path = null, 
                [GeneratedParam(PassAs.Query, Name="visible")]
                        string visible = null, 
                [GeneratedParam(PassAs.Query, Name="style")]
                        string style = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same required and optional split as the safe markers variant.
                var arguments = new ArgDictionary { { "markers", markers }, { "size", size } };
                if (center != null)
                {
                    arguments.Add("center", center);
                }
                if (zoom != null)
                {
                    arguments.Add("zoom", zoom);
                }
                if (scale != null)
                {
                    arguments.Add("scale", scale);
                }
                if (format != null)
                {
                    arguments.Add("format", format);
                }
                if (maptype != null)
                {
                    arguments.Add("maptype", maptype);
                }
                if (language != null)
                {
                    arguments.Add("language", language);
                }
                if (region != null)
                {
                    arguments.Add("region", region);
                }
                if (path != null)
                {
                    arguments.Add("path", path);
                }
                if (visible != null)
                {
                    arguments.Add("visible", visible);
                }
                if (style != null)
                {
                    arguments.Add("style", style);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/staticmaps/markers", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetPlacesAutocompleteAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="input">The input string from the client's search bar.</param>
            /// <param name="latitude">The loaction latitude float.</param>
            /// <param name="longitude">The location longitude float.</param>
            /// <returns>Returns the corresponding <see cref="IEnumerable{Mivolin.PlaceMatch}" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetPlacesAutocompleteAsync", RouteTemplate = "places/autocomplete", Returns = typeof(IEnumerable<PlaceMatch>), HttpMethod = "GET")]
            public async Task<IEnumerable<PlaceMatch>> GetPlacesAutocompleteAsync(
                [GeneratedParam(PassAs.Query, Name="input")]
                        string input, 
                [GeneratedParam(PassAs.Query, Name="latitude")]
                        string latitude = null, 
                [GeneratedParam(PassAs.Query, Name="longitude")]
                        string longitude = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // input is always sent. latitude and longitude are added independently, so passing
                // only one of them sends only that key.
                var arguments = new ArgDictionary { { "input", input } };
                if (latitude != null)
                {
                    arguments.Add("latitude", latitude);
                }
                if (longitude != null)
                {
                    arguments.Add("longitude", longitude);
                } 
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/places/autocomplete", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                // The result is exposed as IEnumerable, so callers should not assume a concrete
                // collection type.
                return response.As<IEnumerable<PlaceMatch>>();
            }

            /// <summary>
            /// Invokes the <b>GetPlacesAutocompleteAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="input">The input string from the client's search bar.</param>
            /// <param name="latitude">The loaction latitude float.</param>
            /// <param name="longitude">The location longitude float.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetPlacesAutocompleteAsync(
                [GeneratedParam(PassAs.Query, Name="input")]
                        string input, 
                [GeneratedParam(PassAs.Query, Name="latitude")]
                        string latitude = null, 
                [GeneratedParam(PassAs.Query, Name="longitude")]
                        string longitude = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same argument rules as the safe autocomplete variant.
                var arguments = new ArgDictionary { { "input", input } };
                if (latitude != null)
                {
                    arguments.Add("latitude", latitude);
                }
                if (longitude != null)
                {
                    arguments.Add("longitude", longitude);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/places/autocomplete", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Orders</b> <para>Service that manages orders.</para>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Orders : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Orders(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetOrdersByAccountIdAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="accountId">The twilio provisioned account ID.</param>
            /// <param name="count">The number of orders to return.</param>
            /// <returns>Returns the corresponding <see cref="ObservableCollection{Order}" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetOrdersByAccountIdAsync", RouteTemplate = "orders/account/{accountId}", Returns = typeof(ObservableCollection<Order>), HttpMethod = "GET")]
            public async Task<ObservableCollection<Order>> GetOrdersByAccountIdAsync(
                [GeneratedParam(PassAs.Route, Name="accountId")]
                        string accountId, 
                [GeneratedParam(PassAs.Query, Name="count")]
                        int count = 5, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Starts empty. When no argument is added, the request carries no query string
                // beyond the route.
                var arguments = new ArgDictionary();
                // count goes out only when it differs from the default of 5. A request for 5 sends
                // no count key, so changing the default means changing both the parameter default
                // and this check.
                if (count != 5)
                {
                    arguments.Add("count", count);
                } 
                // accountId is escaped into the route. A null value throws NullReferenceException
                // before sending.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/account/{Uri.EscapeDataString(accountId.ToString())}", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<ObservableCollection<Order>>();
            }

            /// <summary>
            /// Invokes the <b>GetOrdersByAccountIdAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="accountId">The twilio provisioned account ID.</param>
            /// <param name="count">The number of orders to return.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetOrdersByAccountIdAsync(
                [GeneratedParam(PassAs.Route, Name="accountId")]
                        string accountId, 
                [GeneratedParam(PassAs.Query, Name="count")]
                        int count = 5, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                var arguments = new ArgDictionary();
                // Same default-of-5 rule as the safe variant. Both places must change together.
                if (count != 5)
                {
                    arguments.Add("count", count);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/account/{Uri.EscapeDataString(accountId.ToString())}", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetOrderByIdAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="id">The document ID.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.Order" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetOrderByIdAsync", RouteTemplate = "orders/{id}", Returns = typeof(Order), HttpMethod = "GET")]
            public async Task<Order> GetOrderByIdAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // There is no query or header argument. The id alone selects the order.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return Order.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetOrderByIdAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="id">The document ID.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetOrderByIdAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>PlaceOrderAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="payload">The place customer order payload.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.PlaceCustomerOrderResult" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "PlaceOrderAsync", RouteTemplate = "orders", Returns = typeof(PlaceCustomerOrderResult), HttpMethod = "POST")]
            public async Task<PlaceCustomerOrderResult> PlaceOrderAsync(
                [GeneratedParam(PassAs.Body)]
                        PlaceCustomerOrderPayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // PlaceOrderAsync posts the payload. A non-success status throws before
                // PlaceCustomerOrderResult.CreateFrom runs.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/orders", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return PlaceCustomerOrderResult.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>PlaceOrderAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="payload">The place customer order payload.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafePlaceOrderAsync(
                [GeneratedParam(PassAs.Body)]
                        PlaceCustomerOrderPayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The Unsafe variant returns the response as-is for the caller to inspect.
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetOrderResultAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="id">Order Id.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.OrderResult" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetOrderResultAsync", RouteTemplate = "orders/{id}/result", Returns = typeof(OrderResult), HttpMethod = "GET")]
            public async Task<OrderResult> GetOrderResultAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The result is a sub-resource of the order at "/result", so it uses the same
                // escaped id as GetOrderByIdAsync.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id.ToString())}/result", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return OrderResult.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetOrderResultAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="id">Order Id.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetOrderResultAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id.ToString())}/result", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Payments</b> <para>Service that manages orders.</para>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Payments : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Payments(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetPaymentMethodVerificationResultAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="paymentMethodId">The payment method Id (Stripe payment intent client secret).</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.CustomerPaymentMethodVerificationResult" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetPaymentMethodVerificationResultAsync", RouteTemplate = "payments/{paymentMethodId}/verificationResult", Returns = typeof(CustomerPaymentMethodVerificationResult), HttpMethod = "GET")]
            public async Task<CustomerPaymentMethodVerificationResult> GetPaymentMethodVerificationResultAsync(
                [GeneratedParam(PassAs.Route, Name="paymentMethodId")]
                        string paymentMethodId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The payment method id is escaped into the route, ahead of the
                // "verificationResult" segment.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/{Uri.EscapeDataString(paymentMethodId.ToString())}/verificationResult", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return CustomerPaymentMethodVerificationResult.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetPaymentMethodVerificationResultAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="paymentMethodId">The payment method Id (Stripe payment intent client secret).</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetPaymentMethodVerificationResultAsync(
                [GeneratedParam(PassAs.Route, Name="paymentMethodId")]
                        string paymentMethodId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/{Uri.EscapeDataString(paymentMethodId.ToString())}/verificationResult", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetPaymentResultAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="orderId">The order ID for the payment.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.PaymentResult" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetPaymentResultAsync", RouteTemplate = "payments/{orderId}/paymentResult", Returns = typeof(PaymentResult), HttpMethod = "GET")]
            public async Task<PaymentResult> GetPaymentResultAsync(
                [GeneratedParam(PassAs.Route, Name="orderId")]
                        string orderId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // This is keyed by order id, not payment method id, even though it sits under the
                // same "payments" route prefix.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/{Uri.EscapeDataString(orderId.ToString())}/paymentResult", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return PaymentResult.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetPaymentResultAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="orderId">The order ID for the payment.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetPaymentResultAsync(
                [GeneratedParam(PassAs.Route, Name="orderId")]
                        string orderId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/{Uri.EscapeDataString(orderId.ToString())}/paymentResult", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetStripePublishableKeyAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <returns>Returns the corresponding <see cref="string" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetStripePublishableKeyAsync", RouteTemplate = "payments/stripePublishableKey", Returns = typeof(string), HttpMethod = "GET")]
            public async Task<string> GetStripePublishableKeyAsync(
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Takes no arguments. The key comes back as a string in the response body.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/payments/stripePublishableKey", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<string>();
            }

            /// <summary>
            /// Invokes the <b>GetStripePublishableKeyAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetStripePublishableKeyAsync(
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/stripePublishableKey", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>VerifyPaymentMethodAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="payload">Specifies the request.</param>
            /// <returns>Returns the corresponding <see cref="int" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "VerifyPaymentMethodAsync", RouteTemplate = "payments/verify", Returns = typeof(int), HttpMethod = "POST")]
            public async Task<int> VerifyPaymentMethodAsync(
                [GeneratedParam(PassAs.Body)]
                        PaymentMethodVerificationPayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/payments/verify", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                // The verification response is read as an int.
                return response.As<int>();
            }

            /// <summary>
            /// Invokes the <b>VerifyPaymentMethodAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="payload">Specifies the request.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeVerifyPaymentMethodAsync(
                [GeneratedParam(PassAs.Body)]
                        PaymentMethodVerificationPayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/payments/verify", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Status</b> <para>Determines whether Mivolin is enabled or disabled and whether an app upgrade is required.</para>
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Status : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Status(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>CheckMivolinStatusAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="version">The version of this application.</param>
            /// <param name="userid">This and/or the <paramref name="accountid" /> parameter is used to determine whether and update is required.</param>
            /// <param name="accountid">This app and/or the <paramref name="userid" /> parameter is used to determine whether and update is required.</param>
            /// <param name="platform">One of the well known platform identifiers.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.MivolinStatus" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "CheckMivolinStatusAsync", RouteTemplate = "status/check", Returns = typeof(MivolinStatus), HttpMethod = "GET")]
            public async Task<MivolinStatus> CheckMivolinStatusAsync(
                [GeneratedParam(PassAs.Query, Name="version")]
                        int version, 
                [GeneratedParam(PassAs.Query, Name="platform")]
                        string platform, 
                [GeneratedParam(PassAs.Query, Name="userid")]
                        string userid = null, 
                [GeneratedParam(PassAs.Query, Name="accountid")]
                        string accountid = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // version and platform are always sent. userid and accountid are added only when
                // non-null, so either one, both or neither may reach the server.
                var arguments = new ArgDictionary { { "version", version }, { "platform", platform } };
                if (userid != null)
                {
                    arguments.Add("userid", userid);
                }
                if (accountid != null)
                {
                    arguments.Add("accountid", accountid);
                } 
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/status/check", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                // MivolinStatus.CreateFrom builds the status from the successful response.
                return MivolinStatus.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>CheckMivolinStatusAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="version">The version of this application.</param>
            /// <param name="userid">This and/or the <paramref name="accountid" /> parameter is used to determine whether and update is required.</param>
            /// <param name="accountid">This app and/or the <paramref name="userid" /> parameter is used to determine whether and update is required.</param>
            /// <param name="platform">One of the well known platform identifiers.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeCheckMivolinStatusAsync(
                [GeneratedParam(PassAs.Query, Name="version")]
                        int version, 
                [GeneratedParam(PassAs.Query, Name="platform")]
                        string platform, 
                [GeneratedParam(PassAs.Query, Name="userid")]
                        string userid = null, 
                [GeneratedParam(PassAs.Query, Name="accountid")]
                        string accountid = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same argument rules as the safe status check.
                var arguments = new ArgDictionary { { "version", version }, { "platform", platform } };
                if (userid != null)
                {
                    arguments.Add("userid", userid);
                }
                if (accountid != null)
                {
                    arguments.Add("accountid", accountid);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/status/check", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>CheckMivolinSettingsAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <returns>Returns the corresponding <see cref="Mivolin.MivolinSettings" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "CheckMivolinSettingsAsync", RouteTemplate = "status/check/settings", Returns = typeof(MivolinSettings), HttpMethod = "GET")]
            public async Task<MivolinSettings> CheckMivolinSettingsAsync(
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Takes no arguments, so every caller gets the same settings request.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/status/check/settings", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return MivolinSettings.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>CheckMivolinSettingsAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeCheckMivolinSettingsAsync(
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/status/check/settings", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Users</b> <para>User management.</para>
        /// </summary>
        [GeneratedClient("/v1/users")]
        public class __Users : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Users(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetCurrentUserInfoAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="targetAccountId">Optionally specifies the target account ID. Admins can get info for other accounts but others will assume the current account.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.CustomerInfo" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetCurrentUserInfoAsync", RouteTemplate = "current", Returns = typeof(CustomerInfo), HttpMethod = "GET")]
            public async Task<CustomerInfo> GetCurrentUserInfoAsync(
                [GeneratedParam(PassAs.Query, Name="targetAccountId")]
                        string targetAccountId = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Without targetAccountId the query is empty.
                var arguments = new ArgDictionary();
                // The key is left out when null, rather than sent empty.
                if (targetAccountId != null)
                {
                    arguments.Add("targetAccountId", targetAccountId);
                } 
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/current", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                return CustomerInfo.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetCurrentUserInfoAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="targetAccountId">Optionally specifies the target account ID. Admins can get info for other accounts but others will assume the current account.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetCurrentUserInfoAsync(
                [GeneratedParam(PassAs.Query, Name="targetAccountId")]
                        string targetAccountId = null, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                var arguments = new ArgDictionary();
                if (targetAccountId != null)
                {
                    arguments.Add("targetAccountId", targetAccountId);
                } 
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/current", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>VerifyPhoneAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="verification">Specifies the current user account ID and SMS verification code.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.CustomerAppSignupPhoneResult" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "VerifyPhoneAsync", RouteTemplate = "signup/verify", Returns = typeof(CustomerAppSignupPhoneResult), HttpMethod = "POST")]
            public async Task<CustomerAppSignupPhoneResult> VerifyPhoneAsync(
                [GeneratedParam(PassAs.Body)]
                        SMSVerificationPayload verification, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The verification payload is the whole POST body.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/users/signup/verify", RoundtripDataHelper.Serialize(verification), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return CustomerAppSignupPhoneResult.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>VerifyPhoneAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="verification">Specifies the current user account ID and SMS verification code.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeVerifyPhoneAsync(
                [GeneratedParam(PassAs.Body)]
                        SMSVerificationPayload verification, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/signup/verify", RoundtripDataHelper.Serialize(verification), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>ResendVerificationCodeAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="phoneNumber">User phone number.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.SMSVerificationResultType" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "ResendVerificationCodeAsync", RouteTemplate = "resendVerificationCode", Returns = typeof(SMSVerificationResultType), HttpMethod = "POST")]
            public async Task<SMSVerificationResultType> ResendVerificationCodeAsync(
                [GeneratedParam(PassAs.Query, Name="phoneNumber")]
                        string phoneNumber, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The phone number goes in the query string, not the body.
                var arguments = new ArgDictionary { { "phoneNumber", phoneNumber } }; 
                // The POST body is explicitly null. The only input is the query argument.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/users/resendVerificationCode", (object)null, arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
                // The result is deserialized as an SMSVerificationResultType value.
                return response.As<SMSVerificationResultType>();
            }

            /// <summary>
            /// Invokes the <b>ResendVerificationCodeAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="phoneNumber">User phone number.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeResendVerificationCodeAsync(
                [GeneratedParam(PassAs.Query, Name="phoneNumber")]
                        string phoneNumber, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same query-only request as the safe variant.
                var arguments = new ArgDictionary { { "phoneNumber", phoneNumber } }; 
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/resendVerificationCode", (object)null, arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>UpdateUserNameAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="id">User ID.</param>
            /// <param name="user">New user.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.User" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "UpdateUserNameAsync", RouteTemplate = "{id}/name", Returns = typeof(User), HttpMethod = "POST")]
            public async Task<User> UpdateUserNameAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
                [GeneratedParam(PassAs.Body)]
                        User user, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The user id is escaped into the route, and the User object goes in the body.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id.ToString())}/name", RoundtripDataHelper.Serialize(user), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return User.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>UpdateUserNameAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="id">User ID.</param>
            /// <param name="user">New user.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeUpdateUserNameAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
                [GeneratedParam(PassAs.Body)]
                        User user, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id.ToString())}/name", RoundtripDataHelper.Serialize(user), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>SignupPhoneAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="payload">Specifies the signup details.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.User" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "SignupPhoneAsync", RouteTemplate = "signup/phone", Returns = typeof(User), HttpMethod = "POST")]
            public async Task<User> SignupPhoneAsync(
                [GeneratedParam(PassAs.Body)]
                        CustomerAppSignupPhonePayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Sign-up returns a User built from the successful response.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/users/signup/phone", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return User.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>SignupPhoneAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="payload">Specifies the signup details.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeSignupPhoneAsync(
                [GeneratedParam(PassAs.Body)]
                        CustomerAppSignupPhonePayload payload, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/signup/phone", RoundtripDataHelper.Serialize(payload), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>AbridgedPaymentCards</b> <para>Abridged payment card management.</para>
        /// </summary>
        [GeneratedClient("/v1/abridgedPaymentCards")]
        public class __AbridgedPaymentCards : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __AbridgedPaymentCards(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>GetAbridgedPaymentCardByIdAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="id">Specifies the card ID.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.AbridgedPaymentCard" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetAbridgedPaymentCardByIdAsync", RouteTemplate = "{id}", Returns = typeof(AbridgedPaymentCard), HttpMethod = "GET")]
            public async Task<AbridgedPaymentCard> GetAbridgedPaymentCardByIdAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The card id is escaped into the route under the "abridgedPaymentCards" prefix.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/{Uri.EscapeDataString(id.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return AbridgedPaymentCard.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetAbridgedPaymentCardByIdAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="id">Specifies the card ID.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetAbridgedPaymentCardByIdAsync(
                [GeneratedParam(PassAs.Route, Name="id")]
                        string id, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/{Uri.EscapeDataString(id.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>DeleteAbridgedPaymentCardByIdAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="cardId">Specifies the card ID.</param>
            /// <param name="accountId">Specifies the account Id.</param>
            /// <returns>The <see cref="Task" /> representing the asynchronous operation.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "DeleteAbridgedPaymentCardByIdAsync", RouteTemplate = "delete/{cardId}", Returns = typeof(void), HttpMethod = "DELETE")]
            public async Task DeleteAbridgedPaymentCardByIdAsync(
                [GeneratedParam(PassAs.Route, Name="cardId")]
                        string cardId, 
                [GeneratedParam(PassAs.Query, Name="accountId")]
                        string accountId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // accountId is always sent as a query argument, even when null.
                var arguments = new ArgDictionary { { "accountId", accountId } };
                // The response body is not read. Success is signalled by DeleteAsync completing
                // without throwing.
                await client.DeleteAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/delete/{Uri.EscapeDataString(cardId.ToString())}", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>DeleteAbridgedPaymentCardByIdAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="cardId">Specifies the card ID.</param>
            /// <param name="accountId">Specifies the account Id.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeDeleteAbridgedPaymentCardByIdAsync(
                [GeneratedParam(PassAs.Route, Name="cardId")]
                        string cardId, 
                [GeneratedParam(PassAs.Query, Name="accountId")]
                        string accountId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same accountId rule as the safe delete.
                var arguments = new ArgDictionary { { "accountId", accountId } }; 
                return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/delete/{Uri.EscapeDataString(cardId.ToString())}", arguments, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Checkout</b> <para>Customer checkout.</para>
        /// </summary>
        [GeneratedClient("/v1/checkout")]
        public class __Checkout : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Checkout(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>ProcessConsumerCheckoutAsync</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="order">Specifies the customer order.</param>
            /// <returns>Returns the corresponding <see cref="Mivolin.CustomerOrder" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            /// <remarks>
            /// <note>
            /// This method throws an <see cref="HttpResponseException"/> exception for non-successful HTTP responses.
            /// We strongly suggest that you use one of the <b>Unsafe</b> versions of this method unless it's guaranteed that
            /// the service will always return a successful response since this will provide you with
            /// more control over how non-successful responses will be handled.
            /// </note>
            /// </remarks>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "ProcessConsumerCheckoutAsync", RouteTemplate = "consumer", Returns = typeof(CustomerOrder), HttpMethod = "POST")]
            public async Task<CustomerOrder> ProcessConsumerCheckoutAsync(
                [GeneratedParam(PassAs.Body)]
                        CustomerOrder order, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The same CustomerOrder type goes out in the body and comes back as the result.
                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/checkout/consumer", RoundtripDataHelper.Serialize(order), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return CustomerOrder.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>ProcessConsumerCheckoutAsync</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="order">Specifies the customer order.</param>
            /// <returns>The <see cref="JsonResponse" />.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeProcessConsumerCheckoutAsync(
                [GeneratedParam(PassAs.Body)]
                        CustomerOrder order, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/checkout/consumer", RoundtripDataHelper.Serialize(order), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
        /// <summary>
        /// Service：<b>Notifications</b> <para>Notification management microservce.</para>
        /// </summary>
        [GeneratedClient("v1")]
        public class __Notifications : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Notifications(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns the service version if it is available.
            /// </summary>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Invokes the <b>CreateOrUpdateInstallation</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="installation">The <see cref="Installation"/> representing the installation to be created or updated.</param>
            /// <returns>Returns the corresponding <see cref="Installation" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "CreateOrUpdateInstallation", RouteTemplate = "installations/create", Returns = typeof(Installation), HttpMethod = "PUT")]
            public async Task<Installation> CreateOrUpdateInstallationAsync(
                [GeneratedParam(PassAs.Body)]
                        Installation installation, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // This is a PUT to "installations/create", so the same call serves both create and
                // update.
                var response = await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/installations/create", RoundtripDataHelper.Serialize(installation), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return Installation.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>CreateOrUpdateInstallation</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="installation">The <see cref="Installation"/> representing the installation to be created or updated.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeCreateOrUpdateInstallationAsync(
                [GeneratedParam(PassAs.Body)]
                        Installation installation, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // Same PUT as the safe variant, returning the raw response.
                return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/installations/create", RoundtripDataHelper.Serialize(installation), (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>GetInstallation</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="installationId">Specifies the installation ID.</param>
            /// <returns>Returns the corresponding <see cref="Installation" />.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "GetInstallation", RouteTemplate = "installations/{installationId}", Returns = typeof(Installation), HttpMethod = "GET")]
            public async Task<Installation> GetInstallationAsync(
                [GeneratedParam(PassAs.Query, Name="installationId")]
                        string installationId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // installationId is escaped into the path. A null id throws NullReferenceException
                // before sending.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/installations/{Uri.EscapeDataString(installationId.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return Installation.CreateFrom(response);
            }

            /// <summary>
            /// Invokes the <b>GetInstallation</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="installationId">Specifies the installation ID.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeGetInstallationAsync(
                [GeneratedParam(PassAs.Query, Name="installationId")]
                        string installationId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/installations/{Uri.EscapeDataString(installationId.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Invokes the <b>InstallationExists</b> <see cref="Operation"/>, deserializing the response.
            /// </summary>
            /// <param name="installationId">Specifies the installation ID.</param>
            /// <returns><c>true</c> if the installation exists, <c>false</c> if it doesn't.</returns>
            /// <exception cref="HttpResponseException">Thrown for non-successful HTTP responses.</exception>
            [DebuggerStepThrough]
            [GeneratedMethod(DefinedAs = "InstallationExists", RouteTemplate = "installations/exists/{installationId}", Returns = typeof(bool), HttpMethod = "GET")]
            public async Task<bool> InstallationExistsAsync(
                [GeneratedParam(PassAs.Query, Name="installationId")]
                        string installationId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                // The response body is read as a bool.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/installations/exists/{Uri.EscapeDataString(installationId.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
                return response.As<bool>();
            }

            /// <summary>
            /// Invokes the <b>InstallationExists</b> <see cref="Operation"/>, returning the unprocessed response.
            /// </summary>
            /// <param name="installationId">Specifies the installation ID.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            [DebuggerStepThrough]
            public async Task<JsonResponse> UnsafeInstallationExistsAsync(
                [GeneratedParam(PassAs.Query, Name="installationId")]
                        string installationId, 
				 CancellationToken _cancellationToken = default,
				 IRetryPolicy _retryPolicy = null,
				 LogActivity _logActivity  = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/installations/exists/{Uri.EscapeDataString(installationId.ToString())}", (ArgDictionary)null, (ArgDictionary)null, _cancellationToken, _logActivity);
            }
        }
    }
}
