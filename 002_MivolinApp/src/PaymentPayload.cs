using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;

using Couchbase;
using Couchbase.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;

namespace Mivolin.App
{
    ///------------------------------------------------------------------------------
    /// <summary>Payload used to create order.</summary>
    /// <threadsafety static="true" instance="false" />
    public class PaymentPayload : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once before the type is first used. It calls into Neon.Common so this payload
        /// always loads that package along with itself.
        /// </summary>
        static PaymentPayload()
        {
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static PaymentPayload CreateFrom(string jsonText)
        {
            // Null and empty text both raise ArgumentNullException. Whitespace-only text is left
            // for the JSON parser to reject.
            if (string.IsNullOrEmpty(jsonText))
                throw new ArgumentNullException("jsonText");

            // The parsed JObject is kept as __O, so keys the payload does not declare survive into
            // the JSON produced by __Save.
            var model = new PaymentPayload(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // The typed properties stay null until __Load copies them out of __O.
            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject"></param>
        /// <returns></returns>
        public static PaymentPayload CreateFrom(JObject jObject)
        {
            if (jObject == null)
                throw new ArgumentNullException("jObject");

            // The caller's JObject is kept by reference. Later __Save calls overwrite Price,
            // OrderId and PaymentProvider in that same object.
            var model = new PaymentPayload(jObject);

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns></returns>
        public static PaymentPayload CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            PaymentPayload model;

            // leaveOpen is true, so the caller still owns the stream and must close it. Byte order
            // marks are not used to pick the encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // Reads from the stream's current position to the end. An empty stream fails in
                // the string overload.
                model = PaymentPayload.CreateFrom(reader.ReadToEnd());
            }

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from UTF-8 encoded bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns></returns>
        public static PaymentPayload CreateFrom(byte[] bytes)
        {
            // Bytes are always treated as UTF-8. An empty array decodes to an empty string and is
            // rejected by the string overload.
            if (bytes == null)
                throw new ArgumentNullException("bytes");

            var model = PaymentPayload.CreateFrom(Encoding.UTF8.GetString(bytes));

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>The loaded instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Leaves the caller's synchronization context before reading, so the continuation does
            // not run on the UI thread.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            PaymentPayload model;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                model = PaymentPayload.CreateFrom(await reader.ReadToEndAsync());
            }

            model.__Load();

            // Typed as object; callers cast the result to PaymentPayload.
            return model;
        }

        /// <summary>
        /// Creates an instance from the JSON returned by a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static PaymentPayload CreateFrom(JsonResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");

            // The response text follows the string overload's rules, so an empty body throws
            // ArgumentNullException.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <para>
        /// Compares whether the objects are the same by comparing whether both are <c>null</c> or
        /// by calling <see cref="Equals(object)" /> on <paramref name="value1"/> when neither argument
        /// is <c>null</c>.
        /// </para>
        /// </summary>
        /// <param name="value1">The first value to be compared.</param>
        /// <param name="value2">The second value to be compared.</param>
        /// <returns><c>true</c> when the values are the same.</returns>
        public static bool operator ==(PaymentPayload value1, PaymentPayload value2)
        {
            // The object casts test for null by reference. Using == on PaymentPayload here would
            // re-enter this operator.
            bool value1IsNull = (object)value1 == null;
            bool value2IsNull = (object)value2 == null;

            // Non-null pairs fall through to Equals, which saves and compares both instances'
            // JSON.
            if (value1IsNull != value2IsNull)
                return false;
            else if (value1IsNull)
                return true;
            else
                return value1.Equals(value2);
        }

        /// <summary>
        /// <para>
        /// Compares whether the objects are not the same by comparing whether both are <c>null</c> or
        /// by calling <see cref="Equals(object)" /> on <paramref name="value1"/> when neither argument
        /// is <c>null</c>.
        /// </para>
        /// </summary>
        /// <param name="value1">The first value to be compared.</param>
        /// <param name="value2">The second value to be compared.</param>
        /// <returns><c>true</c> when the values are not the same.</returns>
        public static bool operator !=(PaymentPayload value1, PaymentPayload value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Raw JSON state.

        /// <summary>
        /// The <see cref="JObject"/> storing the raw model state.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }


        //---------------------------------------------------------------------
        // Public API.

        /// <summary>
        /// Constructor.
        /// </summary>
        public PaymentPayload()
        {
            // An empty JObject means __Save has somewhere to write from the start.
            __O = new JObject();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PaymentPayload(JObject jObject)
        {
            // Stored as given with no null check. __Load and __Save put an empty JObject in place
            // of null.
            __O = jObject;
        }

        #region Price

        /// <summary>
        /// Price, OrderId and PaymentProvider are marked Required.Always. Newtonsoft serialization
        /// driven by these attributes rejects them when missing or null. __Load does not enforce
        /// this: an absent key just leaves the property unset.
        /// </summary>
        Price __Price;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "Price", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public Price Price
        {
            get { return __Price; }
            set
            {
                if (value != __Price)
                {
                    __Price = value;
                    RaisePropertyChanged("Price");
                }
            }
        }

        #endregion

        #region OrderId

        string __OrderId;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "OrderId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string OrderId
        {
            get { return __OrderId; }
            set
            {
                // Content comparison for strings means re-assigning the same id raises no
                // PropertyChanged.
                if (value != __OrderId)
                {
                    __OrderId = value;
                    RaisePropertyChanged("OrderId");
                }
            }
        }

        #endregion

        #region PaymentProvider

        PaymentProvider __PaymentProvider;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "PaymentProvider", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public PaymentProvider PaymentProvider
        {
            get { return __PaymentProvider; }
            set
            {
                if (value != __PaymentProvider)
                {
                    __PaymentProvider = value;
                    RaisePropertyChanged("PaymentProvider");
                }
            }
        }

        #endregion

        #region StripeCustomerId

        string __StripeCustomerId;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "StripeCustomerId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string StripeCustomerId
        {
            get { return __StripeCustomerId; }
            set
            {
                if (value != __StripeCustomerId)
                {
                    __StripeCustomerId = value;
                    RaisePropertyChanged("StripeCustomerId");
                }
            }
        }

        #endregion

        #region PaymentMethodId

        string __PaymentMethodId;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "PaymentMethodId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string PaymentMethodId
        {
            get { return __PaymentMethodId; }
            set
            {
                if (value != __PaymentMethodId)
                {
                    __PaymentMethodId = value;
                    RaisePropertyChanged("PaymentMethodId");
                }
            }
        }

        #endregion

        #region MetaData

        /// <summary>
        /// The setter compares dictionary references. Editing the dictionary in place raises no
        /// PropertyChanged, but __Save still writes the edits because it reads the current
        /// dictionary.
        /// </summary>
        Dictionary<string, string> __MetaData;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "MetaData", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Dictionary<string, string> MetaData
        {
            get { return __MetaData; }
            set
            {
                if (value != __MetaData)
                {
                    __MetaData = value;
                    RaisePropertyChanged("MetaData");
                }
            }
        }

        #endregion


        //---------------------------------------------------------------------
        // Internal API.

        /// <summary>
        /// Virtual method that parses the desired properties out of the raw JSON.
        /// </summary>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source takes over as __O by reference.
            if (source != null)
                __O = source;

            if (__O == null)
                __O = new JObject();

            // Keys absent from the JSON leave their properties unchanged. Reloading into a used
            // instance can therefore keep values the new JSON does not mention.
            var __Property = __O.Property("Price");

            if (__Property != null)
            {
                Price = __Property.Value.ToObject<Price>(RoundtripDataHelper.Serializer);
            }
            __Property = __O.Property("OrderId");

            if (__Property != null)
            {
                // The cast throws when OrderId holds an object or array. A JSON null gives a null
                // OrderId.
                OrderId = (string)__Property.Value;
            }
            __Property = __O.Property("PaymentProvider");

            if (__Property != null)
            {
                // Read with the shared serializer, so its settings match how __Save writes this
                // value.
                PaymentProvider = __Property.Value.ToObject<PaymentProvider>(RoundtripDataHelper.Serializer);
            }
            __Property = __O.Property("StripeCustomerId");

            if (__Property != null)
            {
                StripeCustomerId = (string)__Property.Value;
            }
            __Property = __O.Property("PaymentMethodId");

            if (__Property != null)
            {
                PaymentMethodId = (string)__Property.Value;
            }
            __Property = __O.Property("MetaData");

            if (__Property != null)
            {
                // Metadata values that are JSON objects or arrays cannot become strings and make
                // this conversion throw.
                MetaData = __Property.Value.ToObject<Dictionary<string, string>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Virtual method that saves any properties out to the raw JSON.
        /// </summary>
        public virtual JObject __Save()
        {
            if (__O == null)
                __O = new JObject();

            // The three required keys are always written, even when null. A null OrderId is stored
            // as JSON null rather than removed, so the key stays present.
            __O["Price"] = RoundtripDataHelper.FromObject(Price, typeof(PaymentPayload), "Price");
            __O["OrderId"] = (string)OrderId;
            __O["PaymentProvider"] = RoundtripDataHelper.FromObject(PaymentProvider, typeof(PaymentPayload), "PaymentProvider");

            // Optional values drop their key when null instead of writing JSON null. Keys not
            // declared here are left in __O.
            if (StripeCustomerId == null)
            {
                if (__O.Property("StripeCustomerId") != null)
                    __O.Remove("StripeCustomerId");
            }
            else
            {
                __O["StripeCustomerId"] = (string)StripeCustomerId;
            }

            if (PaymentMethodId == null)
            {
                if (__O.Property("PaymentMethodId") != null)
                    __O.Remove("PaymentMethodId");
            }
            else
            {
                __O["PaymentMethodId"] = (string)PaymentMethodId;
            }

            if (MetaData == null)
            {
                if (__O.Property("MetaData") != null)
                    __O.Remove("MetaData");
            }
            else
            {
                __O["MetaData"] = RoundtripDataHelper.FromObject(MetaData, typeof(PaymentPayload), "MetaData");
            }

            return __O;
        }

        /// <summary>
        /// Returns the compact JSON for the instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Saving first makes the text reflect current property values. It also writes into
            // __O, so even this read is not thread-safe.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the indented JSON for the instance.
        /// </summary>
        /// <param name="indented">Pass <c>false</c> for compact output.</param>
        /// <returns></returns>
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the JSON for the instance as a <see cref="JObject"/>.
        /// </summary>
        /// <returns></returns>
        public JObject ToJObject()
        {
            __Save();
            // A copy is returned, so edits by the caller cannot reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the serialized UTF-8 JSON for the instance as a UTF-8 encoded byte array.
        /// </summary>
        /// <returns></returns>
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Makes a deep copy of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public PaymentPayload DeepClone()
        {
            __Save();
            // The copy is built from the saved JSON, including undeclared keys. __Load rebuilds
            // Price, PaymentProvider and MetaData rather than sharing them.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Instantiates a derived type from the current instance.
        /// </summary>
        /// <typeparam name="T">The destination type.</typeparam>
        /// <param name="noClone">
        /// Optionally specify that shallow cloning be performed instead of
        /// the default deep cloning.  You can use this parameter when you
        /// won't be modifying the original instance's JSON after the cast
        /// to improve performance and reduce allocations by not making
        /// a deep clone.  Be aware that modifications to the new instance
        /// may impact the original instance.
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <remarks>
        /// <note>
        /// The new instance is initialized from a clone of the current
        /// instance's JSON properties, not any of .NET model's properties.
        /// </note>
        /// </remarks>
        public T ToDerived<T>(bool noClone = false)
            where T : PaymentPayload, IRoundtripData
        {
            __Save();
            // With noClone both instances share one __O. Each one's __Save then overwrites the
            // other's saved values.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares the instance against another object.
        /// </summary>
        /// <param name="obj">The object, or <c>null</c>.</param>
        /// <returns>
        /// <c>true</c> if the instances are byte for byte the same
        /// after conversion to their UTF-8 JSON representations.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The same reference returns before any __Save runs.
            if (object.ReferenceEquals(this, obj))
                return true;

            var other = obj as PaymentPayload;

            if ((object)other == null)
                return false;

            // Both are saved so the comparison uses current values; this mutates other too.
            // Undeclared keys carried in __O also have to match for the instances to be equal.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Gets a hash code for the instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the object has no hash source properties.</exception>
        /// <remarks>
        /// <para>
        /// This method may only be used on instances of objects that
        /// have one or more model properties tagged as being sources
        /// for hash code generation.  You'll receive an 
        /// <see cref="InvalidOperationException"/> if the object has
        /// no hash source properties.
        /// </para>
        /// <para>
        /// Hash sources as specified via the <see cref="HashSourceAttribute"/>
        /// class.  In general you'll apply this to the identity or primary
        /// key properties of your object, or even combinations of multiple
        /// properties.
        /// </para>
        /// <note>
        /// The hash code will be computed over the raw JSON text from
        /// one or more sources, not from any associated .NET model properties.
        /// </note>
        /// </remarks>
        public override int GetHashCode()
        {
            // Always throws, because no property here carries HashSourceAttribute. A
            // PaymentPayload cannot be a Dictionary key or a HashSet member.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the <see cref="PaymentPayload"/> as JSON to the passed stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter closes the StreamWriter, which leaves the caller's
            // stream open. The JSON written is compact and UTF-8.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the <see cref="PaymentPayload"/> as JSON to the passed stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() is indented, so this output differs in layout from WriteJsonTo.
            // Here the stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
