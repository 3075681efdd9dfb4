using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Neon.ModelGen;

namespace Mivolin.App
{
	//-----------------------------------------------------------------------------
	/// <summary>
	/// Implements a client for the Mivolin Delivery Service REST API.
	/// </summary>
	public class MivolinDeliveryApiClient : IDisposable, Neon.Data.IGeneratedServiceClient
	{
		/// <summary>
		/// This is the single transport shared with every section client. It is disposed with this
		/// instance.
		/// </summary>
		private Neon.Net.JsonClient             client;
		private bool                            isDisposed;
		private Neon.Retry.IRetryPolicy         retryPolicy;
		//---------------------------------------------------------------------

		/// <summary>
		/// Generator information.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The generator version is a decimal number.  The integer part of the version
		/// is incremented any time change are made to the interface or parameters that
		/// make the generated client incompatible with existing services.
		/// </para>
		/// <para>
		/// The fractional part of the version identifies non-breaking changes, such
		/// as cosmetic updates to the generated code and also fixes issues like
		/// addressing trimming problems.
		/// </para>
		/// </remarks>
		public string GeneratorVersion => "2.1.0:1";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="handler">Optionally specifies the HTTP message handler to be used for processing the requests.</param>
		/// <param name="disposeHandler">Pass <c>true</c> if the message handler should be disposed along with the client.  This defaults to <c>false</c>.</param>
		/// <param name="retryPolicy">Optionally specifies the policy to be used for handling transient operation faults (defaults to <see cref="Neon.Retry.NoRetryPolicy"/>).</param>
		/// <exception cref="ArgumentNullException">Thrown if any of the parameters are <c>null</c>.</exception>
		/// <exception cref="ArgumentException">Thrown when the provided base path is malformed.</exception>
		[DebuggerStepThrough]
		public MivolinDeliveryApiClient(HttpMessageHandler handler = null, bool disposeHandler = false, Neon.Retry.IRetryPolicy retryPolicy = null)
		{
			this.client = new Neon.Net.JsonClient(handler, disposeHandler);
			// The fallback keeps retryPolicy non-null whether or not a policy was passed in.
			this.retryPolicy = retryPolicy ?? Neon.Retry.NoRetryPolicy.Instance;

			// Every section client shares this one JsonClient. Timeout, BaseAddress and
			// DefaultRequestHeaders set on the outer client therefore apply to all of them.
			AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
			Commissions = new __Commissions(client, this.retryPolicy);
			Accounts = new __Accounts(client, this.retryPolicy);
			Postmates = new __Postmates(client, this.retryPolicy);
			Payments = new __Payments(client, this.retryPolicy);
			Sessions = new __Sessions(client, this.retryPolicy);
			Users = new __Users(client, this.retryPolicy);
			Orders = new __Orders(client, this.retryPolicy);
			Location = new __Location(client, this.retryPolicy);

		
		}
		
		//---------------------------------------------------------------------
		// Basic client constructor.

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="httpClient">The preconfigured <see cref="HttpClient" /> to be used for the client (defaults to a new instance).</param>
		/// <param name="retryPolicy">Optionally specifies the policy to be used for handling transient operation faults (defaults to <see cref="Neon.Retry.NoRetryPolicy"/>).</param>
		/// <exception cref="ArgumentNullException">Thrown if any of the parameters are <c>null</c>.</exception>
		[DebuggerStepThrough]
		public MivolinDeliveryApiClient(HttpClient httpClient, Neon.Retry.IRetryPolicy retryPolicy = null)
		{
			// This throws ArgumentNullException before any field is set, so no half-built client
			// is left behind.
			Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

			// The caller's HttpClient is wrapped, so its base address, headers and timeout carry
			// over.
			this.client = new Neon.Net.JsonClient(httpClient);
			this.retryPolicy = retryPolicy ?? Neon.Retry.NoRetryPolicy.Instance;

			// Each section receives the resolved policy, which is never null. A per-call
			// _retryPolicy argument takes precedence over it.
			AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
			Commissions = new __Commissions(client, this.retryPolicy);
			Accounts = new __Accounts(client, this.retryPolicy);
			Postmates = new __Postmates(client, this.retryPolicy);
			Payments = new __Payments(client, this.retryPolicy);
			Sessions = new __Sessions(client, this.retryPolicy);
			Users = new __Users(client, this.retryPolicy);
			Orders = new __Orders(client, this.retryPolicy);
			Location = new __Location(client, this.retryPolicy);
		}

