/*
 * Holds one order as a persisted JSON document and keeps each field in two places: a typed
 * property that raises change notifications, and a key in the backing JObject __O. Every
 * CreateFrom path parses the input into __O and then calls __Load, which copies the keys it knows
 * into the properties. Every output path calls __Save first, which writes the properties back into
 * that same __O; these are ToString, ToBytes, ToJObject, DeepClone, ToDerived, Equals and
 * WriteJsonTo. __Save only sets or removes its own keys, so any other key read in stays in __O and
 * is written out again. The nested filter limits queries to documents whose __T is the type tag.
 */
namespace Mivolin.App
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Mivolin;

    using Couchbase.Lite;

    using Couchbase.Linq;
    using Couchbase.Linq.Filters;
    using Couchbase.Linq;
    using Couchbase.Linq.Extensions;
    using Neon.Common;
    using Neon.Data;
    using Neon.IO;
    using Neon.Tasks;

    /// <summary>
    /// Represents an order for BelnorelOrders.
    /// </summary>
    public class BelnorelOrder : NotifyPropertyChanged, IRoundtripData, IPersistableType<BelnorelOrder>, IPersistableType
    {
        #region Persistent Properties

        /// <summary>
        /// Returns the document type identifier for <see cref="BelnorelOrder"/> instances: <b>so</b>.
        /// </summary>
        public const string PersistedType = "so";

        /// <summary>
        /// Static constructor.
        /// </summary>
        static BelnorelOrder()
        {
            // Ensure that the Neon.Common assembly actually gets referenced by the project.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Called by Neon.Data.Persistence when a <see cref="BelnorelOrder"/> is mapped to a new data Bucket.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // The filter is registered so that queries over BelnorelOrder are restricted to
            // documents tagged "so".
            DocumentFilterManager.SetFilter<BelnorelOrder>(new BelnorelOrderFilter());
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static BelnorelOrder CreateFrom(string jsonText)
        {
            // Both null and empty text are rejected with ArgumentNullException, so no instance is
            // ever built from blank input.
            Covenant.Requires<ArgumentNullException>(!string.IsNullOrEmpty(jsonText), nameof(jsonText));

            // The parsed object becomes __O itself through the protected constructor, which also
            // sets __T to the type tag; nothing has been copied into the typed properties yet.
            var instance = new BelnorelOrder(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // __Load with no source keeps __O and fills the properties from it. It also throws if
            // the JSON has no __T key, so text such as {"Id":"a"} is rejected at this step.
            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static BelnorelOrder CreateFrom(JObject jObject)
        {
            // Only null is rejected here; an empty JObject passes this check but then fails in
            // __Load because it has no __T key.
            Covenant.Requires<ArgumentNullException>(jObject != null, nameof(jObject));

            // The caller's JObject is used directly, not copied, so later changes the caller makes
            // to it are seen through __O, and __Save writes back into the caller's object.
            var instance = new BelnorelOrder(jObject);

            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static BelnorelOrder CreateFrom(Stream stream, Encoding encoding = null)
        {
            // With no encoding given, the stream is read as UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            BelnorelOrder instance;

            // leaveOpen keeps the caller's stream usable after the reader is disposed; the whole
            // remaining stream is read into one string before any parsing starts.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The string overload already parses the text, checks for __T and loads the
                // properties.
                instance = CreateFrom(reader.ReadToEnd());
            }

            // Loads again from the same __O. Each setter raises a change only when the value
            // differs, so string and value-typed properties see no change on this second pass.
            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static BelnorelOrder CreateFrom(byte[] bytes)
        {
            Covenant.Requires<ArgumentNullException>(bytes != null, nameof(bytes));

            // The bytes are always decoded as UTF-8; unlike the stream overloads, there is no
            // encoding parameter.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            // As in the stream overload, the properties are loaded a second time from the same
            // __O.
            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            // Because this method is async, a null stream is reported through the returned task
            // rather than by throwing at the call site.
            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            BelnorelOrder instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // Only the read itself is asynchronous; parsing and loading run synchronously
                // inside the string overload.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            // The result is typed as object, so callers must cast it to BelnorelOrder to use the
            // order's members.
            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static BelnorelOrder CreateFrom(Neon.Net.JsonResponse response)
        {
            Covenant.Requires<ArgumentNullException>(response != null, nameof(response));

            // The response's JsonText goes through the string overload, so an empty or null body
            // fails the same way blank text does.
            return CreateFrom(response.JsonText);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            // A null instance is never the same type.
            if (instance == null)
            {
                return false;
            }

            // This compares type tags, not CLR types: any persistable instance whose __T equals
            // the tag counts as the same type, including one whose tag was assigned by hand.
            return instance.__T == PersistedType;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // Uses the same helper and type tag as GetKey, so CreateKey(id) with a single string
            // gives the same key as GetKey on an order whose Id is that string.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static bool operator ==(BelnorelOrder value1, BelnorelOrder value2)
        {
            // ReferenceEquals is used for the null checks because a plain == here would call this
            // operator again and recurse without end.
            var null1 = object.ReferenceEquals(value1, null);
            var null2 = object.ReferenceEquals(value2, null);

            // Exactly one null side means unequal.
            if (null1 != null2)
            {
                return false;
            }

            // Both null means equal; otherwise both are non-null and the JSON comparison in Equals
            // decides.
            if (null1)
            {
                return true;
            }

            // Equals saves both sides first, so comparing two orders with == writes their current
            // properties into their own __O objects.
            return value1.Equals(value2);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static bool operator !=(BelnorelOrder value1, BelnorelOrder value2)
        {
            // Defined through ==, so the two operators always give opposite answers for the same
            // pair.
            return !(value1 == value2);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public BelnorelOrder()
        {
            // New instances carry the type tag in __T and an empty backing object; the tag reaches
            // the JSON only when __Save runs.
            this.__T = PersistedType;
            this.__O = new JObject();
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        protected BelnorelOrder(JObject jObject)
        {
            // There is no null check here; a null jObject is later replaced with a new JObject by
            // __Load or __Save.
            this.__T = PersistedType;
            this.__O = jObject;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Id is the only field read by GetKey and GetHashCode, and GetKey refuses a null Id.
        /// </summary>
        private string __Id;

        [JsonProperty(PropertyName = "Id", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string Id
        {
            get { return __Id; }

            set
            {
                // Every setter follows this pattern: assign and raise PropertyChanged only when
                // the value differs, so setting the same value again stays silent. For class types
                // this != uses whatever equality the type defines, which is reference identity by
                // default.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        private string __AccountId;

        /// <summary>
        /// whichever account is related to this order - account sent or account received order
        /// </summary>
        [JsonProperty(PropertyName = "AccountId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string AccountId
        {
            get { return __AccountId; }

            set
            {
                if (value != __AccountId)
                {
                    __AccountId = value;
                    RaisePropertyChanged(nameof(AccountId));
                }
            }
        }
        private string __PrettyId;

        [JsonProperty(PropertyName = "PrettyId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string PrettyId
        {
            get { return __PrettyId; }

            set
            {
                if (value != __PrettyId)
                {
                    __PrettyId = value;
                    RaisePropertyChanged(nameof(PrettyId));
                }
            }
        }
        /// <summary>
        /// Class-typed properties like this one are stored as nested JSON through
        /// RoundtripDataHelper.FromObject in __Save and read back with ToObject in __Load. A null
        /// value removes the key.
        /// </summary>
        private StreetAddress __PickUpAddress;

        [JsonProperty(PropertyName = "PickUpAddress", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public StreetAddress PickUpAddress
        {
            get { return __PickUpAddress; }

            set
            {
                if (value != __PickUpAddress)
                {
                    __PickUpAddress = value;
                    RaisePropertyChanged(nameof(PickUpAddress));
                }
            }
        }
        private StreetAddress __DeliveryAddress;

        [JsonProperty(PropertyName = "DeliveryAddress", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public StreetAddress DeliveryAddress
        {
            get { return __DeliveryAddress; }

            set
            {
                if (value != __DeliveryAddress)
                {
                    __DeliveryAddress = value;
                    RaisePropertyChanged(nameof(DeliveryAddress));
                }
            }
        }
        /// <summary>
        /// For this property and WorkflowStatus, __Save omits the type's default value. A loaded
        /// document without the key therefore leaves the property at whatever it already held,
        /// which is the default on a fresh instance.
        /// </summary>
        private BelnorelOrderStatus __OrderStatus;

        [JsonProperty(PropertyName = "OrderStatus", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public BelnorelOrderStatus OrderStatus
        {
            get { return __OrderStatus; }

            set
            {
                if (value != __OrderStatus)
                {
                    __OrderStatus = value;
                    RaisePropertyChanged(nameof(OrderStatus));
                }
            }
        }
        private Phone __SenderPhone;

        [JsonProperty(PropertyName = "SenderPhone", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Phone SenderPhone
        {
            get { return __SenderPhone; }

            set
            {
                if (value != __SenderPhone)
                {
                    __SenderPhone = value;
                    RaisePropertyChanged(nameof(SenderPhone));
                }
            }
        }
        private Email __SenderEmail;

        [JsonProperty(PropertyName = "SenderEmail", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Email SenderEmail
        {
            get { return __SenderEmail; }

            set
            {
                if (value != __SenderEmail)
                {
                    __SenderEmail = value;
                    RaisePropertyChanged(nameof(SenderEmail));
                }
            }
        }
        private string __ManifestString;

        [JsonProperty(PropertyName = "ManifestString", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string ManifestString
        {
            get { return __ManifestString; }

            set
            {
                if (value != __ManifestString)
                {
                    __ManifestString = value;
                    RaisePropertyChanged(nameof(ManifestString));
                }
            }
        }
        private MivolinPostmatesDeliveryQuote __PostmatesDeliveryQuote;

        [JsonProperty(PropertyName = "PostmatesDeliveryQuote", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public MivolinPostmatesDeliveryQuote PostmatesDeliveryQuote
        {
            get { return __PostmatesDeliveryQuote; }

            set
            {
                if (value != __PostmatesDeliveryQuote)
                {
                    __PostmatesDeliveryQuote = value;
                    RaisePropertyChanged(nameof(PostmatesDeliveryQuote));
                }
            }
        }
        /// <summary>
        /// This property's JSON key is not its name. The attribute, __Load and __Save all use the
        /// same shorter key, so changing it in only one of those places would stop the value from
        /// round-tripping.
        /// </summary>
        private string __MivolinPostmatesDeliveryId;

        [JsonProperty(PropertyName = "PostmatesDelivery", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string MivolinPostmatesDeliveryId
        {
            get { return __MivolinPostmatesDeliveryId; }

            set
            {
                if (value != __MivolinPostmatesDeliveryId)
                {
                    __MivolinPostmatesDeliveryId = value;
                    RaisePropertyChanged(nameof(MivolinPostmatesDeliveryId));
                }
            }
        }
        private string __AbridgedPaymentCardId;

        [JsonProperty(PropertyName = "AbridgedPaymentCardId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string AbridgedPaymentCardId
        {
            get { return __AbridgedPaymentCardId; }

            set
            {
                if (value != __AbridgedPaymentCardId)
                {
                    __AbridgedPaymentCardId = value;
                    RaisePropertyChanged(nameof(AbridgedPaymentCardId));
                }
            }
        }
        private string __PaymentIntentId;

        [JsonProperty(PropertyName = "PaymentIntentId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string PaymentIntentId
        {
            get { return __PaymentIntentId; }

            set
            {
                if (value != __PaymentIntentId)
                {
                    __PaymentIntentId = value;
                    RaisePropertyChanged(nameof(PaymentIntentId));
                }
            }
        }
        private string __PaymentMethodId;

        [JsonProperty(PropertyName = "PaymentMethodId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string PaymentMethodId
        {
            get { return __PaymentMethodId; }

            set
            {
                if (value != __PaymentMethodId)
                {
                    __PaymentMethodId = value;
                    RaisePropertyChanged(nameof(PaymentMethodId));
                }
            }
        }
        private string __StripeCustomerId;

        [JsonProperty(PropertyName = "StripeCustomerId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string StripeCustomerId
        {
            get { return __StripeCustomerId; }

            set
            {
                if (value != __StripeCustomerId)
                {
                    __StripeCustomerId = value;
                    RaisePropertyChanged(nameof(StripeCustomerId));
                }
            }
        }
        /// <summary>
        /// DateTime is not nullable here, so default(DateTime) serves as "not set", and __Save
        /// drops the key when the value equals it.
        /// </summary>
        private DateTime __PlacedTimeUTC;

        [JsonProperty(PropertyName = "PlacedTimeUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime PlacedTimeUTC
        {
            get { return __PlacedTimeUTC; }

            set
            {
                if (value != __PlacedTimeUTC)
                {
                    __PlacedTimeUTC = value;
                    RaisePropertyChanged(nameof(PlacedTimeUTC));
                }
            }
        }
        /// <summary>
        /// Nullable dates are saved whenever HasValue is true and removed when they are null.
        /// </summary>
        private Nullable<DateTime> __PickUpEtaUTC;

        [JsonProperty(PropertyName = "PickUpEtaUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Nullable<DateTime> PickUpEtaUTC
        {
            get { return __PickUpEtaUTC; }

            set
            {
                if (value != __PickUpEtaUTC)
                {
                    __PickUpEtaUTC = value;
                    RaisePropertyChanged(nameof(PickUpEtaUTC));
                }
            }
        }
        private Nullable<DateTime> __DeliveryEtaUTC;

        [JsonProperty(PropertyName = "DeliveryEtaUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Nullable<DateTime> DeliveryEtaUTC
        {
            get { return __DeliveryEtaUTC; }

            set
            {
                if (value != __DeliveryEtaUTC)
                {
                    __DeliveryEtaUTC = value;
                    RaisePropertyChanged(nameof(DeliveryEtaUTC));
                }
            }
        }
        /// <summary>
        /// Because the save test is HasValue, a distance of 0 is still written as "Distance": 0;
        /// only null drops the key.
        /// </summary>
        private Nullable<int> __Distance;

        [JsonProperty(PropertyName = "Distance", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Nullable<int> Distance
        {
            get { return __Distance; }

            set
            {
                if (value != __Distance)
                {
                    __Distance = value;
                    RaisePropertyChanged(nameof(Distance));
                }
            }
        }
        private TimeZone __PickUpTimeZone;

        [JsonProperty(PropertyName = "PickUpTimeZone", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public TimeZone PickUpTimeZone
        {
            get { return __PickUpTimeZone; }

            set
            {
                if (value != __PickUpTimeZone)
                {
                    __PickUpTimeZone = value;
                    RaisePropertyChanged(nameof(PickUpTimeZone));
                }
            }
        }
        private TimeZone __DeliveryTimeZone;

        [JsonProperty(PropertyName = "DeliveryTimeZone", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public TimeZone DeliveryTimeZone
        {
            get { return __DeliveryTimeZone; }

            set
            {
                if (value != __DeliveryTimeZone)
                {
                    __DeliveryTimeZone = value;
                    RaisePropertyChanged(nameof(DeliveryTimeZone));
                }
            }
        }
        private Price __Total;

        [JsonProperty(PropertyName = "Total", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Price Total
        {
            get { return __Total; }

            set
            {
                if (value != __Total)
                {
                    __Total = value;
                    RaisePropertyChanged(nameof(Total));
                }
            }
        }
        private string __DriverNotes;

        [JsonProperty(PropertyName = "DriverNotes", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string DriverNotes
        {
            get { return __DriverNotes; }

            set
            {
                if (value != __DriverNotes)
                {
                    __DriverNotes = value;
                    RaisePropertyChanged(nameof(DriverNotes));
                }
            }
        }
        private string __ItemDescription;

        [JsonProperty(PropertyName = "ItemDescription", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string ItemDescription
        {
            get { return __ItemDescription; }

            set
            {
                if (value != __ItemDescription)
                {
                    __ItemDescription = value;
                    RaisePropertyChanged(nameof(ItemDescription));
                }
            }
        }
        private string __DiscountCode;

        [JsonProperty(PropertyName = "DiscountCode", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string DiscountCode
        {
            get { return __DiscountCode; }

            set
            {
                if (value != __DiscountCode)
                {
                    __DiscountCode = value;
                    RaisePropertyChanged(nameof(DiscountCode));
                }
            }
        }
        /// <summary>
        /// Flags like this one are written only when true, and false removes the key. When loading,
        /// a missing key leaves the property at its current value.
        /// </summary>
        private bool __UsedNewCustomerDiscount;

        [JsonProperty(PropertyName = "UsedNewCustomerDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool UsedNewCustomerDiscount
        {
            get { return __UsedNewCustomerDiscount; }

            set
            {
                if (value != __UsedNewCustomerDiscount)
                {
                    __UsedNewCustomerDiscount = value;
                    RaisePropertyChanged(nameof(UsedNewCustomerDiscount));
                }
            }
        }
        private bool __UsedSupportDiscount;

        [JsonProperty(PropertyName = "UsedSupportDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool UsedSupportDiscount
        {
            get { return __UsedSupportDiscount; }

            set
            {
                if (value != __UsedSupportDiscount)
                {
                    __UsedSupportDiscount = value;
                    RaisePropertyChanged(nameof(UsedSupportDiscount));
                }
            }
        }
        private bool __UsedOrderDiscount;

        [JsonProperty(PropertyName = "UsedOrderDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool UsedOrderDiscount
        {
            get { return __UsedOrderDiscount; }

            set
            {
                if (value != __UsedOrderDiscount)
                {
                    __UsedOrderDiscount = value;
                    RaisePropertyChanged(nameof(UsedOrderDiscount));
                }
            }
        }
        private bool __UsedAccountDiscount;

        [JsonProperty(PropertyName = "UsedAccountDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool UsedAccountDiscount
        {
            get { return __UsedAccountDiscount; }

            set
            {
                if (value != __UsedAccountDiscount)
                {
                    __UsedAccountDiscount = value;
                    RaisePropertyChanged(nameof(UsedAccountDiscount));
                }
            }
        }
        private bool __UsedReferrerDiscount;

        [JsonProperty(PropertyName = "UsedReferrerDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool UsedReferrerDiscount
        {
            get { return __UsedReferrerDiscount; }

            set
            {
                if (value != __UsedReferrerDiscount)
                {
                    __UsedReferrerDiscount = value;
                    RaisePropertyChanged(nameof(UsedReferrerDiscount));
                }
            }
        }
        private bool __RequiresSignature;

        [JsonProperty(PropertyName = "RequiresSignature", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool RequiresSignature
        {
            get { return __RequiresSignature; }

            set
            {
                if (value != __RequiresSignature)
                {
                    __RequiresSignature = value;
                    RaisePropertyChanged(nameof(RequiresSignature));
                }
            }
        }
        /// <summary>
        /// This flag defaults to true, so its storage is inverted: __Save writes the key only when
        /// the flag is false, and __Load sets it to true whenever the key is missing.
        /// </summary>
        private bool __SmsUpdates = true;

        [JsonProperty(PropertyName = "SmsUpdates", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        [DefaultValue(true)]
        public bool SmsUpdates
        {
            get { return __SmsUpdates; }

            set
            {
                if (value != __SmsUpdates)
                {
                    __SmsUpdates = value;
                    RaisePropertyChanged(nameof(SmsUpdates));
                }
            }
        }
        private Commission __Commission;

        [JsonProperty(PropertyName = "Commission", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Commission Commission
        {
            get { return __Commission; }

            set
            {
                if (value != __Commission)
                {
                    __Commission = value;
                    RaisePropertyChanged(nameof(Commission));
                }
            }
        }
        private string __Referrer;

        [JsonProperty(PropertyName = "Referrer", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string Referrer
        {
            get { return __Referrer; }

            set
            {
                if (value != __Referrer)
                {
                    __Referrer = value;
                    RaisePropertyChanged(nameof(Referrer));
                }
            }
        }
        private DiscountCode __ReferrerDiscount;

        [JsonProperty(PropertyName = "ReferrerDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DiscountCode ReferrerDiscount
        {
            get { return __ReferrerDiscount; }

            set
            {
                if (value != __ReferrerDiscount)
                {
                    __ReferrerDiscount = value;
                    RaisePropertyChanged(nameof(ReferrerDiscount));
                }
            }
        }
        private string __WorkflowName;

        [JsonProperty(PropertyName = "WorkflowName", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string WorkflowName
        {
            get { return __WorkflowName; }

            set
            {
                if (value != __WorkflowName)
                {
                    __WorkflowName = value;
                    RaisePropertyChanged(nameof(WorkflowName));
                }
            }
        }
        private string __WorkflowVersion;

        [JsonProperty(PropertyName = "WorkflowVersion", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string WorkflowVersion
        {
            get { return __WorkflowVersion; }

            set
            {
                if (value != __WorkflowVersion)
                {
                    __WorkflowVersion = value;
                    RaisePropertyChanged(nameof(WorkflowVersion));
                }
            }
        }
        private WorkflowStatus __WorkflowStatus;

        [JsonProperty(PropertyName = "WorkflowStatus", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public WorkflowStatus WorkflowStatus
        {
            get { return __WorkflowStatus; }

            set
            {
                if (value != __WorkflowStatus)
                {
                    __WorkflowStatus = value;
                    RaisePropertyChanged(nameof(WorkflowStatus));
                }
            }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Used by Couchbase to determine if an existing <see cref="BelnorelOrder"/>
        /// document is an <see cref="BelnorelOrder"/> or a derived model.
        /// </summary>
        private class BelnorelOrderFilter : IDocumentFilter<BelnorelOrder>
        {
            /// <summary>
            /// Built once in the static constructor and then shared by every ApplyFilter call, so
            /// each query gets the same expression tree.
            /// </summary>
            private static Expression<Func<BelnorelOrder, bool>> whereExpression;

            /// <summary>
            /// Static constructor.
            /// </summary>
            static BelnorelOrderFilter()
            {
                // The member is looked up by the string "__T" through PropertyOrField, so renaming
                // the __T property without changing this string makes the static constructor
                // throw.
                var p = Expression.Parameter(typeof(BelnorelOrder), "p");

                // (p.__T == "so")

                whereExpression = Expression.Lambda<Func<BelnorelOrder, bool>>(Expression.Equal(Expression.PropertyOrField(p, "__T"), Expression.Constant(BelnorelOrder.PersistedType)), p);
            }

            /// <inheritdoc/>
            public int Priority { get; set; }

            /// <inheritdoc/>
            /// <remarks>
            /// The filter ensures that: <![CDATA[(p.__T == "so")]]>.
            /// </remarks>
            public IQueryable<BelnorelOrder> ApplyFilter(IQueryable<BelnorelOrder> source)
            {
                // Only appends the tag condition to the query passed in; nothing runs until the
                // caller enumerates the result.
                return source.Where(whereExpression);
            }
        }

        #endregion

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces __O, so later __Save calls write into that object instead
            // of the old one.
            if (source != null)
            {
                __O = source;
            }

            // This covers an instance whose __O is null, such as one made by the protected
            // constructor with a null object.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Each key is read only if it is present. A missing key leaves the property with
            // whatever value it had, which on a fresh instance is the field's initial value.
            var property = __O.Property("Id");

            if (property != null)
            {
                // A string cast of a JSON null yields null, so "Id": null loads as a null Id, the
                // same as a missing key on a fresh instance.
                Id = (string)property.Value;
            }

            property = __O.Property("AccountId");

            if (property != null)
            {
                AccountId = (string)property.Value;
            }

            property = __O.Property("PrettyId");

            if (property != null)
            {
                PrettyId = (string)property.Value;
            }

            property = __O.Property("PickUpAddress");

            if (property != null)
            {
                // ToObject with the shared serializer builds a new object, so the property does
                // not refer to any token inside __O, and editing it does not change __O until the
                // next __Save.
                PickUpAddress = property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DeliveryAddress");

            if (property != null)
            {
                DeliveryAddress = property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("OrderStatus");

            if (property != null)
            {
                // An absent key leaves the status untouched, which pairs with __Save omitting the
                // default status.
                this.OrderStatus = property.Value.ToObject<BelnorelOrderStatus>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("SenderPhone");

            if (property != null)
            {
                SenderPhone = property.Value.ToObject<Phone>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("SenderEmail");

            if (property != null)
            {
                SenderEmail = property.Value.ToObject<Email>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("ManifestString");

            if (property != null)
            {
                ManifestString = (string)property.Value;
            }

            property = __O.Property("PostmatesDeliveryQuote");

            if (property != null)
            {
                PostmatesDeliveryQuote = property.Value.ToObject<MivolinPostmatesDeliveryQuote>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("PostmatesDelivery");

            if (property != null)
            {
                // This is read from the same shorter key that __Save writes, not from the
                // property's own name.
                MivolinPostmatesDeliveryId = (string)property.Value;
            }

            property = __O.Property("AbridgedPaymentCardId");

            if (property != null)
            {
                AbridgedPaymentCardId = (string)property.Value;
            }

            property = __O.Property("PaymentIntentId");

            if (property != null)
            {
                PaymentIntentId = (string)property.Value;
            }

            property = __O.Property("PaymentMethodId");

            if (property != null)
            {
                PaymentMethodId = (string)property.Value;
            }

            property = __O.Property("StripeCustomerId");

            if (property != null)
            {
                StripeCustomerId = (string)property.Value;
            }

            property = __O.Property("PlacedTimeUTC");

            if (property != null)
            {
                // A present key is converted even if it holds a default DateTime, so an explicit
                // default value in the JSON still loads.
                PlacedTimeUTC = property.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("PickUpEtaUTC");

            if (property != null)
            {
                PickUpEtaUTC = property.Value.ToObject<Nullable<DateTime>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DeliveryEtaUTC");

            if (property != null)
            {
                DeliveryEtaUTC = property.Value.ToObject<Nullable<DateTime>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Distance");

            if (property != null)
            {
                // "Distance": null converts to a null Nullable<int>, and "Distance": 12 loads as
                // 12.
                Distance = property.Value.ToObject<Nullable<int>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("PickUpTimeZone");

            if (property != null)
            {
                // Both time zones go through ToObject like the other nested values, so their JSON
                // layout is whatever the shared serializer produces for that type.
                PickUpTimeZone = property.Value.ToObject<TimeZone>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DeliveryTimeZone");

            if (property != null)
            {
                DeliveryTimeZone = property.Value.ToObject<TimeZone>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Total");

            if (property != null)
            {
                Total = property.Value.ToObject<Price>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DriverNotes");

            if (property != null)
            {
                DriverNotes = (string)property.Value;
            }

            property = __O.Property("ItemDescription");

            if (property != null)
            {
                ItemDescription = (string)property.Value;
            }

            property = __O.Property("DiscountCode");

            if (property != null)
            {
                this.DiscountCode = (string)property.Value;
            }

            property = __O.Property("UsedNewCustomerDiscount");

            if (property != null)
            {
                // The bool cast needs a JSON value that converts to bool; a JSON null at this key
                // throws instead of leaving the flag false.
                UsedNewCustomerDiscount = (bool)property.Value;
            }

            property = __O.Property("UsedSupportDiscount");

            if (property != null)
            {
                UsedSupportDiscount = (bool)property.Value;
            }

            property = __O.Property("UsedOrderDiscount");

            if (property != null)
            {
                UsedOrderDiscount = (bool)property.Value;
            }

            property = __O.Property("UsedAccountDiscount");

            if (property != null)
            {
                UsedAccountDiscount = (bool)property.Value;
            }

            property = __O.Property("UsedReferrerDiscount");

            if (property != null)
            {
                UsedReferrerDiscount = (bool)property.Value;
            }

            property = __O.Property("RequiresSignature");

            if (property != null)
            {
                RequiresSignature = (bool)property.Value;
            }

            property = __O.Property("SmsUpdates");

            if (property != null)
            {
                SmsUpdates = (bool)property.Value;
            }
            else
            {
                // This resets the flag to true even if it was false before loading, which matches
                // __Save omitting the key only when the flag is true.
                SmsUpdates = true;
            }

            property = __O.Property("Commission");

            if (property != null)
            {
                // A JSON null here converts to null, the same as the other nested values.
                this.Commission = property.Value.ToObject<Commission>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Referrer");

            if (property != null)
            {
                Referrer = (string)property.Value;
            }

            property = __O.Property("ReferrerDiscount");

            if (property != null)
            {
                ReferrerDiscount = property.Value.ToObject<DiscountCode>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("WorkflowName");

            if (property != null)
            {
                WorkflowName = (string)property.Value;
            }

            property = __O.Property("WorkflowVersion");

            if (property != null)
            {
                WorkflowVersion = (string)property.Value;
            }

            property = __O.Property("WorkflowStatus");

            if (property != null)
            {
                this.WorkflowStatus = property.Value.ToObject<WorkflowStatus>(RoundtripDataHelper.Serializer);
            }

            // Derived types pass isDerived as true and handle __T themselves; for this type the
            // key is mandatory.
            if (!isDerived)
            {
                property = __O.Property("__T");

                if (property == null)
                {
                    // The message is passed as the paramName argument of ArgumentNullException, so
                    // it shows up as the parameter name.
                    throw new ArgumentNullException("[BelnorelOrder.__T] property is required when deserializing.");
                }

                // This sets the cached tag, so __T reports the document's value. __Save later
                // writes the type tag into __O but does not change this cached value.
                __T = (string)property.Value;
            }
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // __Save writes into the existing __O rather than building a new object, so keys it
            // does not manage survive a load and save.
            if (__O == null)
            {
                __O = new JObject();
            }

            if (Id != null)
            {
                // Strings are stored as they are; a null string removes the key, while an empty
                // string is still written.
                __O["Id"] = Id;
            }
            else
            {
                __O.Remove("Id");
            }

            if (AccountId != null)
            {
                __O["AccountId"] = AccountId;
            }
            else
            {
                __O.Remove("AccountId");
            }

            if (PrettyId != null)
            {
                __O["PrettyId"] = PrettyId;
            }
            else
            {
                __O.Remove("PrettyId");
            }

            if (PickUpAddress != null)
            {
                // Nested values are converted with RoundtripDataHelper.FromObject, which is given
                // the owning type and the property name.
                __O["PickUpAddress"] = RoundtripDataHelper.FromObject(PickUpAddress, typeof(BelnorelOrder), "PickUpAddress");
            }
            else
            {
                __O.Remove("PickUpAddress");
            }

            if (DeliveryAddress != null)
            {
                __O["DeliveryAddress"] = RoundtripDataHelper.FromObject(DeliveryAddress, typeof(BelnorelOrder), "DeliveryAddress");
            }
            else
            {
                __O.Remove("DeliveryAddress");
            }

            if (this.OrderStatus != default(BelnorelOrderStatus))
            {
                __O["OrderStatus"] = RoundtripDataHelper.FromObject(this.OrderStatus, typeof(BelnorelOrder), "OrderStatus");
            }
            else
            {
                __O.Remove("OrderStatus");
            }

            if (SenderPhone != null)
            {
                __O["SenderPhone"] = RoundtripDataHelper.FromObject(SenderPhone, typeof(BelnorelOrder), "SenderPhone");
            }
            else
            {
                __O.Remove("SenderPhone");
            }

            if (SenderEmail != null)
            {
                __O["SenderEmail"] = RoundtripDataHelper.FromObject(SenderEmail, typeof(BelnorelOrder), "SenderEmail");
            }
            else
            {
                __O.Remove("SenderEmail");
            }

            if (ManifestString != null)
            {
                __O["ManifestString"] = ManifestString;
            }
            else
            {
                __O.Remove("ManifestString");
            }

            if (PostmatesDeliveryQuote != null)
            {
                // The nested quote value is replaced as a whole on each save, so any change made
                // directly to the old token in __O is overwritten.
                __O["PostmatesDeliveryQuote"] = RoundtripDataHelper.FromObject(PostmatesDeliveryQuote, typeof(BelnorelOrder), "PostmatesDeliveryQuote");
            }
            else
            {
                __O.Remove("PostmatesDeliveryQuote");
            }

            if (MivolinPostmatesDeliveryId != null)
            {
                // This is written under the shorter key that __Load reads, not under the
                // property's name.
                __O["PostmatesDelivery"] = MivolinPostmatesDeliveryId;
            }
            else
            {
                __O.Remove("PostmatesDelivery");
            }

            if (AbridgedPaymentCardId != null)
            {
                __O["AbridgedPaymentCardId"] = AbridgedPaymentCardId;
            }
            else
            {
                __O.Remove("AbridgedPaymentCardId");
            }

            if (PaymentIntentId != null)
            {
                __O["PaymentIntentId"] = PaymentIntentId;
            }
            else
            {
                __O.Remove("PaymentIntentId");
            }

            if (PaymentMethodId != null)
            {
                __O["PaymentMethodId"] = PaymentMethodId;
            }
            else
            {
                __O.Remove("PaymentMethodId");
            }

            if (StripeCustomerId != null)
            {
                __O["StripeCustomerId"] = StripeCustomerId;
            }
            else
            {
                __O.Remove("StripeCustomerId");
            }

            if (PlacedTimeUTC != default(DateTime))
            {
                // For example, an order whose PlacedTimeUTC was never set has no PlacedTimeUTC key
                // after saving.
                __O["PlacedTimeUTC"] = RoundtripDataHelper.FromObject(PlacedTimeUTC, typeof(BelnorelOrder), "PlacedTimeUTC");
            }
            else
            {
                __O.Remove("PlacedTimeUTC");
            }

            if (PickUpEtaUTC.HasValue)
            {
                __O["PickUpEtaUTC"] = RoundtripDataHelper.FromObject(PickUpEtaUTC, typeof(BelnorelOrder), "PickUpEtaUTC");
            }
            else
            {
                __O.Remove("PickUpEtaUTC");
            }

            if (DeliveryEtaUTC.HasValue)
            {
                __O["DeliveryEtaUTC"] = RoundtripDataHelper.FromObject(DeliveryEtaUTC, typeof(BelnorelOrder), "DeliveryEtaUTC");
            }
            else
            {
                __O.Remove("DeliveryEtaUTC");
            }

            if (Distance.HasValue)
            {
                // FromObject receives the nullable value itself, and HasValue has already ruled
                // out null here.
                __O["Distance"] = RoundtripDataHelper.FromObject(Distance, typeof(BelnorelOrder), "Distance");
            }
            else
            {
                __O.Remove("Distance");
            }

            if (PickUpTimeZone != null)
            {
                // Both time zones are dropped when null, so a document without them loads back
                // with the properties unchanged.
                __O["PickUpTimeZone"] = RoundtripDataHelper.FromObject(PickUpTimeZone, typeof(BelnorelOrder), "PickUpTimeZone");
            }
            else
            {
                __O.Remove("PickUpTimeZone");
            }

            if (DeliveryTimeZone != null)
            {
                __O["DeliveryTimeZone"] = RoundtripDataHelper.FromObject(DeliveryTimeZone, typeof(BelnorelOrder), "DeliveryTimeZone");
            }
            else
            {
                __O.Remove("DeliveryTimeZone");
            }

            if (Total != null)
            {
                __O["Total"] = RoundtripDataHelper.FromObject(Total, typeof(BelnorelOrder), "Total");
            }
            else
            {
                __O.Remove("Total");
            }

            if (DriverNotes != null)
            {
                __O["DriverNotes"] = DriverNotes;
            }
            else
            {
                __O.Remove("DriverNotes");
            }

            if (ItemDescription != null)
            {
                __O["ItemDescription"] = ItemDescription;
            }
            else
            {
                __O.Remove("ItemDescription");
            }

            if (this.DiscountCode != null)
            {
                __O["DiscountCode"] = this.DiscountCode;
            }
            else
            {
                __O.Remove("DiscountCode");
            }

            // Because false is omitted and true is written, a saved document lists only the
            // discount flags that are set.
            if (UsedNewCustomerDiscount)
            {
                __O["UsedNewCustomerDiscount"] = UsedNewCustomerDiscount;
            }
            else
            {
                __O.Remove("UsedNewCustomerDiscount");
            }

            if (UsedSupportDiscount)
            {
                __O["UsedSupportDiscount"] = UsedSupportDiscount;
            }
            else
            {
                __O.Remove("UsedSupportDiscount");
            }

            if (UsedOrderDiscount)
            {
                __O["UsedOrderDiscount"] = UsedOrderDiscount;
            }
            else
            {
                __O.Remove("UsedOrderDiscount");
            }

            if (UsedAccountDiscount)
            {
                __O["UsedAccountDiscount"] = UsedAccountDiscount;
            }
            else
            {
                __O.Remove("UsedAccountDiscount");
            }

            if (UsedReferrerDiscount)
            {
                __O["UsedReferrerDiscount"] = UsedReferrerDiscount;
            }
            else
            {
                __O.Remove("UsedReferrerDiscount");
            }

            if (RequiresSignature)
            {
                __O["RequiresSignature"] = RequiresSignature;
            }
            else
            {
                __O.Remove("RequiresSignature");
            }

            // The test is inverted here: SmsUpdates = false saves "SmsUpdates": false, while true
            // removes the key, and __Load restores true from its absence.
            if (!SmsUpdates)
            {
                __O["SmsUpdates"] = SmsUpdates;
            }
            else
            {
                __O.Remove("SmsUpdates");
            }

            if (this.Commission != null)
            {
                __O["Commission"] = RoundtripDataHelper.FromObject(this.Commission, typeof(BelnorelOrder), "Commission");
            }
            else
            {
                __O.Remove("Commission");
            }

            if (Referrer != null)
            {
                __O["Referrer"] = Referrer;
            }
            else
            {
                __O.Remove("Referrer");
            }

            if (ReferrerDiscount != null)
            {
                __O["ReferrerDiscount"] = RoundtripDataHelper.FromObject(ReferrerDiscount, typeof(BelnorelOrder), "ReferrerDiscount");
            }
            else
            {
                __O.Remove("ReferrerDiscount");
            }

            if (WorkflowName != null)
            {
                __O["WorkflowName"] = WorkflowName;
            }
            else
            {
                __O.Remove("WorkflowName");
            }

            if (WorkflowVersion != null)
            {
                __O["WorkflowVersion"] = WorkflowVersion;
            }
            else
            {
                __O.Remove("WorkflowVersion");
            }

            if (this.WorkflowStatus != default(WorkflowStatus))
            {
                __O["WorkflowStatus"] = RoundtripDataHelper.FromObject(this.WorkflowStatus, typeof(BelnorelOrder), "WorkflowStatus");
            }
            else
            {
                __O.Remove("WorkflowStatus");
            }

            // This always writes the type tag, not the __T property, so a value read from the
            // document or assigned to __T does not reach the saved JSON.
            __O["__T"] = PersistedType;

            // Returns __O itself, not a copy, so a caller's edits to it change this instance's
            // backing document.
            return __O;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text match the current properties; without it __O would still
            // hold the values from the last load or save.
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            // Apart from the formatting choice, this works the same as the parameterless ToString.
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A deep copy is returned, so edits to it leave __O alone, unlike the object that
            // __Save returns.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            // The output is compact JSON encoded as UTF-8, the same encoding CreateFrom(byte[])
            // decodes, so ToBytes output can be fed back in.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public BelnorelOrder DeepClone()
        {
            __Save();

            // The clone is built from a copied JObject and loaded through CreateFrom. It shares no
            // JSON with this instance, and it passes the __T check because __Save has just written
            // the key.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : BelnorelOrder, IRoundtripData
        {
            __Save();

            // With noClone set to true, the derived instance wraps this instance's __O, so saving
            // either one writes into the same object; by default a copy is made first.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // The same reference returns true before any saving happens.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // The as-cast makes any non-order argument unequal, and that includes null.
            var other = obj as BelnorelOrder;

            if (object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Both sides are saved so that their JSON reflects the current properties; as a side
            // effect, this writes into each object's __O.
            this.__Save();
            other.__Save();

            // Equality covers the whole saved JSON, including keys __Save does not manage, so two
            // orders with the same properties but different extra keys are unequal.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Only Id feeds the hash. Orders that are equal under Equals have identical JSON and
            // so the same Id, which keeps the hash consistent with Equals; orders with no Id all
            // hash to 0.
            var code = 0;

            if (Id != null)
            {
                code ^= Id.GetHashCode();
            }

            return code;
        }

        /// <summary>
        /// Holds the tag once it has been set or found in __O; null means the getter goes back to
        /// __O.
        /// </summary>
        private string cachedT;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }
                else
                {
                    // This is reached only while cachedT is null; a non-null tag found in __O is
                    // cached for later reads.
                    this.cachedT = (string)__O["__T"];

                    if (cachedT != null)
                    {
                        return cachedT;
                    }
                    else
                    {
                        // When neither the cache nor __O has a tag, the type tag is returned but
                        // not cached, so a tag added to __O later is still picked up.
                        return BelnorelOrder.PersistedType;
                    }
                }
            }
            set
            {
                // Setting null clears the cache, so the next read checks __O again.
                this.cachedT = value;
            }
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A null Id fails with NotSupportedException; an empty Id passes this check.
            Covenant.Requires<NotSupportedException>(Id != null, "Persistence key property [Id] cannot be NULL.");

            // Uses the same helper and tag as CreateKey, so the key can be computed from an Id
            // alone, without loading the order.
            return RoundtripDataHelper.GetPersistedKey(BelnorelOrder.PersistedType, Id );
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            // Saved first so that the stream receives the current properties.
            __Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the caller's
            // stream open, like CreateFrom, which also leaves its stream open.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                // JsonTextWriter's default formatting is compact, so this writes unindented JSON,
                // unlike WriteJsonToAsync.
                __O.WriteTo(writer);
            }
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();
            // JObject.ToString() produces indented JSON, so this path writes a different layout
            // than WriteJsonTo, always encoded as UTF-8; the stream is neither flushed nor closed
            // here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
