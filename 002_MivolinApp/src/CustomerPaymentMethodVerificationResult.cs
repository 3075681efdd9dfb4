using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Data;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Data Model representing CustomerPaymentMethodVerificationResult.
    /// </summary>
    public class CustomerPaymentMethodVerificationResult : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CustomerPaymentMethodVerificationResult()
        {
            // Runs once for this type, before the first instance is created or any static member
            // is used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a CustomerPaymentMethodVerificationResult instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerPaymentMethodVerificationResult CreateFrom(string jsonText)
        {
            // Null and empty text are both rejected with ArgumentNullException. Empty streams,
            // byte arrays and response bodies end up here and fail the same way.
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException(nameof(jsonText)); }

            // The parsed object is kept as the backing JSON, so fields without a property here
            // survive later saves.
            var instance = new CustomerPaymentMethodVerificationResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerPaymentMethodVerificationResult instance from <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerPaymentMethodVerificationResult CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException(nameof(jObject)); }

            // The caller's object is kept by reference. Later saves write into it, and the
            // caller's edits to it show after the next load.
            var instance = new CustomerPaymentMethodVerificationResult(jObject);

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerPaymentMethodVerificationResult instance from a UTF-8 Stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The optional stream encoding (defaults to UTF8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerPaymentMethodVerificationResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerPaymentMethodVerificationResult instance;

            // With leaveOpen the stream stays open and remains the caller's to dispose. A byte
            // order mark does not override the chosen encoding.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // An empty stream reads as "" and is rejected by the string overload.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerPaymentMethodVerificationResult instance from a UTF-8 byte array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerPaymentMethodVerificationResult CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException(nameof(bytes)); }

            // Always decoded as UTF-8; this overload takes no encoding.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Asynchronously creates a CustomerPaymentMethodVerificationResult instance from a UTF-8 Stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The optional stream encoding (defaults to UTF8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The continuations below do not run on the caller's synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerPaymentMethodVerificationResult instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(isDerived: false);
            // Returned as object, so the caller must cast it to
            // CustomerPaymentMethodVerificationResult.
            return instance;
        }

        /// <summary>
        /// Creates a CustomerPaymentMethodVerificationResult instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerPaymentMethodVerificationResult CreateFrom(JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException(nameof(response)); }

            // A null or empty JsonText throws ArgumentNullException from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the instances are equal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerPaymentMethodVerificationResult value1, CustomerPaymentMethodVerificationResult value2)
        {
            // Both null is equal, exactly one null is not equal, and otherwise the JSON content
            // decides.
            var isNull1 = Object.ReferenceEquals(value1, null);
            var isNull2 = Object.ReferenceEquals(value2, null);

            if (isNull1 != isNull2)
            {
                return false;
            }
            else if (isNull1)
            {
                return true;
            }
            else
            {
                // Comparing saves both operands, which writes their current properties into their
                // backing JSON.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the instances are not equal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerPaymentMethodVerificationResult value1, CustomerPaymentMethodVerificationResult value2)
        {
            return !(value1 == value2);
        }

        //-------------------------------------------
        // Instance members

        /// <summary>
        /// Constructs an undefined instance (for serialization).
        /// </summary>
        [DebuggerStepThrough]
        public CustomerPaymentMethodVerificationResult()
        {
            // An empty object here lets __Save run without a prior load.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        [DebuggerStepThrough]
        protected CustomerPaymentMethodVerificationResult(JObject jObject)
        {
            // No load happens here. Properties stay null until __Load runs.
            this.__O = jObject;
        }

        /// <summary>
        /// JSON serialized representation of this instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        //---------------------------------
        // Properties

        private string __Status;
        /// <summary>
        /// CustomerPaymentMethodVerificationResult.Status
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Status
        {
            get { return this.__Status; }
            set
            {
                // PropertyChanged fires only on a real change. String comparison is by value.
                if (value != this.__Status)
                {
                    this.__Status = value;
                    this.RaisePropertyChanged(nameof(Status));
                }
            }
        }

        /// <summary>
        /// Unlike Name on the order product, an empty string is kept and written. Only null counts
        /// as absent.
        /// </summary>
        private string __Details;
        /// <summary>
        /// CustomerPaymentMethodVerificationResult.Details
        /// </summary>
        [JsonProperty(PropertyName = "Details", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Details
        {
            get { return this.__Details; }
            set
            {
                if (value != this.__Details)
                {
                    this.__Details = value;
                    this.RaisePropertyChanged(nameof(Details));
                }
            }
        }

        private CustomerConsumerAccount __Account;
        /// <summary>
        /// CustomerPaymentMethodVerificationResult.Account
        /// </summary>
        [JsonProperty(PropertyName = "Account", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public CustomerConsumerAccount Account
        {
            get { return this.__Account; }
            set
            {
                if (value != this.__Account)
                {
                    this.__Account = value;
                    this.RaisePropertyChanged(nameof(Account));
                }
            }
        }

        private AbridgedPaymentCard __PaymentCard;
        /// <summary>
        /// CustomerPaymentMethodVerificationResult.PaymentCard
        /// </summary>
        [JsonProperty(PropertyName = "PaymentCard", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public AbridgedPaymentCard PaymentCard
        {
            get { return this.__PaymentCard; }
            set
            {
                if (value != this.__PaymentCard)
                {
                    this.__PaymentCard = value;
                    this.RaisePropertyChanged(nameof(PaymentCard));
                }
            }
        }

        private ExceptionResult __WorkflowError;
        /// <summary>
        /// CustomerPaymentMethodVerificationResult.WorkflowError
        /// </summary>
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ExceptionResult WorkflowError
        {
            get { return this.__WorkflowError; }
            set
            {
                if (value != this.__WorkflowError)
                {
                    this.__WorkflowError = value;
                    this.RaisePropertyChanged(nameof(WorkflowError));
                }
            }
        }

        /// <summary>
        /// <para>
        /// Loads the instance properties from the JSON.  If <paramref name="source"/> passed,
        /// then JSON will be loaded from that <see cref="JObject"/> then the properties with
        /// be loaded from the new value; otherwise the properties will be loaded from the
        /// current <see cref="__O"/>.
        /// </para>
        /// <note>
        /// Loading from source will replace the existing instance value as well.
        /// </note>
        /// </summary>
        /// <param name="source">The optional source.</param>
        /// <param name="isDerived">Optionally identifies that derived class is loading its state.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                this.__O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // Every property keeps its current value when its key is missing, so loading into a
            // used instance can leave earlier values in place.
            var __property = __O.Property("Status");
            if (__property != null)
            {
                // A JSON null gives a null string.
                this.Status = (string)__property.Value;
            }
            __property = __O.Property("Details");
            if (__property != null)
            {
                this.Details = (string)__property.Value;
            }
            __property = __O.Property("Account");
            if (__property !=
                null)
            {
                // Nested values become new objects. Edits to them are written back only by __Save.
                // Each assignment may raise PropertyChanged while loading.
                this.Account = __property.Value.ToObject<CustomerConsumerAccount>(RoundtripDataHelper.Serializer);
            }
            __property = __O.Property("PaymentCard");
            if (__property !=
                null)
            {
                this.PaymentCard = __property.Value.ToObject<AbridgedPaymentCard>(RoundtripDataHelper.Serializer);
            }
            __property = __O.Property("WorkflowError");
            if (__property !=
                null)
            {
                this.WorkflowError = __property.Value.ToObject<ExceptionResult>(RoundtripDataHelper.Serializer);
            }

        }

        /// <summary>
        /// <para>
        /// Returns the <see cref="JObject"/> that will be used to serialize and deserialize 
        /// this instance as JSON.
        /// </para>
        /// <note>
        /// The goal of this method is to ensure that empty collections and other some other 
        /// values that contain no information are removed from the returned JSON object.
        /// </note>
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Recreates the backing object when it was set to null, as __Load does.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Null removes the key and any other value overwrites it. Keys with no property here
            // are left untouched, so unknown fields survive the round trip.
            if (this.Status == null)
            {
                if (__O.Property("Status") != null)
                {
                    __O.Remove("Status");
                }
            }
            else
            {
                __O["Status"] = this.Status;
            }
            if (this.Details == null)
            {
                if (__O.Property("Details") != null)
                {
                    __O.Remove("Details");
                }
            }
            else
            {
                __O["Details"] = this.Details;
            }
            if (this.Account == null)
            {
                if (__O.Property("Account") != null)
                {
                    __O.Remove("Account");
                }
            }
            else
            {
                // The nested value is serialized again on every save and replaces whatever was
                // under the key.
                __O["Account"] = RoundtripDataHelper.FromObject(this.Account, typeof(CustomerPaymentMethodVerificationResult), "Account");
            }
            if (this.PaymentCard == null)
            {
                if (__O.Property("PaymentCard") != null)
                {
                    __O.Remove("PaymentCard");
                }
            }
            else
            {
                __O["PaymentCard"] = RoundtripDataHelper.FromObject(this.PaymentCard, typeof(CustomerPaymentMethodVerificationResult), "PaymentCard");
            }
            if (this.WorkflowError == null)
            {
                if (__O.Property("WorkflowError") != null)
                {
                    __O.Remove("WorkflowError");
                }
            }
            else
            {
                __O["WorkflowError"] = RoundtripDataHelper.FromObject(this.WorkflowError, typeof(CustomerPaymentMethodVerificationResult), "WorkflowError");
            }
            // This is the live backing object, not a copy.
            return __O;
        }

        /// <summary>
        /// Returns the instance serialized into JSON.
        /// </summary>
        /// <returns>JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Don't format the resulting JSON by default.

            __Save();

            // The text is produced from the JSON just saved, so it reflects the current
            // properties.
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized into JSON.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to format the JSON.</param>
        /// <returns>JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject"/> with the unserialized property values.
        /// </summary>
        /// <returns>The unserialized property values.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A deep copy, so changes to the result do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns a UTF-8 encoded byte array with JSON serialized representation of this 
        /// instance.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public CustomerPaymentMethodVerificationResult DeepClone()
        {
            // Saving first makes sure pending property values are in the cloned JSON.
            __Save();

            var clone = RoundtripDataHelper.DeepClone(__O);

            // The new instance shares no JSON with this one.
            return CreateFrom(clone);
        }

        /// <summary>
        /// Returns a deep of the instance converted to a derived type with roundtrip serialization.
        /// </summary>
        /// <typeparam name="T">The derived instance type.</typeparam>
        /// <param name="noClone">
        /// Optionally be more efficient by returning a new instance that shares
        /// the underlying JObject for the current instance instead of cloning it.
        /// This makes sense for situation where the current instance is going
        /// to be abandoned anyway after the conversion.
        /// </param>
        /// <returns>The converted instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerPaymentMethodVerificationResult, IRoundtripData
        {
            __Save();

            // With noClone the new instance shares this JObject, so saving either one changes the
            // other's JSON.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Derived types pass this check as well, so equal JSON makes instances of different
            // derived classes equal.
            if (!(obj is CustomerPaymentMethodVerificationResult objCast))
            {
                return false;
            }

            // We need to save overridden subclass property values before
            // comparing the JSON representation.

            __Save();
            objCast.__Save();

            // Unknown fields kept from loading also take part in the comparison.
            return JToken.DeepEquals(__O, objCast.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the instance as JSON to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously Writes the instance as JSON to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JToken.ToString gives indented JSON, unlike the unformatted output of ToString() and
            // ToBytes.
            var jsonText = __O.ToString();

            await stream.WriteAsync(Encoding.UTF8.GetBytes(jsonText));
        }
    }
}
