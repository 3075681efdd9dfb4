// Stand-in for Stripe.net: the request options, written as JSON with Stripe's snake_case names.

using Newtonsoft.Json;

namespace Stripe
{
    /// <summary>
    /// Options of one request.
    /// </summary>
    public class RequestOptions
    {
        /// <summary>
        /// Sent as the Idempotency-Key header, so a repeated request is done once.
        /// </summary>
        public string IdempotencyKey { get; set; }
    }

    /// <summary>
    /// What a card token is made from.
    /// </summary>
    public class TokenCreateOptions
    {
        /// <summary>
        /// The card.
        /// </summary>
        [JsonProperty("card")]
        public CreditCardOptions Card { get; set; }
    }

    /// <summary>
    /// A card for a token.
    /// </summary>
    public class CreditCardOptions
    {
        /// <summary>
        /// The cardholder's name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The card number.
        /// </summary>
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// The security code.
        /// </summary>
        [JsonProperty("cvc")]
        public string Cvc { get; set; }

        /// <summary>
        /// The expiration month (1-12).
        /// </summary>
        [JsonProperty("exp_month")]
        public long? ExpMonth { get; set; }

        /// <summary>
        /// The expiration year.
        /// </summary>
        [JsonProperty("exp_year")]
        public long? ExpYear { get; set; }

        /// <summary>
        /// The billing zip code.
        /// </summary>
        [JsonProperty("address_zip")]
        public string AddressZip { get; set; }
    }

    /// <summary>
    /// What a payment method is made from.
    /// </summary>
    public class PaymentMethodCreateOptions
    {
        /// <summary>
        /// The kind of payment method, e.g. "card".
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The card.
        /// </summary>
        [JsonProperty("card")]
        public PaymentMethodCardCreateOptions Card { get; set; }

        /// <summary>
        /// Who pays.
        /// </summary>
        [JsonProperty("billing_details")]
        public BillingDetailsOptions BillingDetails { get; set; }
    }

    /// <summary>
    /// A card for a payment method.
    /// </summary>
    public class PaymentMethodCardCreateOptions
    {
        /// <summary>
        /// The card number.
        /// </summary>
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// The security code.
        /// </summary>
        [JsonProperty("cvc")]
        public string Cvc { get; set; }

        /// <summary>
        /// The expiration month (1-12).
        /// </summary>
        [JsonProperty("exp_month")]
        public long? ExpMonth { get; set; }

        /// <summary>
        /// The expiration year.
        /// </summary>
        [JsonProperty("exp_year")]
        public long? ExpYear { get; set; }
    }

    /// <summary>
    /// The payer of a payment method.
    /// </summary>
    public class BillingDetailsOptions
    {
        /// <summary>
        /// The payer's name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The payer's email address.
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// The payer's phone number.
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// The billing address.
        /// </summary>
        [JsonProperty("address")]
        public AddressOptions Address { get; set; }
    }

    /// <summary>
    /// A billing address.
    /// </summary>
    public class AddressOptions
    {
        /// <summary>
        /// The postal code.
        /// </summary>
        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }
    }
}
