using System;
using System.IO;
using System.Text;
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
    /// <summary>PaymentMethodVerify API resul.</summary>
    /// <threadsafety static="true" instance="false" />
    public class PaymentMethodVerificationResult : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once before the type is first used. It calls into Neon.Common so this model always
        /// loads that package along with itself.
        /// </summary>
        static PaymentMethodVerificationResult()
        {
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static PaymentMethodVerificationResult CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            // Whitespace-only text passes this check and goes on to the JSON parser.
            if (string.IsNullOrEmpty(jsonText))
                throw new ArgumentNullException("jsonText");

            // The parsed JObject becomes __O as is. Fields the model does not declare are kept
            // there and written back out by __Save.
            var model = new PaymentMethodVerificationResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Until __Load runs, the typed properties stay null even though __O already holds the
            // data.
            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject"></param>
        /// <returns></returns>
        public static PaymentMethodVerificationResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
                throw new ArgumentNullException("jObject");

            // The instance keeps the caller's JObject, not a copy. Later __Save calls write into
            // it, and outside edits to it are picked up by the next __Load.
            var model = new PaymentMethodVerificationResult(jObject);

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns></returns>
        public static PaymentMethodVerificationResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            PaymentMethodVerificationResult model;

            // leaveOpen is true, so disposing the reader does not close the caller's stream. Byte
            // order mark detection is off, so the given encoding is used as is.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // The stream is read from its current position to the end. An empty stream yields
                // an empty string, which the string overload rejects.
                model = PaymentMethodVerificationResult.CreateFrom(reader.ReadToEnd());
            }

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an instance from UTF-8 encoded bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns></returns>
        public static PaymentMethodVerificationResult CreateFrom(byte[] bytes)
        {
            // Bytes are always decoded as UTF-8; unlike the stream overload, there is no encoding
            // choice. An empty array becomes an empty string and is rejected below.
            if (bytes == null)
                throw new ArgumentNullException("bytes");

            var model = PaymentMethodVerificationResult.CreateFrom(Encoding.UTF8.GetString(bytes));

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
            // Continues off the caller's synchronization context, so the rest of this method does
            // not resume on the UI thread.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException("stream");

            PaymentMethodVerificationResult model;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                model = PaymentMethodVerificationResult.CreateFrom(await reader.ReadToEndAsync());
            }

            model.__Load();

            // The result is typed as object, so callers must cast it back to
            // PaymentMethodVerificationResult.
            return model;
        }

        /// <summary>
        /// Creates an instance from the JSON returned by a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static PaymentMethodVerificationResult CreateFrom(JsonResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");

            // The response text is subject to the same null and empty rules as the string
            // overload.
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
        public static bool operator ==(PaymentMethodVerificationResult value1, PaymentMethodVerificationResult value2)
        {
            // The casts force a plain reference test for null. Comparing the typed values with ==
            // here would call this operator again and recurse.
            bool value1IsNull = (object)value1 == null;
            bool value2IsNull = (object)value2 == null;

            // One null and one not is unequal, and both null is equal. Only two non-null values
            // reach Equals, which runs __Save on both.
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
        public static bool operator !=(PaymentMethodVerificationResult value1, PaymentMethodVerificationResult value2)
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
        public PaymentMethodVerificationResult()
        {
            // Starts with an empty JObject, so this constructor never leaves __O null.
            __O = new JObject();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PaymentMethodVerificationResult(JObject jObject)
        {
            // The JObject is kept by reference with no null check. __Load and __Save replace a
            // null __O with an empty one.
            __O = jObject;
        }

        #region Status

        string __Status;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Status
        {
            get { return __Status; }
            set
            {
                // Strings compare by content, so assigning an equal string raises no
                // PropertyChanged and no binding refresh.
                if (value != __Status)
                {
                    __Status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }

        #endregion

        #region Details

        string __Details;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "Details", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Details
        {
            get { return __Details; }
            set
            {
                if (value != __Details)
                {
                    __Details = value;
                    RaisePropertyChanged("Details");
                }
            }
        }

        #endregion

        #region Account

        ConsumerAccount __Account;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "Account", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ConsumerAccount Account
        {
            get { return __Account; }
            set
            {
                // This uses whatever != ConsumerAccount defines. Without an overload it compares
                // references, and a freshly loaded but equal object still raises PropertyChanged.
                if (value != __Account)
                {
                    __Account = value;
                    RaisePropertyChanged("Account");
                }
            }
        }

        #endregion

        #region PaymentCard

        AbridgedPaymentCard __PaymentCard;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "PaymentCard", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public AbridgedPaymentCard PaymentCard
        {
            get { return __PaymentCard; }
            set
            {
                if (value != __PaymentCard)
                {
                    __PaymentCard = value;
                    RaisePropertyChanged("PaymentCard");
                }
            }
        }

        #endregion

        #region WorkflowError

        ExceptionResult __WorkflowError;

        /// <threadsafety instance="true" />
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ExceptionResult WorkflowError
        {
            get { return __WorkflowError; }
            set
            {
                if (value != __WorkflowError)
                {
                    __WorkflowError = value;
                    RaisePropertyChanged("WorkflowError");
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
            // A supplied source replaces __O outright and, like the JObject constructor, is kept
            // by reference.
            if (source != null)
                __O = source;

            if (__O == null)
                __O = new JObject();

            // A key missing from __O leaves its property as it was. So loading a new source into a
            // used instance can keep earlier values. A key holding JSON null sets the property to
            // null.
            var __Property = __O.Property("Status");

            if (__Property != null)
            {
                // The string cast throws if the JSON value is an object or array rather than a
                // primitive.
                Status = (string)__Property.Value;
            }
            __Property = __O.Property("Details");

            if (__Property != null)
            {
                Details = (string)__Property.Value;
            }
            __Property = __O.Property("Account");

            if (__Property != null)
            {
                // Nested objects go through the shared RoundtripDataHelper.Serializer, so they are
                // read with the same settings used elsewhere.
                Account = __Property.Value.ToObject<ConsumerAccount>(RoundtripDataHelper.Serializer);
            }
            __Property = __O.Property("PaymentCard");

            if (__Property != null)
            {
                PaymentCard = __Property.Value.ToObject<AbridgedPaymentCard>(RoundtripDataHelper.Serializer);
            }
            __Property = __O.Property("WorkflowError");

            if (__Property != null)
            {
                WorkflowError = __Property.Value.ToObject<ExceptionResult>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Virtual method that saves any properties out to the raw JSON.
        /// </summary>
        public virtual JObject __Save()
        {
            if (__O == null)
                __O = new JObject();

            // A null property removes its key rather than writing JSON null. Keys not managed here
            // are left untouched in __O.
            if (Status == null)
            {
                if (__O.Property("Status") != null)
                    __O.Remove("Status");
            }
            else
            {
                __O["Status"] = (string)Status;
            }

            if (Details == null)
            {
                if (__O.Property("Details") != null)
                    __O.Remove("Details");
            }
            else
            {
                __O["Details"] = (string)Details;
            }

            if (Account == null)
            {
                if (__O.Property("Account") != null)
                    __O.Remove("Account");
            }
            else
            {
                __O["Account"] = RoundtripDataHelper.FromObject(Account, typeof(PaymentMethodVerificationResult), "Account");
            }

            if (PaymentCard == null)
            {
                if (__O.Property("PaymentCard") != null)
                    __O.Remove("PaymentCard");
            }
            else
            {
                __O["PaymentCard"] = RoundtripDataHelper.FromObject(PaymentCard, typeof(PaymentMethodVerificationResult), "PaymentCard");
            }

            if (WorkflowError == null)
            {
                if (__O.Property("WorkflowError") != null)
                    __O.Remove("WorkflowError");
            }
            else
            {
                __O["WorkflowError"] = RoundtripDataHelper.FromObject(WorkflowError, typeof(PaymentMethodVerificationResult), "WorkflowError");
            }

            return __O;
        }

        /// <summary>
        /// Returns the compact JSON for the instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reading the JSON first pushes the properties into __O through __Save. Even this read
            // mutates the instance, which is one reason instances are not thread-safe.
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
            // Returns a copy, so the caller can edit it without changing this instance's __O.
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
        public PaymentMethodVerificationResult DeepClone()
        {
            __Save();
            // The clone starts from the saved JSON, not the properties. Undeclared keys carry
            // over, and nested objects are rebuilt by __Load rather than shared.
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
            where T : PaymentMethodVerificationResult, IRoundtripData
        {
            __Save();
            // With noClone the new instance shares __O with this one. A __Save on either side then
            // writes into the same JObject.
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
            // The same-reference case returns before either __Save runs.
            if (object.ReferenceEquals(this, obj))
                return true;

            var other = obj as PaymentMethodVerificationResult;

            if ((object)other == null)
                return false;

            // Both sides are saved first so that DeepEquals sees current property values; this
            // also mutates other. Undeclared keys in __O take part in the comparison, so equal
            // properties alone do not make instances equal.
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
            // No property here is tagged with HashSourceAttribute, so this always throws.
            // Instances cannot serve as Dictionary keys or HashSet members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the <see cref="PaymentMethodVerificationResult"/> as JSON to the passed stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The JSON is flushed to the caller's stream, which is left open. Output is compact
            // UTF-8 JSON.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }

        /// <summary>
        /// Serializes the <see cref="PaymentMethodVerificationResult"/> as JSON to the passed stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() writes indented JSON, unlike the compact output of WriteJsonTo.
            // The stream is not closed here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
