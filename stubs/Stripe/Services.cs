// Stand-in for Stripe.net: the services that create tokens and payment methods by posting JSON to
// the Stripe stand-in endpoint, and what they return.

using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Stripe
{
    /// <summary>
    /// Makes card tokens.
    /// </summary>
    public class TokenService
    {
        /// <summary>
        /// Posts the card to /v1/tokens and returns the token made; throws <see cref="StripeException"/> when refused.
        /// </summary>
        public Task<Token> CreateAsync(TokenCreateOptions options, RequestOptions requestOptions = null)
        {
            return StripeClient.PostAsync<Token>("/v1/tokens", options, requestOptions);
        }
    }

    /// <summary>
    /// Makes payment methods.
    /// </summary>
    public class PaymentMethodService
    {
        /// <summary>
        /// Posts the payment method to /v1/payment_methods and returns the one made; throws <see cref="StripeException"/> when refused.
        /// </summary>
        public Task<PaymentMethod> CreateAsync(PaymentMethodCreateOptions options, RequestOptions requestOptions = null)
        {
            return StripeClient.PostAsync<PaymentMethod>("/v1/payment_methods", options, requestOptions);
        }
    }

    /// <summary>
    /// A card token.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// The token's id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// A payment method.
    /// </summary>
    public class PaymentMethod
    {
        /// <summary>
        /// The payment method's id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
