using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;

using Couchbase.Linq.Filters;

namespace Mivolin.App
{
    /// <summary>
    /// RoundtripData&lt;/&gt; type.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    #pragma warning disable 0618 // disable obsolete compiler warnings
    #pragma warning disable 0612 // disable obsolete compiler warnings
    public class DiscountCode : NotifyPropertyChanged, IRoundtripData, IPersistableType<DiscountCode>, IPersistableType
    {
        /// <summary>
        /// Property values live in the backing fields, and __O holds the JSON they are loaded from
        /// and saved to. __O only matches the fields after __Save runs. Each saved document also
        /// carries "__T" set to "dc", which is how queries tell discount codes apart from other
        /// documents.
        /// </summary>
        static DiscountCode()
        {
            #pragma warning disable 0618, 0612, 612
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
            #pragma warning restore 0618, 0612, 612
        }

        /// <summary>
        /// The <b>T</b> type identifier used when serializing instances of this type.
        /// </summary>
        public const string PersistedType = "dc";

        /// <summary>
        /// This method will be called once on application startup to allow type specific
        /// initializations.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Registers the filter that adds __T == "dc" to LINQ queries over DiscountCode.
            // Documents of other types in the same database are then excluded, which is why this
            // must run before any such query.
            DocumentFilterManager.SetFilter(new DiscountCodeFilter());
        }

