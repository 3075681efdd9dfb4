using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Linq.Filters;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;

namespace Mivolin.App
{
    /// <summary>
    /// This is the abridged data model for a payment card.
    /// </summary>
    /// <threadsafety instance = "false" />
    /// <preliminary/>
    public class AbridgedPaymentCard : NotifyPropertyChanged, IRoundtripData, IPersistableType<AbridgedPaymentCard>
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Identifies the supported persisted types.
        /// </summary>
        public const string PersistedType = "ac";

        /// <remarks>
        /// <note>
        /// Each persisted class is required to include a identical set of <b>static</b>
        /// methods with the same signatures as listed below.  There aren't any interfaces 
        /// that can enforce this (remember: these are <b>static</b> methods), so we're
        /// going to have rely on conventions and unit tests.
        /// </note>
        /// </remarks>

        static AbridgedPaymentCard()
        {
            // Running this in the static constructor forces a reference to Neon.Common before any
            // member of the type is used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Called to initialize per-type persistence logic.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Queries over this type then return only documents whose __T equals PersistedType.
            DocumentFilterManager.SetFilter<AbridgedPaymentCard>(new AbridgedPaymentCardFilter());
        }

        /// <summary>
        /// Returns an instance from UTF-8 encoded JSON text.
        /// </summary>
        /// <param name="jsonText">The UTF-8 encoded JSON source text.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jsonText"/> is <c>null</c>.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static AbridgedPaymentCard CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // __Load runs right after construction, so the properties mirror the parsed document
            // before the caller gets the instance.
            var instance = new AbridgedPaymentCard(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Returns an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject"/> is <c>null</c>.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static AbridgedPaymentCard CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new AbridgedPaymentCard(jObject);

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Returns an instance from the UTF-8 encoded JSON text read from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The text encoding or <c>null</c> for UTF-8.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <c>null</c>.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static AbridgedPaymentCard CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AbridgedPaymentCard instance;

            // The stream is left open for the caller. Byte order marks are not detected, so the
            // given encoding is used as it stands.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom(string) has already loaded the instance. This second load reads the same
            // JObject again.
            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Returns an instance from the bytes read from a stream.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="bytes"/> is <c>null</c>.</exception>
        /// <remarks>
        /// <note>
        /// It is assumed that the bytes encode the JSON document UTF-8 encoded.
        /// </note>
        /// </remarks>
        [System.Diagnostics.DebuggerStepThrough]
        public static AbridgedPaymentCard CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, and an empty array ends in the
            // ArgumentNullException from CreateFrom(string).
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Asynchronously Returns an instance from the UTF-8 encoded JSON text read from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The text encoding or <c>null</c> for UTF-8.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <c>null</c>.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // This leaves any captured synchronization context, so the rest does not resume on the
            // UI thread.
            await SyncContext.ClearAsync;
            
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AbridgedPaymentCard instance;

            // Here too the stream stays open and byte order marks are not detected.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Returns an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response"/> is <c>null</c>.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static AbridgedPaymentCard CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the instance is this type.
        /// </summary>
        /// <param name="instance">The tested object.</param>
        /// <returns><c>true</c> if the instance is of this type.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            // WARNING: 
            //
            // Descendants cannot override this method and must rely on 
            // static and instance type constant comparisions.

            if (instance == null)
            {
                return false;
            }

            // The check compares only the type tag, so any instance whose __T reads PersistedType
            // counts as this type.
            return instance.__T == AbridgedPaymentCard.PersistedType;
        }

