using Couchbase.Lite;
using Couchbase.Linq.Filters;
using Neon.Common;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Neon.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Text;

namespace Mivolin.App
{
    /// <summary>
    /// Persistable property type.
    /// </summary>
    public class MivolinDeliverySession : NotifyPropertyChanged, IRoundtripData, IPersistableType<MivolinDeliverySession>
    {
        //---------------------------------------------------------------------
        // These definitions describe the persisted type.

        /// <summary>
        /// Specifies the strongly typed persisted type code.
        /// </summary>
        public const string PersistedType = "lds";

        /// <summary>
        /// Document filter that limits queries to documents of this type.
        /// </summary>
        private class MivolinDeliverySessionFilter : IDocumentFilter<MivolinDeliverySession>
        {
            #pragma warning disable SA1214 // Readonly fields should appear before non-readonly fields
            static System.Linq.Expressions.Expression<Func<MivolinDeliverySession, bool>> whereExpression;
            #pragma warning restore SA1214 // Readonly fields should appear before non-readonly fields

            /// <summary>
            /// Static constructor.
            /// </summary>
            static MivolinDeliverySessionFilter()
            {
                var p = System.Linq.Expressions.Expression.Parameter(typeof(MivolinDeliverySession), "p");

                // This builds p => p.__T == "lds" once per process. The query provider can
                // translate the tree into a document-store predicate, which a compiled delegate
                // would not allow.
                whereExpression = System.Linq.Expressions.Expression.Lambda<Func<MivolinDeliverySession, bool>>(
                    System.Linq.Expressions.Expression.Equal(
                        System.Linq.Expressions.Expression.PropertyOrField(p, "__T"),
                        System.Linq.Expressions.Expression.Constant(PersistedType)),
                    p);
            }

            /// <inheritdoc/>
            public int Priority { get; set; }

            /// <inheritdoc/>
            public System.Linq.IQueryable<MivolinDeliverySession> ApplyFilter(System.Linq.IQueryable<MivolinDeliverySession> source)
            {
                // Every query over this type gets the type-code predicate added, so documents of
                // other types that share the store are never returned as this type.
                return source.Where(whereExpression);
            }
        }

        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Ensures that the Neon.Common package is referenced.
        /// </summary>
        static MivolinDeliverySession()
        {
            // The static constructor forces a dependency on Neon.Common to be resolved before any
            // member of this type is used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // This must run before querying this type. Until the filter is registered, queries are
            // not restricted to "lds" documents.
            DocumentFilterManager.SetFilter<MivolinDeliverySession>(new MivolinDeliverySessionFilter());
        }

        /// <summary>
        /// Constructs a new instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON source.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jsonText"/> is null.</exception>
        /// <remarks>
        /// <note>
        /// Only public editable .NET properties decorated with a 
        /// <see cref="JsonPropertyAttribute"/> will be copied.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static MivolinDeliverySession CreateFrom(string jsonText)
        {
            // An empty string is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the instance's backing document. Unknown properties in it
            // survive a later __Save and re-serialization.
            var instance = new MivolinDeliverySession(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Constructs a new instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jObject"/> is null.</exception>
        /// <remarks>
        /// <note>
        /// Only public editable .NET properties decorated with a 
        /// <see cref="JsonPropertyAttribute"/> will be copied.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static MivolinDeliverySession CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new MivolinDeliverySession(jObject);

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Constructs a new instance from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The input stream or <c>null</c>.</param>
        /// <param name="encoding">Optionally specifies the stream text encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream"/> is null.</exception>
        [DebuggerStepThrough]
        public static MivolinDeliverySession CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The stream is left open so the caller keeps ownership of it. BOM detection is off,
            // so the given encoding (UTF-8 by default) is always used.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                instance.__Load(isDerived: false);

                return instance;
            }
        }

        /// <summary>
        /// Constructs a new instance from JSON bytes.
        /// </summary>
        /// <param name="bytes">The input JSON bytes or <c>null</c>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bytes"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static MivolinDeliverySession CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. A leading byte-order mark is kept as a
            // character in the string.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Constructs a new instance from a stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream or <c>null</c>.</param>
        /// <param name="encoding">Optionally specifies the stream text encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream"/> is null.</exception>
        [DebuggerStepThrough]
        public static async System.Threading.Tasks.Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // This drops the captured synchronization context so the continuation does not return
            // to the UI thread.
            await Neon.Tasks.SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The whole stream is read into memory before parsing, so large inputs cost their
                // full size in a string.
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load(isDerived: false);

