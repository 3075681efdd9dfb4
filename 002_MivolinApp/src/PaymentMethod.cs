/*
 * Holds a payment method record, a PaymentType plus a Default flag, on top of a JObject that keeps
 * the whole JSON document it was read from, so JSON properties this class does not map still
 * survive a load-and-save round trip. Every CreateFrom overload ends in the JObject constructor
 * followed by __Load, which copies the mapped JSON properties into the typed fields. Every output
 * path (ToString, ToBytes, ToJObject, DeepClone, ToDerived, Equals, WriteJsonTo, WriteJsonToAsync)
 * first calls __Save, which writes those fields back into that same JObject. Edits made directly
 * to __O reach the properties only when __Load runs again.
 */
using System;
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
    public class PaymentMethod : NotifyPropertyChanged, IRoundtripData
    {
        static PaymentMethod()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        #region json
        public static PaymentMethod CreateFrom(string jsonText)
        {
            // Empty text is rejected with the same ArgumentNullException as null, so the
            // deserializer only ever sees non-empty input.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }
            // The parsed JObject becomes the backing store itself rather than a copy, and __Load
            // then fills PaymentType and Default from it.
            var __t = new PaymentMethod(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethod CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }
            // The caller's JObject is adopted as the backing store, so later __Save calls write
            // into that same instance and the caller sees those writes.
            var __t = new PaymentMethod(jObject);
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethod CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding falls back to UTF-8, and this happens before the stream is checked
            // for null.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            PaymentMethod __t;
            // The reader does not detect the encoding from byte-order marks and leaves the stream
            // open when disposed, so the caller still owns the stream and must dispose it.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                __t = PaymentMethod.CreateFrom(reader.ReadToEnd());
            }
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        public static PaymentMethod CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            // Bytes are always decoded as UTF-8. Unlike the stream overload, this one takes no
            // encoding parameter.
            var __t = PaymentMethod.CreateFrom(Encoding.UTF8.GetString(bytes));
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        /// <summary>
        /// The finished PaymentMethod is returned typed as object, so callers must cast the awaited
        /// result.
        /// </summary>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            PaymentMethod __t;
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                __t = PaymentMethod.CreateFrom(await reader.ReadToEndAsync());
            }
            ((IRoundtripData)__t).__Load();
            return __t;
        }
        /// <summary>
        /// Goes through the string overload, so a null or empty JsonText throws
        /// ArgumentNullException("jsonText").
        /// </summary>
        public static PaymentMethod CreateFrom(Neon.Net.JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            return PaymentMethod.CreateFrom(response.JsonText);
        }
        /// <summary>
        /// Compares by value. Two nulls are equal and null against non-null is unequal. Otherwise
        /// Equals compares the saved JSON. The casts to object keep the null tests from calling
        /// this operator recursively.
        /// </summary>
        public static bool operator ==(PaymentMethod value1, PaymentMethod value2)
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
        public static bool operator !=(PaymentMethod value1, PaymentMethod value2)
        {
            return !(value1 == value2);
        }
        /// <summary>
        /// JSON backing store read by __Load and written by __Save. JsonIgnore keeps it out of the
        /// output when Newtonsoft serializes the object directly.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }
        /// <summary>
        /// Starts with an empty JObject, so PaymentType keeps its enum default and Default stays
        /// false until they are set or loaded.
        /// </summary>
        public PaymentMethod()
        {
            ((IRoundtripData)this).__O = new JObject();
        }
        protected PaymentMethod(JObject jObject)
        {
            ((IRoundtripData)this).__O = jObject;
        }
        private PaymentMethodType __PaymentType;
        /// <summary>
        /// __Save always writes PaymentType, even when it holds the enum's default value.
        /// </summary>
        [JsonProperty(PropertyName = "PaymentType", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public PaymentMethodType PaymentType
        {
            get
            {
                return this.__PaymentType;
            }
            // Assigning an equal value raises no PropertyChanged, so __Load re-reading an
            // unchanged value stays silent.
            set
            {
                if (value != this.__PaymentType)
                {
                    this.__PaymentType = value;
                    RaisePropertyChanged(name: "PaymentType");
                }
            }
        }
        private bool __Default;
        /// <summary>
        /// __Save omits Default when it is false, and __Load leaves the field untouched when the
        /// key is absent. For example, an instance with Default true that reloads JSON without
        /// "Default" keeps true.
        /// </summary>
        [JsonProperty(PropertyName = "Default", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public bool Default
        {
            get
            {
                return this.__Default;
            }
            set
            {
                if (value != this.__Default)
                {
                    this.__Default = value;
                    RaisePropertyChanged(name: "Default");
                }
            }
        }
        /// <summary>
        /// A non-null source replaces the backing store, and a null source re-reads the current
        /// one. Keys missing from the JSON leave their properties at their current values.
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
            __p = ((IRoundtripData)this).__O.Property("PaymentType");
            if (__p != null)
            {
                // The enum goes through RoundtripDataHelper.Serializer, so it is converted with
                // that serializer's settings rather than the default ones.
                this.PaymentType = __p.Value.ToObject<PaymentMethodType>(serializer: RoundtripDataHelper.Serializer);
            }
            __p = ((IRoundtripData)this).__O.Property("Default");
            if (__p != null)
            {
                this.Default = (bool)__p.Value;
            }
        }
        /// <summary>
        /// Writes into the existing JObject instead of building a new one, which keeps unmapped
        /// properties loaded from the original JSON.
        /// </summary>
        public virtual JObject __Save()
        {
            if (((IRoundtripData)this).__O == null)
            {
                ((IRoundtripData)this).__O = new JObject();
            }
            ((IRoundtripData)this).__O[propertyName: "PaymentType"] = RoundtripDataHelper.FromObject(value: this.__PaymentType, type: typeof(PaymentMethod), property: "PaymentType");
            // A false Default is removed rather than written, so "absent" and "false" save the
            // same way. For example, JSON loaded with "Default": true, then set to false, saves
            // without the key.
            if (this.__Default == false)
            {
                if (((IRoundtripData)this).__O.Property("Default") != null)
                {
                    ((IRoundtripData)this).__O.Remove("Default");
                }
            }
            else
            {
                ((IRoundtripData)this).__O[propertyName: "Default"] = (JToken)this.__Default;
            }
            // Returns the live backing store, not a copy.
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
        /// Returns a deep clone, so the caller can edit it without touching this instance's backing
        /// store.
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
        /// Saves, clones the JSON and loads it into a new instance, so the copy shares no JObject
        /// with this one.
        /// </summary>
        public PaymentMethod DeepClone()
        {
            ((IRoundtripData)this).__Save();
            return PaymentMethod.CreateFrom(jObject: RoundtripDataHelper.DeepClone(value: ((IRoundtripData)this).__O));
        }
        public T ToDerived<T>(bool noClone = false)
            where T : PaymentMethod, IRoundtripData
        {
            ((IRoundtripData)this).__Save();
            // With noClone true, the result shares this instance's JObject, so a save on either
            // one changes the JSON the other holds.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? ((IRoundtripData)this).__O : RoundtripDataHelper.DeepClone(((IRoundtripData)this).__O));
        }
        /// <summary>
        /// Equality compares the saved JSON, including unmapped properties. Two instances with the
        /// same PaymentType and Default but different extra keys are unequal. Both objects are
        /// saved first, which updates both backing stores.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(objA: this, objB: obj) == true)
            {
                return true;
            }
            var __source = obj as PaymentMethod;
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
            // Always throws, so instances cannot be used as Dictionary keys or HashSet members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }
        public virtual void WriteJsonTo(Stream stream)
        {
            ((IRoundtripData)this).__Save();
            // Disposing the writer leaves the stream open, like the CreateFrom readers.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                ((IRoundtripData)this).__O.WriteTo(writer: jsonWriter);
            }
        }
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            ((IRoundtripData)this).__Save();
            // JObject.ToString() uses indented formatting, unlike WriteJsonTo's JsonTextWriter.
            // The UTF-8 bytes are written directly and the stream is neither flushed nor closed.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(((IRoundtripData)this).__O.ToString()));
        }
        #endregion json 
    }
}
