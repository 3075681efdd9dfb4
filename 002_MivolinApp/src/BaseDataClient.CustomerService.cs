/*
 * Exposes the customer service phone endpoints under /v1/customerservice/phones: request an
 * available phone for a contact flow, fetch a phone by its number, and update one by number. Every
 * method awaits SyncContext.ClearAsync, uses the call's retry policy or the stored fallback, and
 * sends one request through the JsonClient shared with the owning BaseDataClient. Typed methods
 * convert replies into CustomerServicePhone, and each Unsafe twin sends the same request but
 * returns the raw JsonResponse. Phones are keyed in the path by their number rather than by a
 * separate id.
 */
using System;
using System.Diagnostics.Contracts;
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
        /// Direct client for controller <c>CustomerService</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __CustomerService : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for calls that pass no _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __CustomerService(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Returns an available <see cref="CustomerServicePhone"/>.
            /// </summary>
            /// <param name="contactFlow">Identifies the type of session.</param>
            [GeneratedMethod(DefinedAs = "GetAvailablePhoneAsync", Returns = typeof(CustomerServicePhone), RouteTemplate = "customerservice/phones/available", HttpMethod = "GET")]
            public async Task<CustomerServicePhone> GetAvailablePhoneAsync([GeneratedParam(PassAs.Query, Name = "contactFlow")] ContactFlow contactFlow, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Unlike the optional filters elsewhere, contactFlow has no default and is put
                // into the ArgDictionary with no null check, so every request carries a
                // contactFlow argument.
                await SyncContext.ClearAsync;var args = new ArgDictionary {
                    { "contactFlow", contactFlow }
                };
                // GET /v1/customerservice/phones/available with that one argument. CreateFrom
                // turns the reply into a single CustomerServicePhone.
                return CustomerServicePhone.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/available", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Returns an available <see cref="CustomerServicePhone"/>.
            /// </summary>
            /// <param name="contactFlow">Identifies the type of session.</param>

            public async Task<JsonResponse> UnsafeGetAvailablePhoneAsync([GeneratedParam(PassAs.Query, Name = "contactFlow")] ContactFlow contactFlow, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Builds the same single contactFlow argument as GetAvailablePhoneAsync.
                await SyncContext.ClearAsync;var args = new ArgDictionary {
                    { "contactFlow", contactFlow }
                };
                // Returns the JsonResponse from the available-phone route unconverted.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/available", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="CustomerServicePhone"/> by its number.
            /// </summary>
            /// <param name="number">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetPhoneByIdAsync", Returns = typeof(CustomerServicePhone), RouteTemplate = "customerservice/phones/{number}", HttpMethod = "GET")]
            public async Task<CustomerServicePhone> GetPhoneByIdAsync([GeneratedParam(PassAs.Route, Name = "number")]string number, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The phone number is a path segment. A '+' or '/' in it is escaped by
                // EscapeDataString, so the number stays one segment.
                await SyncContext.ClearAsync;return CustomerServicePhone.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/{Uri.EscapeDataString(number)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="CustomerServicePhone"/> by its number.
            /// </summary>
            /// <param name="number">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetPhoneByIdAsync([GeneratedParam(PassAs.Route, Name = "number")]string number, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // A number equal to "available" yields /v1/customerservice/phones/available, the
                // same path GetAvailablePhoneAsync uses, only without its contactFlow argument.
                // The reply is returned raw.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/{Uri.EscapeDataString(number)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="CustomerServicePhone"/>.
            /// </summary>
            /// <param name="number">Identifies the item.</param>
            /// <param name="phone">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdatePhoneAsync", Returns = typeof(CustomerServicePhone), RouteTemplate = "customerservice/phones/{number}", HttpMethod = "PUT")]
            public async Task<CustomerServicePhone> UpdatePhoneAsync([GeneratedParam(PassAs.Route, Name = "number")]string number, [GeneratedParam(PassAs.Body)]CustomerServicePhone phone, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to the phone's path with the phone serialized as the body. The number in the
                // path is not compared with anything inside the phone. CreateFrom builds the
                // returned phone from the reply.
                await SyncContext.ClearAsync;return CustomerServicePhone.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/{Uri.EscapeDataString(number)}", Neon.Data.RoundtripDataHelper.Serialize(phone), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="CustomerServicePhone"/>.
            /// </summary>
            /// <param name="number">Identifies the item.</param>
            /// <param name="phone">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdatePhoneAsync([GeneratedParam(PassAs.Route, Name = "number")]string number, [GeneratedParam(PassAs.Body)]CustomerServicePhone phone, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpdatePhoneAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/customerservice/phones/{Uri.EscapeDataString(number)}", Neon.Data.RoundtripDataHelper.Serialize(phone), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
