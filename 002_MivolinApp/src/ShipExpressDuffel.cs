using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Text;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Tasks;

using Couchbase.Lite;
using Couchbase.Lite.Query;
using Couchbase.Linq;
using Couchbase.Linq.Filters;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Mivolin.App
{
    /// <summary>
    /// The delivery duffel for the Ship Express group of tasks.
    /// </summary>
    public class ShipExpressDuffel : NotifyPropertyChanged, IRoundtripData, IPersistableType<ShipExpressDuffel>
    {
        static ShipExpressDuffel()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance by parsing a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jsonText" /> is <c>null</c> or empty.</exception>
        [DebuggerStepThrough]
        public static ShipExpressDuffel CreateFrom(string jsonText)
        {
            // Empty text is rejected with the same exception as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes the backing document. __Load then requires a __T key in
            // it and throws without one.
            var instance = new ShipExpressDuffel(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates an instance by reading a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jObject" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static ShipExpressDuffel CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is kept, not copied, so __Save later writes into it, including
            // the __T key.
            var instance = new ShipExpressDuffel(jObject);
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates an instance by reading a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static ShipExpressDuffel CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // A byte order mark does not change the encoding. The caller's stream stays open and
            // is read from its current position to its end.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());
                instance.__Load(isDerived: false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by parsing a UTF-8 encoded byte array.
        /// </summary>
        /// <param name="bytes">The UTF-8 encoded bytes.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bytes" /> is <c>null</c> or empty.</exception>
        [DebuggerStepThrough]
        public static ShipExpressDuffel CreateFrom(byte[] bytes)
        {
            // An empty array passes this check and is then rejected by CreateFrom(string).
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Asynchronously creates an instance by reading a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>A task with the new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continues without the caller's synchronization context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is typed as object, so callers must cast it to ShipExpressDuffel.
                var instance = CreateFrom(await reader.ReadToEndAsync());
                instance.__Load(isDerived: false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by reading the <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static ShipExpressDuffel CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Persistence type.
        /// </summary>
        public const string PersistedType = "sed";

        /// <summary>
        /// Initializes the type with the <b>Couchbase.Linq</b> document filter.
        /// This essentially appends a <b>__T = '{PersistedType}</b> 
        /// where condition to queries against the <b>Bucket</b>.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Call this once before querying. Afterwards Couchbase.Linq queries over this type
            // only return documents whose __T equals PersistedType.
            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter<ShipExpressDuffel>(new ShipExpressDuffelFilter());
        }

        /// <summary>
        /// Returns <c>true</c> when an instance is the same .NET type as this type.
        /// </summary>
        /// <param name="instance">The instance being tested.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // This tests the stored type tag, not the .NET type. Any IPersistableType whose __T
            // equals PersistedType matches.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Returns the type's persivance key for a instance or key properties.  Or a single object or multiple objects as variable arguments.
        /// </summary>
        /// <param name="args">The object, objects, array of objects, or object properties used to construct the key.</param>
        /// <returns>The persistance key string.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="args" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // For a single key value this gives the same string as GetKey on an instance with that
            // Id, since both pass PersistedType and a one-element array.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Compares two objects for equality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator == (ShipExpressDuffel value1, ShipExpressDuffel value2)
        {
            // Casting to object compares references and avoids re-entering this operator.
            bool n1 = (object)value1 == null;
            bool n2 = (object)value2 == null;

            if (n1 != n2)
            {
                return false;
            }
            else if (n1)
            {
                return true;
            }
            else
            {
                return value1.Equals(value2);
            }
        }
        
        /// <summary>
        /// Compares two objects for inequality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(ShipExpressDuffel value1, ShipExpressDuffel value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        private string __Id;
        private string __AccountId;
        private ObservableCollection<string> __BagIds;
        private StreetAddress __DeliveryAddress;
        private DateTime __CreatedAt;
        private DateTime __DeliveryDeadline;
        private string __AccountName;
        private string __PrettyId;
        private string __TagColor;
        private ShipmentStatus __Status;

        /// <summary>
        /// Describes the underlying <see cref="JObject" />.
        /// </summary>
		[JsonIgnoreAttribute]
		public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public ShipExpressDuffel()
        {
            // Sets the cached tag so __T reads PersistedType even before __O holds a __T key.
            this.__T = PersistedType;
            __O = new JObject();
        }

        /// <summary>
        /// Internal constructor used by the static <b>CreateFrom()</b> methods.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected ShipExpressDuffel(JObject jObject)
        {
            // __Load later replaces this with the __T read from the JSON.
            this.__T = PersistedType;
            __O = jObject;
        }

        /// <summary>
        /// Property: <b>Id</b>: Document identifier.
        /// </summary>		
        [JsonProperty(PropertyName = "Id", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string Id
        {
            // The JsonProperty settings apply to serializer-driven reads. __Load reads keys by
            // hand and leaves a missing Id unset rather than failing.
            get { return this.__Id; }
            set 
            {
                if (value != this.__Id)
                {
                    this.__Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>AccountId</b>: Associated account Id.
        /// </summary>		
        [JsonProperty(PropertyName = "AccountId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string AccountId
        {
            get { return this.__AccountId; }
            set 
            {
                if (value != this.__AccountId)
                {
                    this.__AccountId = value;
                    RaisePropertyChanged("AccountId");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>BagIds</b>: ID of the item to ship.
        /// </summary>		
        [JsonProperty(PropertyName = "BagIds", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public ObservableCollection<string> BagIds
        {
            get { return this.__BagIds; }
            set 
            {
                // This compares references. A different collection with the same items still
                // raises PropertyChanged, while adding or removing items in the same collection
                // does not.
                if (value != this.__BagIds)
                {
                    this.__BagIds = value;
                    RaisePropertyChanged("BagIds");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>DeliveryAddress</b>: Address to ship item to.
        /// </summary>		
        [JsonProperty(PropertyName = "DeliveryAddress", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public StreetAddress DeliveryAddress
        {
            get { return this.__DeliveryAddress; }
            set 
            {
                if (value != this.__DeliveryAddress)
                {
                    this.__DeliveryAddress = value;
                    RaisePropertyChanged("DeliveryAddress");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>CreatedAt</b>: Request creation date.
        /// </summary>		
        [JsonProperty(PropertyName = "CreatedAt", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public DateTime CreatedAt
        {
            get { return this.__CreatedAt; }
            set 
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as equal and raises nothing.
                if (value != this.__CreatedAt)
                {
                    this.__CreatedAt = value;
                    RaisePropertyChanged("CreatedAt");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>DeliveryDeadline</b>: Target delivery date.
        /// </summary>		
        [JsonProperty(PropertyName = "DeliveryDeadline", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public DateTime DeliveryDeadline
        {
            get { return this.__DeliveryDeadline; }
            set 
            {
                if (value != this.__DeliveryDeadline)
                {
                    this.__DeliveryDeadline = value;
                    RaisePropertyChanged("DeliveryDeadline");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>AccountName</b>: Name of account that requested the pickup.
        /// </summary>		
        [JsonProperty(PropertyName = "AccountName", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string AccountName
        {
            get { return this.__AccountName; }
            set 
            {
                if (value != this.__AccountName)
                {
                    this.__AccountName = value;
                    RaisePropertyChanged("AccountName");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>PrettyId</b>: Request identifier that's displayed in the app.
        /// </summary>		
        [JsonProperty(PropertyName = "PrettyId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string PrettyId
        {
            get { return this.__PrettyId; }
            set 
            {
                if (value != this.__PrettyId)
                {
                    this.__PrettyId = value;
                    RaisePropertyChanged("PrettyId");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>TagColor</b>: Account tag color.
        /// </summary>		
        [JsonProperty(PropertyName = "TagColor", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string TagColor
        {
            get { return this.__TagColor; }
            set 
            {
                if (value != this.__TagColor)
                {
                    this.__TagColor = value;
                    RaisePropertyChanged("TagColor");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>Status</b>: Current shipment status.
        /// </summary>		
        [JsonProperty(PropertyName = "Status", Required = Required.Default, DefaultValueHandling= DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public ShipmentStatus Status
        {
            get { return this.__Status; }
            set 
            {
                if (value != this.__Status)
                {
                    this.__Status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }
        
        /// <summary>
        /// Used internally to populate an empty instance with a <see cref="JObject" />.
        /// </summary>
        /// <param name="source">An optional source <see cref="JObject" />. This defaults to the current <see cref="JObject" />.</param>
        /// <param name="isDerived">
        /// Pass as <c>true</c> when the data was created from a derived type when <see cref="__Load(JObject,bool)" /> is called.  This
        /// is used to remove the __T property from the <see cref="JObject" /> so this property won't confuse
        /// the serializer.  Set this to <c>false</c> for new base type instances.
        /// </param>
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

            JProperty jProperty;

            jProperty = this.__O.Property("Id");
            if (jProperty != null)
            {
                this.Id = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("AccountId");
            if (jProperty != null)
            {
                this.AccountId = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("BagIds");
            if (jProperty != null)
            {
                // Each load builds a new collection, so handlers attached to the previous
                // collection's CollectionChanged no longer see later changes.
                this.BagIds = jProperty.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("DeliveryAddress");
            if (jProperty != null)
            {
                this.DeliveryAddress = jProperty.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("CreatedAt");
            if (jProperty != null)
            {
                this.CreatedAt = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("DeliveryDeadline");
            if (jProperty != null)
            {
                this.DeliveryDeadline = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("AccountName");
            if (jProperty != null)
            {
                this.AccountName = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("PrettyId");
            if (jProperty != null)
            {
                this.PrettyId = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("TagColor");
            if (jProperty != null)
            {
                this.TagColor = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Status");
            if (jProperty != null)
            {
                // A missing Status key leaves the current value, which on a fresh instance is the
                // enum's zero value. This matches __Save omitting zero.
                this.Status = jProperty.Value.ToObject<ShipmentStatus>(RoundtripDataHelper.Serializer);
            }

            // Base loads require __T in the JSON. All properties above are already assigned when
            // this throws, so a caller that catches it holds a partly loaded instance.
            if (!isDerived)
            {
                jProperty = this.__O.Property("__T");
                if (jProperty == null)
                {
                    throw new ArgumentNullException("[ShipExpressDuffel.__T] property is required when deserializing.");
                }

                // A tag other than PersistedType is accepted and kept, and SameTypeAs then reports
                // false for this instance.
                this.__T = (string)jProperty.Value;
            }
        }

        /// <summary>
        /// Called internally to persist an instance back to its underlying <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }
        
            // Required properties are always written, even when null (as JSON null) or when a
            // DateTime holds its default value. Only the optional properties below are removed
            // when null.
            this.__O["Id"] = this.Id;
            this.__O["AccountId"] = this.AccountId;
            this.__O["BagIds"] = RoundtripDataHelper.FromObject(this.BagIds, typeof(ShipExpressDuffel), "BagIds");
            this.__O["DeliveryAddress"] = RoundtripDataHelper.FromObject(this.DeliveryAddress, typeof(ShipExpressDuffel), "DeliveryAddress");
            this.__O["CreatedAt"] = RoundtripDataHelper.FromObject(this.CreatedAt, typeof(ShipExpressDuffel), "CreatedAt");
            this.__O["DeliveryDeadline"] = RoundtripDataHelper.FromObject(this.DeliveryDeadline, typeof(ShipExpressDuffel), "DeliveryDeadline");

            if (this.AccountName == null)
            {
                if (this.__O.Property("AccountName") != null)
                {
                    this.__O.Remove("AccountName");
                }
            }
            else
            {
                this.__O["AccountName"] = (string)this.AccountName;
            }

            if (this.PrettyId == null)
            {
                if (this.__O.Property("PrettyId") != null)
                {
                    this.__O.Remove("PrettyId");
                }
            }
            else
            {
                this.__O["PrettyId"] = (string)this.PrettyId;
            }

            if (this.TagColor == null)
            {
                if (this.__O.Property("TagColor") != null)
                {
                    this.__O.Remove("TagColor");
                }
            }
            else
            {
                this.__O["TagColor"] = (string)this.TagColor;
            }

            // The enum's zero value is treated as unset and its key removed. On load a missing key
            // leaves the field at its default, which is also zero, so the value round-trips.
            if (this.Status == 0)
            {
                if (this.__O.Property("Status") != null)
                {
                    this.__O.Remove("Status");
                }
            }
            else
            {
                this.__O["Status"] = RoundtripDataHelper.FromObject(this.Status, typeof(ShipExpressDuffel), "Status");
            }
            
            // Persist: __T

            this.__O["__T"] = PersistedType;

            // The __T key written just above is always PersistedType, not the __T property. A
            // different tag loaded from JSON is therefore overwritten in the document while the
            // __T property keeps reporting it.
            return this.__O;
        }

        /// <summary>
        /// Serializes the instance to a JSON formated string.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first writes pending property changes and the __T tag into __O.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a JSON formated string.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to indent the structure.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the <see cref="JObject"/> representation for this instance.
        /// </summary>
        /// <returns>A <see cref="JObject"/> object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // The clone keeps callers from changing this instance's backing document.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// UTF-8 encodes the JSON instance.
        /// </summary>
        /// <returns>The encoded bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of the instance.
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public ShipExpressDuffel DeepClone()
        {
            this.__Save();
            return ShipExpressDuffel.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Ceates a derived instance from this one.
        /// </summary>
        /// <typeparam name="T">The type of the target derived instance.</typeparam>
        /// <param name="noClone">Optional, performs a deep-clone by default.</param>
        /// <returns>The new derived instance.</returns>
        /// <remarks>
        /// Note that <paramref name="noClone" /> defaults to <c>false</c> so this
        /// method will perform a deep-clone of the underlying <see cref="JObject"/> and
        /// use its copy of the <see cref="JObject" /> when constructing the new derived instance.
        /// Pass <c>true</c> to disable the cloning and use the same <see cref="JObject"/> instance.
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : ShipExpressDuffel, IRoundtripData
        {
            this.__Save();
            // With noClone the derived instance shares this JObject, so a __Save on either one
            // overwrites keys the other wrote.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Standard equality comparer.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        /// <returns><c>true</c> when the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as ShipExpressDuffel;
            if ((object)value == null)
            {
                return false;
            }

            // Both sides are saved first, so unsaved changes and keys this type does not model are
            // compared. Both documents carry the same __T after saving.
            this.__Save();
            value.__Save();

            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Standard hash code helper.
        /// </summary>
        /// <returns>The hash code.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // The hash uses Id only. Equal instances have equal JSON and so equal Ids, which keeps
            // this consistent with Equals, and a null Id hashes to 0. Changing Id while the
            // instance sits in a hash set or dictionary strands it under the old hash.
            int code = 0;

            if (Id != null)
            {
                code ^= Id.GetHashCode();
            }

            return code;
        }

        /// <summary>
        /// Once set, the cached tag no longer follows __T changes made directly in __O.
        /// </summary>
        private string cachedT;

        /// <summary>
        /// Property: <b>__T</b>: Identifies the data document type.
        /// This is set by default from the <see cref="PersistedType" /> type constant.
        /// </summary>
        [JsonProperty(PropertyName = "__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // Reached only when the cache is null, for example after __T was set to null. A
                // missing key yields null, which is not cached, so a tag added to __O later is
                // still picked up.
                cachedT = (string)this.__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                // Default to the persisted type according to the instance ensuring both
                // this property and the underlying JSON are initialized properly for 
                // persistables.

                return PersistedType;
            }

            set
            {
                cachedT = value;
            }
        }

        /// <summary>
        /// Returns the persistence key for the type formed by combining the lower case <see cref="PersistedType" /> 
        /// constant with the values of all key properties concatinated together with <b>::</b> separators.
        /// </summary>
        /// <returns>The constructed key.</returns>
        /// <exception cref="NotSupportedException">Thrown if one or more key properties are <c>null</c>.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Id is the only key property, so without it there is no key.
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(PersistedType, new object[] { this.Id });
        }

        /// <summary>
        /// Serializes the document instance to a UTF-8 stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                // Disposing the JsonTextWriter also closes the StreamWriter but leaves the
                // caller's stream open. Output is UTF-8 without a byte order mark.
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the document instance to a UTF-8 stream asynchronously.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <returns>The tracking <see cref="Task" />.</returns>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();
            // JToken.ToString() gives indented JSON, unlike WriteJsonTo, and this path leaves the
            // stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        /// <summary>
        /// Filters documents of this type by their <b>__T</b> property.  This is
        /// installed for all type that use <b>IPersistableType</b>.
        /// </summary>
        private class ShipExpressDuffelFilter : IDocumentFilter<ShipExpressDuffel>
        {
            /// <summary>
            ///  Filter Expression: p => p.__T = 'sed'
            /// </summary>
            private static Expression<Func<ShipExpressDuffel, bool>> whereExpression;

            /// <summary>
            /// Static constructor.
            /// </summary>
            static ShipExpressDuffelFilter()
            {
                // The string "__T" must name this type's property. Renaming it makes
                // PropertyOrField throw during type initialization, which surfaces as a
                // TypeInitializationException on first use of the filter.
                var param_x = Expression.Parameter(typeof(ShipExpressDuffel), "p");

                whereExpression = Expression.Lambda<Func<ShipExpressDuffel, bool>>(
                                       Expression.Equal(Expression.PropertyOrField(param_x, "__T"), Expression.Constant(PersistedType)),
                                       new ParameterExpression[] { param_x });
            }

            /// <summary>
            /// Provides the filter's priority.
            /// </summary>
            public int Priority { get; set; }

            /// <summary>
            /// Applies the when condition.
            /// </summary>
            /// <param name="source">The source queryable objecy.</param>
            /// <returns>The filtered queryable.</returns>
            public IQueryable<ShipExpressDuffel> ApplyFilter(IQueryable<ShipExpressDuffel> source)
            {
                return source.Where(whereExpression);
            }
        }
    }
}
