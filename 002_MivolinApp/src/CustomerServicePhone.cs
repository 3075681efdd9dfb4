using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Represents an Amazon Connect phone number used for receiving customer service calls.
    /// </summary>
    public class CustomerServicePhone : Neon.Data.NotifyPropertyChanged, Neon.Data.IRoundtripData, Neon.Data.IPersistableType<global::Mivolin.App.CustomerServicePhone>
    {
        /// <summary>
        /// Identifies the type of object implemented by this class: <b>csp</b>
        /// </summary>
        public const string PersistedType = "csp";
        /// <summary>
        /// Used to filter the bucket contents on side.
        /// </summary>
        private class CustomerServicePhoneFilter :
            Couchbase.Linq.Filters.IDocumentFilter<CustomerServicePhone>
        {
            /// <summary>
            /// The where expression.
            /// </summary>
            static Expression<Func<CustomerServicePhone, bool>> whereExpression;

            /// <summary>
            /// Static constructor.
            /// </summary>
            static CustomerServicePhoneFilter()
            {
                // Built once: p => p.__T == "csp". The property is named by a string, so renaming
                // __T fails when this type is initialized, not at compile time.
                var p = Expression.Parameter(typeof(CustomerServicePhone), "p");

                whereExpression =
                    Expression.Lambda<Func<CustomerServicePhone, bool>>(
                        Expression.Equal(Expression.PropertyOrField(p, "__T"), Expression.Constant(CustomerServicePhone.PersistedType)), p);
            }

            /// <summary>
            /// The filter priority.
            /// </summary>
            public int Priority { get; set; }

            /// <summary>
            /// Applies the filter.
            /// </summary>
            /// <param name="source">The source queryable.</param>
            /// <returns>The filtered queryable.</returns>
            public IQueryable<CustomerServicePhone> ApplyFilter(IQueryable<CustomerServicePhone> source)
            {
                // Every Couchbase.Linq query for this type gets this condition, so documents of
                // other types in the same bucket are skipped.
                return source.Where(whereExpression);
            }
        }

        /// <summary>
        /// Initializes the sub-class.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Registers the filter above. Queries issued before this call don't carry the __T
            // condition.
            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter(new CustomerServicePhoneFilter());
        }

        static CustomerServicePhone()
        {
            // This ensures that the [Neon.Common.dll] assembly will be
            // included into the output directory when building apps that
            // reference this assembly.
            //
            // See the note in [NeonHelper.PackageReferenceToNeonCommonIsRequired()]
            // for more information.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the JSON text passed.
        /// </para>
        /// <note>
        /// Properties on JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="jsonText">The JSON text to be parsed.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerServicePhone CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same exception as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing __O itself, so extra properties survive a
            // round trip.
            var instance = new CustomerServicePhone(Neon.Data.RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the <see cref="JObject"/> passed.
        /// </para>
        /// <note>
        /// Properties on the <see cref="JObject"/> passed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerServicePhone CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is wrapped without copying, and later saves write into it.
            var instance = new CustomerServicePhone(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the JSON text in the <see cref="Stream"/> passed.
        /// </para>
        /// <note>
        /// Properties on the JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="stream">The read-readable <see cref="Stream" /> containing the JSON text.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerServicePhone CreateFrom(Stream stream, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerServicePhone instance;

            // leaveOpen leaves ownership of the stream with the caller. Byte-order marks don't
            // switch the given encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // An empty stream reads as "" and throws ArgumentNullException in the string
                // overload.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from a byte array encoded for UTF8.
        /// </summary>
        /// <param name="bytes">The bytes to be parsed.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerServicePhone CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. An empty array throws in the string overload.
            var instance = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Asynchronously creates an instance from the JSON text in the <see cref="Stream"/> passed.
        /// </para>
        /// <note>
        /// Properties on the JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="stream">The read-readable <see cref="Stream" /> containing the JSON text.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, System.Text.Encoding encoding = null)
        {
            // The rest of the method runs without the caller's synchronization context.
            await Neon.Tasks.SyncContext.ClearAsync;

            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerServicePhone instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Implicity casts a <see cref="JsonResponse"/> into <see cref="global::Mivolin.App.CustomerServicePhone"/>.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The parsed type.</returns>
        [DebuggerStepThrough]
        public static CustomerServicePhone CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Only the JSON text is used, so an empty body throws like an empty string.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the type is the same as <see cref="PersistedType"/>.
        /// </summary>
        /// <param name="instance">The object instance to be tested.</param>
        /// <returns><c>true</c> if <paramref name="instance" /> implements <see cref="PersistedType" />.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(Neon.Data.IPersistableType instance) => instance?.__T == PersistedType;

        /// <summary>
        /// Returns the document key to be used when persisting an instance with
        /// the key values passed to a document database.
        /// </summary>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args) => Neon.Data.RoundtripDataHelper.GetPersistedKey(PersistedType, args);

        /// <summary>
        /// The equals operator.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns><c>true</c> when equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerServicePhone value1, CustomerServicePhone value2)
        {
            // Casting to object compares references, so this null test doesn't call back into this
            // operator.
            var isValue1Null = (object)value1 == null;
            var isValue2Null = (object)value2 == null;

            if (isValue1Null == isValue2Null)
            {
                if (isValue1Null)
                {
                    return true;
                }

                // Both non-null: equality is decided by Equals on the saved JSON.
                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The not-equals operator.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns><c>true</c> when not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerServicePhone value1, CustomerServicePhone value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an empty instance.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerServicePhone()
        {
            // Seeding the cached type makes __T read "csp" without consulting __O.
            this.__T = PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor: JSON backed.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected CustomerServicePhone(JObject jObject)
        {
            // __Load replaces this with the stored __T unless it is called with isDerived.
            this.__T = PersistedType;
            this.__O = jObject;
        }

        /// <summary>
        /// The phone number record ID.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return this.__Id; }
            set
            {
                if (value != this.__Id)
                {
                    this.__Id = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private string __Id;

        /// <summary>
        /// The phone number including the dialing prefix.
        /// </summary>
        [JsonProperty(PropertyName = "Phone", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public Phone Phone
        {
            get { return this.__Phone; }
            set
            {
                if (value != this.__Phone)
                {
                    this.__Phone = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private Phone __Phone;

        /// <summary>
        /// Identifies the phone number type.
        /// </summary>
        [JsonProperty(PropertyName = "PhoneNumberType", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public PhoneNumberType PhoneNumberType
        {
            get { return this.__PhoneNumberType; }
            set
            {
                if (value != this.__PhoneNumberType)
                {
                    this.__PhoneNumberType = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private PhoneNumberType __PhoneNumberType;

        /// <summary>
        /// Optionally indicates that the service phone is currently in use.
        /// </summary>
        [JsonProperty(PropertyName = "InUse", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        public bool InUse
        {
            get { return this.__InUse; }
            set
            {
                if (value != this.__InUse)
                {
                    this.__InUse = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private bool __InUse;

        /// <summary>
        /// Used to associate an order with a service phone number.
        /// </summary>
        [JsonProperty(PropertyName = "OrderId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string OrderId
        {
            get { return this.__OrderId; }
            set
            {
                if (value != this.__OrderId)
                {
                    this.__OrderId = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private string __OrderId;

        /// <summary>
        /// The Amazon Connect service name.
        /// </summary>
        [JsonProperty(PropertyName = "ServiceName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string ServiceName
        {
            get { return this.__ServiceName; }
            set
            {
                if (value != this.__ServiceName)
                {
                    this.__ServiceName = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private string __ServiceName;

        /// <summary>
        /// Contains the Amazon Connect phone number's contact flow.
        /// </summary>
        [JsonProperty(PropertyName = "ContactFlow", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ContactFlow ContactFlow
        {
            get { return this.__ContactFlow; }
            set
            {
                if (value != this.__ContactFlow)
                {
                    this.__ContactFlow = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private ContactFlow __ContactFlow;

        /// <summary>
        /// Reloads the current instance.
        /// </summary>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Save the source if necessary and then wrap the
            // class around it.

            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Each property is assigned only when present. A key missing from the source leaves
            // the current value in place on reload.
            var pId = this.__O.Property("Id");

            if (pId != null)
            {
                this.Id = (string)pId.Value;
            }

            var pPhone = this.__O.Property("Phone");

            if (pPhone != null)
            {
                // Converted with the shared roundtrip serializer, matching the FromObject calls in
                // __Save.
                this.Phone = pPhone.Value.ToObject<Phone>(Neon.Data.RoundtripDataHelper.Serializer);
            }

            var pPhoneNumberType = this.__O.Property("PhoneNumberType");

            if (pPhoneNumberType != null)
            {
                this.PhoneNumberType = pPhoneNumberType.Value.ToObject<PhoneNumberType>(Neon.Data.RoundtripDataHelper.Serializer);
            }

            var pInUse = this.__O.Property("InUse");

            if (pInUse != null)
            {
                this.InUse = (bool)pInUse.Value;
            }

            var pOrderId = this.__O.Property("OrderId");

            if (pOrderId != null)
            {
                this.OrderId = (string)pOrderId.Value;
            }

            var pServiceName = this.__O.Property("ServiceName");

            if (pServiceName != null)
            {
                this.ServiceName = (string)pServiceName.Value;
            }

            var pContactFlow = this.__O.Property("ContactFlow");

            if (pContactFlow != null)
            {
                this.ContactFlow = pContactFlow.Value.ToObject<ContactFlow>(Neon.Data.RoundtripDataHelper.Serializer);
            }

            // Skipped when isDerived is true. Otherwise a document without __T is rejected even
            // though every field above has already loaded.
            if (!isDerived)
            {
                var pType = this.__O.Property("__T");

                if (pType == null)
                {
                    throw new ArgumentNullException("[CustomerServicePhone.__T] property is required when deserializing.");
                }

                // Overrides the constructor's "csp", so __T reports what the document actually
                // held.
                this.__T = (string)pType.Value;
            }
        }

        /// <summary>
        /// Saves the current instance to JSON.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id, Phone, PhoneNumberType and InUse are always written, nulls included, matching
            // their Include handling. The optional members below are removed when null or default.
            // For example, OrderId null and ServiceName "x" save with no "OrderId" key and
            // "ServiceName":"x".
            this.__O["Id"] = this.Id;
            this.__O["Phone"] = Neon.Data.RoundtripDataHelper.FromObject(this.Phone, typeof(global::Mivolin.App.CustomerServicePhone), "Phone");
            this.__O["PhoneNumberType"] = Neon.Data.RoundtripDataHelper.FromObject(this.PhoneNumberType, typeof(global::Mivolin.App.CustomerServicePhone), "PhoneNumberType");
            this.__O["InUse"] = this.InUse;

            // A null OrderId removes the key, so the JSON doesn't keep an order link after it has
            // been cleared.
            if (this.OrderId == null)
            {
                if (this.__O.Property("OrderId") != null)
                {
                    this.__O.Remove("OrderId");
                }
            }
            else
            {
                this.__O["OrderId"] = this.OrderId;
            }

            if (this.ServiceName == null)
            {
                if (this.__O.Property("ServiceName") != null)
                {
                    this.__O.Remove("ServiceName");
                }
            }
            else
            {
                this.__O["ServiceName"] = this.ServiceName;
            }

            // A default ContactFlow is removed rather than written.
            if (this.ContactFlow == default(global::Mivolin.App.ContactFlow))
            {
                if (this.__O.Property("ContactFlow") != null)
                {
                    this.__O.Remove("ContactFlow");
                }
            }
            else
            {
                this.__O["ContactFlow"] = Neon.Data.RoundtripDataHelper.FromObject(this.ContactFlow, typeof(global::Mivolin.App.CustomerServicePhone), "ContactFlow");
            }

            // Always writes "csp", whatever __T currently returns, so every saved document matches
            // the query filter.
            this.__O["__T"] = PersistedType;
            return this.__O;
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect the current property values.
            this.__Save();

            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to have the JSON text indented.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the instance into a <see cref="JObject"/>.
        /// </summary>
        /// <returns>The converted <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // A deep clone, so changes the caller makes don't reach this instance.
            return Neon.Data.RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serialize the instance as a UTF8 encoded byte array.
        /// </summary>
        /// <returns>The generated byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return System.Text.Encoding.UTF8.GetBytes(Neon.Data.RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// <para>
        /// Creates a deep-copy of the instance using an intermediate JSON serialization.
        /// </para>
        /// <note>
        /// This method specifically avoids assigning nested/inner instances to preserve
        /// any misc/extra JSON properties so that scenarios like <c>derived-types</c>
        /// will be handled intelligently.
        /// </note>
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public global::Mivolin.App.CustomerServicePhone DeepClone()
        {
            __Save();
            // The copy is built from a clone of the saved JSON, so it keeps the unmodelled
            // properties and shares nothing with this instance.
            return CreateFrom(Neon.Data.RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Creates a potentially derived type from the current instance.
        /// </summary>
        /// <typeparam name="T">Specifies the target type.</typeparam>
        /// <param name="noClone">
        /// Optionally specify that the current instance's
        /// <see cref="__O" /> itself is to be passed to the
        /// new instance's constructor rather than a clone of it.
        /// This defaults to <c>false</c> which is the safest and
        /// also the most costly option.
        /// </param>
        /// <returns>The newly created target type instance.</returns>
        /// <remarks>
        /// Setting <paramref name="noClone"/> to <c>true</c> will leave
        /// the current instance useless since its <see cref="__O" /> has
        /// been transfered to the new instance.  Use this with great care
        /// and be sure to never again use the current instance and that the
        /// target type constructor performs some small amount of initialization
        /// work at most.
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerServicePhone, Neon.Data.IRoundtripData
        {
            __Save();
            // With noClone the new instance takes this instance's __O. This instance must not be
            // used afterwards.
            return Neon.Data.RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : Neon.Data.RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares the instance against another value.
        /// </summary>
        /// <param name="obj">The other value.</param>
        /// <returns><c>true</c> if the values are identical.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var rdObj = obj as global::Mivolin.App.CustomerServicePhone;

            if (rdObj == null)
            {
                return false;
            }

            // Both sides are saved first, so Equals rewrites both backing objects. Unmodelled
            // properties also take part in the comparison.
            this.__Save();
            rdObj.__Save();

            return JToken.DeepEquals(this.__O, rdObj.__O);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // The hash uses Id only. Instances that Equals treats as equal have the same Id and so
            // the same hash, and a null Id hashes to 0. Changing Id while an instance sits in a
            // hash set changes its hash.
            var hash = 0;

            if (this.Id != null)
            {
                hash ^= this.Id.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Returns the type of the object, which helps with document database scenarios.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [System.ComponentModel.DefaultValue((string)null)]
        public string __T
        {
            get
            {
                // The cached value wins. Both constructors set it, so the lookups below run only
                // after __T has been set to null.
                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // The value read here is cached, so later edits to __O["__T"] aren't seen.
                this.cachedT = (string)this.__O["__T"];

                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // Never null: falls back to "csp" when neither the cache nor the JSON holds a
                // type.
                return PersistedType;
            }

            set { this.cachedT = value; }
        }
        private string cachedT;

        /// <summary>
        /// Returns the document key to be used when persisting this instance to a
        /// document database.
        /// </summary>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A null Id throws rather than producing a key with a missing part.
            if (Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            // Combines the type prefix with Id, the same pieces CreateKey is given.
            return Neon.Data.RoundtripDataHelper.GetPersistedKey(PersistedType, Id);
        }

        /// <summary>
        /// Serialize the instance into a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The JSON writer is flushed but leaves the StreamWriter and the target stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }

        /// <summary>
        /// Serialize the instance into a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await Neon.Tasks.SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() produces indented text, unlike ToBytes(). The stream is left open
            // here.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
