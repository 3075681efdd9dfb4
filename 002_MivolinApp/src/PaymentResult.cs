using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Neon.Retry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Represents the result of a payment workflow operation.
    /// </summary>
    public class PaymentResult : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once per app domain, before the first factory method or constructor of this type
        /// executes.
        /// </summary>
        static PaymentResult()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Constructs an instance from a JSON encoded string.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        /// <returns>The parsed instance.</returns>
        public static PaymentResult CreateFrom(string jsonText)
        {
            // An empty string is rejected here as well as null, and both cases raise
            // ArgumentNullException.
            Covenant.Requires<ArgumentNullException>(!string.IsNullOrEmpty(jsonText), nameof(jsonText));

            // The parsed JObject becomes the backing store. Keys this class does not model stay in
            // it, and __Save writes them back out, so unknown fields survive a round trip.
            var instance = new PaymentResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The parsed instance.</returns>
        public static PaymentResult CreateFrom(JObject jObject)
        {
            Covenant.Requires<ArgumentNullException>(jObject != null, nameof(jObject));

            var instance = new PaymentResult(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optional stream encoding (UTF-8 by default).</param>
        /// <returns>The parsed instance.</returns>
        public static PaymentResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            PaymentResult instance;

            // leaveOpen keeps the caller's stream usable after reading. Byte order mark detection
            // is off, so the given encoding is always the one used to decode.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = PaymentResult.CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON byte array.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The parsed instance.</returns>
        public static PaymentResult CreateFrom(byte[] bytes)
        {
            Covenant.Requires<ArgumentNullException>(bytes != null, nameof(bytes));

            var instance = PaymentResult.CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optional stream encoding (UTF-8 by default).</param>
        /// <returns>The parsed instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continuations after this point do not resume on the caller's synchronization
            // context. The result is typed as object, so callers must cast it to PaymentResult.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            PaymentResult instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = PaymentResult.CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance with a REST response information.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The parsed instance.</returns>
        public static PaymentResult CreateFrom(JsonResponse response)
        {
            Covenant.Requires<ArgumentNullException>(response != null, nameof(response));

            // A response whose JsonText is null or empty fails the argument check in
            // CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Used by <see cref="RoundtripDataFactory"/> to create
        /// an appropriate derived type instance. Applications will never need to use this.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        protected PaymentResult(JObject jObject)
        {
            // This keeps the caller's JObject itself, not a copy, so every later __Save writes
            // property values into that same object.
            this.__O = jObject;
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="value1">The first instance (or <c>null</c>).</param>
        /// <param name="value2">The second instance (or <c>null</c>).</param>
        /// <returns><c>true</c> if the intances are equal.</returns>
        public static bool operator ==(PaymentResult value1, PaymentResult value2)
        {
            // Two nulls are equal and exactly one null is unequal. Otherwise the JSON comparison
            // in Equals decides.
            if (ReferenceEquals(value1, null) && ReferenceEquals(value2, null))
            {
                return true;
            }

            if (ReferenceEquals(value1, null) || ReferenceEquals(value2, null))
            {
                return false;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Non-equality operator.
        /// </summary>
        /// <param name="value1">The first instance (or <c>null</c>).</param>
        /// <param name="value2">The second instance (or <c>null</c>).</param>
        /// <returns><c>true</c> if the intances are not equal.</returns>
        public static bool operator !=(PaymentResult value1, PaymentResult value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying JSON encoded text.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance with an empty internal JSON type instance.
        /// </summary>
        public PaymentResult()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// The payment status.
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Status
        {
            get { return __Status; }

            set
            {
                // The change event fires only on an actual change, and strings compare by value,
                // so assigning an equal string raises nothing.
                if (value != __Status)
                {
                    __Status = value;
                    RaisePropertyChanged();
                }
            }
        }
        private string __Status;

        /// <summary>
        /// The associated Stripe Payment Intent ID.
        /// </summary>
        [JsonProperty(PropertyName = "PaymentIntentId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string PaymentIntentId
        {
            get { return __PaymentIntentId; }

            set
            {
                if (value != __PaymentIntentId)
                {
                    __PaymentIntentId = value;
                    RaisePropertyChanged();
                }
            }
        }
        private string __PaymentIntentId;

        /// <summary>
        /// Details the error state for any workflow errors that may have occurred.
        /// </summary>
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ExceptionResult WorkflowError
        {
            get { return __WorkflowError; }

            set
            {
                if (value != __WorkflowError)
                {
                    __WorkflowError = value;
                    RaisePropertyChanged();
                }
            }
        }
        private ExceptionResult __WorkflowError;

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Loads the instance from the indicated source.
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived">
        /// Optionally indicates that this call represents a derived call happening 
        /// within derived base class constructors (or from a <see cref="RoundtripDataFactory"/> instance).
        /// </param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // A new source replaces the backing object, but properties whose keys are missing
                // from it keep their current values rather than resetting.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A key absent from the JSON leaves its property untouched, while a JSON null sets the
            // property to null.
            var jStatus = this.__O.Property("Status");

            if (jStatus != null)
            {
                Status = (string)jStatus.Value;
            }

            var jPaymentIntentId = this.__O.Property("PaymentIntentId");

            if (jPaymentIntentId != null)
            {
                PaymentIntentId = (string)jPaymentIntentId.Value;
            }

            var jWorkflowError = this.__O.Property("WorkflowError");

            if (jWorkflowError != null)
            {
                WorkflowError = jWorkflowError.Value.ToObject<Mivolin.App.ExceptionResult>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Ensures that the internal type instance is initialized and then synchronizes
        /// the property values with the backing primitive type properties.
        /// </summary>
        /// <returns>The backing primitive type properties.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A null property removes its key instead of writing JSON null, so null and absent
            // serialize the same. Only the three modeled keys are touched. For example, loading
            // {"Status":"ok","Extra":1} and then setting Status to null saves {"Extra":1}.
            if (Status != null)
            {
                this.__O["Status"] = Status;
            }
            else
            {
                if (this.__O.Property("Status") != null)
                {
                    this.__O.Remove("Status");
                }
            }

            if (PaymentIntentId != null)
            {
                this.__O["PaymentIntentId"] = PaymentIntentId;
            }
            else
            {
                if (this.__O.Property("PaymentIntentId") != null)
                {
                    this.__O.Remove("PaymentIntentId");
                }
            }

            if (WorkflowError != null)
            {
                this.__O["WorkflowError"] = RoundtripDataHelper.FromObject(WorkflowError, typeof(PaymentResult), nameof(WorkflowError));
            }
            else
            {
                if (this.__O.Property("WorkflowError") != null)
                {
                    this.__O.Remove("WorkflowError");
                }
            }

            return this.__O;
        }

        /// <summary>
        /// Returns a JSON text representation of the instance.
        /// </summary>
        /// <returns>The JSON text.</returns>
        public override string ToString() 
        {
            // Saving first makes the text reflect property changes made since loading.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns a JSON text represenation of the instance, optionally indicating whether
        /// the text should be indented.
        /// </summary>
        /// <param name="indented">Indicates whether the text should be indented.</param>
        /// <returns>The JSON text.</returns>
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The clone.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The clone means edits to the returned object cannot reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as an UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the the current instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public PaymentResult DeepClone()
        {
            __Save();
            // The copy gets its own JObject, so changing either instance never affects the other.
            return PaymentResult.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns the current instance cast as an instance of a class derived from <see cref="PaymentResult"/> or
        /// from <see cref="RoundtripDataFactory"/>.
        /// </summary>
        /// <typeparam name="T">The derived type to return.</typeparam>
        /// <param name="noClone">
        /// Optionally indicates that the derived instance will return the existing <see cref="PaymentResult"/> instance JSON
        /// rather than a clone.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The requested derived type instance.</returns>
        /// <remarks>
        /// <note>
        /// <paramref name="noClone"/> should be used with great care, if at all since this allows the
        /// caller to make subsequent changes to the existing instance.
        /// </note>
        /// </remarks>
        public T ToDerived<T>(bool noClone = false)
            where T : PaymentResult, IRoundtripData
        {
            __Save();
            // With noClone the two instances share one JObject, and a __Save from either one
            // overwrites keys the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a value indicating whether two instances are equal by comparing their
        /// underlying JSON.
        /// </summary>
        /// <param name="obj">The instance we're comparing against.</param>
        /// <returns><c>true</c> if the instances are equal.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is PaymentResult other))
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. This
            // mutates both backing objects, and unknown keys carried from the source JSON count
            // toward equality. A derived instance can equal a base instance when their JSON
            // matches.
            __Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Returns a hash code for the instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // This always throws, so instances cannot be used as keys in a Dictionary, a HashSet
            // or anything else that hashes them.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
            // caller's stream open. The output is compact JSON written as UTF-8.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the instance as JSON to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, unlike the compact text from WriteJsonTo,
            // and the caller's stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
