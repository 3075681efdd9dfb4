/*
 * Turns a PaymentCard into a Stripe token or payment method and returns only the new object's id.
 * Each method sets the global API key, builds the create options, attaches a fresh idempotency key
 * and awaits the service call. Neither method catches anything, so any Stripe error reaches the
 * caller.
 */
using System;
using System.Threading.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Methods for implementation of the Stripe payment API. This class internally 
    /// uses the Stripe.net library.
    /// </summary>
    public static class Stripe
    {
        public static async Task<string> CreateCardToken(string publishableKey, PaymentCard card)
        {
            // StripeConfiguration.ApiKey is process-wide static state, so the key set here also
            // applies to later Stripe.net requests in the app until another call replaces it.
            global::Stripe.StripeConfiguration.ApiKey = publishableKey;

            var options = new global::Stripe.TokenCreateOptions
            {
                Card = new global::Stripe.CreditCardOptions
                {
                    Name = card.Name,
                    Number = card.Number,
                    Cvc = card.SecurityCode,
                    ExpMonth = card.ExpirationMonth,
                    ExpYear = card.ExpirationYear,
                    AddressZip = card.PostalCode
                }
            };

            var service = new global::Stripe.TokenService();

            // A new UUID per call makes each invocation a separate request, so the key only lets
            // Stripe recognise repeats of this one request.
            var requestOptions = new global::Stripe.RequestOptions
            {
                IdempotencyKey = Neon.Data.EntityHelper.CreateUuid()
            };

            var token = await service.CreateAsync(options, requestOptions);

            return token.Id;
        }

        public static async Task<string> CreatePaymentMethod(string publishableKey, PaymentCard card, string postalCode, string name = null, string phone = null, string email = null)
        {
            global::Stripe.StripeConfiguration.ApiKey = publishableKey;

            // Unlike CreateCardToken, this takes the name and postal code from the parameters, not
            // from card.Name or card.PostalCode, and the billing contact fields may be null.
            var options = new global::Stripe.PaymentMethodCreateOptions
            {
                Type = "card",

                Card = new global::Stripe.PaymentMethodCardCreateOptions
                {
                    Number = card.Number,
                    Cvc = card.SecurityCode,
                    ExpMonth = card.ExpirationMonth,
                    ExpYear = card.ExpirationYear
                },

                BillingDetails = new global::Stripe.BillingDetailsOptions
                {
                    Name = name,
                    Email = email,
                    Phone = phone,
                    Address = new global::Stripe.AddressOptions
                    {
                        PostalCode = postalCode
                    }
                }
            };          

            var service = new global::Stripe.PaymentMethodService();

            var requestOptions = new global::Stripe.RequestOptions
            {
                IdempotencyKey = Neon.Data.EntityHelper.CreateUuid()
            };

            var paymentMethod = await service.CreateAsync(options, requestOptions);

            return paymentMethod.Id;
        }
    }
}
