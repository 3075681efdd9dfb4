/*
 * Exposes one image endpoint, a POST to /v1/images that creates an Image, as a typed method and an
 * Unsafe twin that send the same request. Both await SyncContext.ClearAsync, prefer the call's
 * retry policy to the stored one, and send through the JsonClient shared with the owning
 * BaseDataClient.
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
        /// Direct client for controller <c>Images</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __Images : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy, used when a call passes no _retryPolicy.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __Images(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient.
                this.client = client;
                // Stored as passed.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="Image"/>.
            /// </summary>
            /// <param name="image">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateImageAsync", Returns = typeof(Image), RouteTemplate = "images", HttpMethod = "POST")]
            public async Task<Image> CreateImageAsync([GeneratedParam(PassAs.Body)]Image image, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The image is serialized by RoundtripDataHelper as the POST body, and
                // Image.CreateFrom builds the returned Image from the reply. Fields the service
                // fills in show up on the result rather than on the argument.
                await SyncContext.ClearAsync;return Image.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/images", Neon.Data.RoundtripDataHelper.Serialize(image), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="Image"/>.
            /// </summary>
            /// <param name="image">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateImageAsync([GeneratedParam(PassAs.Body)]Image image, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateImageAsync, returning the JsonResponse unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/images", Neon.Data.RoundtripDataHelper.Serialize(image), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
