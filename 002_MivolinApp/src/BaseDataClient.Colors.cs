/*
 * Exposes the tag color endpoints under /v1/colors/tags: create a color, list colors with optional
 * name and random arguments, and fetch one color by id. Every method awaits
 * SyncContext.ClearAsync, uses the call's retry policy or else the stored one, and sends one
 * request through the JsonClient shared with the owning BaseDataClient. Typed methods convert
 * replies into TagColor or an ObservableCollection of TagColor, and each Unsafe twin sends the
 * same request but returns the raw JsonResponse. The list and create calls share one path and
 * differ only by HTTP method.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.ObjectModel;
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
        /// Direct client for controller <c>Colors</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Colors : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, replaced per call by any non-null _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Colors(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The shared JsonClient; its base address and headers come from the owning
                // BaseDataClient.
                this.client = client;
                // Stored as given.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="TagColor"/>.
            /// </summary>
            /// <param name="color">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateTagColorAsync", Returns = typeof(TagColor), RouteTemplate = "colors/tags", HttpMethod = "POST")]
            public async Task<TagColor> CreateTagColorAsync([GeneratedParam(PassAs.Body)]TagColor color, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // POST to /v1/colors/tags with the color serialized by RoundtripDataHelper. The
                // TagColor returned is built by CreateFrom from the reply.
                await SyncContext.ClearAsync;return TagColor.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", Neon.Data.RoundtripDataHelper.Serialize(color), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="TagColor"/>.
            /// </summary>
            /// <param name="color">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateTagColorAsync([GeneratedParam(PassAs.Body)]TagColor color, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST, with the JsonResponse returned unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", Neon.Data.RoundtripDataHelper.Serialize(color), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="TagColor"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="name"></param>
            /// <param name="random"></param>
            [GeneratedMethod(DefinedAs = "GetTagColorsAsync", Returns = typeof(ObservableCollection<TagColor>), RouteTemplate = "colors/tags", HttpMethod = "GET")]
            public async Task<ObservableCollection<TagColor>> GetTagColorsAsync([GeneratedParam(PassAs.Query, Name = "name")] string name = default, [GeneratedParam(PassAs.Query, Name = "random")] bool random = default, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The query starts empty. With name null and random false nothing is added, and
                // the GET carries no arguments.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // name is skipped only when null, so an empty string is still sent.
                if (name != null) { args.Add("name", name); }
                // random is a plain bool, so it is added only when true. Passing false sends the
                // same request as leaving it out, and the service never receives random=false.
                if (random)  { args.Add("random", random); }
                // GET on the same path that CreateTagColorAsync posts to; the verb alone selects
                // listing.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> converts the reply into an ObservableCollection of TagColor.
                return response.As<ObservableCollection<TagColor>>();
            }

            /// <summary>
            /// Retrieves all <see cref="TagColor"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="name"></param>
            /// <param name="random"></param>

            public async Task<JsonResponse> UnsafeGetTagColorsAsync([GeneratedParam(PassAs.Query, Name = "name")] string name = default, [GeneratedParam(PassAs.Query, Name = "random")] bool random = default, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same argument building as GetTagColorsAsync.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Same null rule for name as in the typed method.
                if (name != null) { args.Add("name", name); }
                // As in the typed method, false and the default value produce the same request.
                if (random)  { args.Add("random", random); }
                // Returns the raw reply for the caller to read.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="TagColor"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetTagColorByIdAsync", Returns = typeof(TagColor), RouteTemplate = "colors/tags/{id}", HttpMethod = "GET")]
            public async Task<TagColor> GetTagColorByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into one path segment under colors/tags, and a null id throws
                // before sending. CreateFrom builds the TagColor from the reply.
                await SyncContext.ClearAsync;return TagColor.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="TagColor"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetTagColorByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetTagColorByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/colors/tags/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
