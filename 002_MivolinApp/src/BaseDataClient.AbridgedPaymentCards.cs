/*
 * Exposes the abridged payment card endpoints under /v1 as async methods. They create a card,
 * fetch one by id and delete one by id, all through the JsonClient that the owning BaseDataClient
 * holds. Each method first awaits SyncContext.ClearAsync, so the rest of it runs off the caller's
 * synchronization context. It then uses the call's own retry policy when one is given and the
 * stored policy otherwise, and sends exactly one request. Every operation comes as a pair: the
 * typed method converts the reply into an AbridgedPaymentCard or returns nothing, and its Unsafe
 * twin returns the raw JsonResponse. Both fields are set only in the constructor and are only read
 * after that.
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
        /// Direct client for controller <c>AbridgedPaymentCards</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __AbridgedPaymentCards : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for every request in this class; a non-null _retryPolicy
            /// argument replaces it for that one call only. BaseDataClient always passes its own
            /// policy, which it defaults to NoRetryPolicy.Instance, so on instances it builds this
            /// is never null.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __AbridgedPaymentCards(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // This is the same JsonClient instance that the owning BaseDataClient holds and
                // disposes. Headers, base address and timeout set on the owner therefore apply to
                // these calls too.
                this.client = client;
                // Stored as given with no null check; if it is null and a call passes no policy
                // either, the JsonClient call receives null.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="AbridgedPaymentCard"/>.
            /// </summary>
            /// <param name="card">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateAbridgedPaymentCardAsync", Returns = typeof(AbridgedPaymentCard), RouteTemplate = "abridgedPaymentCards", HttpMethod = "POST")]
            public async Task<AbridgedPaymentCard> CreateAbridgedPaymentCardAsync([GeneratedParam(PassAs.Body)]AbridgedPaymentCard card, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The card is serialized by RoundtripDataHelper into the POST body for
                // /v1/abridgedPaymentCards, and the reply goes to AbridgedPaymentCard.CreateFrom.
                // The object returned is therefore built from what the service sent back, not from
                // the card that was passed in.
                await SyncContext.ClearAsync;return AbridgedPaymentCard.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards", Neon.Data.RoundtripDataHelper.Serialize(card), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="AbridgedPaymentCard"/>.
            /// </summary>
            /// <param name="card">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateAbridgedPaymentCardAsync([GeneratedParam(PassAs.Body)]AbridgedPaymentCard card, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Sends the same POST and body as CreateAbridgedPaymentCardAsync, but returns the
                // JsonResponse itself with no conversion, leaving the caller to read its status
                // and content.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards", Neon.Data.RoundtripDataHelper.Serialize(card), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="AbridgedPaymentCard"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetAbridgedPaymentCardByIdAsync", Returns = typeof(AbridgedPaymentCard), RouteTemplate = "abridgedPaymentCards/{id}", HttpMethod = "GET")]
            public async Task<AbridgedPaymentCard> GetAbridgedPaymentCardByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Uri.EscapeDataString keeps id a single path segment: an id of "a/b" is sent as
                // /v1/abridgedPaymentCards/a%2Fb. A null id throws ArgumentNullException before
                // any request starts.
                await SyncContext.ClearAsync;return AbridgedPaymentCard.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="AbridgedPaymentCard"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetAbridgedPaymentCardByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetAbridgedPaymentCardByIdAsync: the escaped route is identical, and
                // only the conversion to AbridgedPaymentCard is skipped.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes an individual <see cref="AbridgedPaymentCard"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item to be deleted..</param>
            [GeneratedMethod(DefinedAs = "DeleteAbridgedPaymentCardByIdAsync", Returns = typeof(void), RouteTemplate = "abridgedPaymentCards/delete/{id}", HttpMethod = "DELETE")]
            public async Task DeleteAbridgedPaymentCardByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Deletion uses the path abridgedPaymentCards/delete/{id}, not the
                // abridgedPaymentCards/{id} path used for fetching, so a route change has to be
                // made to each one separately. The reply is awaited and then dropped, so the
                // returned task only signals completion.
                await SyncContext.ClearAsync;await client.DeleteAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/delete/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Deletes an individual <see cref="AbridgedPaymentCard"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item to be deleted..</param>

            public async Task<JsonResponse> UnsafeDeleteAbridgedPaymentCardByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Sends the same DELETE as DeleteAbridgedPaymentCardByIdAsync but returns the
                // JsonResponse. It is the only call in this class that lets the caller see what
                // the service answered to a delete.
                await SyncContext.ClearAsync;return await client.DeleteUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/abridgedPaymentCards/delete/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
