namespace Mivolin.App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Neon.Common;
    using Neon.Data;
    using Neon.Net;
    using Neon.Tasks;

    using Couchbase.Linq.Filters;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using System.ComponentModel;

    /// <summary>
    /// Describes a Mivolin delivery via Postmates.
    /// </summary>
    public class MivolinPostmatesDelivery : NotifyPropertyChanged, IRoundtripData, IPersistableType<MivolinPostmatesDelivery>
    {
        /// <summary>
        /// This document type name: <b>"lpd"</b>
        /// </summary>
        public const string PersistedType = "lpd";

        //---------------------------------------------------------------------
        // Static methods

        static MivolinPostmatesDelivery()
        {
            // This ensures that the [Neon.Common] package is referenced for 
            // on-demand projects that reference this assembly but may not use
            // any [Neon.Common] methods or types.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Registers the LINQ document filter that restricts queries to this persistable type.
        /// </summary>
        public static void PersistableInitialize()
        {
            // Once registered, LINQ queries over this type return only documents whose __T equals
            // PersistedType.
            DocumentFilterManager.SetFilter<MivolinPostmatesDelivery>(new MivolinPostmatesDeliveryFilter());
        }

        /// <summary>
        /// Parses an JSON string into a <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.</returns>
        public static MivolinPostmatesDelivery CreateFrom(string jsonText)
        {
            // An empty string is rejected along with null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
                throw new ArgumentNullException(nameof(jsonText));


            // The constructor only keeps the JObject as the backing object; __Load then copies its
            // values into the typed properties, which stay null until it runs.
            var obj = new MivolinPostmatesDelivery(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            obj.__Load();
            return obj;
        }

        /// <summary>
        /// Creates an object from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.</returns>
        public static MivolinPostmatesDelivery CreateFrom(JObject jObject)
        {
            if (jObject == null)
                throw new ArgumentNullException(nameof(jObject));

            var obj = new MivolinPostmatesDelivery(jObject);
            obj.__Load();
            return obj;
        }

        /// <summary>
        /// Parses an JSON stream into a <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The input text encoding or <c>null</c> to default to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> instance.</returns>
        public static MivolinPostmatesDelivery CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding falls back to UTF-8 before the stream is checked.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            MivolinPostmatesDelivery obj;

            // leaveOpen keeps the caller's stream usable after reading. Byte order mark detection
            // is off, so the given encoding is always the one used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                obj = CreateFrom(reader.ReadToEnd());
            }

            obj.__Load();
            return obj;
        }

        /// <summary>
        /// Parses an JSON string into a <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.
        /// </summary>
        /// <param name="bytes">The input UTF-8 encoded bytes.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.</returns>
        public static MivolinPostmatesDelivery CreateFrom(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            // The bytes are always decoded as UTF-8. There is no encoding parameter on this
            // overload.
            var obj = CreateFrom(Encoding.UTF8.GetString(bytes));
            obj.__Load();
            return obj;
        }

        /// <summary>
        /// Deserializes a <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The character encoding or <c>null</c> to default to <see cref="System.Text.Encoding.UTF8"/>.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> instance.</returns> 
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Process this async method on a background thread.

            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            MivolinPostmatesDelivery obj;

            // The same reader settings as the synchronous overload are used here, so both
            // overloads read a stream the same way.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                obj = CreateFrom(await reader.ReadToEndAsync());
            }

            obj.__Load();
            return obj;
        }

        /// <summary>
        /// Deserializes a <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The instance.</param>
        /// <returns>The new <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> instance.</returns>
        public static MivolinPostmatesDelivery CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The response's JSON text goes through the string overload, so null or empty text
            // throws there.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <para>
        /// Verifies that an instance is derived from <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> by
        /// checking that its <c>&lt;see cref="__T">__T&lt;/see></c> value matches the <see cref="PersistedType"/> value.
        /// </para>
        /// <para>
        /// This can be called when the expected derived type is not known by the caller.
        /// </para>
        /// </summary>
        /// <param name="instance">The instance being tested.</param>
        /// <returns><c>true</c> if the instance has the correct derived type.</returns>
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // A type match is decided only by the __T name, not by the runtime class. A null
            // instance returns false rather than throwing.
            return instance.__T == MivolinPostmatesDelivery.PersistedType;
        }

        /// <summary>
        /// Initializes the <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c> document traversal persistence key by concatenating the 
        /// document type (<see cref="PersistedType">[MivolinPostmatesDelivery.PersistedType]</see>) and <paramref name="args"/>
        /// to construct a key with a prefix that can be used to query for the persisted <c>&lt;see cref="MivolinPostmatesDelivery">MivolinPostmatesDelivery&lt;/see></c>.
        /// </summary>
        /// <param name="args">The ordered function arguments.</param>
        /// <returns>The key or key prefix.</returns>
        /// <remarks>
        /// <para>
        /// This method is used to generate the key prefix for querying for a particular document instance
        /// or group of document instances sharing an initial set of key property values.
        /// </para>
        /// <note>
        /// <para>
        /// The function arguments are <b>not</b> required to match the number of key properties
        /// for the document.  This method simply concatenates the arguments using the 
        /// key separator but ignores collection elements with <c>null</c> values.
        /// </para>
        /// <para>
        /// <b>WARNING:</b> Collection elements with <c>null</c> values are typically used to identify
        /// a single element within a collection but searches for simplicity simply ignore the <c>null</c>
        /// value and initialize the key with prefix.
        /// </para>
        /// </note>
        /// </remarks>
        public static string CreateKey(params object[] args)
        {
            // The key starts with PersistedType. Passing fewer arguments than there are key
            // properties gives a prefix for matching a group of documents.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Compares one value with another for equality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        public static bool operator ==(MivolinPostmatesDelivery value1, MivolinPostmatesDelivery value2)
        {
            var v1IsNull = object.ReferenceEquals(value1, null);
            var v2IsNull = object.ReferenceEquals(value2, null);

            // When exactly one side is null the result is false. When both are null it is true.
            // Otherwise Equals decides, which compares the saved JSON.
            if (v1IsNull == v2IsNull)
            {
                if (v1IsNull)
                {
                    return true; // Both are NULL
                }
                else
                {
                    return value1.Equals(value2);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares one value with another for inequality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are not equal.</returns>
        public static bool operator !=(MivolinPostmatesDelivery value1, MivolinPostmatesDelivery value2)
        {
            // Inequality is defined through == so that the two operators can never disagree.
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// The instance <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MivolinPostmatesDelivery()
        {
            // A new instance starts with an empty JObject and this type's name, so __Save and __T
            // work before any load.
            __T   = MivolinPostmatesDelivery.PersistedType;
            __O   = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        protected MivolinPostmatesDelivery(JObject jObject)
        {
            __T   = MivolinPostmatesDelivery.PersistedType;
            // The given JObject is kept by reference rather than copied.
            __O   = jObject;
        }

        /// <summary>
        /// The globally unique ID for this document.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return __Id; }
            set
            {
                // The change event is raised only when the value actually changes, so assigning
                // the same value is silent.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        
        /// <summary>
        /// The delivery service name.
        /// </summary>
        [JsonProperty(PropertyName = "ServiceName", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string ServiceName
        {
            get { return __ServiceName; }
            set
            {
                if (value != __ServiceName)
                {
                    __ServiceName = value;
                    RaisePropertyChanged(nameof(ServiceName));
                }
            }
        }
        
        /// <summary>
        /// The delivery service order ID.
        /// </summary>
        [JsonProperty(PropertyName = "OrderId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string OrderId
        {
            get { return __OrderId; }
            set
            {
                if (value != __OrderId)
                {
                    __OrderId = value;
                    RaisePropertyChanged(nameof(OrderId));
                }
            }
        }
        
        /// <summary>
        /// The UTC timestamp the order was picked up or <c>null</c>.
        /// </summary>
        [JsonProperty(PropertyName = "PickedUpAtUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? PickedUpAtUtc
        {
            get { return __PickedUpAtUtc; }
            set
            {
                if (value != __PickedUpAtUtc)
                {
                    __PickedUpAtUtc = value;
                    RaisePropertyChanged(nameof(PickedUpAtUtc));
                }
            }
        }
        
        /// <summary>
        /// The UTC timestamp the order was delivered or <c>null</c>.
        /// </summary>
        [JsonProperty(PropertyName = "DeliveredAtUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? DeliveredAtUtc
        {
            get { return __DeliveredAtUtc; }
            set
            {
                if (value != __DeliveredAtUtc)
                {
                    __DeliveredAtUtc = value;
                    RaisePropertyChanged(nameof(DeliveredAtUtc));
                }
            }
        }
        
        /// <summary>
        /// The UTC timestamp the order was canceled or <c>null</c>.
        /// </summary>
        [JsonProperty(PropertyName = "CanceledAtUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? CanceledAtUtc
        {
            get { return __CanceledAtUtc; }
            set
            {
                if (value != __CanceledAtUtc)
                {
                    __CanceledAtUtc = value;
                    RaisePropertyChanged(nameof(CanceledAtUtc));
                }
            }
        }
        
        /// <summary>
        /// The UTC timestamp the order was returned or <c>null</c>.
        /// </summary>
        [JsonProperty(PropertyName = "ReturnedAtUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? ReturnedAtUtc
        {
            get { return __ReturnedAtUtc; }
            set
            {
                if (value != __ReturnedAtUtc)
                {
                    __ReturnedAtUtc = value;
                    RaisePropertyChanged(nameof(ReturnedAtUtc));
                }
            }
        }
        
        //---------------------------------------------------------------------
        // Public instance members.  I've named these double __ to avoid conflicts with actual values

        /// <summary>
        /// <para>
        /// Loads the object's state from a source <see cref="JObject"/> or from the current <c>&lt;see cref="__O">__O&lt;/see></c>
        /// property when parameter is <c>null</c>.
        /// </para>
        /// <note>
        /// <b>WARNING: Derived classes that override this method</b> should call their base class implementation first.
        /// </note>
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <remarks>
        /// This method is public so it can be called to resynchronize the object when properties
        /// on the backing <c>&lt;see cref="__O">__O&lt;/see></c> <see cref="JObject"/> are modified outside
        /// of this class via LINQ and related tooling (e.g. for encrypted properties).  You'll 
        /// typically call this after executing such operations to initialize properties like 
        /// <c>&lt;see cref="Id">Id&lt;/see></c> with actual values.
        /// </remarks>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Passing a source replaces the backing object. Passing null reloads from the current
            // __O.
            if (source != null)
            {
                __O = source;
            }

            // A null __O is replaced with an empty object so that a load with no data still
            // succeeds and leaves the properties as they were.
            if (__O == null)
                __O = new JObject();

            JProperty property;

            // A property that is absent from the JSON leaves the current value as it is. Loading a
            // partial object into an existing instance therefore does not clear fields the JSON
            // omits.
            property = __O.Property("Id");
            if (property != null)
                Id = (string)property.Value;

            property = __O.Property("ServiceName");
            if (property != null)
                ServiceName = (string)property.Value;

            property = __O.Property("OrderId");
            if (property != null)
                OrderId = (string)property.Value;

            property = __O.Property("PickedUpAtUtc");
            if (property != null)
                PickedUpAtUtc = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            property = __O.Property("DeliveredAtUtc");
            if (property != null)
                DeliveredAtUtc = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            property = __O.Property("CanceledAtUtc");
            if (property != null)
                CanceledAtUtc = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            property = __O.Property("ReturnedAtUtc");
            if (property != null)
                ReturnedAtUtc = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            // A derived type passes isDerived so that it reads its own __T. A base-level load must
            // find __T in the JSON, or it throws ArgumentNullException.
            if (isDerived == false)
            {
                property = __O.Property("__T");
                if (property == null)
                {
                    throw new ArgumentNullException("[MivolinPostmatesDelivery.__T] property is required when deserializing.");
                }
                // This caches the stored type name, so __T then reports what the document holds
                // rather than the constant.
                __T = (string)property.Value;
            }
        }
        
        /// <summary>
        /// <para>
        /// Initializes the the backing <c>&lt;see cref="JObject"/>&lt;/see></c> <see cref="__O"/> from the current 
        /// property values on this object instance.
        /// </para>
        /// <note>
        /// <b>WARNING: Derived classes that override this method</b> should call their base class implementation first.
        /// </note>
        /// </summary>
        /// <remarks>
        /// This method is public so it can be called to resynchronize the backing <c>&lt;see cref="__O">__O&lt;/see></c> property 
        /// when the property is then modified outside of this class via LINQ and related tooling (e.g. for encrypted properties).  
        /// You'll typically call this before executing LINQ queries with the object so the <c>&lt;see cref="IPersistable"/>&lt;/see>
        /// interface properties are properly synchronized.
        /// </remarks>
        public virtual JObject __Save()
        {
            // Saving writes into the existing __O, so unmapped properties already in it are kept.
            if (__O == null)
                __O = new JObject();

            // Id, ServiceName and OrderId are always written, even when null, because they are
            // declared Required.Always.
            __O[@"Id"] = Id;
                        
            __O[@"ServiceName"] = ServiceName;
                        
            __O[@"OrderId"] = OrderId;
                        
            // A null timestamp removes the JSON property rather than writing null. This keeps the
            // stored document in line with the IgnoreAndPopulate setting, and a missing property
            // loads back as null.
            if (PickedUpAtUtc == null)
            {
                if (__O.Property("PickedUpAtUtc") != null)
                    __O.Remove("PickedUpAtUtc");
            }
            else
                __O[@"PickedUpAtUtc"] = RoundtripDataHelper.FromObject(PickedUpAtUtc, typeof(MivolinPostmatesDelivery), @"PickedUpAtUtc");

            if (DeliveredAtUtc == null)
            {
                if (__O.Property("DeliveredAtUtc") != null)
                    __O.Remove("DeliveredAtUtc");
            }
            else
                __O[@"DeliveredAtUtc"] = RoundtripDataHelper.FromObject(DeliveredAtUtc, typeof(MivolinPostmatesDelivery), @"DeliveredAtUtc");

            if (CanceledAtUtc == null)
            {
                if (__O.Property("CanceledAtUtc") != null)
                    __O.Remove("CanceledAtUtc");
            }
            else
                __O[@"CanceledAtUtc"] = RoundtripDataHelper.FromObject(CanceledAtUtc, typeof(MivolinPostmatesDelivery), @"CanceledAtUtc");

            if (ReturnedAtUtc == null)
            {
                if (__O.Property("ReturnedAtUtc") != null)
                    __O.Remove("ReturnedAtUtc");
            }
            else
                __O[@"ReturnedAtUtc"] = RoundtripDataHelper.FromObject(ReturnedAtUtc, typeof(MivolinPostmatesDelivery), @"ReturnedAtUtc");

            // __T is always written as PersistedType, whatever value is cached in the property.
            __O[@"__T"] = MivolinPostmatesDelivery.PersistedType;

            return __O;
        }
        
        /// <summary>
        /// Serializes the instance as a JSON string.
        /// </summary>
        /// <returns>The serialized JSON string.</returns>
        public override string ToString()
        {
            // Saving first makes the output reflect current property values rather than the last
            // load.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }
        
        /// <summary>
        /// Serializes the instance as a compact or indented JSON string.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to format the JSON over multiple lines for a human reader.</param>
        /// <returns>The serialized JSON string.</returns>
        public string ToString(bool indented)
        {
            __Save();
            // Indented output is for human reading. The compact form is what ToString() and
            // ToBytes() produce.
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Serializes the current property values to a new <c>&lt;see cref="JObject"/>&lt;/see> instance.
        /// </summary>
        /// <returns>The serialized <c>&lt;see cref="JObject"/>&lt;/see> instance.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The clone is returned so that callers can change the result without touching this
            // instance's backing object.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance to a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();
            // The bytes are the compact JSON in UTF-8, which the byte[] overload of CreateFrom
            // reads back.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }
        
        /// <summary>
        /// Creates a deep copy of the current instance.
        /// </summary>
        /// <returns>The new instance.</returns>
        public MivolinPostmatesDelivery DeepClone()
        {
            __Save();
            // The saved JSON is cloned first so that the copy and the original never share a
            // JObject.
            return MivolinPostmatesDelivery.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }
        
        /// <summary>
        /// Converts the instance to a <see cref="IRoundtripData"/> derived type.
        /// </summary>
        /// <typeparam name="T">Specifies the target type (<c>&lt;see cref="IRoundtripData">IRoundtripData&lt;/see></c> derived type).</typeparam>
        /// <param name="noClone">Pass <c>true</c> to skip cloning the instance prior to converting it.</param>
        /// <returns>The created derived instance.</returns>
        /// <remarks>
        /// Pass <c>noClone=true</c> only when this instance really is the only reference to it and you're sure 
        /// that it won't be referenced after invoking this method.
        /// </remarks>
        public T ToDerived<T>(bool noClone = false)
            where T : MivolinPostmatesDelivery, IRoundtripData
        {
            __Save();
            // With noClone the derived object takes this instance's __O itself, so changes through
            // either object show up in the other.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }
        
        /// <summary>
        /// Compares the instance against another for equality.
        /// </summary>
        /// <param name="obj">The object being compared against.</param>
        /// <returns><c>true</c> when the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            var other = obj as MivolinPostmatesDelivery;

            if (other == null)
                return false;

            // Both sides are saved first so that the comparison sees current property values. Any
            // extra JSON properties held in __O that this class does not map also count toward
            // equality.
            __Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }
        
        /// <summary>
        /// Returns a hash code combining the persistence key properties.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Only Id is hashed. Equal objects have equal saved JSON and so the same Id, which
            // keeps hashing consistent with Equals. Every object with a null Id hashes to 0.
            var hashCode = 0;

            if (Id != null)
                hashCode ^= Id.GetHashCode();

            return hashCode;
        }
        
        //---------------------------------------------------------------------
        // Accessors

        private string cachedT = null;
        private string __Id;
        private string __ServiceName;
        private string __OrderId;
        private DateTime? __PickedUpAtUtc;
        private DateTime? __DeliveredAtUtc;
        private DateTime? __CanceledAtUtc;
        private DateTime? __ReturnedAtUtc;

        /// <summary>
        /// Identifies the document type.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // The value is read lazily from __O and cached on first use. After that, a later
                // change to __T inside __O is not seen until the setter or __Load assigns it
                // again.
                cachedT = (string)__O[@"__T"];
                if (cachedT != null)
                {
                    return cachedT;
                }

                // An object whose JSON has no __T still reports this type's name. The result is
                // not cached, so a __T added to __O later is still picked up.
                return MivolinPostmatesDelivery.PersistedType;
            }

            set { cachedT = value; }
        }

        /// <summary>
        /// Returns the persistence key.
        /// </summary>
        /// <returns>The persistence key.</returns>
        public string GetKey()
        {
            // A document cannot be persisted without an Id, because the key is built from it.
            if (Id == null)
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            // For the same Id this gives the same result as CreateKey(Id), since both call the
            // same helper with PersistedType.
            return RoundtripDataHelper.GetPersistedKey(MivolinPostmatesDelivery.PersistedType, this.Id);        }

        /// <summary>
        /// Serialize the instance to a stream as JSON text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            // The backing object is refreshed before writing, so the stream gets the current
            // property values.
            __Save();

            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }
    
        /// <summary>
        /// Serialize the instance to a stream as JSON text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Process this async method on a background thread.

            await SyncContext.ClearAsync;

            __Save();
            // JToken.ToString() with no arguments produces indented JSON, so this output is
            // formatted differently from ToBytes().
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }

        /// <summary>
        /// LINQ query document filter.
        /// </summary>
        private class MivolinPostmatesDeliveryFilter : IDocumentFilter<MivolinPostmatesDelivery>
        {
            private static System.Linq.Expressions.Expression<Func<MivolinPostmatesDelivery, bool>> whereExpression;

            static  MivolinPostmatesDeliveryFilter()
            {
                // This builds p => p.__T == PersistedType once per type, and the filter reuses it
                // for every query.
                var parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(MivolinPostmatesDelivery), "p");

                whereExpression = System.Linq.Expressions.Expression.Lambda<Func<MivolinPostmatesDelivery, bool>>(
                    System.Linq.Expressions.Expression.Equal(
                        System.Linq.Expressions.Expression.PropertyOrField(parameterExpression, "__T"),
                        System.Linq.Expressions.Expression.Constant(MivolinPostmatesDelivery.PersistedType)),
                        parameterExpression);
            }

            /// <summary>
            /// Returns the <see cref="MivolinPostmatesDelivery"/> filter priority.
            /// </summary>
            public int Priority { get; set; }

            public IQueryable<MivolinPostmatesDelivery> ApplyFilter(IQueryable<MivolinPostmatesDelivery> source)
            {
                // Each query gets the type restriction added as an extra Where clause.
                return source.Where(whereExpression);
            }
        } // class MivolinPostmatesDeliveryFilter
    }
}