		/// <summary>
		/// Finalizer, ensures that unmanaged resources are disposed.
		/// </summary>
		~MivolinDeliveryApiClient()
		{
			// Passing false marks the call as coming from the finalizer, so GC.SuppressFinalize is
			// skipped.
			Dispose(false);
		}

        /// <summary>
        /// Disposes any unmanaged or associated resources.
        /// </summary>
        [DebuggerStepThrough]
        public void Dispose()
		{
			Dispose(true);
		}

	    /// <summary>
	    /// Performs resource cleanup.
	    /// </summary>
	    /// <param name="disposing">Pass <c>true</c> if the instance is being disposed, <c>false</c> if it is being finalized.</param>
	    [DebuggerStepThrough]
	    protected void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls, or a Dispose followed by finalization,
            // no-ops.
            if (isDisposed)
            {
                return;
            }

            // The JsonClient is released on both the dispose and finalize paths. Whether the
            // message handler goes with it depends on disposeHandler in the first constructor.
            client.Dispose();

            if (disposing)
            {
                // The finalizer is suppressed only on an explicit Dispose, since on the finalizer
                // path it is already running.
                GC.SuppressFinalize(this);
            }

            // The flag is set last, so an exception from client.Dispose leaves it false.
            isDisposed = true;
        }

		/// <summary>
		/// Implements the client operations.
		/// </summary>
		public Neon.Net.JsonClient JsonClient => client;

		/// <summary>
		/// Returns the underlying <see cref="HttpClient" />.
		/// </summary>
		public HttpClient HttpClient => client.HttpClient;

		/// <summary>
		/// Returns or sets the request timeout.
		/// </summary>
		public TimeSpan Timeout
        {
            get => client.Timeout;
			// This forwards to the shared JsonClient, so the timeout applies to every section's
			// requests.
			set => client.Timeout = value;
        }

		/// <summary>
		/// Returns the base address URI.
		/// </summary>
		public Uri BaseAddress
		{
			get => client.BaseAddress;
			// Routes below are absolute paths such as "/v1/users", resolved against this address.
			set => client.BaseAddress = value;
		}

		/// <summary>
		/// Returns the default request headers.
		/// </summary>
		public HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

		/// <summary>
		/// Returns or sets the policy to be used for handling transient operation faults.  This
		/// defaults to <see cref="Neon.Retry.NoRetryPolicy"/>.
		/// </summary>
		public Neon.Retry.IRetryPolicy RetryPolicy
        {
            get => this.retryPolicy;
            // Null resets the policy to NoRetryPolicy, so the field is never null. The section
            // clients are built again with the new policy.
            set
            {
                this.retryPolicy = value ?? Neon.Retry.NoRetryPolicy.Instance;

                AbridgedPaymentCards = new __AbridgedPaymentCards(client, this.retryPolicy);
                Commissions = new __Commissions(client, this.retryPolicy);
                Accounts = new __Accounts(client, this.retryPolicy);
                Postmates = new __Postmates(client, this.retryPolicy);
                Payments = new __Payments(client, this.retryPolicy);
                Sessions = new __Sessions(client, this.retryPolicy);
                Users = new __Users(client, this.retryPolicy);
                Orders = new __Orders(client, this.retryPolicy);
                Location = new __Location(client, this.retryPolicy);
            }
        }

