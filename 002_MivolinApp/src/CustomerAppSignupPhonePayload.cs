using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
namespace Mivolin.App
{
    /// <summary>
    /// Phone payload type for doing signups phone verification.
    /// </summary>
    public class CustomerAppSignupPhonePayload : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// This references the Neon.Common namespace to ensure that the NuGet
        /// package will be restored on the first build and circumventing a
        /// chicken-and-egg problem that first time when neonKUBE clients are
        /// built on a build agents (where Neon.Common is also defined). 
        /// </summary>
        static CustomerAppSignupPhonePayload()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Parses a JSON string as an instance of this class.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhonePayload CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, with ArgumentNullException, before parsing.
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException(nameof(jsonText)); }

            // The parsed JObject becomes the backing store as is, so unmapped keys survive into
            // later saves.
            var instance = new CustomerAppSignupPhonePayload(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a JSON object as an instance of this class.  This is useful in 
        /// advanced scenarios where you need to decode JSON data by alternative
        /// means.
        /// </summary>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhonePayload CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException(nameof(jObject)); }

            // No copy is made. The caller's JObject becomes __O, and later saves write into it.
            var instance = new CustomerAppSignupPhonePayload(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a STREAM containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The stream encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhonePayload CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerAppSignupPhonePayload instance;

            // The given encoding is used without byte-order-mark detection, and leaveOpen leaves
            // closing the stream to the caller.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses an array of UTF-8 encoded bytes containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhonePayload CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException(nameof(bytes)); }

            // Bytes are decoded as UTF-8. An empty array becomes an empty string and is rejected
            // by the string overload.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a STREAM containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The stream encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Drops the caller's synchronization context so the read below does not resume on it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerAppSignupPhonePayload instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            // The result is typed as object, so callers must cast it back to
            // CustomerAppSignupPhonePayload.
            return instance;
        }

        /// <summary>
        /// Parses JSON returned from a Neon <see cref="JsonResponse"/> into an instance of this class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhonePayload CreateFrom(JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException(nameof(response)); }

            // An empty JsonText throws ArgumentNullException through the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements the <c>==</c> operator for this class.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when both instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerAppSignupPhonePayload value1, CustomerAppSignupPhonePayload value2)
        {
            // ReferenceEquals keeps these null tests from re-entering this operator. Two nulls are
            // equal, and one null never equals an instance.
            var v1Null = object.ReferenceEquals(value1, null);
            var v2Null = object.ReferenceEquals(value2, null);

            if (v1Null != v2Null)
            {
                return false;
            }

            if (v1Null)
            {
                return true;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the <c>!=</c> operator for this class.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when both instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerAppSignupPhonePayload value1, CustomerAppSignupPhonePayload value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying JSON object holding the instance data.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        //---------------------------------------------------------------------

        // constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerAppSignupPhonePayload()
        {
            this.__O = new JObject();
        }

        [DebuggerStepThrough]
        protected CustomerAppSignupPhonePayload(JObject jObject)
        {
            // Stores the object without reading it. __Load must follow to populate Phone and
            // VerificationCode.
            this.__O = jObject;
        }

        private Phone __Phone;

        /// <summary>
        /// The phone number.
        /// </summary>
        [JsonProperty(PropertyName = "Phone", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public Phone Phone
        {
            get { return __Phone; }
            set { if (value != this.__Phone) { this.__Phone = value; RaisePropertyChanged(); } }
        }

        private VerificationCode __VerificationCode;

        /// <summary>
        /// The verification code is set depending on the account service.
        /// </summary>
        [JsonProperty(PropertyName = "VerificationCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public VerificationCode VerificationCode
        {
            get { return __VerificationCode; }
            set { if (value != this.__VerificationCode) { this.__VerificationCode = value; RaisePropertyChanged(); } }
        }
        //---------------------------------------------------------------------

        // IRoundtripData members

        /// <summary>
        /// Initializes internal data and properties after an instance has been
        /// initialized by deserializing a JObject.
        /// </summary>
        /// <param name="source">The source JSON object or <c>null</c> to initialize a new instance.</param>
        /// <param name="isDerived">
        /// This optionally indicates that a class derived from this one is being
        /// loaded.  The default implementation does not use this.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object; null keeps the current one, and a
            // null __O is replaced with an empty object.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty prop;

            // A missing key leaves the property at its current value; neither property is reset
            // here.
            prop = __O.Property("Phone");
            if (prop != null)
            {
                this.Phone = prop.Value.ToObject<Phone>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("VerificationCode");
            if (prop != null)
            {
                this.VerificationCode = prop.Value.ToObject<VerificationCode>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Serializes instance properties into the internal
        /// <see cref="__O"/> property before returning that and
        /// before any JSON manipulations are performed.
        /// </summary>
        /// <returns>The <see cref="JObject"/> for the instance.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

             // Phone is written on every save, whatever its value, matching
             // DefaultValueHandling.Include on the property.
             this.__O["Phone"] = RoundtripDataHelper.FromObject(this.Phone, typeof (CustomerAppSignupPhonePayload), "Phone");

             // A null VerificationCode removes the key, including one that came from the source
             // JSON or an earlier save.
             if (this.VerificationCode == null)
             {
                 if (this.__O.Property("VerificationCode") != null)
                 {
                     this.__O.Remove("VerificationCode");
                 }
             }
             else
             {
                 this.__O["VerificationCode"] = RoundtripDataHelper.FromObject(this.VerificationCode, typeof (CustomerAppSignupPhonePayload), "VerificationCode");
             }


            // Returns the live backing object, not a copy.
            return this.__O;
        }

        /// <summary>
        /// Serializes the instance to a string as compact JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Each serialization first pushes current property values into __O.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a string.
        /// </summary>
        /// <param name="indented">If <c>true</c>, the JSON text will be indented to be human readable.</param>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="__O"/> <see cref="JObject"/> 
        /// instance.
        /// </summary>
        /// <returns>The cloned <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the document into a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a fully independent deep clone of the current instance.  
        /// </summary>
        /// <returns>The cloned object.</returns>
        [DebuggerStepThrough]
        public CustomerAppSignupPhonePayload DeepClone()
        {
            this.__Save();
            // Saving before cloning makes the copy reflect current values. The clone shares no
            // JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Creates a derived instance from the current instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to use the existing <see cref="__O"/> 
        /// instance rather than a deep clone.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The cloned object.</returns>
        /// <remarks>
        /// <note>
        /// Set <paramref name="noClone"/> <c>true</c> only if you are sure that the
        /// current instance will not be modified afterwards as this can cause some 
        /// unpredictable behaviours in the derived object.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerAppSignupPhonePayload, IRoundtripData
        {
            this.__Save();
            // With noClone both objects share one JObject, so a save on either rewrites the
            // other's data.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Used to implement default object equality by comparing the current
        /// instance against another.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // obj is typed object, so this is a reference comparison and cannot recurse into
            // Equals.
            if (this == obj)
            {
                return true;
            }

            var other = obj as CustomerAppSignupPhonePayload;
            if (other == null)
            {
                return false;
            }

            // Both sides are saved first, so Equals writes into both backing objects, and unmapped
            // keys in __O also decide equality.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Always throws because no property of this class is tagged as a
        /// hash source.
        /// </summary>
        /// <returns>Never returns.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Any hash-based collection that hashes an instance gets this exception.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Compact JSON through a UTF-8 StreamWriter. Disposing the writer leaves the target
            // stream open.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            this.__Save();
            // JToken.ToString() produces indented JSON, so this differs in whitespace from the
            // compact output of WriteJsonTo.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
