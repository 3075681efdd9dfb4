/*
 * Treats any HTTP status from 200 through 399, including redirects, as success.
 */
using System.Net;

namespace Mivolin.Web
{
    public static class HttpHelper
    {
        public static bool IsSuccessStatusCode(this HttpStatusCode responseCode)
            => (int)responseCode >= 200 && (int)responseCode <= 399;
    }
}
