/*
 * Holds an AccountId, a PaymentProvider, a PaymentMethodType string, an optional
 * StripePaymentMethodId and a PersistToAccount flag that defaults to true, all backed by a JObject
 * that keeps the full JSON document so unmapped properties survive a round trip. The CreateFrom
 * overloads parse or adopt a JObject and then call __Load to copy the mapped keys into the fields.
 * Every output path calls __Save first to write the fields back into that same JObject. The
 * optional values follow omission rules: StripePaymentMethodId is dropped when null, and
 * PersistToAccount is dropped when true and restored to true on load when absent. As a result,
 * JSON that lacks those keys maps to the defaults and saves back without them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Cryptography;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Retry;
using Neon.Tasks;
namespace Mivolin.App
{
    public class PaymentMethodVerificationPayload : NotifyPropertyChanged, IRoundtripData
    {
        static PaymentMethodVerificationPayload()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        #region json
        public static PaymentMethodVerificationPayload CreateFrom(string jsonText)
        {
            // Null and empty text both throw ArgumentNullException before any parsing happens.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }
            // The parsed JObject is kept as the backing store, and __Load then fills all five
            // properties from it.
            var __t = new PaymentMethodVerificationPayload(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethodVerificationPayload CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }
            // The caller's JObject is not copied, so later saves on this instance modify the
            // caller's object.
            var __t = new PaymentMethodVerificationPayload(jObject);
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethodVerificationPayload CreateFrom(Stream stream, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            PaymentMethodVerificationPayload __t;
            // Reads the whole stream into memory as one string without byte-order-mark detection,
            // and leaves the stream open for the caller to dispose.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                __t = PaymentMethodVerificationPayload.CreateFrom(reader.ReadToEnd());
            }
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethodVerificationPayload CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            // Decodes with UTF-8 only, then parses through the string overload, which rejects an
            // empty array as empty text.
            var __t = PaymentMethodVerificationPayload.CreateFrom(Encoding.UTF8.GetString(bytes));
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        /// <summary>
        /// Works like the synchronous stream overload but reads asynchronously, and returns the
        /// instance typed as object.
        /// </summary>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaited first so the rest of the method does not resume on the caller's
            // synchronization context.
            await SyncContext.ClearAsync;
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            PaymentMethodVerificationPayload __t;
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                __t = PaymentMethodVerificationPayload.CreateFrom(await reader.ReadToEndAsync());
            }
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        /// <summary>
        /// Delegates to the string overload, so an empty JsonText throws ArgumentNullException.
        /// </summary>
        public static PaymentMethodVerificationPayload CreateFrom(Neon.Net.JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            return PaymentMethodVerificationPayload.CreateFrom(response.JsonText);
        }
        /// <summary>
        /// Both null gives true and exactly one null gives false. Otherwise the result is Equals,
        /// which compares the saved JSON of both sides.
        /// </summary>
        public static bool operator ==(PaymentMethodVerificationPayload value1, PaymentMethodVerificationPayload value2)
        {
            bool isNull1 = (object)value1 == null;
            bool isNull2 = (object)value2 == null;
            if (isNull1 != isNull2)
            {
                return false;
            }
            else if (isNull1)
            {
                return true;
            }
            return value1.Equals(value2);
        }
        public static bool operator !=(PaymentMethodVerificationPayload value1, PaymentMethodVerificationPayload value2)
        {
            return !(value1 == value2);
        }
        /// <summary>
        /// Backing JSON for this payload, skipped by Newtonsoft's own serialization because of
        /// JsonIgnore.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }
        /// <summary>
        /// A new payload starts with empty JSON, null strings, the enum default for PaymentProvider
        /// and PersistToAccount true from its field initializer.
        /// </summary>
        public PaymentMethodVerificationPayload()
        {
            ((IRoundtripData)this).__O = new JObject();
        }
        /// <summary>
        /// Used by CreateFrom and ToDerived paths to adopt an existing JObject before __Load.
        /// </summary>
        protected PaymentMethodVerificationPayload(JObject jObject)
        {
            ((IRoundtripData)this).__O = jObject;
        }
        private string __AccountId;
        [JsonProperty(PropertyName = "AccountId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string AccountId
        {
            get
            {
                return this.__AccountId;
            }
            set
            {
                // String comparison here is by value and ordinal, so setting an identical string
                // raises no notification.
                if (value != this.__AccountId)
                {
                    this.__AccountId = value;
                    RaisePropertyChanged(name: "AccountId");
                }
            }
        }
        private PaymentProvider __PaymentProvider;
        /// <summary>
        /// Saved on every __Save through RoundtripDataHelper.FromObject, which is given this type
        /// and the property name.
        /// </summary>
        [JsonProperty(PropertyName = "PaymentProvider", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public PaymentProvider PaymentProvider
        {
            get
            {
                return this.__PaymentProvider;
            }
            set
            {
                if (value != this.__PaymentProvider)
                {
                    this.__PaymentProvider = value;
                    RaisePropertyChanged(name: "PaymentProvider");
                }
            }
        }
        private string __PaymentMethodType;
        /// <summary>
        /// Held as free text rather than an enum, and it is written on every save even when null.
        /// </summary>
        [JsonProperty(PropertyName = "PaymentMethodType", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string PaymentMethodType
        {
            get
            {
                return this.__PaymentMethodType;
            }
            set
            {
                if (value != this.__PaymentMethodType)
                {
                    this.__PaymentMethodType = value;
                    RaisePropertyChanged(name: "PaymentMethodType");
                }
            }
        }
        private string __StripePaymentMethodId;
        /// <summary>
        /// Optional value: __Save removes the key whenever the field is null, so clearing it to
        /// null also deletes a value loaded from JSON.
        /// </summary>
        [JsonProperty(PropertyName = "StripePaymentMethodId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string StripePaymentMethodId
        {
            get
            {
                return this.__StripePaymentMethodId;
            }
            set
            {
                if (value != this.__StripePaymentMethodId)
                {
                    this.__StripePaymentMethodId = value;
                    RaisePropertyChanged(name: "StripePaymentMethodId");
                }
            }
        }
        /// <summary>
        /// Initialized to true so that a newly constructed payload matches what __Load produces for
        /// JSON lacking the key.
        /// </summary>
        private bool __PersistToAccount = true;
        [JsonProperty(PropertyName = "PersistToAccount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        [DefaultValue(value: true)]
        public bool PersistToAccount
        {
            get
            {
                return this.__PersistToAccount;
            }
            set
            {
                if (value != this.__PersistToAccount)
                {
                    this.__PersistToAccount = value;
                    RaisePropertyChanged(name: "PersistToAccount");
                }
            }
        }
        /// <summary>
        /// Replaces the backing store when source is given, creates an empty one if none exists,
        /// then copies each mapped key that is present into its property.
        /// </summary>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                ((IRoundtripData)this).__O = source;
            }
            if (((IRoundtripData)this).__O == null)
            {
                ((IRoundtripData)this).__O = new JObject();
            }
            JProperty __p;
            __p = ((IRoundtripData)this).__O.Property("AccountId");
            if (__p != null)
            {
                // A present key overwrites the field, and an absent key leaves the current value
                // in place.
                this.AccountId = (string)__p.Value;
            }
            __p = ((IRoundtripData)this).__O.Property("PaymentProvider");
            if (__p != null)
            {
                // The provider is converted with RoundtripDataHelper.Serializer, so it is read
                // with that serializer's enum handling.
                this.PaymentProvider = __p.Value.ToObject<PaymentProvider>(serializer: RoundtripDataHelper.Serializer);
            }
            __p = ((IRoundtripData)this).__O.Property("PaymentMethodType");
            if (__p != null)
            {
                this.PaymentMethodType = (string)__p.Value;
            }
            __p = ((IRoundtripData)this).__O.Property("StripePaymentMethodId");
            if (__p != null)
            {
                this.StripePaymentMethodId = (string)__p.Value;
            }
            __p = ((IRoundtripData)this).__O.Property("PersistToAccount");
            if (__p != null)
            {
                // The explicit bool cast expects a value convertible to a boolean.
                this.PersistToAccount = (bool)__p.Value;
            }
            else
            {
                // Unlike the other keys, an absent PersistToAccount resets the field to true. For
                // example, an instance set to false that reloads JSON without the key becomes true
                // again.
                this.PersistToAccount = true;
            }
        }
        /// <summary>
        /// AccountId, PaymentProvider and PaymentMethodType are written every time, even when null,
        /// while the last two keys follow omission rules.
        /// </summary>
        public virtual JObject __Save()
        {
            if (((IRoundtripData)this).__O == null)
            {
                ((IRoundtripData)this).__O = new JObject();
            }
            ((IRoundtripData)this).__O[propertyName: "AccountId"] = (JToken)this.__AccountId;
            ((IRoundtripData)this).__O[propertyName: "PaymentProvider"] = RoundtripDataHelper.FromObject(value: this.__PaymentProvider, type: typeof(PaymentMethodVerificationPayload), property: "PaymentProvider");
            ((IRoundtripData)this).__O[propertyName: "PaymentMethodType"] = (JToken)this.__PaymentMethodType;
            // A null StripePaymentMethodId means "no value", so the key is deleted rather than
            // saved as null.
            if (this.__StripePaymentMethodId == null)
            {
                if (((IRoundtripData)this).__O.Property("StripePaymentMethodId") != null)
                {
                    ((IRoundtripData)this).__O.Remove("StripePaymentMethodId");
                }
            }
            else
            {
                ((IRoundtripData)this).__O[propertyName: "StripePaymentMethodId"] = (JToken)this.__StripePaymentMethodId;
            }
            // True is the default and is left out of the JSON. Only false is written, so saving
            // {PersistToAccount: true} and then loading again yields true.
            if (this.__PersistToAccount == true)
            {
                if (((IRoundtripData)this).__O.Property("PersistToAccount") != null)
                {
                    ((IRoundtripData)this).__O.Remove("PersistToAccount");
                }
            }
            else
            {
                ((IRoundtripData)this).__O[propertyName: "PersistToAccount"] = (JToken)this.__PersistToAccount;
            }
            // Returns the live JObject that this instance keeps writing to, not a snapshot.
            return ((IRoundtripData)this).__O;
        }
        public override string ToString()
        {
            ((IRoundtripData)this).__Save();
            return RoundtripDataHelper.Serialize(value: ((IRoundtripData)this).__O);
        }
        public string ToString(bool indented)
        {
            ((IRoundtripData)this).__Save();
            return RoundtripDataHelper.Serialize(value: ((IRoundtripData)this).__O, formatting: indented ? Formatting.Indented : Formatting.None);
        }
        /// <summary>
        /// The clone lets callers edit the result freely, while later saves on this instance do not
        /// show up in it.
        /// </summary>
        public JObject ToJObject()
        {
            ((IRoundtripData)this).__Save();
            return RoundtripDataHelper.DeepClone(value: ((IRoundtripData)this).__O);
        }
        public virtual byte[] ToBytes()
        {
            ((IRoundtripData)this).__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(value: ((IRoundtripData)this).__O));
        }
        /// <summary>
        /// The new payload gets its own deep-cloned JSON, so edits to either instance stay
        /// separate.
        /// </summary>
        public PaymentMethodVerificationPayload DeepClone()
        {
            ((IRoundtripData)this).__Save();
            return PaymentMethodVerificationPayload.CreateFrom(jObject: RoundtripDataHelper.DeepClone(value: ((IRoundtripData)this).__O));
        }
        /// <summary>
        /// Builds a T from this payload's saved JSON. With noClone true, both objects share one
        /// JObject and each one's saves show in the other.
        /// </summary>
        public T ToDerived<T>(bool noClone = false)
            where T : PaymentMethodVerificationPayload, IRoundtripData
        {
            ((IRoundtripData)this).__Save();
            return RoundtripDataFactory.CreateFrom<T>(noClone ? ((IRoundtripData)this).__O : RoundtripDataHelper.DeepClone(((IRoundtripData)this).__O));
        }
        /// <summary>
        /// Two payloads are equal when their saved JSON matches exactly, including unmapped keys.
        /// Both objects are saved first, so calling Equals updates both backing stores.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(objA: this, objB: obj) == true)
            {
                return true;
            }
            var __source = obj as PaymentMethodVerificationPayload;
            if ((object)__source == null)
            {
                return false;
            }
            ((IRoundtripData)this).__Save();
            __source.__Save();
            return JToken.DeepEquals(t1: ((IRoundtripData)this).__O, t2: __source.__O);
        }
        public override int GetHashCode()
        {
            // Always throws InvalidOperationException, so these payloads cannot serve as
            // hash-based collection keys.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }
        public virtual void WriteJsonTo(Stream stream)
        {
            ((IRoundtripData)this).__Save();
            // Disposing the writer leaves the stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                ((IRoundtripData)this).__O.WriteTo(writer: jsonWriter);
            }
        }
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            ((IRoundtripData)this).__Save();
            // Writes indented JSON as UTF-8 bytes straight to the stream without flushing or
            // closing it, and differs in formatting from WriteJsonTo.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(((IRoundtripData)this).__O.ToString()));
        }
        #endregion json 
    }
}
