/*
 * Typed HTTP client for a versioned JSON API. One outer object owns a single JsonClient and
 * exposes fourteen nested sub-clients, each grouping calls under the route prefix named in its
 * GeneratedClient attribute. Every sub-client method builds a path from literals and escaped route
 * values, an optional query dictionary and a serialized body, then sends them through the shared
 * JsonClient. It uses the per-call retry policy if one is given, otherwise the policy the
 * sub-client captured when it was built. The reply is turned into a model with CreateFrom or
 * As<T>, and every typed call has an Unsafe twin that hands back the raw JsonResponse instead.
 * Timeout, base address and headers live on the shared JsonClient, while the retry policy is
 * copied into each sub-client, so changing RetryPolicy rebuilds all of them.
 */
namespace Mivolin.App {
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.Contracts;
	using System.Net.Http;
	using System.Threading;
	using System.Threading.Tasks;
	using Neon.Collections;
	using Neon.Data;
	using Neon.Diagnostics;
	using Neon.ModelGen;
	using Neon.Net;
	using Neon.Retry;
	using Neon.Tasks;

	/// <summary>
	/// Outer client that owns the JsonClient and the default retry policy and holds one instance of
	/// each nested sub-client. Callers reach the endpoints through properties such as Orders or
	/// Auth; this class itself sends no requests.
	/// </summary>
	public class OperatorApiClient : IDisposable, IGeneratedServiceClient {
		// Holds the client generator version number that can be used to detect when this
		// generated file is out of date with respect to the generator that created it.
		// 
		// VERSION FORMAT: 
		//
		//      <major-version>.<minor-version>.<change-count>[:commit]
		//
		// NOTES:
		// 
		//      major-version    Changes when we add a new client generator feature 
		//                       that is not backwards compatible with existing 
		//                       generated clients.
		//
		//      minor-version    Changes each time we add a backwards compatible generator
		//                       feature like support for a new language.
		//
		//      change-count     Changes each time we make any noteworthy change to this
		//                       file, including important optimizations or bug fixes.
		//
		//      commit           Optionally helps identify the exact source code
		//                       commit that generated the code.
		//
		public string GeneratorVersion => "2.1.0:1";
		/// <summary>
		/// The single JsonClient every sub-client is built with. Sub-clients keep this same
		/// reference, so all of them send through one object, and settings changed on it through
		/// this class reach every sub-client without rebuilding any.
		/// </summary>
		JsonClient client;
		/// <summary>
		/// Guard for Dispose(bool): once it is true, later calls return before touching client, so
		/// that path disposes the JsonClient at most once.
		/// </summary>
		bool isDisposed = false;
		/// <summary>
		/// Policy used whenever a call passes no _retryPolicy of its own. Both constructors and the
		/// RetryPolicy setter replace null with NoRetryPolicy.Instance, so this field never holds
		/// null after construction.
		/// </summary>
		IRetryPolicy retryPolicy = NoRetryPolicy.Instance;

		/// <summary>
		/// Builds a private JsonClient from an optional message handler and hands handler and
		/// disposeHandler on to it unchanged; a null handler is accepted here and left for
		/// JsonClient to deal with.
		/// </summary>
		[DebuggerStepThrough]
		public OperatorApiClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null) {
			this.client = new JsonClient(handler, disposeHandler);
			// A null argument falls back to NoRetryPolicy.Instance before the sub-clients are
			// built, so none of them captures null.
			this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

			// The sub-clients here are given this.retryPolicy. A call that passes no _retryPolicy
			// of its own therefore uses the policy configured on this object.
			Users = new __Users(client, this.retryPolicy);
			Admin = new __Admin(client, this.retryPolicy);
			Postmates = new __Postmates(client, this.retryPolicy);
			Orders = new __Orders(client, this.retryPolicy);
			Issues = new __Issues(client, this.retryPolicy);
			Washers = new __Washers(client, this.retryPolicy);
			Operators = new __Operators(client, this.retryPolicy);
			Catalog = new __Catalog(client, this.retryPolicy);
			Payments = new __Payments(client, this.retryPolicy);
			Accounts = new __Accounts(client, this.retryPolicy);
			Colors = new __Colors(client, this.retryPolicy);
			Auth = new __Auth(client, this.retryPolicy);
			Stats = new __Stats(client, this.retryPolicy);
			Status = new __Status(client, this.retryPolicy);
		}

