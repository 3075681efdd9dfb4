// Stand-in for Neon.Net: JSON over HTTP. JsonClient sends each request through its HttpClient:
// the arguments as the query string, the headers as request headers, the document as a JSON body
// (a string is sent as it is). The plain calls throw HttpException on a non-success answer, the
// Unsafe calls hand back any answer. Each attempt runs under the retry policy.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Retry;

namespace Neon.Net
{
    /// <summary>
    /// Thrown for a non-success HTTP answer.
    /// </summary>
    public class HttpException : Exception
    {
        public HttpException(HttpStatusCode statusCode, string reasonPhrase = null, string requestUri = null, string content = null)
            : base($"HTTP {(int)statusCode} {reasonPhrase} [{requestUri}]")
        {
            this.StatusCode   = statusCode;
            this.ReasonPhrase = reasonPhrase;
            this.RequestUri   = requestUri;
            this.Content      = content;
        }

        public HttpStatusCode StatusCode { get; }

        public string ReasonPhrase { get; }

        public string RequestUri { get; }

        /// <summary>
        /// The body of the answer.
        /// </summary>
        public string Content { get; }
    }

    /// <summary>
    /// The answer to a JSON request.
    /// </summary>
    public class JsonResponse
    {
        public JsonResponse(string requestUri, HttpResponseMessage httpResponse, string jsonText)
        {
            this.RequestUri   = requestUri;
            this.HttpResponse = httpResponse;
            this.JsonText     = jsonText;
        }

        public string RequestUri { get; }

        public HttpResponseMessage HttpResponse { get; }

        public HttpStatusCode StatusCode => HttpResponse.StatusCode;

        public bool IsSuccess => HttpResponse.IsSuccessStatusCode;

        /// <summary>
        /// The body of the answer.
        /// </summary>
        public string JsonText { get; }

        /// <summary>
        /// Reads the body as a <typeparamref name="T"/>.
        /// </summary>
        public T As<T>()
        {
            return RoundtripDataHelper.Deserialize<T>(JsonText);
        }

        /// <summary>
        /// Throws <see cref="HttpException"/> unless the answer is a success.
        /// </summary>
        public void EnsureSuccess()
        {
            if (!IsSuccess)
            {
                throw new HttpException(StatusCode, HttpResponse.ReasonPhrase, RequestUri, JsonText);
            }
        }
    }

    /// <summary>
    /// Sends JSON requests through an <see cref="System.Net.Http.HttpClient"/>.
    /// </summary>
    public class JsonClient : IDisposable
    {
        public JsonClient(HttpMessageHandler handler = null, bool disposeHandler = true)
        {
            HttpClient = handler == null ? new HttpClient() : new HttpClient(handler, disposeHandler);
        }

        public JsonClient(HttpClient client)
        {
            HttpClient = client ?? throw new ArgumentNullException(nameof(client));
        }

        public HttpClient HttpClient { get; }

        public TimeSpan Timeout
        {
            get => HttpClient.Timeout;
            set => HttpClient.Timeout = value;
        }

        public Uri BaseAddress
        {
            get => HttpClient.BaseAddress;
            set => HttpClient.BaseAddress = value;
        }

        public HttpRequestHeaders DefaultRequestHeaders => HttpClient.DefaultRequestHeaders;

        public void Dispose()
        {
            HttpClient.Dispose();
        }

        public Task<JsonResponse> GetAsync(IRetryPolicy retryPolicy, string uri, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Get, uri, null, args, headers, true, cancellationToken);

        public Task<JsonResponse> GetUnsafeAsync(IRetryPolicy retryPolicy, string uri, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Get, uri, null, args, headers, false, cancellationToken);

        public Task<JsonResponse> DeleteAsync(IRetryPolicy retryPolicy, string uri, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Delete, uri, null, args, headers, true, cancellationToken);

        public Task<JsonResponse> DeleteUnsafeAsync(IRetryPolicy retryPolicy, string uri, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Delete, uri, null, args, headers, false, cancellationToken);

        public Task<JsonResponse> PostAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Post, uri, document, args, headers, true, cancellationToken);

        public Task<JsonResponse> PostUnsafeAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Post, uri, document, args, headers, false, cancellationToken);

        public Task<JsonResponse> PutAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Put, uri, document, args, headers, true, cancellationToken);

        public Task<JsonResponse> PutUnsafeAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Put, uri, document, args, headers, false, cancellationToken);

        public Task<JsonResponse> PatchAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Patch, uri, document, args, headers, true, cancellationToken);

        public Task<JsonResponse> PatchUnsafeAsync(IRetryPolicy retryPolicy, string uri, object document = null, ArgDictionary args = null, ArgDictionary headers = null, CancellationToken cancellationToken = default, LogActivity logActivity = default)
            => SendAsync(retryPolicy, HttpMethod.Patch, uri, document, args, headers, false, cancellationToken);

        /// <summary>
        /// Appends the arguments to a URI as its query string; null values are left out.
        /// </summary>
        internal static string FormatUri(string uri, ArgDictionary args)
        {
            var query = (args ?? new ArgDictionary())
                .Where(arg => arg.Value != null)
                .Select(arg => $"{Uri.EscapeDataString(arg.Key)}={Uri.EscapeDataString(FormatArg(arg.Value))}");

            var queryText = string.Join("&", query);

            if (queryText.Length == 0)
            {
                return uri;
            }

            return uri + (uri.Contains("?") ? "&" : "?") + queryText;
        }

        private static string FormatArg(object value)
        {
            switch (value)
            {
                case bool flag:
                    return flag ? "true" : "false";
                case IFormattable formattable:
                    return formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        internal static void AddHeaders(HttpRequestMessage request, ArgDictionary headers)
        {
            foreach (var header in headers ?? new ArgDictionary())
            {
                if (header.Value != null)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, FormatArg(header.Value));
                }
            }
        }

        private async Task<JsonResponse> SendAsync(IRetryPolicy retryPolicy, HttpMethod method, string uri, object document, ArgDictionary args, ArgDictionary headers, bool ensureSuccess, CancellationToken cancellationToken)
        {
            var requestUri = FormatUri(uri, args);

            return await (retryPolicy ?? NoRetryPolicy.Instance).InvokeAsync(
                async () =>
                {
                    using (var request = new HttpRequestMessage(method, requestUri))
                    {
                        AddHeaders(request, headers);

                        if (document != null)
                        {
                            var json = document as string ?? RoundtripDataHelper.Serialize(document);

                            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                        }

                        var httpResponse = await HttpClient.SendAsync(request, cancellationToken);
                        var response     = new JsonResponse(requestUri, httpResponse, await httpResponse.Content.ReadAsStringAsync());

                        if (ensureSuccess)
                        {
                            response.EnsureSuccess();
                        }

                        return response;
                    }
                });
        }
    }
}

namespace System.Net.Http
{
    using Neon.Collections;
    using Neon.Net;

    /// <summary>
    /// <see cref="HttpClient"/> calls with request headers.
    /// </summary>
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Sends a GET with the given headers.
        /// </summary>
        public static Task<HttpResponseMessage> GetAsync(this HttpClient client, string requestUri, ArgDictionary headers, HttpCompletionOption completionOption, CancellationToken cancellationToken = default)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, requestUri);

            JsonClient.AddHeaders(request, headers);

            return client.SendAsync(request, completionOption, cancellationToken);
        }
    }
}
