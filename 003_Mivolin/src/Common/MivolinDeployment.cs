/*
 * Names, as string constants, the Kubernetes containers and services and the Cadence workflows to
 * be deployed. MivolinServices and MivolinWorkflows are independent static classes with no state
 * or methods, and callers read their fields directly. Every value is lowercase with words joined
 * by hyphens. Every workflow value starts with "wf-" and no service value does, so the two sets
 * cannot collide.
 */
using System.Collections.Concurrent;

using Neon.Common;
using Newtonsoft.Json;

namespace Mivolin.Common
{
    /// <summary>
    /// Enums the Mivolin services (Kubernetes container/service names) that need to be deployed.
    /// </summary>
    public static class MivolinServices
    {
        /// <summary>
        /// Values keep to the Kubernetes DNS label form of lowercase letters, digits and hyphens,
        /// which service names must meet, so a new entry should keep that form.
        /// </summary>
        public const string AppLinkRedirect      = "app-link-redirect";
        public const string AzureAppNotifier     = "azure-app-notifier";
        public const string AzureMailer          = "azure-mailer";
        public const string BaseData             = "base-data";
        public const string BraintreeProcessor   = "braintree-processor";
        public const string Cadence              = "cadence";
        public const string CdnOrigin            = "cdn-origin";
        public const string Couchbase            = "couchbase";
        public const string CardProcessor        = "card-processor";
        public const string CustomerAPI          = "customer-api";
        public const string CustomerServiceAPI   = "customer-service-api";
        public const string CustomerDashboard    = "customer-dashboard";
        public const string DeliveryManager      = "delivery-manager";
        public const string GoogleMapsAPI        = "google-maps-api";
        public const string HookReceiver         = "hook-receiver";
        public const string HookDistributor      = "hook-distributor";
        public const string ImageApi             = "image-api";
        public const string Labeler              = "labeler";
        public const string LocationAPI          = "location-api";
        /// <summary>
        /// MivolinDelivery and MivolinDeliveryApi differ only by the "-api" suffix, so matching on
        /// the start of a value would pick up both.
        /// </summary>
        public const string MivolinDelivery       = "mivolin-delivery";
        public const string MivolinDeliveryApi    = "mivolin-delivery-api";
        public const string LyftManager          = "lyft-manager";
        public const string MarketingWebsite     = "marketing-website";
        /// <summary>
        /// The value "nats-client" does not match the field name, so code that needs this service
        /// must use the constant rather than derive the text from the name.
        /// </summary>
        public const string Nats                 = "nats-client";
        public const string NewsRoom             = "news-room";
        public const string NotificationManager  = "notification-manager";
        public const string OperatorAPI          = "operator-api";
        public const string OperatorAppData      = "operator-app-data";
        public const string OperatorMivolinInit   = "operator-mivolin-init";
        public const string OperatorDashboard    = "operator-dashboard";
        public const string OpsBot               = "ops-bot";
        public const string PaymentManager       = "payment-manager";
        public const string PaymentsAPI          = "payments-api";
        public const string PayPalProcessor      = "paypal-processor";
        public const string PostmatesDistributor = "postmates-distributor";
        public const string ShipRoom             = "ship-room";
        /// <summary>
        /// Like Nats, this value holds words the field name lacks: it is "twilio-sms-sender".
        /// </summary>
        public const string TwilioSMS            = "twilio-sms-sender";
        public const string UberManager          = "uber-manager";
        public const string WasherAPI            = "washer-api";
        public const string WasherDashboard      = "washer-dashboard";
        public const string WorkflowAPI          = "workflow-api";
    }

    /// <summary>
    /// Enums the Mivolin Cadence workflows that need to be deployed.
    /// </summary>
    public static class MivolinWorkflows
    {
        /// <summary>
        /// The "wf-" prefix keeps a workflow such as "wf-azure-mailer" apart from the service
        /// "azure-mailer", which has the same base name.
        /// </summary>
        public const string WFAccountMonitor             = "wf-account-monitor";
        public const string WFAwsConnect                 = "wf-aws-connect";
        public const string WFAzureMailer                = "wf-azure-mailer";
        public const string WFCustomerAppAccount         = "wf-customer-app-account";
        public const string WFCustomerAppReferral        = "wf-customer-app-referral";
        public const string WFCustomerAppOrder           = "wf-customer-app-order";
        public const string WFCustomerAppSignupPhone     = "wf-customer-app-signup-phone";
        public const string WFDataCollection             = "wf-data-collection";
        public const string WFDevOps                     = "wf-dev-ops";
        /// <summary>
        /// Unlike the field name, this value writes "postalcode" and "servicearea" as single words
        /// with no hyphen inside them, so it cannot be built by hyphenating the field name.
        /// </summary>
        public const string WFPostalCodeToServiceArea    = "wf-postalcode-to-servicearea";
        public const string WFPostmates                  = "wf-postmates";
        public const string WFBelnorelOrder               = "wf-belnorel-order";
        public const string WFShipments                  = "wf-shipments";
        public const string WFShipRoom                   = "wf-ship-room";
        public const string WFSMS                        = "wf-sms";
        /// <summary>
        /// Each workflow value here is unique, as is each service value above, so either set can be
        /// keyed by value without duplicates.
        /// </summary>
        public const string WFStripePayment              = "wf-stripe-payment";
    }
}