		/// <summary>
		/// Wraps a caller-supplied HttpClient instead of a handler. The precondition on the next
		/// line throws ArgumentNullException for a null httpClient before any JsonClient or
		/// sub-client is created, so a failed call leaves nothing half built.
		/// </summary>
		[DebuggerStepThrough]
		public OperatorApiClient(HttpClient httpClient, IRetryPolicy retryPolicy = null) {
			Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

			this.client = new JsonClient(httpClient);
			this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

			// Each sub-client captures the policy value passed here. Setting RetryPolicy on this
			// object later builds the sub-clients again.
			Users = new __Users(client, this.retryPolicy);
			Admin = new __Admin(client, this.retryPolicy);
			Postmates = new __Postmates(client, this.retryPolicy);
			Orders = new __Orders(client, this.retryPolicy);
			Issues = new __Issues(client, this.retryPolicy);
			Washers = new __Washers(client, this.retryPolicy);
			Operators = new __Operators(client, this.retryPolicy);
			Catalog = new __Catalog(client, this.retryPolicy);
			Payments = new __Payments(client, this.retryPolicy);
			Accounts = new __Accounts(client, this.retryPolicy);
			Colors = new __Colors(client, this.retryPolicy);
			Auth = new __Auth(client, this.retryPolicy);
			Stats = new __Stats(client, this.retryPolicy);
			Status = new __Status(client, this.retryPolicy);
		}

		/// <summary>
		/// Finalizer path: passes false, so Dispose(bool) still disposes the JsonClient but skips
		/// GC.SuppressFinalize, which has no purpose once finalization is already running.
		/// </summary>
		~OperatorApiClient() {
			Dispose(false);
		}

		[DebuggerStepThrough]
		public void Dispose() {
			// Nothing to do
		}

		/// <summary>
		/// Disposes the shared JsonClient whichever way it is reached; the disposing flag only
		/// decides whether finalization is suppressed. client.Dispose runs before isDisposed is
		/// set, so if it throws, the flag stays false and a later call tries again. Because every
		/// sub-client holds the same JsonClient, after this runs none of them can send.
		/// </summary>
		[DebuggerStepThrough]
		protected void Dispose(bool disposing) {

			if (isDisposed) {
				return;
			}

			client.Dispose();

			if (disposing) {
				GC.SuppressFinalize(this);
			}

			isDisposed = true;
		}

		/// <summary>
		/// Exposes the shared JsonClient itself, the same object every sub-client sends through, so
		/// work done on it directly is visible to all of them.
		/// </summary>
		public JsonClient JsonClient => client;
		public HttpClient HttpClient => client.HttpClient;
		/// <summary>
		/// Timeout and BaseAddress forward straight to the shared JsonClient and no copy is kept
		/// here. A change made after construction therefore applies to later requests from every
		/// sub-client without rebuilding them, unlike RetryPolicy.
		/// </summary>
		public TimeSpan Timeout { get => client.Timeout; set => client.Timeout = value; }
		public Uri BaseAddress { get => client.BaseAddress; set => client.BaseAddress = value; }
		/// <summary>
		/// The header collection belongs to the shared JsonClient, so it is the same collection
		/// whichever sub-client sends afterwards.
		/// </summary>
		public System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;
		/// <summary>
		/// Assigning null stores NoRetryPolicy.Instance, so the getter never returns null. The
		/// sub-clients are built again with the new policy.
		/// </summary>
		public IRetryPolicy RetryPolicy
		{
			get => retryPolicy;
			set
			{
				// Example: after var orders = api.Orders; api.RetryPolicy = p; the local orders
				// still holds the old policy, while api.Orders is a new instance holding p. Cached
				// sub-client references do not follow the change.
				retryPolicy = value ?? NoRetryPolicy.Instance;

				// Every sub-client is replaced rather than updated, because each one keeps its
				// policy in a private field that only its constructor sets. All the new instances
				// get the same client reference as before.
				Users = new __Users(client, this.retryPolicy);
				Admin = new __Admin(client, this.retryPolicy);
				Postmates = new __Postmates(client, this.retryPolicy);
				Orders = new __Orders(client, this.retryPolicy);
				Issues = new __Issues(client, this.retryPolicy);
				Washers = new __Washers(client, this.retryPolicy);
				Operators = new __Operators(client, this.retryPolicy);
				Catalog = new __Catalog(client, this.retryPolicy);
				Payments = new __Payments(client, this.retryPolicy);
				Accounts = new __Accounts(client, this.retryPolicy);
				Colors = new __Colors(client, this.retryPolicy);
				Auth = new __Auth(client, this.retryPolicy);
				Stats = new __Stats(client, this.retryPolicy);
				Status = new __Status(client, this.retryPolicy);
			}
		}

