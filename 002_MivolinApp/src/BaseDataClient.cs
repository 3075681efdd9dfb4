using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

using Neon.Common;
using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Retry;
using Neon.Net;
using Neon.ModelGen;

using Newtonsoft.Json;

//-----------------------------------------------------------------------------
// BaseDataClient
//
// This class is used for communicating with the Base data service.  This client
// defines some service methods that don't map directly to GET/PUT/POST/DELETE
// methods and also a few special convenience methods.
//
//      RestService         #method
//      ------------------------------------------------------------------------
//      GET                 JsonClient.GetAsync()           standard generated method
//      GET                 JsonClient.GetUnsafeAsync()     standard generated method
//      POST                JsonClient.PostAsync()          standard generated method
//      POST                JsonClient.PostUnsafeAsync()    standard generated method
//      PUT                 JsonClient.PutAsync()           standard generated method
//      PUT                 JsonClient.PutUnsafeAsync()     standard generated method
//      DELETE              JsonClient.DeleteAsync()        standard generated method
//      DELETE              JsonClient.DeleteUnsafeAsync    standard generated method
//      ------------------------------------------------------------------------
//      TIMEOUTS/RETRIES    RetryPolicy                     convenience property

namespace Mivolin.App
{
    //-------------------------------------------------------------------------
    // Constructors:
    //
    //      BaseDataClient()              - Simple constructor for .NET environment
    //      BaseDataClient(HttpMessage)   - Advanced constructor for .NET environment
    //      BaseDataClient(HttpClient)    - Constructor for ASP.NET environment
    //
    // Simple service usage:
    //
    //      using (var client = new BaseDataClient())
    //      {
    //          // Perform service requests here.
    //      }
    //
    // Advanced service usage:
    //
    //      HttpClientHandler   handler = new HttpClientHandler()
    //      {
    //          UseDefaultCredentials = true
    //      };
    //
    //      using (var client = new BaseDataClient(handler))
    //      {
    //          client.RetryPolicy = new LinearRetryPolicy(transientDetector, maxAttempts: 3, retryInterval: TimeSpan.FromSeconds(5));
    //
    //          // Perform service requests here.
    //      }
    //
    // ASP.NET service usage:
    //
    //      var serviceClient = new BaseDataClient(context.HttpContext.RequestServices.GetService<HttpClient>());
    //
    //      // Perform service requests here.

    /// <summary>
    /// Used for communicating with the base data service.
    /// </summary>
    public partial class BaseDataClient : IDisposable, IGeneratedServiceClient
    {
        // IGeneratedServiceClient

        public string GeneratorVersion { get { return "2.1.0:1"; } }

        //-----------------------------------------------------------
        // Core client implementation

