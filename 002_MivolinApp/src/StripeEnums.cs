/*
 * Defines the string-backed enums for Stripe error types, error codes, refund reasons and intent
 * statuses. Each member has a PascalCase C# name and an EnumMember value that holds the exact
 * snake_case text used in JSON. A serializer that honors EnumMember converts between the two, so
 * matching goes by that text and not by the member name. Every enum begins with Unknown = 0. That
 * is also the value a field of these types holds when nothing has been assigned to it.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// All supported types of Stripe errors
    /// These enums match the Stripe supported values
    /// From dot net api they show as PascalCase but the underlying JSON object deserializes with the following values
    /// Use this value to avoid confusing with Stripe
    /// </summary>
    public enum StripeErrorType {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        /// <summary>
        /// Each number is given explicitly, running from 0 to 8 with no gaps. Reordering the
        /// members therefore leaves every stored or compared integer unchanged, and a new category
        /// has to take a number that is not already in use.
        /// </summary>
        [EnumMember(Value = "api_connection_error")]
        APIConnectionError = 1,
        [EnumMember(Value = "api_error")]
        APIError = 2,
        [EnumMember(Value = "authentication_error")]
        AuthenticationError = 3,
        [EnumMember(Value = "card_error")]
        CardError = 4,
        [EnumMember(Value = "idempotency_error")]
        IdempotencyError = 5,
        [EnumMember(Value = "invalid_request_error")]
        InvalidRequestError = 6,
        /// <summary>
        /// The text here is "rate_limit_error". StripeErrorCodes has a separate RateLimit member
        /// whose text is "rate_limit". The two belong to different enums and cannot be compared
        /// directly, so code must read the one that matches the field being examined.
        /// </summary>
        [EnumMember(Value = "rate_limit_error")]
        RateLimitError = 7,
        /// <summary>
        /// ValidationError is the highest member at 8. Casting a larger integer to this type gives
        /// a value with no member name and no EnumMember text.
        /// </summary>
        [EnumMember(Value = "validation_error")]
        ValidationError = 8
    }

    /// <summary>
    /// All supported types of Stripe error codes
    /// These enums match the Stripe supported values
    /// From dot net api they show as PascalCase but the underlying JSON object deserializes with the following values
    /// Use this value to avoid confusing with Stripe
    /// </summary>
    public enum StripeErrorCodes {
        /// <summary>
        /// Codes run from 0 through 97 with explicit numbers and no gaps, 98 members in all.
        /// Keeping the numbers explicit when adding a code stops any existing value from moving.
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "account_already_exists")]
        AccountAlreadyExists = 1,
        [EnumMember(Value = "account_country_invalid_address")]
        AccountCountryInvalidAddress = 2,
        [EnumMember(Value = "account_invalid")]
        AccountInvalid = 3,
        [EnumMember(Value = "account_number_invalid")]
        AccountNumberInvalid = 4,
        [EnumMember(Value = "alipay_upgrade_required")]
        AlipayUpgradeRequired = 5,
        [EnumMember(Value = "amount_too_large")]
        AmountTooLarge = 6,
        [EnumMember(Value = "amount_too_small")]
        AmountTooSmall = 7,
        [EnumMember(Value = "api_key_expired")]
        ApiKeyExpired = 8,
        [EnumMember(Value = "authentication_required")]
        AuthenticationRequired = 9,
        [EnumMember(Value = "balance_insufficient")]
        BalanceInsufficient = 10,
        [EnumMember(Value = "bank_account_declined")]
        BankAccountDeclined = 11,
        [EnumMember(Value = "bank_account_exists")]
        BankAccountExists = 12,
        [EnumMember(Value = "bank_account_unusable")]
        BankAccountUnusable = 13,
        [EnumMember(Value = "bank_account_unverified")]
        BankAccountUnverified = 14,
        [EnumMember(Value = "bank_account_verification_failed")]
        BankAccountVerificationFailed = 15,
        [EnumMember(Value = "bitcoin_upgrade_required")]
        BitcoinUpgradeRequired = 16,
        [EnumMember(Value = "card_decline_rate_limit_exceeded")]
        CardDeclineRateLimitExceeded = 17,
        [EnumMember(Value = "card_declined")]
        CardDeclined = 18,
        /// <summary>
        /// C# code must refer to this member as ChardAlreadyCaptured, while its JSON text is
        /// "charge_already_captured". The conversion uses the EnumMember value, so the two
        /// spellings are never compared.
        /// </summary>
        [EnumMember(Value = "charge_already_captured")]
        ChardAlreadyCaptured = 19,
        [EnumMember(Value = "charge_already_refunded")]
        ChargeAlreadyRefunded = 20,
        [EnumMember(Value = "charge_disputed")]
        ChargeDisputed = 21,
        [EnumMember(Value = "charge_exceeds_source_limit")]
        ChargeExceedsSourceLimit = 22,
        [EnumMember(Value = "charge_expired_for_capture")]
        ChargeExpiredForCapture = 23,
        [EnumMember(Value = "charge_invalid_parameter")]
        ChargeInvalidParameter = 24,
        [EnumMember(Value = "country_unsupported")]
        CountryUnsupported = 25,
        [EnumMember(Value = "coupon_expired")]
        CouponExpired = 26,
        [EnumMember(Value = "customer_max_subscriptions")]
        CustomerMaxSubscriptions = 27,
        [EnumMember(Value = "email_invalid")]
        EmailInvalid = 28,
        [EnumMember(Value = "expired_card")]
        ExpiredCard = 29,
        [EnumMember(Value = "incorrect_address")]
        IncorrectAddress = 30,
        [EnumMember(Value = "incorrect_number")]
        IncorrectNumber = 31,
        /// <summary>
        /// IncorrectCVC (32) and InvalidCVC (37) are separate codes, and so are IncorrectNumber
        /// (31) and InvalidNumber (40). A check that should catch either form of a bad CVC or card
        /// number has to test both members.
        /// </summary>
        [EnumMember(Value = "incorrect_cvc")]
        IncorrectCVC = 32,
        [EnumMember(Value = "incorrect_zip")]
        IncorrectZip = 33,
        [EnumMember(Value = "instant_payouts_unsupported")]
        InstantPayoutsUnsupported = 34,
        [EnumMember(Value = "invalid_card_type")]
        InvalidCardType = 35,
        [EnumMember(Value = "invalid_charge_amount")]
        InvalidChargeAmount = 36,
        [EnumMember(Value = "invalid_cvc")]
        InvalidCVC = 37,
        [EnumMember(Value = "invalid_expiry_month")]
        InvalidExpiryMonth = 38,
        [EnumMember(Value = "invalid_expiry_year")]
        InvalidExpiryYear = 39,
        [EnumMember(Value = "invalid_number")]
        InvalidNumber = 40,
        [EnumMember(Value = "invalid_source_usage")]
        InvalidSourceUsage = 41,
        [EnumMember(Value = "invoice_no_customer_line_items")]
        InvoiceNoCustomerLineItems = 42,
        [EnumMember(Value = "invoice_no_subscription_line_items")]
        InvoiceNoSubscriptionLineItems = 43,
        [EnumMember(Value = "invoice_not_editable")]
        InvoiceNotEditable = 44,
        [EnumMember(Value = "invoice_payment_intent_requires_action")]
        InvoicePaymentIntentRequiresAction = 45,
        [EnumMember(Value = "invoice_upcoming_none")]
        InvoiceUpcomingNone = 46,
        /// <summary>
        /// The text "livemode_mismatch" has no underscore inside "livemode", even though the member
        /// name splits it as LiveModeMismatch. TestModeChargesOnly (91) with
        /// "testmode_charges_only" works the same way.
        /// </summary>
        [EnumMember(Value = "livemode_mismatch")]
        LiveModeMismatch = 47,
        [EnumMember(Value = "lock_timeout")]
        LockTimeout = 48,
        /// <summary>
        /// Missing (49) has the one-word text "missing". It is distinct from ParameterMissing (60)
        /// and ResourceMissing (78).
        /// </summary>
        [EnumMember(Value = "missing")]
        Missing = 49,
        [EnumMember(Value = "not_allowed_on_standard_account")]
        NotAllowedOnStandardAccount = 50,
        [EnumMember(Value = "order_creation_failed")]
        OrderCreationFailed = 51,
        [EnumMember(Value = "order_required_settings")]
        OrderRequiredSettings = 52,
        [EnumMember(Value = "order_status_invalid")]
        OrderStatusInvalid = 53,
        [EnumMember(Value = "order_upstream_timeout")]
        OrderUpstreamTimeout = 54,
        [EnumMember(Value = "out_of_inventory")]
        OutOfInventory = 55,
        [EnumMember(Value = "parameter_invalid_empty")]
        ParameterInvalidEmpty = 56,
        [EnumMember(Value = "parameter_invalid_integer")]
        ParameterInvalidInteger = 57,
        [EnumMember(Value = "parameter_invalid_string_blank")]
        ParameterInvalidStringBlank = 58,
        [EnumMember(Value = "parameter_invalid_string_empty")]
        ParameterInvalidStringEmpty = 59,
        [EnumMember(Value = "parameter_missing")]
        ParameterMissing = 60,
        [EnumMember(Value = "parameter_unknown")]
        ParameterUnknown = 61,
        [EnumMember(Value = "parameters_exclusive")]
        ParametersExclusive = 62,
        /// <summary>
        /// PaymentIntentActionRequired (63) is a different code from
        /// InvoicePaymentIntentRequiresAction (45). It is also unrelated to
        /// StripeIntentStatus.RequiresAction, which belongs to another enum.
        /// </summary>
        [EnumMember(Value = "payment_intent_action_required")]
        PaymentIntentActionRequired = 63,
        [EnumMember(Value = "payment_intent_authentication_failure")]
        PaymentIntentAuthenticationFailure = 64,
        [EnumMember(Value = "payment_intent_incompatible_payment_method")]
        PaymentIntentIncompatiblePaymentMethod = 65,
        [EnumMember(Value = "payment_intent_invalid_parameter")]
        PaymentIntentInvalidParameter = 66,
        [EnumMember(Value = "payment_intent_payment_attempt_failed")]
        PaymentIntentPaymentAttemptFailed = 67,
        [EnumMember(Value = "payment_intent_unexpected_state")]
        PaymentIntentUnexpectedState = 68,
        [EnumMember(Value = "payment_method_unactivated")]
        PaymentMethodUnactivated = 69,
        [EnumMember(Value = "payment_method_unexpected_state")]
        PaymentMethodUnexpectedState = 70,
        [EnumMember(Value = "payouts_not_allowed")]
        PayoutsNotAllowed = 71,
        [EnumMember(Value = "platform_api_key_expired")]
        PlatformAPIKeyExpired = 72,
        [EnumMember(Value = "postal_code_invalid")]
        PostalCodeInvalid = 73,
        [EnumMember(Value = "processing_error")]
        ProcessingError = 74,
        [EnumMember(Value = "product_inactive")]
        ProductInactive = 75,
        [EnumMember(Value = "rate_limit")]
        RateLimit = 76,
        [EnumMember(Value = "resource_already_exists")]
        ResourceAlreadyExists = 77,
        [EnumMember(Value = "resource_missing")]
        ResourceMissing = 78,
        [EnumMember(Value = "routing_number_invalid")]
        RoutingNumberInvalid = 79,
        [EnumMember(Value = "secret_key_required")]
        SecretKeyRequired = 80,
        [EnumMember(Value = "sepa_unsupported_account")]
        SEPAUnsupportedAccount = 81,
        [EnumMember(Value = "setup_attempt_failed")]
        SetupAttemptFailed = 82,
        [EnumMember(Value = "setup_intent_authentication_failure")]
        SetupIntentAuthenticationFailure = 83,
        [EnumMember(Value = "setup_intent_invalid_parameter")]
        SetupIntentInvalidParameter = 84,
        [EnumMember(Value = "setup_intent_unexpected_state")]
        SetupIntentUnexpectedState = 85,
        [EnumMember(Value = "shipping_calculation_failed")]
        ShippingCalculationFailed = 86,
        [EnumMember(Value = "sku_inactive")]
        SKUInactive = 87,
        [EnumMember(Value = "state_unsupported")]
        StateUnsupported = 88,
        [EnumMember(Value = "tax_id_invalid")]
        TaxIdInvalid = 89,
        [EnumMember(Value = "taxes_calculation_failed")]
        TaxesCalculationFailed = 90,
        [EnumMember(Value = "testmode_charges_only")]
        TestModeChargesOnly = 91,
        [EnumMember(Value = "tls_version_unsupported")]
        TLSVersionUnsupported = 92,
        [EnumMember(Value = "token_already_used")]
        TokenAlreadyUsed = 93,
        [EnumMember(Value = "token_in_use")]
        TokenInUse = 94,
        /// <summary>
        /// The C# name TransferNotAllowed is singular, but the text is "transfers_not_allowed". Any
        /// code that builds or parses the raw string must use the EnumMember value.
        /// </summary>
        [EnumMember(Value = "transfers_not_allowed")]
        TransferNotAllowed = 95,
        [EnumMember(Value = "upstream_order_creation_failed")]
        UpstreamOrderCreationFailed = 96,
        /// <summary>
        /// UrlInvalid is the last code at 97. An integer above 97 cast to this type has no name and
        /// no JSON text.
        /// </summary>
        [EnumMember(Value = "url_invalid")]
        UrlInvalid = 97
    }

    /// <summary>
    /// The reasons attached to a refund, with Unknown at 0 and the three named reasons numbered 1
    /// to 3 in the order listed.
    /// </summary>
    public enum StripeRefundReason
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "duplicate")]
        Duplicate = 1,
        [EnumMember(Value = "fraudulent")]
        Fraudulent = 2,
        [EnumMember(Value = "requested_by_customer")]
        RequestedByCustomer = 3
    }

    /// <summary>
    /// These enums represent the Net API Stripe intent status,
    /// not the values stripe uses in their own system/
    /// </summary>
    public enum StripeIntentStatus
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "requires_payment_method")]
        RequiresPaymentMethod = 1,
        [EnumMember(Value = "requires_confirmation")]
        RequiresConfirmation = 2,
        [EnumMember(Value = "requires_action")]
        RequiresAction = 3,
        [EnumMember(Value = "processing")]
        Processing = 4,
        /// <summary>
        /// Succeeded, Canceled, Failed and Timedout take 5 through 8, after the in-progress states
        /// 1 to 4. A numeric test such as status &gt;= Succeeded selects exactly those four
        /// finished states.
        /// </summary>
        [EnumMember(Value = "succeeded")]
        Succeeded = 5,
        [EnumMember(Value = "canceled")]
        Canceled = 6,
        [EnumMember(Value = "failed")]
        Failed = 7,
        /// <summary>
        /// The text is "timedout", a single word with no underscore, unlike the snake_case texts of
        /// the other members.
        /// </summary>
        [EnumMember(Value = "timedout")]
        Timedout = 8
    }
}