		/// <summary>
		/// Assigned only by the two constructors and the RetryPolicy setter; each getter returns
		/// whichever instance the latest of those built.
		/// </summary>
		public __Users Users { get; private set; }
		public __Admin Admin { get; private set; }
		public __Postmates Postmates { get; private set; }
		public __Orders Orders { get; private set; }
		public __Issues Issues { get; private set; }
		public __Washers Washers { get; private set; }
		public __Operators Operators { get; private set; }
		public __Catalog Catalog { get; private set; }
		public __Payments Payments { get; private set; }
		public __Accounts Accounts { get; private set; }
		public __Colors Colors { get; private set; }
		public __Auth Auth { get; private set; }
		public __Stats Stats { get; private set; }
		public __Status Status { get; private set; }

		/// <summary>
		/// The attribute carries the route prefix and each method's RouteTemplate is relative to
		/// it. For example, prefix /v1/users with template {id} gives the path /v1/users/{id} that
		/// the methods below build by hand.
		/// </summary>
		[GeneratedClient("/v1/users")]
		public class __Users : IGeneratedServiceClient {
			/// <summary>
			/// Shared JsonClient plus the policy captured at construction. The constructor's
			/// default of null is never used through the outer class, which always passes a
			/// non-null policy.
			/// </summary>
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Users(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			/// <summary>
			/// Same string as the outer client's GeneratorVersion; each sub-client carries its own
			/// copy.
			/// </summary>
			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// POSTs the serialized email as the body to /v1/users/{id} and reads the reply as a
			/// JsonWebToken through CreateFrom. The same path also serves UpdateUserAsync (PUT) and
			/// GetUserByIdAsync (GET); only the HTTP verb tells the three apart.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "VerifyEmailCodeAsync", Returns = typeof(JsonWebToken), RouteTemplate = "{id}", HttpMethod = "POST")]
			public async Task<JsonWebToken> VerifyEmailCodeAsync([GeneratedParam(PassAs.Body)]Email clientEmail, [GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				// Every sub-client method awaits SyncContext.ClearAsync first, before any argument
				// is touched. Because the method is async, an exception raised while building the
				// path, for example from escaping a null id, is stored in the returned task and
				// surfaces when that task is awaited, not at the call itself.
				await SyncContext.ClearAsync;

				// Uri.EscapeDataString throws on a null id. It also escapes '/', '?' and '#',
				// so the id stays a single path segment.
				return JsonWebToken.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(clientEmail), null, null, _cancellationToken, _logActivity)));
			}