        private JsonClient      client;
        private bool            isDisposed;
        private IRetryPolicy    retryPolicy;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="handler">
        /// Optional message handler to process service HTTP responses, useful for middleware
        /// like redirect handling.  This client will configure a default message hander if
        /// this parameter is null.
        /// </param>
        /// <param name="disposeHandler">
        /// Optionally indicates that the message handler passed should be disposed when
        /// this client is disposed.  This defaults to <c>false</c>.
        /// </param>
        /// <param name="retryPolicy">Optional retry policy.</param>
        [DebuggerStepThrough]
        public BaseDataClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            // The handler and the disposeHandler flag go straight to the JsonClient, so whether a
            // caller's handler outlives this client depends only on that flag.
            client           = new JsonClient(handler, disposeHandler);
            // A null policy becomes NoRetryPolicy.Instance, so the retryPolicy field is never null
            // after construction.
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // Every controller client shares the one JsonClient, so its headers, base address,
            // timeout and disposal apply to all of them. Each one here is handed
            // this.retryPolicy.
            Commissions          = new __Commissions(client, this.retryPolicy);
            Orders               = new __Orders(client, this.retryPolicy);
            BelnorelOrders        = new __BelnorelOrders(client, this.retryPolicy);
            Users                = new __Users(client, this.retryPolicy);
            Washers              = new __Washers(client, this.retryPolicy);
            Operators            = new __Operators(client, this.retryPolicy);
            Catalog              = new __Catalog(client, this.retryPolicy);
            Images               = new __Images(client, this.retryPolicy);
            Sessions             = new __Sessions(client, this.retryPolicy);
            Postmates            = new __Postmates(client, this.retryPolicy);
            Issues               = new __Issues(client, this.retryPolicy);
            AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
            Accounts             = new __Accounts(client, this.retryPolicy);
            Discounts            = new __Discounts(client, this.retryPolicy);
            Colors               = new __Colors(client, this.retryPolicy);
            Bags                 = new __Bags(client, this.retryPolicy);
            CustomerService      = new __CustomerService(client, this.retryPolicy);
            Settings             = new __Settings(client, this.retryPolicy);
            ShipRoom             = new __ShipRoom(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructor for ASP.NET environments where an HTTP client factory
        /// supplies a properly configured <see cref="HttpClient"/>.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="retryPolicy">Optional retry policy.</param>
        /// <remarks>
        /// The client passed must have already been configured for SSL/TLS and
        /// must also handle any required authentication.
        /// </remarks>
        [DebuggerStepThrough]
        public BaseDataClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            // Reject a null HttpClient now, so the failure surfaces at construction rather than on
            // the first request.
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            // The caller's HttpClient must already handle TLS and authentication, since this
            // client adds neither.
            client           = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            // Each controller client keeps the policy it is given here. Setting RetryPolicy later
            // builds them again with the new policy.
            Commissions          = new __Commissions(client, this.retryPolicy);
            Orders               = new __Orders(client, this.retryPolicy);
            BelnorelOrders        = new __BelnorelOrders(client, this.retryPolicy);
            Users                = new __Users(client, this.retryPolicy);
            Washers              = new __Washers(client, this.retryPolicy);
            Operators            = new __Operators(client, this.retryPolicy);
            Catalog              = new __Catalog(client, this.retryPolicy);
            Images               = new __Images(client, this.retryPolicy);
            Sessions             = new __Sessions(client, this.retryPolicy);
            Postmates            = new __Postmates(client, this.retryPolicy);
            Issues               = new __Issues(client, this.retryPolicy);
            AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
            Accounts             = new __Accounts(client, this.retryPolicy);
            Discounts            = new __Discounts(client, this.retryPolicy);
            Colors               = new __Colors(client, this.retryPolicy);
            Bags                 = new __Bags(client, this.retryPolicy);
            CustomerService      = new __CustomerService(client, this.retryPolicy);
            Settings             = new __Settings(client, this.retryPolicy);
            ShipRoom             = new __ShipRoom(client, this.retryPolicy);
        }

        /// <summary>
        /// Finalize the object.
        /// </summary>
        ~BaseDataClient()
        {
            // The finalizer passes false, but the JsonClient is still disposed. Only the
            // SuppressFinalize call depends on the flag.
            Dispose(false);
        }

        /// <summary>
        /// Release all resources associated with this instance.
        /// </summary>
        [DebuggerStepThrough]
        public void Dispose()
        {
            // IMPORTANT: Do not change this code.  Put clean-up code in 'Dispose(bool disposing)' below.

            Dispose(true);
        }

        /// <summary>
        /// Dispose the object, releasing all associated resources.
        /// </summary>
        [DebuggerStepThrough]
        protected void Dispose(bool disposing)
        {
            // Dispose can be called more than once. After the first call, later calls do nothing.
            if (isDisposed)
            {
                return;
            }

            // Disposing the shared JsonClient leaves every controller client unusable, because
            // they all hold this same instance.
            client.Dispose();

            if (disposing)
            {
                // Suppress finalization only on an explicit Dispose. The finalizer path has no
                // need to suppress itself.
                GC.SuppressFinalize(this);
            }

            // Set the flag last, so an exception from client.Dispose leaves the object still
            // eligible for another dispose attempt.
            isDisposed = true;
        }

        /// <summary>
        /// Returns the underlying JSON client instance.
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Returns the inner <see cref="HttpClient"/>.
        /// </summary>
        public HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// Returns or sets the inner <see cref="HttpClient"/> timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get => client.Timeout;
            // The timeout is a property of the shared client, so changing it affects every
            // controller client at once.
            set => client.Timeout = value;
        }