        /// <summary>
        /// Parses an instance from a JSON string.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jsonText" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DiscountCode CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null and never
            // reaches the deserializer.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new DiscountCode(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Copies the JSON values into the properties. It throws when the JSON has no "__T"
            // key.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" /> instance.
        /// </summary>
        /// <param name="jObject">THe input JSON object.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DiscountCode CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new DiscountCode(jObject);

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the character encoding to be applied when decoding
        /// the input data.  This defaults to <see cref="Encoding.UTF8" />.
        /// </param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DiscountCode CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            DiscountCode instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed. Passing false
            // for detection means a byte-order mark does not switch the given encoding.
            using (var reader = new StreamReader(stream, encoding, false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static DiscountCode CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8. Unlike the stream overloads, this one has no
            // encoding parameter.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the character encoding to be applied when decoding
        /// the input data.  This defaults to <see cref="Encoding.UTF8" />.
        /// </param>
        /// <returns>The instance.</returns>
        /// <remarks>
        /// <note>
        /// You must use a <paramref name="encoding" /> that matches the way the stream was
        /// originally encoded.
        /// </note>
        /// <note>
        /// <b>IMPORTANT:</b> This method leaves the input stream open by design so you'll
        /// be able to continue using the stream after the call.  It will be your responsibility
        /// to close the stream.
        /// </note>
        /// </remarks>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clears the synchronization context before any read is awaited.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            DiscountCode instance;

            using (var reader = new StreamReader(stream, encoding, false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            // The result is typed as object, so callers must cast it to DiscountCode.
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DiscountCode CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A null or empty JsonText throws ArgumentNullException naming jsonText, not response.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether a given instance is the same type as this.
        /// </summary>
        /// <param name="instance">The instance being evaluated.</param>
        /// <returns><c>true</c> if the instance is this type.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            // A null instance is reported as not matching instead of throwing.
            if (instance == null)
            {
                return false;
            }

            // For a DiscountCode, __T falls back to "dc" when neither the cache nor the JSON holds
            // a value.
            return instance.__T == DiscountCode.PersistedType;
        }

        /// <summary>
        /// Returns the persistence key for this type.
        /// </summary>
        /// <param name="args">The persistence key arguments.</param>
        /// <returns>The persistence key.</returns>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // CreateKey(id) makes the same call GetKey makes with Id, so both yield the same key
            // for the same Id.
            return RoundtripDataHelper.GetPersistedKey(DiscountCode.PersistedType, args);
        }

        /// <summary>
        /// Normalizes reference type comparison code to do the right thing.
        /// </summary>
        /// <param name="value1">The first value..</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(DiscountCode value1, DiscountCode value2)
        {
            // ReferenceEquals is used here so the null checks do not call this operator again and
            // recurse.
            bool isNull1 = ReferenceEquals(value1, null);
            bool isNull2 = ReferenceEquals(value2, null);

            if (isNull1 || isNull2)
            {
                if (isNull1 && isNull2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Two non-null instances are compared by their saved JSON through Equals, not by
                // reference.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Normalizes reference type comparison code to do the right thing when checking for inequality.
        /// </summary>
        /// <param name="value1">The first value..</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are NOT equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(DiscountCode value1, DiscountCode value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Manages LINQ queries for this type.
        /// </summary>
        private class DiscountCodeFilter : IDocumentFilter<DiscountCode>
        {
            private static Expression<Func<DiscountCode, bool>> whereExpression;

            static DiscountCodeFilter()
            {
                // Built once and shared by every query. It is an expression tree comparing the __T
                // member with the constant "dc", so the query provider can translate it instead of
                // running a delegate.
                var parameter = Expression.Parameter(typeof(DiscountCode), "p");

                whereExpression = Expression.Lambda<Func<DiscountCode, bool>>(
                    Expression.Equal(
                        Expression.PropertyOrField(parameter, "__T"),
                        Expression.Constant(DiscountCode.PersistedType)),
                    parameter);
            }

            //-----------------------------------------------------------------
            // Implementation

            /// <inheritdoc/>
            public int Priority
            {
                get; set;
            }

            /// <inheritdoc/>
            public IQueryable<DiscountCode> ApplyFilter(IQueryable<DiscountCode> source)
            {
                return source.Where(whereExpression);
            }
        }

        /// <summary>
        /// Returns the raw <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; } = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerStepThrough]
        public DiscountCode()
        {
            // Only cachedT is set here. "__T" reaches the JSON when __Save runs.
            this.__T = DiscountCode.PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" /> instance.</param>
        [DebuggerStepThrough]
        protected DiscountCode(JObject jObject)
        {
            this.__T  = DiscountCode.PersistedType;
            // The given object is used as is, not copied, so later __Save calls write into the
            // caller's JObject.
            this.__O  = jObject;
        }

        /// <summary>
        /// Id.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        [DefaultValue("")]
        public string Id
        {
            get { return __Id; }

            set
            {
                // Assigning the value already held raises no PropertyChanged event. Because __Load
                // goes through these setters, loading raises events only for values that change.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// Id starts as "" rather than null. __Save treats "" as absent, and __Load maps an absent
        /// Id back to "".
        /// </summary>
        private string __Id = "";

        /// <summary>
        /// DiscountType.
        /// </summary>
        [JsonProperty(PropertyName = "DiscountType", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public DiscountType DiscountType
        {
            get { return __DiscountType; }

            set
            {
                if (value != __DiscountType)
                {
                    __DiscountType = value;
                    RaisePropertyChanged(nameof(DiscountType));
                }
            }
        }

        private DiscountType __DiscountType;

        /// <summary>
        /// Name.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return __Name; }

            set
            {
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        private string __Name;

        /// <summary>
        /// Description.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Description
        {
            get { return __Description; }

            set
            {
                if (value != __Description)
                {
                    __Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        private string __Description;

        /// <summary>
        /// Amount.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public decimal Amount
        {
            get { return __Amount; }

            set
            {
                if (value != __Amount)
                {
                    __Amount = value;
                    RaisePropertyChanged(nameof(Amount));
                }
            }
        }

        private decimal __Amount;

        /// <summary>
        /// UsageLimit.
        /// </summary>
        [JsonProperty(PropertyName = "UsageLimit", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public int UsageLimit
        {
            get { return __UsageLimit; }

            set
            {
                if (value != __UsageLimit)
                {
                    __UsageLimit = value;
                    RaisePropertyChanged(nameof(UsageLimit));
                }
            }
        }

        private int __UsageLimit;

        /// <summary>
        /// Uses by all customers.
        /// </summary>
        [JsonProperty(PropertyName = "Uses", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int Uses
        {
            get { return __Uses; }

            set
            {
                if (value != __Uses)
                {
                    __Uses = value;
                    RaisePropertyChanged(nameof(Uses));
                }
            }
        }

        private int __Uses;

        /// <summary>
        /// AccountUsageLimit.
        /// </summary>
        [JsonProperty(PropertyName = "AccountUsageLimit", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int AccountUsageLimit
        {
            get { return __AccountUsageLimit; }

            set
            {
                if (value != __AccountUsageLimit)
                {
                    __AccountUsageLimit = value;
                    RaisePropertyChanged(nameof(AccountUsageLimit));
                }
            }
        }

        private int __AccountUsageLimit;

        /// <summary>
        /// Enabled.
        /// </summary>
        [JsonProperty(PropertyName = "Enabled", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return __Enabled; }

            set
            {
                if (value != __Enabled)
                {
                    __Enabled = value;
                    RaisePropertyChanged(nameof(Enabled));
                }
            }
        }

        /// <summary>
        /// The field starts at true to match the DefaultValue attribute and __Load's default for a
        /// missing key.
        /// </summary>
        private bool __Enabled = true;

        /// <summary>
        /// Indicates that the code can only be used on new customers who have never
        /// subscribed.
        /// </summary>
        [JsonProperty(PropertyName = "NewCustomers", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue(true)]
        public bool NewCustomers
        {
            get { return __NewCustomers; }

            set
            {
                if (value != __NewCustomers)
                {
                    __NewCustomers = value;
                    RaisePropertyChanged(nameof(NewCustomers));
                }
            }
        }

        private bool __NewCustomers = true;

        /// <summary>
        /// ExpirationDate.
        /// </summary>
        [JsonProperty(PropertyName = "ExpirationDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? ExpirationDate
        {
            get { return __ExpirationDate; }

            set
            {
                if (value != __ExpirationDate)
                {
                    __ExpirationDate = value;
                    RaisePropertyChanged(nameof(ExpirationDate));
                }
            }
        }

        private DateTime? __ExpirationDate;

        /// <summary>
        /// Called to load the properties from the underlying <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The optional source <see cref="JObject" />.</param>
        /// <exception cref="ArgumentNullException">Thrown if <b>__T</b> cannot be determined.</exception>
        /// <param name="isDerived">Optionally specifies that a derived type is loading from the JSON.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            var property = __O.Property("Id");

            if (property != null)
            {
                // The string cast accepts a JSON null and produces a null Id, which GetKey then
                // rejects.
                Id = (string)property.Value;
            }
            else
            {
                // Unlike most properties, Id is reset when its key is missing, so reloading from a
                // source without Id clears the previous value.
                Id = "";
            }

            property = __O.Property("DiscountType");

            if (property != null)
            {
                // A missing key leaves DiscountType and the other properties without an else
                // branch at their current values. Reloading into an existing instance can
                // therefore keep stale values.
                DiscountType = property.Value.ToObject<DiscountType>(RoundtripDataHelper.Serializer); ;
            }

            property = __O.Property("Name");

            if (property != null)
            {
                Name = (string)property.Value;
            }

            property = __O.Property("Description");

            if (property != null)
            {
                Description = (string)property.Value;
            }

            property = __O.Property("Amount");

            if (property != null)
            {
                // These numeric casts throw if the JSON value is null or is not a number.
                Amount = (decimal)property.Value;
            }

            property = __O.Property("UsageLimit");

            if (property != null)
            {
                UsageLimit = (int)property.Value;
            }

            property = __O.Property("Uses");

            if (property != null)
            {
                Uses = (int)property.Value;
            }

            property = __O.Property("AccountUsageLimit");

            if (property != null)
            {
                AccountUsageLimit = (int)property.Value;
            }

            property = __O.Property("Enabled");

            if (property != null)
            {
                // The bool cast throws on a JSON null.
                Enabled = (bool)property.Value;
            }
            else
            {
                // A missing key means true. This matches __Save, which removes the key when the
                // value is true. Example: Enabled false saves as "Enabled": false, while true
                // saves nothing and loads back as true.
                Enabled = true;
            }

            property = __O.Property("NewCustomers");

            if (property != null)
            {
                NewCustomers = (bool)property.Value;
            }
            else
            {
                // Same rule as Enabled: an absent key reads as true.
                NewCustomers = true;
            }

            property = __O.Property("ExpirationDate");

            if (property != null)
            {
                ExpirationDate = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer); ;
            }

            // A derived type passes isDerived so this __T check and assignment are skipped here.
            if (!isDerived)
            {
                property = __O.Property("__T");

                if (property == null)
                {
                    // A document without a "__T" key is rejected, even though the __T getter would
                    // otherwise fall back to "dc".
                    throw new ArgumentNullException($"[{nameof(DiscountCode)}.__T] property is required when deserializing.");
                }

                // NOTE: [__T] is not a notifying property.

                this.__T = (string)property.Value;
            }
        }

        /// <summary>
        /// Called to persist the properties to the underlying <see cref="JObject" />.
        /// </summary>
        /// <returns>The persisted <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Each property at its default is removed from the JSON instead of being written. The
            // defaults are "" for Id, null for strings and the date, zero for numbers, the enum's
            // zero value, and true for the two flags. An absent key and a default therefore read
            // back the same, except where __Load leaves the old value in place.
            if (Id == "")
            {
                if (this.__O.Property("Id") != null)
                {
                    this.__O.Remove("Id");
                }
            }
            else
            {
                this.__O["Id"] = Id;
            }

            if (DiscountType == default(DiscountType))
            {
                if (this.__O.Property("DiscountType") != null)
                {
                    this.__O.Remove("DiscountType");
                }
            }
            else
            {
                this.__O["DiscountType"] = RoundtripDataHelper.FromObject(DiscountType, typeof(DiscountCode), "DiscountType");
            }

            if (Name == null)
            {
                if (this.__O.Property("Name") != null)
                {
                    this.__O.Remove("Name");
                }
            }
            else
            {
                this.__O["Name"] = Name;
            }

            if (Description == null)
            {
                if (this.__O.Property("Description") != null)
                {
                    this.__O.Remove("Description");
                }
            }
            else
            {
                this.__O["Description"] = Description;
            }

            // Zero for Amount, UsageLimit, Uses or AccountUsageLimit removes the key. A fresh
            // instance reloaded from that JSON reads zero, but an existing instance keeps whatever
            // it held before.
            if (Amount == decimal.Zero)
            {
                if (this.__O.Property("Amount") != null)
                {
                    this.__O.Remove("Amount");
                }
            }
            else
            {
                this.__O["Amount"] = Amount;
            }

            if (UsageLimit == 0)
            {
                if (this.__O.Property("UsageLimit") != null)
                {
                    this.__O.Remove("UsageLimit");
                }
            }
            else
            {
                this.__O["UsageLimit"] = UsageLimit;
            }

            if (Uses == 0)
            {
                if (this.__O.Property("Uses") != null)
                {
                    this.__O.Remove("Uses");
                }
            }
            else
            {
                this.__O["Uses"] = Uses;
            }

            if (AccountUsageLimit == 0)
            {
                if (this.__O.Property("AccountUsageLimit") != null)
                {
                    this.__O.Remove("AccountUsageLimit");
                }
            }
            else
            {
                this.__O["AccountUsageLimit"] = AccountUsageLimit;
            }

            if (Enabled == true)
            {
                if (this.__O.Property("Enabled") != null)
                {
                    this.__O.Remove("Enabled");
                }
            }
            else
            {
                this.__O["Enabled"] = Enabled;
            }

            if (NewCustomers == true)
            {
                if (this.__O.Property("NewCustomers") != null)
                {
                    this.__O.Remove("NewCustomers");
                }
            }
            else
            {
                this.__O["NewCustomers"] = NewCustomers;
            }

            if (!ExpirationDate.HasValue)
            {
                if (this.__O.Property("ExpirationDate") != null)
                {
                    this.__O.Remove("ExpirationDate");
                }
            }
            else
            {
                this.__O["ExpirationDate"] = RoundtripDataHelper.FromObject(ExpirationDate, typeof(DiscountCode), "ExpirationDate");
            }

            // __T is written last and always as "dc", whatever the __T property currently returns.
            this.__O["__T"] = DiscountCode.PersistedType;

            return this.__O;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a JSON string.
        /// </summary>
        /// <param name="indented">
        /// Optionally pass <c>true</c> to indent the JSON (easier to read).
        /// Thais defaults to <c>false</c> to optimal serialization performance.
        /// </param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the raw underlying <see cref="JObject" />.
        /// </summary>
        /// <returns>The JSON object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // Returns a deep copy, so edits to the result never reach this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance to a byte array.
        /// </summary>
        /// <returns>The serialized bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep instance clone.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public DiscountCode DeepClone()
        {
            __Save();
            // Saving first means the clone includes property changes not yet written to __O.
            return DiscountCode.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance into its derived equivalent.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifies that the current object fields should be linked
        /// directly to the returned object without cloning.  This defaults
        /// to <c>false</c>.
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <remarks>
        /// <note>
        /// The <typeparamref name="T" /> must be the type of the derived
        /// type with the <see cref="RoundtripObjTypeAttribute" />.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : DiscountCode, IRoundtripData
        {
            __Save();
            // With noClone, the derived instance shares this object's __O, so saves on either one
            // write into the same JSON.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as DiscountCode;
            // This == goes through the operator above, which handles null without calling Equals.
            if (value == null)
            {
                return false;
            }

            // Both sides are saved, which mutates their __O and sets "__T" to "dc", before the
            // comparison. Unmapped keys in __O also count.
            __Save();
            value.__Save();

            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so instances cannot serve as keys in dictionaries or hash sets.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Holds an optional cached copy of the <b>__T</b> property.  <b>DO NOT USE THIS!</b>.
        /// </summary>
        private string cachedT;

        /// <summary>
        /// Used to customize the deserialization type.  This works a bit differently for persisted types.
        /// Persisted types will have a dynamically generated property called <c>__T</c> that is persisted
        /// in the underlying <see cref="JObject"/> that records the exact fixed type a document was
        /// serialized with.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                // The cached value wins over the JSON. A value set by a constructor or __Load
                // stays even if __O["__T"] changes later.
                if (cachedT != null)
                {
                    return cachedT;
                }

                // A missing "__T" key yields null here, and the getter falls through to "dc". __O
                // must not be null at this point, or the indexer throws.
                cachedT = (string)this.__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                return DiscountCode.PersistedType;
            }

            set
            {
                cachedT = value;
            }
        }

        /// <summary>
        /// Returns the persistence key for this type.
        /// </summary>
        /// <returns>The persistence key.</returns>
        /// <exception cref="Exception">Thrown if the instance has not been configured correctly.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Only null is rejected. An empty Id still produces a key.
            if (Id == null)
            {
                throw new NotSupportedException($@"Persistence key property [{nameof(Id)}] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(DiscountCode.PersistedType, Id);
        }

        /// <summary>
        /// Returns a JSON representation of this type.  Note that this will have
        /// side effects when any property's type is a custom type because this
        /// method will persist any property values to the underlying <see cref="JObject" />
        /// before serializing which could cause default values of correct types
        /// to be encoded as <c>null</c>.
        /// </summary>
        /// <param name="stream">The <see cref="MemoryStream" />.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JSON writer also disposes the StreamWriter, which leaves the stream
            // open. The stream is therefore still open when this returns.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Returns a JSON representation of this type asynchronously.  Note that this will have
        /// side effects when any property's type is a custom type because this
        /// method will persist any property values to the underlying <see cref="JObject" />
        /// before serializing which could cause default values of correct types
        /// to be encoded as <c>null</c>.
        /// </summary>
        /// <param name="stream">The <see cref="MemoryStream" />.</param>
        /// <remarks>
        /// <note>
        /// This method uses a crude task-based function to write the serialized bytes to the stream.
        /// If you need optimal async performance then you should use async streams and IO operations
        /// instead of the <see cref="Stream"/> class.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, so this output differs in whitespace from
            // WriteJsonTo and ToString(). This method leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
#pragma warning restore 0618
#pragma warning restore 0612