			/// <summary>
			/// Sends the same request as VerifyEmailCodeAsync through PostUnsafeAsync and returns
			/// the JsonResponse untouched. No CreateFrom runs, so checking the status and body is
			/// left to the caller.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeVerifyEmailCodeAsync([GeneratedParam(PassAs.Body)]Email clientEmail , [GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				// A per-call _retryPolicy wins, and null falls back to the captured one. Example:
				// passing p uses p for this request only, while passing nothing uses whatever
				// RetryPolicy held when this sub-client instance was built.
				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(clientEmail), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET /v1/users/test with no query, reading the body as a string through
			/// As&lt;string&gt;. The literal test sits at the same depth as {id}, so an id of
			/// "test" passed to GetUserByIdAsync builds the identical path /v1/users/test.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "TestAuthenticationAsync", Returns = typeof(string), RouteTemplate = "test", HttpMethod = "GET")]
			public async Task<string> TestAuthenticationAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/test", null, null, _cancellationToken, _logActivity)).As<string>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeTestAuthenticationAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/test", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// PUT of the serialized user to /v1/users/{id}. The route id and any id inside the
			/// user body are sent exactly as given, and this method does not compare them.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "UpdateUserAsync", Returns = typeof(User), RouteTemplate = "{id}", HttpMethod = "PUT")]
			public async Task<User> UpdateUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id ,[GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return User.CreateFrom((await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeUpdateUserAsync([GeneratedParam(PassAs.Route, Name = "id")]string id , [GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET of a single user by escaped id, parsed with CreateFrom. For example, id "a b" is
			/// sent as /v1/users/a%20b.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetUserByIdAsync", Returns = typeof(User), RouteTemplate = "{id}", HttpMethod = "GET")]
			public async Task<User> GetUserByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return User.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetUserByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Returns the users at /v1/users/all as an ObservableCollection read through As,
			/// rather than a single model through CreateFrom.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetUsersAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "all", HttpMethod = "GET")]
			public async Task<ObservableCollection<User>> GetUsersAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				// The dictionary starts empty and gets userId only when it is non-null.
				// GetUsersAsync() therefore sends /v1/users/all with no parameters, while
				// GetUsersAsync("u1") adds userId=u1; nameof keeps the key spelled exactly like
				// the parameter.
				if (userId != null) query.Add(nameof(userId), userId);

				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/users/all", query, null, _cancellationToken, _logActivity)).As<ObservableCollection<User>>();

				return _retVal;
			}

			/// <summary>
			/// Same conditional query as GetUsersAsync, kept as a separate copy; a change to one
			/// has to be made to the other for the pair to stay in step.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetUsersAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (userId != null) query.Add(nameof(userId), userId);

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/users/all", query, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Prefix /v1/admin with template users gives /v1/admin/users, a different path from the
		/// /v1/users routes in __Users even though both deal with User bodies.
		/// </summary>
		[GeneratedClient("/v1/admin")]
		public class __Admin : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Admin(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// POST of a serialized User to /v1/admin/users. The reply is parsed into a User by
			/// CreateFrom from the response alone, so the object passed in is never updated.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CreateUserAsync", Returns = typeof(User), RouteTemplate = "users", HttpMethod = "POST")]
			public async Task<User> CreateUserAsync([GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return User.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/admin/users", RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCreateUserAsync([GeneratedParam(PassAs.Body)]User user, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/admin/users", RoundtripDataHelper.Serialize(user), null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// One call only: quote arguments go to /v1/postmates/quote in the POST body, and the quote
		/// comes back through CreateFrom.
		/// </summary>
		[GeneratedClient("/v1/postmates")]
		public class __Postmates : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Postmates(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetDeliveryQuoteAsync", Returns = typeof(MivolinPostmatesDeliveryQuote), RouteTemplate = "quote", HttpMethod = "POST")]
			public async Task<MivolinPostmatesDeliveryQuote> GetDeliveryQuoteAsync([GeneratedParam(PassAs.Body)]MivolinPostmatesDeliveryQuoteArgs args, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return MivolinPostmatesDeliveryQuote.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/quote", RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity)));
			}

			/// <summary>
			/// Raw-response twin of GetDeliveryQuoteAsync: same path and body, but no parsing.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetDeliveryQuoteAsync([GeneratedParam(PassAs.Body)]MivolinPostmatesDeliveryQuoteArgs args, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/postmates/quote", RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Prefix /v1 is shared by several sub-clients here (Orders, Washers, Operators, Catalog,
		/// Payments and others), so each method spells the rest of its path in full.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Orders : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Orders(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Thirteen optional filters map one-to-one onto query keys named after the parameters,
			/// and each is added only when non-null. Example: GetOrdersAsync(active: false, city:
			/// "X") sends active and city only, since false is a value rather than null; the other
			/// eleven keys are left out, and with no filters the request is a bare /v1/orders.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetOrdersAsync", Returns = typeof(ObservableCollection<Order>), RouteTemplate = "orders", HttpMethod = "GET")]
			public async Task<ObservableCollection<Order>> GetOrdersAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, [GeneratedParam(PassAs.Query, Name = "active")]bool? active = null, [GeneratedParam(PassAs.Query, Name = "orderStatus")]string orderStatus = null, [GeneratedParam(PassAs.Query, Name = "city")]string city = null, [GeneratedParam(PassAs.Query, Name = "zip")]string zip = null, [GeneratedParam(PassAs.Query, Name = "customerName")]string customerName = null, [GeneratedParam(PassAs.Query, Name = "accountId")]string accountId = null, [GeneratedParam(PassAs.Query, Name = "productId")]string productId = null, [GeneratedParam(PassAs.Query, Name = "washerId")]string washerId = null, [GeneratedParam(PassAs.Query, Name = "orderId")]string orderId = null, [GeneratedParam(PassAs.Query, Name = "zipQuery")]string zipQuery = null, [GeneratedParam(PassAs.Query, Name = "customerNameQuery")]string customerNameQuery = null, [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")]string prettyIdQuery = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (userId != null) query.Add(nameof(userId), userId);
				// active is bool?, so the null test separates no filter from an explicit false.
				// The boxed bool goes into the dictionary, and turning it into query text is left
				// to JsonClient.
				if (active != null) query.Add(nameof(active), active);
				if (orderStatus != null) query.Add(nameof(orderStatus), orderStatus);
				if (city != null) query.Add(nameof(city), city);
				if (zip != null) query.Add(nameof(zip), zip);
				if (customerName != null) query.Add(nameof(customerName), customerName);
				if (accountId != null) query.Add(nameof(accountId), accountId);
				if (productId != null) query.Add(nameof(productId), productId);
				if (washerId != null) query.Add(nameof(washerId), washerId);
				if (orderId != null) query.Add(nameof(orderId), orderId);
				if (zipQuery != null) query.Add(nameof(zipQuery), zipQuery);
				if (customerNameQuery != null) query.Add(nameof(customerNameQuery), customerNameQuery);
				if (prettyIdQuery != null) query.Add(nameof(prettyIdQuery), prettyIdQuery);

				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", query, null, _cancellationToken, _logActivity)).As<ObservableCollection<Order>>();

				return _retVal;
			}

			/// <summary>
			/// Same query building as GetOrdersAsync, copied line for line. A filter added to or
			/// removed from one must be mirrored in the other, or the typed and raw calls will send
			/// different queries for the same arguments.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetOrdersAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, [GeneratedParam(PassAs.Query, Name = "active")]bool? active = null, [GeneratedParam(PassAs.Query, Name = "orderStatus")]string orderStatus = null, [GeneratedParam(PassAs.Query, Name = "city")]string city = null, [GeneratedParam(PassAs.Query, Name = "zip")]string zip = null, [GeneratedParam(PassAs.Query, Name = "customerName")]string customerName = null, [GeneratedParam(PassAs.Query, Name = "accountId")]string accountId = null, [GeneratedParam(PassAs.Query, Name = "productId")]string productId = null, [GeneratedParam(PassAs.Query, Name = "washerId")]string washerId = null, [GeneratedParam(PassAs.Query, Name = "orderId")]string orderId = null, [GeneratedParam(PassAs.Query, Name = "zipQuery")]string zipQuery = null, [GeneratedParam(PassAs.Query, Name = "customerNameQuery")]string customerNameQuery = null, [GeneratedParam(PassAs.Query, Name = "prettyIdQuery")]string prettyIdQuery = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (userId != null) query.Add(nameof(userId), userId);
				if (active != null) query.Add(nameof(active), active);
				if (orderStatus != null) query.Add(nameof(orderStatus), orderStatus);
				if (city != null) query.Add(nameof(city), city);
				if (zip != null) query.Add(nameof(zip), zip);
				if (customerName != null) query.Add(nameof(customerName), customerName);
				if (accountId != null) query.Add(nameof(accountId), accountId);
				if (productId != null) query.Add(nameof(productId), productId);
				if (washerId != null) query.Add(nameof(washerId), washerId);
				if (orderId != null) query.Add(nameof(orderId), orderId);
				if (zipQuery != null) query.Add(nameof(zipQuery), zipQuery);
				if (customerNameQuery != null) query.Add(nameof(customerNameQuery), customerNameQuery);
				if (prettyIdQuery != null) query.Add(nameof(prettyIdQuery), prettyIdQuery);

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", query, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET of one order by escaped id, parsed with CreateFrom; id "o1" gives /v1/orders/o1.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetOrderByIdAsync", Returns = typeof(Order), RouteTemplate = "orders/{id}", HttpMethod = "GET")]
			public async Task<Order> GetOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return Order.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetOrderByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Sends the status change as a GET, with the id in the path and the status in the
			/// query. Unlike the optional filters above, status is a non-nullable OrderStatus, so
			/// the query always carries it.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "UpdateOrderStatusAsync", Returns = typeof(Order), RouteTemplate = "orders/{id}/updateStatus", HttpMethod = "GET")]
			public async Task<Order> UpdateOrderStatusAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Query, Name = "status")]OrderStatus status, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary() {
					{ nameof(status), status },
				};

				// Example: id "o1" builds /v1/orders/o1/updateStatus with status added as a query
				// value, and the reply is parsed into an Order.
				return Order.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}/updateStatus", query, null, _cancellationToken, _logActivity)));
			}

			/// <summary>
			/// Raw twin of UpdateOrderStatusAsync with the same always-present status key.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeUpdateOrderStatusAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Query, Name = "status")]OrderStatus status, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary() {
					{ nameof(status), status },
				};

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}/updateStatus", query, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// PUT of an OrderUpdateArgs, not a whole Order, to /v1/orders/{id}; the reply is still
			/// read back as a full Order.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "PutOrderAsync", Returns = typeof(Order), RouteTemplate = "orders/{id}", HttpMethod = "PUT")]
			public async Task<Order> PutOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id ,[GeneratedParam(PassAs.Body)]OrderUpdateArgs args, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return Order.CreateFrom((await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafePutOrderAsync([GeneratedParam(PassAs.Route, Name = "id")]string id , [GeneratedParam(PassAs.Body)]OrderUpdateArgs args, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(args), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// POST of a whole Order to /v1/orders, the same path that GetOrdersAsync reads with
			/// GET.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CreateOrderAsync", Returns = typeof(Order), RouteTemplate = "orders", HttpMethod = "POST")]
			public async Task<Order> CreateOrderAsync([GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return Order.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", RoundtripDataHelper.Serialize(order), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCreateOrderAsync([GeneratedParam(PassAs.Body)]Order order, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/orders", RoundtripDataHelper.Serialize(order), null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Own prefix /v1/issues plus template all gives /v1/issues/all; the only call takes
		/// nothing beyond the common token, policy and activity arguments.
		/// </summary>
		[GeneratedClient("/v1/issues")]
		public class __Issues : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Issues(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Reads every issue as an ObservableCollection through As; there is no query or body.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetIssuesAsync", Returns = typeof(ObservableCollection<Issue>), RouteTemplate = "all", HttpMethod = "GET")]
			public async Task<ObservableCollection<Issue>> GetIssuesAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/all", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<Issue>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetIssuesAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/issues/all", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Washer calls under the bare /v1 prefix; every path below starts with /v1/washers.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Washers : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Washers(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Reads the whole list from /v1/washers with
			/// As&lt;ObservableCollection&lt;WasherAccount&gt;&gt;, whereas the single-account call
			/// in this class uses CreateFrom.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetWashersAsync", Returns = typeof(ObservableCollection<WasherAccount>), RouteTemplate = "washers", HttpMethod = "GET")]
			public async Task<ObservableCollection<WasherAccount>> GetWashersAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<WasherAccount>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetWashersAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// The escaped washer id sits between two literals, so id "w1" gives
			/// /v1/washers/w1/users, and the users come back as a collection.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetWashersUsersByIdAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "washers/{id}/users", HttpMethod = "GET")]
			public async Task<ObservableCollection<User>> GetWashersUsersByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}/users", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<User>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetWashersUsersByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}/users", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET of one washer account; id "w1" gives /v1/washers/w1, parsed with CreateFrom.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetWasherAccountByIdAsync", Returns = typeof(WasherAccount), RouteTemplate = "washers/{id}", HttpMethod = "GET")]
			public async Task<WasherAccount> GetWasherAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return WasherAccount.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetWasherAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/washers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Operator calls under the bare /v1 prefix; all three paths start with /v1/operators.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Operators : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Operators(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Reads every operator account from /v1/operators as a collection.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetOperatorsAsync", Returns = typeof(ObservableCollection<OperatorAccount>), RouteTemplate = "operators", HttpMethod = "GET")]
			public async Task<ObservableCollection<OperatorAccount>> GetOperatorsAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<OperatorAccount>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetOperatorsAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// The literal users takes the place where GetOperatorsByIdAsync puts an id, so an id
			/// of "users" there builds the same /v1/operators/users path.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetOperatorUsersAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "operators/users", HttpMethod = "GET")]
			public async Task<ObservableCollection<User>> GetOperatorUsersAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/users", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<User>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetOperatorUsersAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/users", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// The declared return type, matching the Returns attribute, is a collection of User,
			/// read with As rather than CreateFrom; id "op1" gives /v1/operators/op1.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetOperatorsByIdAsync", Returns = typeof(ObservableCollection<User>), RouteTemplate = "operators/{id}", HttpMethod = "GET")]
			public async Task<ObservableCollection<User>> GetOperatorsByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<User>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetOperatorsByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/operators/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Holds two GetCatalogAsync overloads that share a DefinedAs but have different
		/// RouteTemplate values, so the C# overload that gets picked decides the path.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Catalog : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Catalog(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// With geoFenceId "g1" the path is /v1/catalog/g1. Calling GetCatalogAsync() with no
			/// string picks the overload further down and reads /v1/catalog instead.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetCatalogAsync", Returns = typeof(ObservableCollection<Product>), RouteTemplate = "catalog/{geoFenceId}", HttpMethod = "GET")]
			public async Task<ObservableCollection<Product>> GetCatalogAsync([GeneratedParam(PassAs.Route, Name = "geoFenceId")]string geoFenceId, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(geoFenceId)}", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<Product>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetCatalogAsync([GeneratedParam(PassAs.Route, Name = "geoFenceId")]string geoFenceId, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog/{Uri.EscapeDataString(geoFenceId)}", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// POST to /v1/catalog, the same path the parameterless GetCatalogAsync reads; the
			/// created product is parsed from the reply.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CreateCatalogItemAsync", Returns = typeof(Product), RouteTemplate = "catalog", HttpMethod = "POST")]
			public async Task<Product> CreateCatalogItemAsync([GeneratedParam(PassAs.Body)]Product product, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return Product.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", RoundtripDataHelper.Serialize(product), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCreateCatalogItemAsync([GeneratedParam(PassAs.Body)]Product product, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", RoundtripDataHelper.Serialize(product), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Passing only a CancellationToken also binds here, because the other overload's first
			/// parameter is a required string that a token cannot convert to.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetCatalogAsync", Returns = typeof(ObservableCollection<Product>), RouteTemplate = "catalog", HttpMethod = "GET")]
			public async Task<ObservableCollection<Product>> GetCatalogAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<Product>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetCatalogAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/catalog", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// A single payments call under the bare /v1 prefix.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Payments : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Payments(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// POST of the refund payload to /v1/payments/refund; the result model comes from
			/// CreateFrom, and the policy used is chosen by the same per-call-or-captured rule as
			/// everywhere else.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "RefundPaymentAsync", Returns = typeof(RefundResult), RouteTemplate = "payments/refund", HttpMethod = "POST")]
			public async Task<RefundResult> RefundPaymentAsync([GeneratedParam(PassAs.Body)]RefundPayload payload, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return RefundResult.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/refund", RoundtripDataHelper.Serialize(payload), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeRefundPaymentAsync([GeneratedParam(PassAs.Body)]RefundPayload payload, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/payments/refund", RoundtripDataHelper.Serialize(payload), null, null, _cancellationToken, _logActivity);
			}
		}

		[GeneratedClient("/v1")]
		public class __Accounts : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Accounts(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Three optional filters, each added as a query key only when non-null. Example: phone
			/// "1" with userId and email null sends only phone=1, and all three null sends a bare
			/// /v1/accounts/consumers.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetConsumerAccountsAsync", Returns = typeof(ObservableCollection<ConsumerAccount>), RouteTemplate = "accounts/consumers", HttpMethod = "GET")]
			public async Task<ObservableCollection<ConsumerAccount>> GetConsumerAccountsAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, [GeneratedParam(PassAs.Query, Name = "phone")]string phone = null, [GeneratedParam(PassAs.Query, Name = "email")]string email = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (userId != null) query.Add(nameof(userId), userId);
				if (phone != null) query.Add(nameof(phone), phone);
				if (email != null) query.Add(nameof(email), email);

				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", query, null, _cancellationToken, _logActivity)).As<ObservableCollection<ConsumerAccount>>();

				return _retVal;
			}

			/// <summary>
			/// Raw twin with the same three conditional keys; keep both copies matching.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetConsumerAccountsAsync([GeneratedParam(PassAs.Query, Name = "userId")]string userId = null, [GeneratedParam(PassAs.Query, Name = "phone")]string phone = null, [GeneratedParam(PassAs.Query, Name = "email")]string email = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (userId != null) query.Add(nameof(userId), userId);
				if (phone != null) query.Add(nameof(phone), phone);
				if (email != null) query.Add(nameof(email), email);

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", query, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET of one consumer account; id "c1" gives /v1/accounts/consumers/c1.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetConsumerAccountByIdAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "GET")]
			public async Task<ConsumerAccount> GetConsumerAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return ConsumerAccount.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetConsumerAccountByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// POST of a whole ConsumerAccount to the collection path; the created account is
			/// parsed from the reply.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CreateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers", HttpMethod = "POST")]
			public async Task<ConsumerAccount> CreateConsumerAccountAsync([GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return ConsumerAccount.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCreateConsumerAccountAsync([GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers", RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// PUT to /v1/accounts/consumers/{id}; as with UpdateUserAsync, the route id and the
			/// body are sent as given without being compared.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "UpdateConsumerAccountAsync", Returns = typeof(ConsumerAccount), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "PUT")]
			public async Task<ConsumerAccount> UpdateConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id ,[GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return ConsumerAccount.CreateFrom((await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeUpdateConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id , [GeneratedParam(PassAs.Body)]ConsumerAccount account, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", RoundtripDataHelper.Serialize(account), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Returns a plain Task: the DeleteAsync response is awaited and then dropped, so
			/// completing without an exception is the only result a caller gets.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "DeleteConsumerAccountAsync", Returns = typeof(void), RouteTemplate = "accounts/consumers/{id}", HttpMethod = "DELETE")]
			public async Task DeleteConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				await client.DeleteAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Keeps the response that the typed delete discards, for callers that need its status
			/// or body.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeDeleteConsumerAccountAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/accounts/consumers/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Tag-colour calls under the bare /v1 prefix; both paths start with /v1/colors/tags.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Colors : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Colors(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// POST of a TagColor to /v1/colors/tags, parsed back with CreateFrom.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CreateTagColorAsync", Returns = typeof(TagColor), RouteTemplate = "colors/tags", HttpMethod = "POST")]
			public async Task<TagColor> CreateTagColorAsync([GeneratedParam(PassAs.Body)]TagColor color, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return TagColor.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", RoundtripDataHelper.Serialize(color), null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCreateTagColorAsync([GeneratedParam(PassAs.Body)]TagColor color, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", RoundtripDataHelper.Serialize(color), null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET of one tag colour; id "t1" gives /v1/colors/tags/t1.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetTagColorByIdAsync", Returns = typeof(TagColor), RouteTemplate = "colors/tags/{id}", HttpMethod = "GET")]
			public async Task<TagColor> GetTagColorByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return TagColor.CreateFrom((await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity)));
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetTagColorByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags/{Uri.EscapeDataString(id)}", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// Both sign-in calls share the path /v1/signin and differ only by verb: SignInAsync uses
		/// GET with an optional url, and JwtSigninAsync uses POST with state and code.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Auth : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Auth(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// url is added to the query only when non-null, and the response body is read as a
			/// string through As&lt;string&gt;.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "SignInAsync", Returns = typeof(string), RouteTemplate = "signin", HttpMethod = "GET")]
			public async Task<string> SignInAsync([GeneratedParam(PassAs.Query, Name = "url")]string url = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (url != null) query.Add(nameof(url), url);

				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/signin", query, null, _cancellationToken, _logActivity)).As<string>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeSignInAsync([GeneratedParam(PassAs.Query, Name = "url")]string url = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary();
				if (url != null) query.Add(nameof(url), url);

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/signin", query, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Unlike the other POSTs in this file, the body argument is null and the values travel
			/// in the query argument that follows it.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "JwtSigninAsync", Returns = typeof(JsonWebToken), RouteTemplate = "signin", HttpMethod = "POST")]
			public async Task<JsonWebToken> JwtSigninAsync([GeneratedParam(PassAs.Query, Name = "state")]string state, [GeneratedParam(PassAs.Query, Name = "code")]string code, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				// The collection initializer adds both keys unconditionally, so a null state or
				// code still goes into the dictionary. How a null value is rendered is left to
				// JsonClient.
				var query = new ArgDictionary() {
					{ nameof(state), state },
					{ nameof(code), code },
				};

				// PostAsync arguments are used here in the same order as elsewhere in this file:
				// policy, path, body, query, then a null, the token and the activity. Here the
				// query takes the fourth slot, where the other POSTs pass null.
				return JsonWebToken.CreateFrom((await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/signin", null, query, null, _cancellationToken, _logActivity)));
			}

			/// <summary>
			/// Raw twin: same null body and unconditional query keys.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeJwtSigninAsync([GeneratedParam(PassAs.Query, Name = "state")]string state, [GeneratedParam(PassAs.Query, Name = "code")]string code, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				var query = new ArgDictionary() {
					{ nameof(state), state },
					{ nameof(code), code },
				};

				return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/signin", null, query, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// GET /v1/testJwt whose response is awaited and discarded, so a caller learns only
			/// whether the call completed or threw.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "TestJwtAsync", Returns = typeof(void), RouteTemplate = "testJwt", HttpMethod = "GET")]
			public async Task TestJwtAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/testJwt", null, null, _cancellationToken, _logActivity);
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeTestJwtAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/testJwt", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// One call, built from the /v1 prefix plus the template customers/consumersadditionalinfo,
		/// so its path does not contain the word stats.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Stats : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Stats(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// Reads the additional-info records as a collection through As, with no query or body.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "GetConsumerAdditionalInfoAsync", Returns = typeof(ObservableCollection<ConsumerAdditionalInfo>), RouteTemplate = "customers/consumersadditionalinfo", HttpMethod = "GET")]
			public async Task<ObservableCollection<ConsumerAdditionalInfo>> GetConsumerAdditionalInfoAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;
				var _retVal = (await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/customers/consumersadditionalinfo", null, null, _cancellationToken, _logActivity)).As<ObservableCollection<ConsumerAdditionalInfo>>();

				return _retVal;
			}

			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeGetConsumerAdditionalInfoAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/customers/consumersadditionalinfo", null, null, _cancellationToken, _logActivity);
			}
		}

		/// <summary>
		/// One health-style call under the bare /v1 prefix.
		/// </summary>
		[GeneratedClient("/v1")]
		public class __Status : IGeneratedServiceClient {
			JsonClient client;
			IRetryPolicy retryPolicy;

			internal __Status(JsonClient client, IRetryPolicy retryPolicy = null) {
				this.client = client;
				this.retryPolicy = retryPolicy;
			}

			public string GeneratorVersion => "2.1.0:1";

			/// <summary>
			/// The awaited GetAsync response is dropped, so the returned task only completes or
			/// faults, with no value.
			/// </summary>
			[DebuggerStepThrough]
			[GeneratedMethod(DefinedAs = "CheckStatusAsync", Returns = typeof(void), RouteTemplate = "status/check", HttpMethod = "GET")]
			public async Task CheckStatusAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/status/check", null, null, _cancellationToken, _logActivity);
			}

			/// <summary>
			/// Returns the JsonResponse that CheckStatusAsync discards, for callers that want to
			/// inspect it themselves.
			/// </summary>
			[DebuggerStepThrough]
			public async Task<JsonResponse> UnsafeCheckStatusAsync(CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity)) {
				await SyncContext.ClearAsync;

				return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/status/check", null, null, _cancellationToken, _logActivity);
			}
		}
	}
}