		/// <summary>
		/// Returns the client for the abridged payment card operations.
		/// </summary>
		public __AbridgedPaymentCards AbridgedPaymentCards { get; private set; }

		/// <summary>
		/// Returns the client for the commission operations.
		/// </summary>
		public __Commissions Commissions { get; private set; }

		/// <summary>
		/// Returns the client for the consumer account operations.
		/// </summary>
		public __Accounts Accounts { get; private set; }

		/// <summary>
		/// Returns the client for the Postmates operations.
		/// </summary>
		public __Postmates Postmates { get; private set; }

		/// <summary>
		/// Returns the client for the payment operations.
		/// </summary>
		public __Payments Payments { get; private set; }

		/// <summary>
		/// Returns the client for the session operations.
		/// </summary>
		public __Sessions Sessions { get; private set; }

		/// <summary>
		/// Returns the client for the user operations.
		/// </summary>
		public __Users Users { get; private set; }

		/// <summary>
		/// Returns the client for the order operations.
		/// </summary>
		public __Orders Orders { get; private set; }

		/// <summary>
		/// Returns the client for the location operations.
		/// </summary>
		public __Location Location { get; private set; }

		/// <summary>Describes the service interface for the <b>"/v1/abridgedPaymentCards"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1/abridgedPaymentCards")]
		public class __AbridgedPaymentCards : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __AbridgedPaymentCards(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Retrieve an abridged payment card by id
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetAbridgedPaymentCardByIdAsync", Returns = typeof(AbridgedPaymentCard), RouteTemplate = "{id}", HttpMethod = "GET")]
			public async Task<AbridgedPaymentCard> GetAbridgedPaymentCardByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				// Drops the captured synchronization context, so the rest of this method and the
				// awaited call do not resume on the caller's context, such as the Xamarin.Forms UI
				// thread. Every operation below starts the same way for the same reason.
				await Neon.Tasks.SyncContext.ClearAsync;
				// Uri.EscapeDataString throws ArgumentNullException when the id is null. It
				// escapes '/', '?' and '#', so an id holding any of them stays a single path
				// segment and cannot change the path or add a query.
				return AbridgedPaymentCard.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/abridgedPaymentCards/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetAbridgedPaymentCardByIdAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetAbridgedPaymentCardByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// This returns the raw JsonResponse without mapping it to a model. Unlike
				// GetAbridgedPaymentCardByIdAsync, the status code and body are left for the
				// caller to inspect. The same applies to every Unsafe variant below.
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/abridgedPaymentCards/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1")]
		public class __Commissions : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Commissions(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Get the commission for the currently logged in user.
            /// </summary>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetCommissionAsync", Returns = typeof(Commission), RouteTemplate = "commissions", HttpMethod = "GET")]
			public async Task<Commission> GetCommissionAsync(CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return Commission.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/commissions", null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetCommissionAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetCommissionAsync(CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/commissions", null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1")]
		public class __Accounts : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Accounts(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Consumer account search for a given user
            /// </summary>
			/// <param name="userId">The userId parameter.</param>
			/// <param name="phone">The phone parameter.</param>
			/// <param name="email">The email parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetConsumerAccountsAsync", Returns = typeof(ObservableCollection<ConsumerAccount>), RouteTemplate = "accounts/consumers", HttpMethod = "GET")]
			public async Task<ObservableCollection<ConsumerAccount>> GetConsumerAccountsAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "userId")] string userId = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "phone")] string phone = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "email")] string email = null, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				// A null argument is left out of the query entirely. An empty string is still sent
				// as an empty value, so pass null, not "", to skip a filter.
				if (userId != null)
				{
					__queryStringParams.Add("userId", userId);
				}
				if (phone != null)
				{
					__queryStringParams.Add("phone", phone);
				}
				if (email != null)
				{
					__queryStringParams.Add("email", email);
				}
				
				// The JSON body is deserialized straight into the collection instead of through a
				// CreateFrom factory.
				return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers", __queryStringParams, null, _cancellationToken, _logActivity))
					.As<ObservableCollection<ConsumerAccount>>();
            }

            /// <summary>
            /// Same as <see cref="GetConsumerAccountsAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetConsumerAccountsAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "userId")] string userId = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "phone")] string phone = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "email")] string email = null, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				if (userId != null)
				{
					__queryStringParams.Add("userId", userId);
				}
				if (phone != null)
				{
					__queryStringParams.Add("phone", phone);
				}
				if (email != null)
				{
					__queryStringParams.Add("email", email);
				}

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers", __queryStringParams, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Retrieving a consumer account by id
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetConsumerAccountByIdAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "GET")]
			public async Task<ConsumerAccount> GetConsumerAccountByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return ConsumerAccount.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetConsumerAccountByIdAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetConsumerAccountByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Create a new consumer account.  By default, this is just a convience override for createUserAccount.
            /// </summary>
			/// <param name="account">The account parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "CreateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers", HttpMethod = "POST")]
			public async Task<ConsumerAccount> CreateConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] ConsumerAccount account, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The account is serialized with RoundtripDataHelper and sent as the JSON body.
				// The server's reply is mapped back into a new ConsumerAccount instead of updating
				// the argument.
				return ConsumerAccount.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers", Neon.Data.RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="CreateConsumerAccountAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeCreateConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] ConsumerAccount account, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers", Neon.Data.RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Update a specific consumer account.  By default, this is just a convience override for createUserAccount.  Note that this will overwrite any existing values with the values specified in the request.
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="account">The account parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "UpdateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "PUT")]
			public async Task<ConsumerAccount> UpdateConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] ConsumerAccount account, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// PUT sends the whole account. Per the summary, existing values are overwritten
				// with the ones supplied.
				return ConsumerAccount.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="UpdateConsumerAccountAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeUpdateConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] ConsumerAccount account, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Delete a consumer account
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "DeleteConsumerAccountAsync", Returns = typeof(void), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "DELETE")]
			public async Task DeleteConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// This waits for completion and discards any response body, which is why the
				// method returns a plain Task.
				await client.DeleteAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Same as <see cref="DeleteConsumerAccountAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeDeleteConsumerAccountAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/accounts/consumers/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1/postmates"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1/postmates")]
		public class __Postmates : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Postmates(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Get Postmates delivery quotes
            /// </summary>
			/// <param name="args">The args parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetDeliveryQuoteAsync", Returns = typeof(MivolinPostmatesDeliveryQuote), RouteTemplate = "delivery_quote", HttpMethod = "POST")]
			public async Task<MivolinPostmatesDeliveryQuote> GetDeliveryQuoteAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinPostmatesDeliveryQuoteArgs args, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The quote arguments go in the POST body, and the reply is mapped to a quote
				// model.
				return MivolinPostmatesDeliveryQuote.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/postmates/delivery_quote", Neon.Data.RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetDeliveryQuoteAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetDeliveryQuoteAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinPostmatesDeliveryQuoteArgs args, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/postmates/delivery_quote", Neon.Data.RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get Postmates delivery using the Mivolin Delivery ID
            /// </summary>
			/// <param name="deliveryId">The deliveryId parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetPostmatesDeliveryAsync", Returns = typeof(MivolinPostmatesDelivery), RouteTemplate = "{deliveryId}", HttpMethod = "GET")]
			public async Task<MivolinPostmatesDelivery> GetPostmatesDeliveryAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "deliveryId")] string deliveryId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return MivolinPostmatesDelivery.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/postmates/" + Uri.EscapeDataString(deliveryId), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetPostmatesDeliveryAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetPostmatesDeliveryAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "deliveryId")] string deliveryId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/postmates/" + Uri.EscapeDataString(deliveryId), null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1/payments"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1/payments")]
		public class __Payments : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Payments(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Get a payment method verification result
            /// </summary>
			/// <param name="paymentMethodId">The paymentMethodId parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetPaymentMethodVerificationResultAsync", Returns = typeof(PaymentMethodVerificationResult), RouteTemplate = "{paymentMethodId}/verificationResult", HttpMethod = "GET")]
			public async Task<PaymentMethodVerificationResult> GetPaymentMethodVerificationResultAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "paymentMethodId")] string paymentMethodId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The id sits between fixed segments, giving
				// "/v1/payments/{id}/verificationResult".
				return PaymentMethodVerificationResult.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/payments/" + Uri.EscapeDataString(paymentMethodId) + "/verificationResult", null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetPaymentMethodVerificationResultAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetPaymentMethodVerificationResultAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "paymentMethodId")] string paymentMethodId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/payments/" + Uri.EscapeDataString(paymentMethodId) + "/verificationResult", null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get the payment result for an order
            /// </summary>
			/// <param name="orderId">The orderId parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetPaymentResultAsync", Returns = typeof(PaymentResult), RouteTemplate = "{orderId}/paymentResult", HttpMethod = "GET")]
			public async Task<PaymentResult> GetPaymentResultAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "orderId")] string orderId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return PaymentResult.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/payments/" + Uri.EscapeDataString(orderId) + "/paymentResult", null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetPaymentResultAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetPaymentResultAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "orderId")] string orderId, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/payments/" + Uri.EscapeDataString(orderId) + "/paymentResult", null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get stripe publishable key
            /// </summary>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetStripePublishableKeyAsync", Returns = typeof(string), RouteTemplate = "stripePublishableKey", HttpMethod = "GET")]
			public async Task<string> GetStripePublishableKeyAsync(CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The response body is read as a JSON string value.
				return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/payments/stripePublishableKey", null, null, _cancellationToken, _logActivity))
					.As<string>();
            }

            /// <summary>
            /// Same as <see cref="GetStripePublishableKeyAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetStripePublishableKeyAsync(CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/payments/stripePublishableKey", null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Verify a payment method
            /// </summary>
			/// <param name="payload">The payload parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "VerifyPaymentMethodAsync", Returns = typeof(int), RouteTemplate = "verify", HttpMethod = "POST")]
			public async Task<int> VerifyPaymentMethodAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] PaymentMethodVerificationPayload payload, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The response body is read as a JSON integer.
				return (await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/payments/verify", Neon.Data.RoundtripDataHelper.Serialize(payload), null, null, _cancellationToken, _logActivity))
					.As<int>();
            }

            /// <summary>
            /// Same as <see cref="VerifyPaymentMethodAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeVerifyPaymentMethodAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] PaymentMethodVerificationPayload payload, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/payments/verify", Neon.Data.RoundtripDataHelper.Serialize(payload), null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1")]
		public class __Sessions : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Sessions(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Retrieving a Mivolin Delivery session
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery/{id}", HttpMethod = "GET")]
			public async Task<MivolinDeliverySession> GetMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return MivolinDeliverySession.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetMivolinDeliverySessionAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Create a Mivolin Delivery session with an acquired takenBy and syncs paymentMethod customer account bank account and bank account paymentCard and paymentCard balance if neccessary.
            /// </summary>
			/// <param name="session">The session parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "CreateMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery", HttpMethod = "POST")]
			public async Task<MivolinDeliverySession> CreateMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinDeliverySession session, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The session is POSTed as the body, and the stored session returned by the server
				// is mapped back.
				return MivolinDeliverySession.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery", Neon.Data.RoundtripDataHelper.Serialize(session), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="CreateMivolinDeliverySessionAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeCreateMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinDeliverySession session, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery", Neon.Data.RoundtripDataHelper.Serialize(session), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Creating a Mivolin Delivery session.
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="session">The session parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "UpsertMivolinDeliverySessionAsync", Returns = typeof(MivolinDeliverySession), RouteTemplate = "sessions/mivolin-delivery/{id}", HttpMethod = "PUT")]
			public async Task<MivolinDeliverySession> UpsertMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinDeliverySession session, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// PUT to the id path both creates and updates, matching the Upsert name.
				return MivolinDeliverySession.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(session), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="UpsertMivolinDeliverySessionAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeUpsertMivolinDeliverySessionAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] MivolinDeliverySession session, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/sessions/mivolin-delivery/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(session), null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1")]
		public class __Users : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Users(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Search for accounts
            /// </summary>
			/// <param name="firstName">The firstName parameter.</param>
			/// <param name="lastName">The lastName parameter.</param>
			/// <param name="phone">The phone parameter.</param>
			/// <param name="email">The email parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetUsersAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "users", HttpMethod = "GET")]
			public async Task<ObservableCollection<User>> GetUsersAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "firstName")] string firstName = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "lastName")] string lastName = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "phone")] string phone = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "email")] string email = null, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				// Each filter is added only when it is non-null, so calling with no arguments
				// sends no query string at all.
				if (firstName != null)
				{
					__queryStringParams.Add("firstName", firstName);
				}
				if (lastName != null)
				{
					__queryStringParams.Add("lastName", lastName);
				}
				if (phone != null)
				{
					__queryStringParams.Add("phone", phone);
				}
				if (email != null)
				{
					__queryStringParams.Add("email", email);
				}
				
				return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/users", __queryStringParams, null, _cancellationToken, _logActivity))
					.As<ObservableCollection<User>>();
            }

            /// <summary>
            /// Same as <see cref="GetUsersAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetUsersAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "firstName")] string firstName = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "lastName")] string lastName = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "phone")] string phone = null, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "email")] string email = null, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				if (firstName != null)
				{
					__queryStringParams.Add("firstName", firstName);
				}
				if (lastName != null)
				{
					__queryStringParams.Add("lastName", lastName);
				}
				if (phone != null)
				{
					__queryStringParams.Add("phone", phone);
				}
				if (email != null)
				{
					__queryStringParams.Add("email", email);
				}

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users", __queryStringParams, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Retrieving a user account.  Note that the "password" and "bankAccounts" properties are never populated.
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetUserByIdAsync", Returns = typeof(User), RouteTemplate = "users/{id}", HttpMethod = "GET")]
			public async Task<User> GetUserByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return User.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetUserByIdAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetUserByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Create a user account
            /// </summary>
			/// <param name="user">The user parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "CreateUserAsync", Returns = typeof(User), RouteTemplate = "users", HttpMethod = "POST")]
			public async Task<User> CreateUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] User user, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The created user comes from the server's reply.
				return User.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/users", Neon.Data.RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="CreateUserAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeCreateUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] User user, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users", Neon.Data.RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Update a user
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="user">The user parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "UpdateUserAsync", Returns = typeof(User), RouteTemplate = "users/{id}", HttpMethod = "PUT")]
			public async Task<User> UpdateUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] User user, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The whole user is sent as the PUT body for the given id.
				return User.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="UpdateUserAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeUpdateUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] User user, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Delete a user
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "DeleteUserAsync", Returns = typeof(void), RouteTemplate = "users/{id}", HttpMethod = "POST")]
			public async Task DeleteUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// This sends a POST with a null body and no query to the user's path, and any
				// response body is discarded.
				await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), null, null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Same as <see cref="DeleteUserAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeDeleteUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id), null, null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get all available consumer accounts for a given user
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetConsumerAccountsByUserAsync", Returns = typeof(ObservableCollection<ConsumerAccount>), RouteTemplate = "users/{id}/accounts", HttpMethod = "GET")]
			public async Task<ObservableCollection<ConsumerAccount>> GetConsumerAccountsByUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The route appends "/accounts" after the escaped user id.
				return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id) + "/accounts", null, null, _cancellationToken, _logActivity))
					.As<ObservableCollection<ConsumerAccount>>();
            }

            /// <summary>
            /// Same as <see cref="GetConsumerAccountsByUserAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetConsumerAccountsByUserAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/users/" + Uri.EscapeDataString(id) + "/accounts", null, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"/v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute("/v1")]
		public class __Orders : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Orders(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Get an order by Id
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetOrderByIdAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "orders/{id}", HttpMethod = "GET")]
			public async Task<BelnorelOrder> GetOrderByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return BelnorelOrder.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/orders/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetOrderByIdAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetOrderByIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/orders/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Update an order
            /// </summary>
			/// <param name="id">The id parameter.</param>
			/// <param name="args">The args parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "UpdateOrderAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "orders/{id}", HttpMethod = "PUT")]
			public async Task<BelnorelOrder> UpdateOrderAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] BelnorelOrderUpdateArgs args, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The body is the update arguments, not a full order, but the full updated order
				// is returned.
				return BelnorelOrder.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, "/v1/orders/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="UpdateOrderAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeUpdateOrderAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "id")] string id, [Neon.ModelGen.GeneratedParam(PassAs.Body)] BelnorelOrderUpdateArgs args, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/orders/" + Uri.EscapeDataString(id), Neon.Data.RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Create an order
            /// </summary>
			/// <param name="order">The order parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "CreateOrderAsync", Returns = typeof(BelnorelOrder), RouteTemplate = "orders", HttpMethod = "POST")]
			public async Task<BelnorelOrder> CreateOrderAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] BelnorelOrder order, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The created order is rebuilt from the server's response, not taken from the
				// argument.
				return BelnorelOrder.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/orders", Neon.Data.RoundtripDataHelper.Serialize(order), null, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="CreateOrderAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeCreateOrderAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] BelnorelOrder order, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/orders", Neon.Data.RoundtripDataHelper.Serialize(order), null, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Search for orders by account.
            /// </summary>
			/// <param name="accountId">The accountId parameter.</param>
			/// <param name="count">The count parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetOrdersByAccountIdAsync", Returns = typeof(ObservableCollection<BelnorelOrder>), RouteTemplate = "orders/account/{accountId}", HttpMethod = "GET")]
			public async Task<ObservableCollection<BelnorelOrder>> GetOrdersByAccountIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "accountId")] string accountId, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "count")] int count = 5, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				// The default of 5 is left off the query string, so only a non-default count
				// appears in the URL. Passing 5 explicitly sends the same request as omitting it.
				if (count != 5)
				{
					__queryStringParams.Add("count", count);
				}
				
				return (await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/orders/account/" + Uri.EscapeDataString(accountId), __queryStringParams, null, _cancellationToken, _logActivity))
					.As<ObservableCollection<BelnorelOrder>>();
            }

            /// <summary>
            /// Same as <see cref="GetOrdersByAccountIdAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetOrdersByAccountIdAsync([Neon.ModelGen.GeneratedParam(PassAs.Route, Name = "accountId")] string accountId, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "count")] int count = 5, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary();
				// This must match the default test in GetOrdersByAccountIdAsync so the two
				// variants send identical requests.
				if (count != 5)
				{
					__queryStringParams.Add("count", count);
				}

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/orders/account/" + Uri.EscapeDataString(accountId), __queryStringParams, null, _cancellationToken, _logActivity);
            }
		}

		/// <summary>Describes the service interface for the <b>"v1"</b> endpoint.</summary>
		//---------------------------------------------------------------------
		[Neon.ModelGen.GeneratedClientAttribute(@"v1")]
		public class __Location : Neon.Data.IGeneratedServiceClient
		{
			private Neon.Net.JsonClient client;
			private Neon.Retry.IRetryPolicy retryPolicy;

			internal __Location(Neon.Net.JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
			{
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <inheritdoc/>
			public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Get timezone
            /// </summary>
			/// <param name="location">The location parameter.</param>
			/// <param name="timestamp">The timestamp parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetTimeZoneAsync", Returns = typeof(TimeZone), RouteTemplate = "google-maps/timezone", HttpMethod = "GET")]
			public async Task<TimeZone> GetTimeZoneAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "location")] string location, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// Both values are always sent. A null location is still added to the dictionary,
				// unlike the optional filters elsewhere that skip nulls.
				var __queryStringParams = new Neon.Collections.ArgDictionary
				{
					{ "location", location },
				{ "timestamp", timestamp }

				};
                return TimeZone.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/timezone", __queryStringParams, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetTimeZoneAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetTimeZoneAsync([Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "location")] string location, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary
				{
					{ "location", location },
					{ "timestamp", timestamp }
				};
				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/timezone", __queryStringParams, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get timezone by address
            /// </summary>
			/// <param name="address">The address parameter.</param>
			/// <param name="timestamp">The timestamp parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetTimeZoneFromAddressAsync", Returns = typeof(TimeZone), RouteTemplate = "google-maps/timezone", HttpMethod = "POST")]
			public async Task<TimeZone> GetTimeZoneFromAddressAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] StreetAddress address, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The address travels in the body and the timestamp in the query string, so this
				// POST carries both.
				var __queryStringParams = new Neon.Collections.ArgDictionary
				{
					{ "timestamp", timestamp }

				};
                return TimeZone.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/timezone", Neon.Data.RoundtripDataHelper.Serialize(address), __queryStringParams, null, _cancellationToken, _logActivity));
            }

            /// <summary>
            /// Same as <see cref="GetTimeZoneFromAddressAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetTimeZoneFromAddressAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] StreetAddress address, [Neon.ModelGen.GeneratedParam(PassAs.Query, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				var __queryStringParams = new Neon.Collections.ArgDictionary
				{
					{ "timestamp", timestamp }
				};
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/timezone", Neon.Data.RoundtripDataHelper.Serialize(address), __queryStringParams, null, _cancellationToken, _logActivity);
            }

            /// <summary>
            /// Get distance between addresses
            /// </summary>
			/// <param name="addresses">The addresses parameter.</param>
			/// <param name="_cancellationToken">Optional cancellation token.</param>
			/// <param name="_retryPolicy">Optionally overrides the default policy.</param>
			/// <param name="_logActivity">Optionally specifies the operation activity for logging.</param>
            /// <returns>The operation result.</returns>
			/// <remarks>
			/// <para>
			/// You should always be prepared to handle exceptions.  <see cref="Neon.Net.ConnectException"/> will be
			/// thrown for 0-399 status codes.  <see cref="Neon.Net.HttpException"/> will be thrown for 400+ error 
			/// status codes.  Additional exceptions may be thrown as well.
			/// </para>
			/// </remarks>
			[Neon.ModelGen.GeneratedMethod(DefinedAs = "GetDistanceAsync", Returns = typeof(int), RouteTemplate = "google-maps/directions/distance", HttpMethod = "POST")]
			public async Task<int> GetDistanceAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] ObservableCollection<StreetAddress> addresses, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				// The address list is serialized as the request body, and the result is read back
				// as a JSON integer.
				return (await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/directions/distance", Neon.Data.RoundtripDataHelper.Serialize(addresses), null, null, _cancellationToken, _logActivity))
					.As<int>();
            }

            /// <summary>
            /// Same as <see cref="GetDistanceAsync"/>, but returns the raw response.
            /// </summary>
			public async Task<Neon.Net.JsonResponse> UnsafeGetDistanceAsync([Neon.ModelGen.GeneratedParam(PassAs.Body)] ObservableCollection<StreetAddress> addresses, CancellationToken _cancellationToken = default, Neon.Retry.IRetryPolicy _retryPolicy = null, Neon.Diagnostics.LogActivity _logActivity = default)
            {
				await Neon.Tasks.SyncContext.ClearAsync;
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/google-maps/directions/distance", Neon.Data.RoundtripDataHelper.Serialize(addresses), null, null, _cancellationToken, _logActivity);
            }
		}
	}
}
