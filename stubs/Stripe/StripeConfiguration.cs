// Stand-in for Stripe.net: the key and the address of the Stripe stand-in endpoint.

using System;

namespace Stripe
{
    /// <summary>
    /// Settings shared by every Stripe request.
    /// </summary>
    public static class StripeConfiguration
    {
        private const string ApiBaseVariable = "MIVOLIN_STRIPE_API";
        private const string DefaultApiBase = "http://localhost:8300/stripe";

        private static string apiBase;

        /// <summary>
        /// The key sent as the Bearer token of every request.
        /// </summary>
        public static string ApiKey { get; set; }

        /// <summary>
        /// The address the /v1/... paths are added to: once set, that value; else the
        /// environment variable MIVOLIN_STRIPE_API; else http://localhost:8300/stripe.
        /// </summary>
        public static string ApiBase
        {
            get
            {
                if (!string.IsNullOrEmpty(apiBase))
                {
                    return apiBase;
                }

                string fromEnvironment = Environment.GetEnvironmentVariable(ApiBaseVariable);

                return string.IsNullOrEmpty(fromEnvironment) ? DefaultApiBase : fromEnvironment;
            }

            set
            {
                apiBase = value;
            }
        }
    }
}
