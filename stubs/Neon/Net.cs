// Stand-in for Neon.Net: JSON over HTTP.

using System;
using System.Net;

namespace Neon.Net
{
    /// <summary>
    /// Thrown for a non-success HTTP answer.
    /// </summary>
    public class HttpException : Exception
    {
        public HttpException(HttpStatusCode statusCode, string reasonPhrase = null, string requestUri = null)
            : base($"HTTP {(int)statusCode} {reasonPhrase} [{requestUri}]")
        {
            this.StatusCode   = statusCode;
            this.ReasonPhrase = reasonPhrase;
            this.RequestUri   = requestUri;
        }

        public HttpStatusCode StatusCode { get; }

        public string ReasonPhrase { get; }

        public string RequestUri { get; }
    }
}
