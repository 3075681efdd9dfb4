// Stand-in for Stripe.net: the error Stripe answers with, thrown as an exception.

using System;

using Newtonsoft.Json;

namespace Stripe
{
    /// <summary>
    /// Thrown when Stripe refuses a request, e.g. a declined card.
    /// </summary>
    public class StripeException : Exception
    {
        /// <summary>
        /// Makes the exception for the error Stripe answered with.
        /// </summary>
        public StripeException(StripeError error)
            : base(error?.Message)
        {
            StripeError = error;
        }

        /// <summary>
        /// The error Stripe answered with.
        /// </summary>
        public StripeError StripeError { get; }
    }

    /// <summary>
    /// The error of a refused request.
    /// </summary>
    public class StripeError
    {
        /// <summary>
        /// The kind of error, e.g. "card_error".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The reason, e.g. "card_declined".
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// A message for people.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
