using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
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
    /// Payload passed to the DemoOrderRefund API endpoint.
    /// </summary>
    public class RefundPayload : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// All state lives in __O. The typed properties are copies that __Load fills from it and
        /// __Save writes back, so JSON keys this class does not model survive a load and save round
        /// trip. This static constructor runs once, before the type is first used.
        /// </summary>
        static RefundPayload()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Create a new instance from JSON encoded text.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        [DebuggerStepThrough]
        public static RefundPayload CreateFrom(string jsonText)
        {
            // An empty string is rejected just like null, and both raise ArgumentNullException
            // naming jsonText.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes __O directly, and __Load then copies its known keys into
            // the typed properties.
            var instance = new RefundPayload(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from an existing <see cref="Newtonsoft.Json.Linq.JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="Newtonsoft.Json.Linq.JObject"/> instance.</param>
        /// <remarks>
        /// <note>
        /// The class constructs its properties over the top of the original <paramref name="jObject"/> passed
        /// without cloning it.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static RefundPayload CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // No copy is made. Later edits the caller makes to jObject show through __O, and
            // __Save writes back into the caller's object.
            var instance = new RefundPayload(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a stream containing JSON encoded bytes.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        [DebuggerStepThrough]
        public static RefundPayload CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            RefundPayload instance;

            // leaveOpen is true, so the caller's stream stays open after the reader is disposed.
            // The given encoding, UTF-8 by default, is used as is rather than guessed from a byte
            // order mark.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from buffer containing JSON encoded bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        [DebuggerStepThrough]
        public static RefundPayload CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. Text in any other encoding has to go through
            // the stream overload.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a stream containing JSON encoded bytes asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            RefundPayload instance;

            // As in the synchronous overload, the caller's stream is left open and the given
            // encoding is used as is.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        [DebuggerStepThrough]
        public static RefundPayload CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response whose JsonText is null or empty fails here with an ArgumentNullException
            // naming jsonText.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(RefundPayload value1, RefundPayload value2)
        {
            // Casting to object compares references. Using == on the typed values would call this
            // operator again and recurse.
            if ((object)value1 == null && (object)value2 == null)
            {
                return true;
            }
            else if ((object)value1 == null || (object)value2 == null)
            {
                return false;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Compares two instances for inequality.
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> if the objects are <b>not</b> equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(RefundPayload value1, RefundPayload value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public RefundPayload()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor for derived classes.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> being wrapped.</param>
        /// <remarks>
        /// Any properties already present in the JObject will be retained as
        /// well as deserialized out to the associated property.
        /// </remarks>
        [DebuggerStepThrough]
        protected RefundPayload(JObject jObject)
        {
            // The caller's object is wrapped without copying. A null here is replaced by a new
            // JObject on the first __Load or __Save.
            this.__O = jObject;
        }

        private PaymentProvider __PaymentProvider;

        /// <summary>
        /// The third party payment provider to submit the refund to (e.g. Stripe).
        /// </summary>
        [JsonProperty(PropertyName = "PaymentProvider", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public PaymentProvider PaymentProvider
        {
            get => __PaymentProvider;
            // The change event fires only when the value actually differs, so assigning the same
            // value again is silent.
            set { if (value != __PaymentProvider) { __PaymentProvider = value; RaisePropertyChanged(nameof(PaymentProvider)); } }
        }

        private string __StripePaymentIntentId;

        /// <summary>
        /// The Stripe PaymentIntent identifier for the original checkout.
        /// </summary>
        [JsonProperty(PropertyName = "StripePaymentIntentId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string StripePaymentIntentId
        {
            get => __StripePaymentIntentId;
            set { if (value != __StripePaymentIntentId) { __StripePaymentIntentId = value; RaisePropertyChanged(nameof(StripePaymentIntentId)); } }
        }

        private decimal? __Amount;

        /// <summary>
        /// The amount to be returned to the customer or null to refund the entire amount.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public decimal? Amount
        {
            get => __Amount;
            // Null means refund the whole payment, and __Save then omits the Amount key entirely
            // instead of writing null.
            set { if (value != __Amount) { __Amount = value; RaisePropertyChanged(nameof(Amount)); } }
        }

        private StripeRefundReason __StripeReason;

        /// <summary>
        /// Indicates the reason for this refund.
        /// </summary>
        [JsonProperty(PropertyName = "StripeReason", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public StripeRefundReason StripeReason
        {
            get => __StripeReason;
            set { if (value != __StripeReason) { __StripeReason = value; RaisePropertyChanged(nameof(StripeReason)); } }
        }

        private string __AccountId;

        /// <summary>
        /// The cross domain account identifier to be assoociated with this refund as custom metadata.
        /// </summary>
        [JsonProperty(PropertyName = "AccountId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string AccountId
        {
            get => __AccountId;
            set { if (value != __AccountId) { __AccountId = value; RaisePropertyChanged(nameof(AccountId)); } }
        }

        /// <summary>
        /// Loads the the properties from an underlying <see cref="JObject"/> or from a specfied <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optional source <see cref="JObject" />.</param>
        /// <param name="isDerived">Optionally indicates that this data model is a base for a derived class.</param>
        /// <remarks>
        /// <para>
        /// This presumes that any existing instance properties will be initialized
        /// to their default values when appropriate and then overwritten when
        /// the JSON data being deserialized includes a property value.  This
        /// works well when this method is called by the class constructors.
        /// </para>
        /// <para>
        /// You can also use this method with a different JSON object to force
        /// an instance to be updated or use <see cref="CreateFrom(string)" />
        /// to create a new instance.
        /// </para>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source replaces __O without being copied, so later edits to it are shared
            // with this instance.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Each property is assigned only when its key is present. A missing key leaves the
            // current value untouched, which matters when reloading an existing instance from a
            // different object.
            var __jProperty = __O.Property("PaymentProvider");
            if (__jProperty != null)
            {
                this.PaymentProvider = __jProperty.Value.ToObject<PaymentProvider>(RoundtripDataHelper.Serializer);
            }

            __jProperty = __O.Property("StripePaymentIntentId");
            if (__jProperty != null)
            {
                // The explicit string cast gives null for a JSON null and throws for an object or
                // array value.
                this.StripePaymentIntentId = (string)__jProperty.Value;
            }

            __jProperty = __O.Property("Amount");
            if (__jProperty != null)
            {
                this.Amount = __jProperty.Value.ToObject<decimal?>(RoundtripDataHelper.Serializer);
            }

            __jProperty = __O.Property("StripeReason");
            if (__jProperty != null)
            {
                this.StripeReason = __jProperty.Value.ToObject<StripeRefundReason>(RoundtripDataHelper.Serializer);
            }

            __jProperty = __O.Property("AccountId");
            if (__jProperty != null)
            {
                this.AccountId = (string)__jProperty.Value;
            }
        }

        /// <summary>
        /// Persists the class properties to the underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // These two keys are always written, even when the value is null, so the saved object
            // always carries them.
            this.__O["PaymentProvider"] = RoundtripDataHelper.FromObject(PaymentProvider, typeof(RefundPayload), nameof(PaymentProvider));
            this.__O["StripePaymentIntentId"] = StripePaymentIntentId;

            // Optional members are removed rather than written as null. For example, Amount null,
            // StripeReason None and AccountId null save as an object holding only PaymentProvider
            // and StripePaymentIntentId, plus any unmodeled keys already in __O.
            if (!Amount.HasValue)
            {
                if (this.__O.Property("Amount") != null)
                {
                    this.__O.Remove("Amount");
                }
            }
            else
            {
                this.__O["Amount"] = RoundtripDataHelper.FromObject(Amount, typeof(RefundPayload), nameof(Amount));
            }

            // Unknown counts as unset. A StripeReason of Unknown loaded from JSON is therefore dropped
            // from __O on the next save.
            if (StripeReason == StripeRefundReason.Unknown)
            {
                if (this.__O.Property("StripeReason") != null)
                {
                    this.__O.Remove("StripeReason");
                }
            }
            else
            {
                this.__O["StripeReason"] = RoundtripDataHelper.FromObject(StripeReason, typeof(RefundPayload), nameof(StripeReason));
            }

            if (AccountId == null)
            {
                if (this.__O.Property("AccountId") != null)
                {
                    this.__O.Remove("AccountId");
                }
            }
            else
            {
                this.__O["AccountId"] = AccountId;
            }

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into it's JSON representation.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first pushes property changes made since the last load into __O before it is
            // serialized.
            __Save();
            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Converts the instance into it's JSON representation, optionally formatting it as well.
        /// </summary>
        /// <param name="indented">Optionally specifies indented formating.</param>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // The clone lets callers edit the returned object without touching this instance's
            // state.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the instance into it's JSON encoded UTF-8 byte buffer.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Returns a deep clone of the current instance.
        /// </summary>
        [DebuggerStepThrough]
        public RefundPayload DeepClone()
        {
            __Save();
            // CreateFrom(JObject) wraps without copying, so this single deep clone is what keeps
            // the new instance independent.
            return RefundPayload.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Creates an instance of a derived class from the current instance.
        /// </summary>
        /// <typeparam name="T">Specifies the derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally passed as <c>true</c> to keep the new instance from
        /// deeply cloning the underlying JSON data.
        /// </param>
        /// <remarks>
        /// <note>
        /// This method presumes that the derived type has a public parameterless constructor.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : RefundPayload, IRoundtripData
        {
            __Save();
            // With noClone the derived instance wraps the same JObject, so a save from either
            // object lands in shared data.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Used for value comparisons.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is RefundPayload other))
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values, and this
            // writes into each __O as a side effect. Unmodeled keys count too, so instances with
            // equal properties differ when their extra JSON differs.
            __Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Hash codes are not supported because no property is tagged as a hash source.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when the data model doesn't have any hash source properties.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Any use as a Dictionary key or HashSet member ends in this exception.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        #region IRoundtripData

        /// <summary>
        /// Synchronously writes the current instance to a stream as UTF8 encoded text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the StreamWriter leaves stream open, so the caller can keep writing to it
            // afterwards. The JSON is written without indentation.
            using (var textWriter = new StreamWriter(stream, leaveOpen: true))
            using (var jsonWriter = new JsonTextWriter(textWriter))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the current instance to a stream as UTF8 encoded text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JToken.ToString() indents by default, so this output differs in whitespace from
            // WriteJsonTo. Here the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }

        #endregion
    }
}