        /// <summary>
        /// Creates a persistence key from a set of persistence property values.
        /// </summary>
        /// <param name="args">The persistence property values.</param>
        /// <returns>The resulting key.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // The key carries the type tag as a prefix, so equal values of different types give
            // different keys.
            return RoundtripDataHelper.GetPersistedKey(AbridgedPaymentCard.PersistedType, args);
        }

        /// <summary>
        /// Tests two persisted objects to determine whether they are equal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool operator ==(AbridgedPaymentCard value1, AbridgedPaymentCard value2)
        {
            bool isNull1 = object.ReferenceEquals(value1, null);
            bool isNull2 = object.ReferenceEquals(value2, null);

            // Two nulls are equal and a single null is unequal. Only when both are non-null are
            // the documents compared.
            if (isNull1 == isNull2)
            {
                if (isNull1)
                {
                    return true;
                }
                else
                {
                    // Equals saves both sides first, so this comparison can write to both
                    // underlying JObjects.
                    return value1.Equals(value2);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tests two persisted objects to determine whether they are unequal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are unequal.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool operator !=(AbridgedPaymentCard value1, AbridgedPaymentCard value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// The underlying JSON object.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor used during deserialization.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public AbridgedPaymentCard()
        {
            // New instances are tagged and given an empty document, so __Save always has a target.
            this.__T = AbridgedPaymentCard.PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor used for deserialization from derived tpyes.
        /// </summary>
        /// <param name="jObject">The associated <see cref="JObject"/> instance.</param>
        [System.Diagnostics.DebuggerStepThrough]
        protected AbridgedPaymentCard(JObject jObject)
        {
            this.__T = AbridgedPaymentCard.PersistedType;
            // The JObject is kept by reference, not copied, so later changes to it by the caller
            // show up here.
            this.__O = jObject;
        }

        private string __Id;

        /// <summary>
        /// Document Id needed for offline mode
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always)]
        public string Id
        {
            get { return __Id; }
            // The event is raised only when the value actually changes. The same rule holds for
            // every property below.
            set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
        }

        private PaymentProvider __PaymentProvider;

        /// <summary>
        /// Which provider to use to process payments
        /// </summary>
        [JsonProperty(PropertyName = "PaymentProvider", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always)]
        public PaymentProvider PaymentProvider
        {
            get { return __PaymentProvider; }
            set { if (value != __PaymentProvider) { __PaymentProvider = value; RaisePropertyChanged(); } }
        }

        private string __StripePaymentMethodId;

        /// <summary>
        /// Stripe payment method id
        /// </summary>
        [JsonProperty(PropertyName = "PaymentMethodId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string StripePaymentMethodId
        {
            get { return __StripePaymentMethodId; }
            set { if (value != __StripePaymentMethodId) { __StripePaymentMethodId = value; RaisePropertyChanged(); } }
        }

        private string __Name;

        /// <summary>
        /// Card owner name
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string Name
        {
            get { return __Name; }
            set { if (value != __Name) { __Name = value; RaisePropertyChanged(); } }
        }

        private PaymentCardType __Type;

        /// <summary>
        /// The PaymentCardType of the card. Visa, MasterCard, Amex etc.
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public PaymentCardType Type
        {
            get { return __Type; }
            set { if (value != __Type) { __Type = value; RaisePropertyChanged(); } }
        }

        private string __LastFour;

        /// <summary>
        /// Last four digits of credit card
        /// </summary>
        [JsonProperty(PropertyName = "LastFour", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string LastFour
        {
            get { return __LastFour; }
            set { if (value != __LastFour) { __LastFour = value; RaisePropertyChanged(); } }
        }

        private string __Fingerprint;

        /// <summary>
        /// Stripe fingerprint uniquely assigned to the card number
        /// </summary>
        [JsonProperty(PropertyName = "Fingerprint", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string Fingerprint
        {
            get { return __Fingerprint; }
            set { if (value != __Fingerprint) { __Fingerprint = value; RaisePropertyChanged(); } }
        }

        private bool __Default;

        /// <summary>
        /// Whether this is the default card
        /// </summary>
        [JsonProperty(PropertyName = "Default", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public bool Default
        {
            get { return __Default; }
            set { if (value != __Default) { __Default = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Called to load data into the object model from the underlying <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The source <see cref="JObject"/> or <c>null</c> to use the existing one.</param>
        /// <param name="isDerived">Pass as <c>true</c> when loading a derived type.</param>
        [System.Diagnostics.DebuggerStepThrough]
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

            // A missing property leaves the current value in place, so absent keys never reset
            // fields to their defaults.
            if (jProperty != null)
            {
                this.Id = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("PaymentProvider");

            if (jProperty != null)
            {
                // Enums go through the shared serializer, so they are read in the same form that
                // __Save writes them.
                this.PaymentProvider = jProperty.Value.ToObject<PaymentProvider>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("PaymentMethodId");

            if (jProperty != null)
            {
                this.StripePaymentMethodId = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Name");

            if (jProperty != null)
            {
                this.Name = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Type");

            if (jProperty != null)
            {
                this.Type = jProperty.Value.ToObject<PaymentCardType>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("LastFour");

            if (jProperty != null)
            {
                this.LastFour = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Fingerprint");

            if (jProperty != null)
            {
                this.Fingerprint = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Default");

            if (jProperty != null)
            {
                // An explicit cast, so a JSON null or a non-boolean value here throws.
                this.Default = (bool)jProperty.Value;
            }

            // Derived types pass true and read the tag themselves. Only the base load requires
            // __T.
            if (!isDerived)
            {
                jProperty = this.__O.Property("__T");

                if (jProperty == null)
                {
                    // A document without __T cannot be loaded as this type.
                    throw new ArgumentNullException("[AbridgedPaymentCard.__T] property is required when deserializing.");
                }

                this.__T = (string)jProperty.Value;
            }
        }

        /// <summary>
        /// <para>
        /// Called to ensure that the underlying <see cref="JObject"/> has been
        /// fully updated with the current object model values.
        /// </para>
        /// <note>
        /// Derived classes need only override the method to perform any object model
        /// validation that may be required or to initialize properties that must be
        /// saved.  Make sure that you call the base class <see cref="__Save()"/>
        /// method first.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id and PaymentProvider are always written, even when null or default, to match
            // Required.Always.
            this.__O["Id"] = Id;

            this.__O["PaymentProvider"] = RoundtripDataHelper.FromObject(this.PaymentProvider, typeof(AbridgedPaymentCard), "PaymentProvider");

            // Optional fields that are null or default are removed, not written as null, so a
            // reload keeps the value __Load already holds.
            if (StripePaymentMethodId == null)
            {
                if(this.__O.Property("PaymentMethodId") != null)
                {
                    this.__O.Remove("PaymentMethodId");
                }
            }
            else
            {
                this.__O["PaymentMethodId"] = StripePaymentMethodId;
            }

            if (Name == null)
            {
                if(this.__O.Property("Name") != null)
                {
                    this.__O.Remove("Name");
                }
            }
            else
            {
                this.__O["Name"] = Name;
            }

            // Unknown is treated as not set, so it is never stored.
            if (Type == PaymentCardType.Unknown)
            {
                if(this.__O.Property("Type") != null)
                {
                    this.__O.Remove("Type");
                }
            }
            else
            {
                this.__O["Type"] = RoundtripDataHelper.FromObject(Type, typeof(AbridgedPaymentCard), "Type");
            }

            if (LastFour == null)
            {
                if(this.__O.Property("LastFour") != null)
                {
                    this.__O.Remove("LastFour");
                }
            }
            else
            {
                this.__O["LastFour"] = LastFour;
            }

            if (Fingerprint == null)
            {
                if(this.__O.Property("Fingerprint") != null)
                {
                    this.__O.Remove("Fingerprint");
                }
            }
            else
            {
                this.__O["Fingerprint"] = Fingerprint;
            }

            // False is treated as not set. A missing Default reads back as false only on a fresh
            // instance.
            if (Default == false)
            {
                if(this.__O.Property("Default") != null)
                {
                    this.__O.Remove("Default");
                }
            }
            else
            {
                this.__O["Default"] = Default;
            }

            // The type tag is written last, after any derived override has run the base save.
            this.__O["__T"] = AbridgedPaymentCard.PersistedType;

            return this.__O;
        }

        /// <summary>
        /// <para>
        /// Returns the JSON document text for the instance.  This
        /// does not include any type specific information.
        /// </para>
        /// <note>
        /// The instance will be to its raw unserialized state
        /// and this method will return the serialized JSON document
        /// text as a string.  The returned text will not include any
        /// type information.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public override string ToString()
        {
            // The document is saved before serializing, so the text reflects the current property
            // values. Despite the summary, __T is included.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// <para>
        /// Returns the JSON document text for the instance.  This
        /// does not include any type specific information.
        /// </para>
        /// <note>
        /// The instance will be to its raw unserialized state
        /// and this method will return the serialized JSON document
        /// text as a string.  The returned text will not include any
        /// type information.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// <para>
        /// Returns the <see cref="JObject"/> instance representing the instance.
        /// </para>
        /// <note>
        /// The instance will be to its raw unserialized state
        /// and this method will return a clone of the underlying
        /// <see cref="JObject"/> instance.  This does not include
        /// any type identifier information.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // A deep copy is returned, so changes the caller makes do not reach this instance's
            // document.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// <para>
        /// Serializes the instance to UTF-8 encoded JSON text.
        /// </para>
        /// <note>
        /// The instance will be to its raw unserialized state
        /// and this method will return an array of bytes encoding
        /// a the serialized JSON document.  The serialized text will
        /// not include any type information.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Clones the instance by performing a serialziation/deserialization roundtrip.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public AbridgedPaymentCard DeepClone()
        {
            this.__Save();

            // The clone gets its own copy of the document, so the two instances never share a
            // JObject.
            return (AbridgedPaymentCard)CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Constructs a derived data object from the instance being careful
        /// to preserve the object state by saving and the cloning the json.
        /// </summary>
        /// <typeparam name="T">The output tpe and derived data type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to skip cloning the underlying <see cref="JObject"/>.
        /// This is dangerous and you're doing this at your own long term peril.
        /// </param>
        /// <returns>The derived data object instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : AbridgedPaymentCard, IRoundtripData
        {
            this.__Save();

            // With noClone the derived object shares this document, so changes made through either
            // one affect both.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// <para>
        /// Determines whether the specified object is equal to the current object.
        /// </para>
        /// <note>
        /// The instance and <paramref name="obj"/> will both be saved to their
        /// raw unserialized state before the comparison is performed.
        /// </note>
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // A reference check first avoids the cost of saving and comparing the documents when
            // both are the same object.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as AbridgedPaymentCard;

            if (other == null)
            {
                return false;
            }

            this.__Save();
            other.__Save();

            // The comparison is structural over the whole document, including __T and any keys
            // that are not mapped to properties.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Returns a hash code for this instance, computed from the <see cref="Id"/> property.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Only Id feeds the hash, so equal documents give equal hashes. The hash changes
            // whenever Id changes.
            int result = 0;

            if (this.Id != null)
            {
                result ^= this.Id.GetHashCode();
            }

            return result;
        }

        private string cachedT;

        /// <remarks>
        /// This needs to quickly check local in-memory information without 
        /// the overhead of serialization/deserialization.  Persisted derived 
        /// types need to cache the value in this class and initialize this 
        /// cache during construction by updating the static instance.
        /// </remarks>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default), DefaultValue(null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    // This needs to quickly check local in-memory information
                    // without the overhead of serialization/deserialization.
                    // Persisted derived types need to cache the value in this
                    // class and initialize this cache during construction by
                    // updating the static instance.

                    return cachedT;
                }

                // If we don't have the cached type then try to load 
                // it from the serialized state.  If this isn't there
                // then we'll we need to return the default type, which
                // will be the value of this class.

                cachedT = (string)this.__O["__T"];

                if (cachedT != null)
                {
                    // We found the type in the serialized state.

                    return cachedT;
                }

                // Serialized state doesn't have the type, so return
                // the type for this class.

                return AbridgedPaymentCard.PersistedType;
            }

            set
            {
                this.cachedT = value;
            }
        }

        /// <summary>
        /// Returns the (possibly) persistence enabled document key for the 
        /// instance.  The persistence key includes a hidden prefix that 
        /// identifies the document (POCO) type.
        /// </summary>
        /// <returns>The persistence key.</returns>
        /// <exception cref="NotSupportedException">Thrown if the required key properties are invalid.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public string GetKey()
        {
            // The key comes from Id, so Id must be set before the document can be stored.
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(AbridgedPaymentCard.PersistedType, this.Id);
        }

        /// <summary>
        /// <para>
        /// Serializes the instance's underlying <see cref="JObject"/>
        /// to a UTF-8 encoded stream.
        /// </para>
        /// <note>
        /// This will save the instance to its raw unserialized state
        /// and then write the JSON document to the stream.
        /// </note>
        /// </summary>
        /// <param name="stream">The target stream.</param>
        /// <exception cref="IOException">Thrown if there's a problem writing to the stream.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the writer leaves the given stream open, and StreamWriter writes UTF-8 by
            // default.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// <para>
        /// Asynchronously serializes the instance's underlying <see cref="JObject"/>
        /// to a UTF-8 encoded stream.
        /// </para>
        /// <note>
        /// This will save the instance to its raw unserialized state
        /// and then write the JSON document to the stream.
        /// </note>
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            
            this.__Save();

            // Writes indented JObject text in UTF-8 and leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        //-----------------------------------------------------------------
        // !!! WARNING:  Do not customize beyond this point.  All custom
        //               logic below this line will be overwritten.

        private class AbridgedPaymentCardFilter : IDocumentFilter<AbridgedPaymentCard>
        {
            private static Expression<Func<AbridgedPaymentCard, bool>> whereExpression;

            /// <summary>
            /// Static filter constructor.
            /// </summary>
            static AbridgedPaymentCardFilter()
            {
                // Create a LINQ expression to return instances whose
                // persisted type matches this class's persisted type.

                ParameterExpression paramExpression = Expression.Parameter(typeof(AbridgedPaymentCard), "p");

                // The expression is built once per type and shared by every ApplyFilter call.
                whereExpression = Expression.Lambda<Func<AbridgedPaymentCard, bool>>(
                    Expression.Equal(
                        Expression.PropertyOrField(paramExpression, "__T"),
                        Expression.Constant(PersistedType)),
                    paramExpression);
            }

            /// <summary>
            /// Indicates filter prioritization.
            /// </summary>
            public int Priority { get; set; }

            /// <summary>
            /// Applies the filter.
            /// </summary>
            /// <param name="source">The source query.</param>
            /// <returns>The filtered query.</returns>
            public IQueryable<AbridgedPaymentCard> ApplyFilter(IQueryable<AbridgedPaymentCard> source)
            {
                return source.Where(whereExpression);
            }
        }
    }
}