                return instance;
            }
        }

        /// <summary>
        /// Constructs a new instance from a <see cref="Neon.Net.JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="response"/> is null.</exception>
        [DebuggerStepThrough]
        public static MivolinDeliverySession CreateFrom(Neon.Net.JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty or null JsonText from the response surfaces as ArgumentNullException from
            // the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determine whether an instance also has type <c>lds</c>.
        /// </summary>
        /// <param name="instance">The instance being checked.</param>
        /// <returns><c>true</c> if the instance also has type <c>lds</c>, <c>false</c> if the instance is <c>null</c> or has a different type.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // This compares type codes only, so an instance of a derived class that keeps "lds"
            // also matches.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates the document key for this type and the arguments passed.
        /// </summary>
        /// <param name="args">The document argument values.</param>
        /// <returns>The formatted document key.</returns>
        /// <exception cref="ArgumentNullException">Thrown when one of the arguments is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // Keys are prefixed with the type code, so identical arguments for different types
            // give different keys.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Determines whether two instances have equal JSON.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the <b>JSON</b> representations are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(MivolinDeliverySession value1, MivolinDeliverySession value2)
        {
            // The casts to object avoid calling this operator recursively when checking for null.
            var value1IsNull = (object)value1 == null;
            var value2IsNull = (object)value2 == null;

            if (value1IsNull && value2IsNull)
            {
                return true;
            }
            else if (value1IsNull != value2IsNull)
            {
                return false;
            }

            // Both sides are saved as a side effect, so comparing instances rewrites their backing
            // JSON.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Determines whether two instances DO NOT have equal JSON.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the <b>JSON</b> representations are NOT equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(MivolinDeliverySession value1, MivolinDeliverySession value2)
        {
            // This is defined through == so the two operators cannot disagree.
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// This caches the type code. Null means it has not been read yet from __O.
        /// </summary>
        private string cachedT;
        private string __Id;
        private BelnorelOrder __Order;
        private User __User;
        private ConsumerAccount __Account;
        private TimeSpan? __Expiration;
        private MivolinDeliverySessionStatus __Status;
        private string __CampaignSource;
        private string __CampaignMedium;
        private string __CampaignName;
        private string __CampaignTerm;
        private string __CampaignContent;
        private string __Referrer;
        private DiscountCode __ReferralDiscount;

        /// <summary>
        /// Constructs an empty instance.
        /// </summary>
        [DebuggerStepThrough]
        public MivolinDeliverySession()
        {
            // A new instance starts with an empty document. __Save fills it, and the type code is
            // written on save.
            __T = PersistedType;
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source object.</param>
        [DebuggerStepThrough]
        protected MivolinDeliverySession(JObject jObject)
        {
            this.__T = PersistedType;
            // The caller's JObject is adopted, not copied, so later changes through either
            // reference are visible to the other.
            this.__O = jObject;
        }

        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get => __Id;

            set
            {
                // Change notification fires only on an actual change, so assigning the same value
                // causes no UI updates.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        [JsonProperty(PropertyName = "BelnorelOrder", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public BelnorelOrder Order
        {
            get => __Order;

            set
            {
                // Reference types are compared with their own equality, which for nested persisted
                // types may mean JSON equality rather than identity.
                if (value != __Order)
                {
                    __Order = value;
                    RaisePropertyChanged(nameof(Order));
                }
            }
        }

        [JsonProperty(PropertyName = "User", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public User User
        {
            get => __User;

            set
            {
                if (value != __User)
                {
                    __User = value;
                    RaisePropertyChanged(nameof(User));
                }
            }
        }

        [JsonProperty(PropertyName = "Account", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ConsumerAccount Account
        {
            get => __Account;

            set
            {
                if (value != __Account)
                {
                    __Account = value;
                    RaisePropertyChanged(nameof(Account));
                }
            }
        }

        [JsonProperty(PropertyName = "Expiration", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public TimeSpan? Expiration
        {
            get => __Expiration;

            set
            {
                if (value != __Expiration)
                {
                    __Expiration = value;
                    RaisePropertyChanged(nameof(Expiration));
                }
            }
        }

        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public MivolinDeliverySessionStatus Status
        {
            get => __Status;

            set
            {
                if (value != __Status)
                {
                    __Status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        [JsonProperty(PropertyName = "CampaignSource", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CampaignSource
        {
            get => __CampaignSource;

            set
            {
                if (value != __CampaignSource)
                {
                    __CampaignSource = value;
                    RaisePropertyChanged(nameof(CampaignSource));
                }
            }
        }

        [JsonProperty(PropertyName = "CampaignMedium", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CampaignMedium
        {
            get => __CampaignMedium;

            set
            {
                if (value != __CampaignMedium)
                {
                    __CampaignMedium = value;
                    RaisePropertyChanged(nameof(CampaignMedium));
                }
            }
        }

        [JsonProperty(PropertyName = "CampaignName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CampaignName
        {
            get => __CampaignName;

            set
            {
                if (value != __CampaignName)
                {
                    __CampaignName = value;
                    RaisePropertyChanged(nameof(CampaignName));
                }
            }
        }

        [JsonProperty(PropertyName = "CampaignTerm", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CampaignTerm
        {
            get => __CampaignTerm;

            set
            {
                if (value != __CampaignTerm)
                {
                    __CampaignTerm = value;
                    RaisePropertyChanged(nameof(CampaignTerm));
                }
            }
        }

        [JsonProperty(PropertyName = "CampaignContent", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CampaignContent
        {
            get => __CampaignContent;

            set
            {
                if (value != __CampaignContent)
                {
                    __CampaignContent = value;
                    RaisePropertyChanged(nameof(CampaignContent));
                }
            }
        }

        [JsonProperty(PropertyName = "Referrer", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Referrer
        {
            get => __Referrer;

            set
            {
                if (value != __Referrer)
                {
                    __Referrer = value;
                    RaisePropertyChanged(nameof(Referrer));
                }
            }
        }

        [JsonProperty(PropertyName = "ReferralDiscount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DiscountCode ReferralDiscount
        {
            get => __ReferralDiscount;

            set
            {
                if (value != __ReferralDiscount)
                {
                    __ReferralDiscount = value;
                    RaisePropertyChanged(nameof(ReferralDiscount));
                }
            }
        }

        /// <summary>
        /// Hydrate the instance from the raw JSON.
        /// </summary>
        /// <param name="source">The source JSON object being filled.</param>
        /// <param name="isDerived">Optionally indicates that this instance is extending another class.</param>
        /// <remarks>
        /// <para>
        /// This method is automatically generated and is not intended for use by
        /// application code.  This is public for use by derived class implementations.
        /// </para>
        /// <note>
        /// It is important that this doesn't actually do anything other than to make
        /// sure that the backing fields are initialized from the underlying <see cref="JObject"/>.  
        /// This implementation is on purpose.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Passing a source replaces the backing document, and any previous JObject is no
            // longer tracked.
            if (source != null)
            {
                this.__O = source;
            }

            // A null backing document is replaced with an empty one so the lookups below never
            // dereference null.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty prop;

            prop = this.__O.Property("Id");
            // Properties missing from the JSON leave the backing field unchanged rather than
            // resetting it. A reload over an existing instance therefore keeps values that the new
            // document lacks.
            if (prop != null)
            {
                // An explicit JSON null becomes a null string. A non-string token is converted by
                // the JToken explicit string operator.
                this.Id = (string)prop.Value;
            }

            prop = this.__O.Property("BelnorelOrder");
            if (prop != null)
            {
                // Nested objects are deserialized with the shared serializer so that settings
                // match those used by RoundtripDataHelper.FromObject in __Save.
                this.Order = prop.Value.ToObject<BelnorelOrder>(RoundtripDataHelper.Serializer);
            }

            prop = this.__O.Property("User");
            if (prop != null)
            {
                this.User = prop.Value.ToObject<User>(RoundtripDataHelper.Serializer);
            }

            prop = this.__O.Property("Account");
            if (prop != null)
            {
                this.Account = prop.Value.ToObject<ConsumerAccount>(RoundtripDataHelper.Serializer);
            }

            prop = this.__O.Property("Expiration");
            if (prop != null)
            {
                // A JSON null yields a null TimeSpan? here, which __Save then removes instead of
                // writing back as null.
                this.Expiration = prop.Value.ToObject<TimeSpan?>(RoundtripDataHelper.Serializer);
            }

            prop = this.__O.Property("Status");
            if (prop != null)
            {
                this.Status = prop.Value.ToObject<MivolinDeliverySessionStatus>(RoundtripDataHelper.Serializer);
            }

            prop = this.__O.Property("CampaignSource");
            if (prop != null)
            {
                this.CampaignSource = (string)prop.Value;
            }

            prop = this.__O.Property("CampaignMedium");
            if (prop != null)
            {
                this.CampaignMedium = (string)prop.Value;
            }

            prop = this.__O.Property("CampaignName");
            if (prop != null)
            {
                this.CampaignName = (string)prop.Value;
            }

            prop = this.__O.Property("CampaignTerm");
            if (prop != null)
            {
                this.CampaignTerm = (string)prop.Value;
            }

            prop = this.__O.Property("CampaignContent");
            if (prop != null)
            {
                this.CampaignContent = (string)prop.Value;
            }

            prop = this.__O.Property("Referrer");
            if (prop != null)
            {
                this.Referrer = (string)prop.Value;
            }

            prop = this.__O.Property("ReferralDiscount");
            if (prop != null)
            {
                this.ReferralDiscount = prop.Value.ToObject<DiscountCode>(RoundtripDataHelper.Serializer);
            }

            // Derived types pass isDerived as true so that only the most derived loader reads and
            // validates "__T". That keeps the check from running once per level of the hierarchy.
            if (!isDerived)
            {
                prop = this.__O.Property("__T");
                if (prop == null)
                {
                    // A document without "__T" is rejected here even though every field above has
                    // already been copied. A failed load can therefore leave the instance partly
                    // hydrated.
                    throw new ArgumentNullException($"[{nameof(MivolinDeliverySession)}.__T] property is required when deserializing.");
                }

                this.__T = (string)prop.Value;
            }
        }

        /// <summary>
        /// Persist the instance back to the underlying JSON.
        /// </summary>
        /// <returns>The updated <see cref="JObject"/>.</returns>
        /// <remarks>
        /// <para>
        /// This method is automatically generated and is not intended for use by
        /// application code.  This is public for use by derived class implementations.
        /// </para>
        /// <note>
        /// It is important that this doesn't actually do anything other than to ensure that the
        /// underlying <see cref="JObject"/> correctly reflects the current state of the instance fields.
        /// This implementation is on purpose.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id is always written, including as a JSON null, matching its Required.Always
            // contract. GetKey still refuses a null Id.
            this.__O["Id"] = this.Id;

            // Null references are removed from the JSON, not stored as JSON null, which keeps
            // documents small. On load a missing key and a removed key behave the same.
            if (this.Order == null)
            {
                if (this.__O.Property("BelnorelOrder") != null)
                {
                    this.__O.Remove("BelnorelOrder");
                }
            }
            else
            {
                // FromObject receives the owning type and property name, so conversion can depend
                // on which property is being saved, not only on the value.
                this.__O["BelnorelOrder"] = RoundtripDataHelper.FromObject(this.Order, typeof(MivolinDeliverySession), nameof(Order));
            }

            if (this.User == null)
            {
                if (this.__O.Property("User") != null)
                {
                    this.__O.Remove("User");
                }
            }
            else
            {
                this.__O["User"] = RoundtripDataHelper.FromObject(this.User, typeof(MivolinDeliverySession), nameof(User));
            }

            if (this.Account == null)
            {
                if (this.__O.Property("Account") != null)
                {
                    this.__O.Remove("Account");
                }
            }
            else
            {
                this.__O["Account"] = RoundtripDataHelper.FromObject(this.Account, typeof(MivolinDeliverySession), nameof(Account));
            }

            if (this.Expiration == null)
            {
                if (this.__O.Property("Expiration") != null)
                {
                    this.__O.Remove("Expiration");
                }
            }
            else
            {
                this.__O["Expiration"] = RoundtripDataHelper.FromObject(this.Expiration, typeof(MivolinDeliverySession), nameof(Expiration));
            }

            // Status is dropped from the JSON when it equals the enum default. Loading such a
            // document leaves Status at that same default, so the value still round-trips.
            if (this.Status == default(MivolinDeliverySessionStatus))
            {
                if (this.__O.Property("Status") != null)
                {
                    this.__O.Remove("Status");
                }
            }
            else
            {
                this.__O["Status"] = RoundtripDataHelper.FromObject(this.Status, typeof(MivolinDeliverySession), nameof(Status));
            }

            if (this.CampaignSource == null)
            {
                if (this.__O.Property("CampaignSource") != null)
                {
                    this.__O.Remove("CampaignSource");
                }
            }
            else
            {
                this.__O["CampaignSource"] = this.CampaignSource;
            }

            if (this.CampaignMedium == null)
            {
                if (this.__O.Property("CampaignMedium") != null)
                {
                    this.__O.Remove("CampaignMedium");
                }
            }
            else
            {
                this.__O["CampaignMedium"] = this.CampaignMedium;
            }

            if (this.CampaignName == null)
            {
                if (this.__O.Property("CampaignName") != null)
                {
                    this.__O.Remove("CampaignName");
                }
            }
            else
            {
                this.__O["CampaignName"] = this.CampaignName;
            }

            if (this.CampaignTerm == null)
            {
                if (this.__O.Property("CampaignTerm") != null)
                {
                    this.__O.Remove("CampaignTerm");
                }
            }
            else
            {
                this.__O["CampaignTerm"] = this.CampaignTerm;
            }

            if (this.CampaignContent == null)
            {
                if (this.__O.Property("CampaignContent") != null)
                {
                    this.__O.Remove("CampaignContent");
                }
            }
            else
            {
                this.__O["CampaignContent"] = this.CampaignContent;
            }

            if (this.Referrer == null)
            {
                if (this.__O.Property("Referrer") != null)
                {
                    this.__O.Remove("Referrer");
                }
            }
            else
            {
                this.__O["Referrer"] = this.Referrer;
            }

            if (this.ReferralDiscount == null)
            {
                if (this.__O.Property("ReferralDiscount") != null)
                {
                    this.__O.Remove("ReferralDiscount");
                }
            }
            else
            {
                this.__O["ReferralDiscount"] = RoundtripDataHelper.FromObject(this.ReferralDiscount, typeof(MivolinDeliverySession), nameof(ReferralDiscount));
            }

            // The type code is always written as the persisted constant, not the cached __T. A
            // document loaded with another "__T" is saved back as "lds".
            this.__O["__T"] = PersistedType;

            return this.__O;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Serializing always saves first, so the output reflects current field values and not
            // stale JSON.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Returns the object serialized as JSON.
        /// </summary>
        /// <param name="indented"><c>true</c> for human editable formatting.</param>
        /// <returns>The object serialized as JSON.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Creates a deep copy of the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/> clone.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // A clone is returned so that caller edits cannot corrupt this instance's backing
            // document.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance into UTF8 JSON bytes.
        /// </summary>
        /// <returns>The UTF8 bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Deep clones the document.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public MivolinDeliverySession DeepClone()
        {
            this.__Save();

            // The clone is reloaded through CreateFrom, which re-validates that "__T" is present.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Deep clones a document and returns a strong type.
        /// </summary>
        /// <typeparam name="T">Specifies the subtype.</typeparam>
        /// <param name="noClone">If <c>true</c>, the caller warrants that the document will not be modified and a clone is not required.</param>
        /// <returns>The new instance cast to the subtype.</returns>
        /// <exception cref="ArgumentException">
        /// Thrown when the conversion cannot be made because the new class is not exactly the same class
        /// or is a subclass of the source class.
        /// </exception>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : MivolinDeliverySession, IRoundtripData
        {
            this.__Save();

            // With noClone the new instance shares this instance's JObject, and edits through
            // either object affect both.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as MivolinDeliverySession;
            if ((object)other == null)
            {
                return false;
            }

            // Save both instances to be sure that the underlying JSON
            // reflects the current states of both objects before doing
            // a comparison.

            this.__Save();
            other.__Save();

            // Equality is structural on the saved JSON, so two instances with the same field
            // values are equal even if they are different objects. Any properties in the JSON that
            // this class does not model also take part in the comparison.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (this.Id != null)
            {
                // Only Id feeds the hash, which stays consistent with Equals because equal JSON
                // implies equal Id. The hash changes if Id is changed while the instance sits in a
                // hashed collection. With a null Id the hash is 0.
                hashCode = hashCode ^ this.Id.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Returns the type code for the instance.
        /// </summary>
        [JsonProperty(PropertyName = "__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include, Order = 0), DefaultValue(null)]
        public string __T
        {
            get
            {
                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // The type code is read lazily from the underlying JSON and cached, so a document
                // loaded with a different "__T" keeps reporting that code until the setter
                // replaces it. A null result is not cached, and the persisted code is returned
                // instead.
                this.cachedT = (string)this.__O[nameof(__T)];

                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                return PersistedType;
            }

            set => this.cachedT = value;
        }

        /// <summary>
        /// Returns the object's unique key.
        /// </summary>
        /// <returns>The persisted document key.</returns>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A document cannot be stored without a key, so a null Id is refused before any key is
            // formatted.
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            // This uses the same formatting as CreateKey(Id), so a key built from an Id matches
            // the stored key for an instance with that Id.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, this.Id);
        }

        /// <summary>
        /// Serializes the instance as JSON into a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The writer uses StreamWriter's default UTF-8 encoding.
            using (var writer = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// Serializes the instance as JSON into a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async System.Threading.Tasks.Task WriteJsonToAsync(Stream stream)
        {
            await Neon.Tasks.SyncContext.ClearAsync;

            __Save();

            // This writes UTF-8 bytes of the JSON text, which is indented by JObject.ToString by
            // default, unlike ToBytes, which writes compact JSON.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