        /// <summary>
        /// Returns or sets the client's base service Uri.
        /// </summary>
        /// <remarks>
        /// This Uri should have a trailing "<b>/</b>" passed to <see cref="HttpClient"/> constructor
        /// and will be set automatically if you don't include it.
        /// </remarks>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            // Routes are built as "/v1/...", so they start at the host root. Any path on this
            // address is dropped when each request resolves.
            set => client.BaseAddress = value;
        }

        /// <summary>
        /// Returns the inner <seealso cref="HttpClient"/>'s HTTP request headers.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// <para>
        /// Specifies the transient error retry policy when service timeouts or 5xx errors
        /// are returned by the service proxy.  You can use any of the predefined transient 
        /// policies or implement your own.
        /// </para>
        /// <note>
        /// Note that the retry policy can specify a maximum
        /// number of service call attempts.
        /// </note>
        /// </summary>
        /// <remarks>
        /// <b>IMPORTANT:</b> Passing NULL will clear the retry policy, which is
        /// equivalent to passing <see cref="NoRetryPolicy.Instance"/>
        /// </remarks>

        public IRetryPolicy RetryPolicy
        {
            get => retryPolicy;
            // Null is stored as NoRetryPolicy.Instance, so the getter never returns null.
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                Commissions          = new __Commissions(client, this.retryPolicy);
                Orders               = new __Orders(client, this.retryPolicy);
                BelnorelOrders        = new __BelnorelOrders(client, this.retryPolicy);
                Users                = new __Users(client, this.retryPolicy);
                Washers              = new __Washers(client, this.retryPolicy);
                Operators            = new __Operators(client, this.retryPolicy);
                Catalog              = new __Catalog(client, this.retryPolicy);
                Images               = new __Images(client, this.retryPolicy);
                Sessions             = new __Sessions(client, this.retryPolicy);
                Postmates            = new __Postmates(client, this.retryPolicy);
                Issues               = new __Issues(client, this.retryPolicy);
                AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
                Accounts             = new __Accounts(client, this.retryPolicy);
                Discounts            = new __Discounts(client, this.retryPolicy);
                Colors               = new __Colors(client, this.retryPolicy);
                Bags                 = new __Bags(client, this.retryPolicy);
                CustomerService      = new __CustomerService(client, this.retryPolicy);
                Settings             = new __Settings(client, this.retryPolicy);
                ShipRoom             = new __ShipRoom(client, this.retryPolicy);
            }
        }

        //-------------
        // REST service methods

        /// <summary>
        /// Client for controller <c>Commissions</c>.
        /// </summary>
        public __Commissions Commissions { get; private set; }

        /// <summary>
        /// Client for controller <c>Orders</c>.
        /// </summary>
        public __Orders Orders { get; private set; }

        /// <summary>
        /// Client for controller <c>BelnorelOrders</c>.
        /// </summary>
        public __BelnorelOrders BelnorelOrders { get; private set; }

        /// <summary>
        /// Client for controller <c>Users</c>.
        /// </summary>
        public __Users Users { get; private set; }

        /// <summary>
        /// Client for controller <c>Washers</c>.
        /// </summary>
        public __Washers Washers { get; private set; }

        /// <summary>
        /// Client for controller <c>Operators</c>.
        /// </summary>
        public __Operators Operators { get; private set; }

        /// <summary>
        /// Client for controller <c>Catalog</c>.
        /// </summary>
        public __Catalog Catalog { get; private set; }

        /// <summary>
        /// Client for controller <c>Images</c>.
        /// </summary>
        public __Images Images { get; private set; }

        /// <summary>
        /// Client for controller <c>Sessions</c>.
        /// </summary>
        public __Sessions Sessions { get; private set; }

        /// <summary>
        /// Client for controller <c>Postmates</c>.
        /// </summary>
        public __Postmates Postmates { get; private set; }

        /// <summary>
        /// Client for controller <c>Issues</c>.
        /// </summary>
        public __Issues Issues { get; private set; }

        /// <summary>
        /// Client for controller <c>AbridgedPaymentCards</c>.
        /// </summary>
        public __AbridgedPaymentCards AbridgedPaymentCards { get; private set; }

        /// <summary>
        /// Client for controller <c>Accounts</c>.
        /// </summary>
        public __Accounts Accounts { get; private set; }

        /// <summary>
        /// Client for controller <c>Discounts</c>.
        /// </summary>
        public __Discounts Discounts { get; private set; }

        /// <summary>
        /// Client for controller <c>Colors</c>.
        /// </summary>
        public __Colors Colors { get; private set; }

        /// <summary>
        /// Client for controller <c>Bags</c>.
        /// </summary>
        public __Bags Bags { get; private set; }

        /// <summary>
        /// Client for controller <c>CustomerService</c>.
        /// </summary>
        public __CustomerService CustomerService { get; private set; }

        /// <summary>
        /// Client for controller <c>Settings</c>.
        /// </summary>
        public __Settings Settings { get; private set; }

        /// <summary>
        /// Client for controller <c>ShipRoom</c>.
        /// </summary>
        public __ShipRoom ShipRoom { get; private set; }
    }
}
