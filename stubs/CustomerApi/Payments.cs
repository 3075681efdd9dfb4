// Part of the customer API stand-in (stubs/CustomerApi): the payment rules. The Stripe stand-in
// endpoint (/stripe/v1/payment_methods and /stripe/v1/tokens, what stubs/Stripe posts to) checks
// the publishable key and the card and keeps each payment method; payments/verify turns a payment
// method into a card kept on the account.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Mivolin.App;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CustomerApi
{
    /// <summary>
    /// A verified card kept on an account.
    /// </summary>
    public class CardRecord
    {
        /// <summary>The card id (AbridgedPaymentCard.Id).</summary>
        public string Id { get; set; }

        /// <summary>The Stripe payment method id.</summary>
        public string PaymentMethodId { get; set; }

        /// <summary>The cardholder's name.</summary>
        public string Name { get; set; }

        /// <summary>The brand.</summary>
        public PaymentCardType Type { get; set; }

        /// <summary>The last four digits.</summary>
        public string LastFour { get; set; }

        /// <summary>The same for every payment method made from one card number.</summary>
        public string Fingerprint { get; set; }

        /// <summary>The expiration month.</summary>
        public int ExpMonth { get; set; }

        /// <summary>The expiration year (four digits).</summary>
        public int ExpYear { get; set; }
    }

    /// <summary>
    /// A payment method (or card token) made at the Stripe stand-in endpoint.
    /// </summary>
    public class PaymentMethodRecord
    {
        /// <summary>pm_... or tok_...</summary>
        public string Id { get; set; }

        /// <summary>The brand.</summary>
        public PaymentCardType Type { get; set; }

        /// <summary>The last four digits.</summary>
        public string LastFour { get; set; }

        /// <summary>A hash of the card number.</summary>
        public string Fingerprint { get; set; }

        /// <summary>The expiration month.</summary>
        public int ExpMonth { get; set; }

        /// <summary>The expiration year (four digits).</summary>
        public int ExpYear { get; set; }

        /// <summary>The billing name.</summary>
        public string BillingName { get; set; }

        /// <summary>The billing zip code.</summary>
        public string PostalCode { get; set; }

        /// <summary>The account it was verified for, once it is.</summary>
        public string AccountId { get; set; }
    }

    /// <summary>
    /// The outcome of payments/verify for one payment method.
    /// </summary>
    public class VerificationRecord
    {
        /// <summary>The verification's number (what payments/verify answers).</summary>
        public int Number { get; set; }

        /// <summary>The account.</summary>
        public string AccountId { get; set; }

        /// <summary>"succeeded" or "requires_payment_method".</summary>
        public string Status { get; set; }

        /// <summary>A line for people.</summary>
        public string Details { get; set; }

        /// <summary>The card kept, on success.</summary>
        public string CardId { get; set; }

        /// <summary>Why it failed, on failure.</summary>
        public ExceptionResult Error { get; set; }
    }

    /// <summary>
    /// An answer of the Stripe stand-in endpoint: its HTTP status and JSON.
    /// </summary>
    public class StripeAnswer
    {
        /// <summary>The HTTP status.</summary>
        public int Status { get; set; }

        /// <summary>The JSON body.</summary>
        public string Json { get; set; }
    }

    /// <summary>
    /// The state's payment rules.
    /// </summary>
    public partial class ApiState
    {
        private readonly Dictionary<string, PaymentMethodRecord> paymentMethods = new Dictionary<string, PaymentMethodRecord>();
        private readonly Dictionary<string, StripeAnswer> idempotentAnswers = new Dictionary<string, StripeAnswer>();
        private readonly Dictionary<string, VerificationRecord> verifications = new Dictionary<string, VerificationRecord>();
        private int verificationCount;

        /// <summary>
        /// POST /stripe/v1/payment_methods or /stripe/v1/tokens: checks the key and the card, keeps
        /// it and answers its id; a card that fails the checks gets a 402 card_error.
        /// </summary>
        public StripeAnswer StripeCreate(bool token, string authorization, string idempotencyKey, string body)
        {
            if (authorization != "Bearer " + Settings.StripePublishableKey)
            {
                return StripeError(401, "invalid_request_error", null, "Invalid API Key provided.");
            }

            lock (sync)
            {
                var replayKey = (token ? "tok:" : "pm:") + idempotencyKey;

                if (!string.IsNullOrEmpty(idempotencyKey) && idempotentAnswers.TryGetValue(replayKey, out var replay))
                {
                    return replay;
                }

                var answer = StripeCheckAndKeep(token, body);

                if (!string.IsNullOrEmpty(idempotencyKey))
                {
                    idempotentAnswers[replayKey] = answer;
                }

                return answer;
            }
        }

        /// <summary>
        /// payments/verify: turns a payment method into a card kept on the caller's account (one card
        /// per card number) and answers the verification's number.
        /// </summary>
        public int VerifyPaymentMethod(UserRecord caller, PaymentMethodVerificationPayload payload)
        {
            if (payload.PaymentProvider != PaymentProvider.Stripe)
            {
                throw new ApiException(400, "PaymentProvider must be Stripe.");
            }

            if (!string.Equals(payload.PaymentMethodType, "card", StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiException(400, "PaymentMethodType must be card.");
            }

            lock (sync)
            {
                var account = OwnAccount(caller, payload.AccountId);

                if (payload.StripePaymentMethodId == null || !payload.StripePaymentMethodId.StartsWith("pm_") ||
                    !paymentMethods.TryGetValue(payload.StripePaymentMethodId, out var method))
                {
                    throw new ApiException(404, "No such payment method.");
                }

                var record = new VerificationRecord { Number = ++verificationCount, AccountId = account.Id };

                if (method.AccountId != null && method.AccountId != account.Id)
                {
                    record.Status = StripeIntentStatus.RequiresPaymentMethod.ToMemberString();
                    record.Details = "The payment method belongs to another account.";
                    record.Error = new ExceptionResult { ErrorCode = "payment_method_in_use", Description = record.Details };
                }
                else
                {
                    method.AccountId = account.Id;

                    var card = account.Cards.FirstOrDefault(c => c.Fingerprint == method.Fingerprint);

                    if (card == null)
                    {
                        card = new CardRecord
                        {
                            Id = NewId(),
                            PaymentMethodId = method.Id,
                            Name = method.BillingName,
                            Type = method.Type,
                            LastFour = method.LastFour,
                            Fingerprint = method.Fingerprint,
                            ExpMonth = method.ExpMonth,
                            ExpYear = method.ExpYear
                        };

                        account.Cards.Add(card);
                    }

                    account.DefaultCardId = card.Id;
                    record.Status = StripeIntentStatus.Succeeded.ToMemberString();
                    record.Details = $"{card.Type} ending in {card.LastFour} verified.";
                    record.CardId = card.Id;
                }

                verifications[method.Id] = record;

                return record.Number;
            }
        }

        /// <summary>
        /// payments/{paymentMethodId}/verificationResult: the outcome for the caller's account, with
        /// the account and the card kept.
        /// </summary>
        public CustomerPaymentMethodVerificationResult VerificationResult(UserRecord caller, string paymentMethodId)
        {
            lock (sync)
            {
                if (!verifications.TryGetValue(paymentMethodId ?? "", out var record) || record.AccountId != caller.AccountId)
                {
                    throw new ApiException(404, "No verification for this payment method.");
                }

                var account = accounts[record.AccountId];
                var card = account.Cards.FirstOrDefault(c => c.Id == record.CardId);

                return new CustomerPaymentMethodVerificationResult
                {
                    Status = record.Status,
                    Details = record.Details,
                    Account = BuildAccount(account),
                    PaymentCard = card == null ? null : BuildCard(account, card),
                    WorkflowError = record.Error
                };
            }
        }

        /// <summary>
        /// abridgedPaymentCards/delete/{cardId}: removes a card from the caller's account; 404 when
        /// it is not there.
        /// </summary>
        public void DeleteCard(UserRecord caller, string cardId, string accountId)
        {
            lock (sync)
            {
                var account = OwnAccount(caller, accountId);
                var id = StripKey(cardId, AbridgedPaymentCard.PersistedType);
                var card = account.Cards.FirstOrDefault(c => c.Id == id)
                    ?? throw new ApiException(404, "No such card on this account.");

                account.Cards.Remove(card);

                if (account.DefaultCardId == card.Id)
                {
                    account.DefaultCardId = account.Cards.LastOrDefault()?.Id;
                }
            }
        }

        private AbridgedPaymentCard BuildCard(AccountRecord account, CardRecord card)
        {
            return new AbridgedPaymentCard
            {
                Id = card.Id,
                PaymentProvider = PaymentProvider.Stripe,
                StripePaymentMethodId = card.PaymentMethodId,
                Name = card.Name,
                Type = card.Type,
                LastFour = card.LastFour,
                Fingerprint = card.Fingerprint,
                Default = card.Id == account.DefaultCardId
            };
        }

        private StripeAnswer StripeCheckAndKeep(bool token, string body)
        {
            JObject request;

            try
            {
                request = JObject.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
            }
            catch (JsonException)
            {
                return StripeError(400, "invalid_request_error", null, "The body is not JSON.");
            }

            if (!token && (string)request["type"] != "card")
            {
                return StripeError(400, "invalid_request_error", null, "Invalid type: must be card.");
            }

            if (!(request["card"] is JObject card))
            {
                return StripeError(400, "invalid_request_error", null, "Missing required param: card.");
            }

            var number = new string(((string)card["number"] ?? "").Where(char.IsDigit).ToArray());
            var cvc = (string)card["cvc"] ?? "";
            var month = (int?)card["exp_month"] ?? 0;
            var year = (int?)card["exp_year"] ?? 0;
            var now = UtcNow();

            year = year < 100 ? year + 2000 : year;

            if (number.Length < 12 || number.Length > 19)
            {
                return StripeError(402, "card_error", "incorrect_number", "Your card number is incorrect.");
            }

            if (!number.IsValidCreditCard())
            {
                return StripeError(402, "card_error", "card_declined", "Your card was declined.");
            }

            if (month < 1 || month > 12)
            {
                return StripeError(402, "card_error", "invalid_expiry_month", "Your card's expiration month is invalid.");
            }

            if (year < now.Year || (year == now.Year && month < now.Month))
            {
                return StripeError(402, "card_error", "expired_card", "Your card has expired.");
            }

            var type = (PaymentCardType)CardNumberToTypeHelper.Convert(number);

            if (!cvc.All(char.IsDigit) || cvc.Length != (type == PaymentCardType.Amex ? 4 : 3))
            {
                return StripeError(402, "card_error", "invalid_cvc", "Your card's security code is invalid.");
            }

            var method = new PaymentMethodRecord
            {
                Id = (token ? "tok_" : "pm_") + Guid.NewGuid().ToString("N").Substring(0, 24),
                Type = type,
                LastFour = number.Substring(number.Length - 4),
                Fingerprint = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(number))).Substring(0, 16).ToLowerInvariant(),
                ExpMonth = month,
                ExpYear = year,
                BillingName = (string)request["billing_details"]?["name"] ?? (string)card["name"],
                PostalCode = (string)request["billing_details"]?["address"]?["postal_code"] ?? (string)card["address_zip"]
            };

            paymentMethods.Add(method.Id, method);

            var answer = new JObject
            {
                ["id"] = method.Id,
                ["object"] = token ? "token" : "payment_method",
                ["card"] = new JObject
                {
                    ["brand"] = method.Type.ToString().ToLowerInvariant(),
                    ["last4"] = method.LastFour,
                    ["exp_month"] = method.ExpMonth,
                    ["exp_year"] = method.ExpYear,
                    ["fingerprint"] = method.Fingerprint
                }
            };

            return new StripeAnswer { Status = 200, Json = answer.ToString(Formatting.None) };
        }

        private static StripeAnswer StripeError(int status, string type, string code, string message)
        {
            var error = new JObject { ["type"] = type, ["message"] = message };

            if (code != null)
            {
                error["code"] = code;
            }

            return new StripeAnswer { Status = status, Json = new JObject { ["error"] = error }.ToString(Formatting.None) };
        }
    }
}
