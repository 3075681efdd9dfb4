using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Sync;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Time;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Completes the signup case being handled by CustomerAppSignupPhoneChallenge when
    /// that workflow is running in Client SMS Verification mode.
    /// </summary>
    public class CustomerAppSignupPhoneResult : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static methods

        /// <summary>
        /// Static constructor
        /// </summary>
        static CustomerAppSignupPhoneResult()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Deserializes an instance of the type from a string.
        /// </summary>
        /// <param name="jsonText">Specifies the JSON text.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhoneResult CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same exception as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The deserializing constructor only stores the JObject. Properties stay unset until
            // __Load copies them out.
            var model = new CustomerAppSignupPhoneResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            model.__Load();
            return model;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">Specifies the JSON.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhoneResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var model = new CustomerAppSignupPhoneResult(jObject);

            model.__Load();
            return model;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">Specifies the stream.</param>
        /// <param name="encoding">Optionally specifies the input encoding (defaults to UTF-8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhoneResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerAppSignupPhoneResult model;

            // leaveOpen keeps the caller's stream usable after reading. Byte order marks are not
            // used to override the given encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                model = CreateFrom(reader.ReadToEnd());
            }

            model.__Load();
            return model;
        }

        /// <summary>
        /// Deserializes an instance from a UTF-8 encoded byte array.
        /// </summary>
        /// <param name="bytes">Specifies the source bytes.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhoneResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. An empty array becomes an empty string and is
            // rejected by CreateFrom(string).
            var model = CreateFrom(Encoding.UTF8.GetString(bytes));

            model.__Load();
            return model;
        }

        /// <summary>
        /// Asynchronously deserializes an instance from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">Specifies the stream.</param>
        /// <param name="encoding">Optionally specifies the input encoding (defaults to UTF-8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continues without the caller's synchronization context, so the awaited read does not
            // have to resume on the calling thread.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerAppSignupPhoneResult model;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The result is typed object, so callers must cast it to
                // CustomerAppSignupPhoneResult.
                model = CreateFrom(await reader.ReadToEndAsync());
            }

            model.__Load();
            return model;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">Specifies the response.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerAppSignupPhoneResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response whose JsonText is null or empty throws from CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Virtual equality comparison between two <see cref="CustomerAppSignupPhoneResult"/> objects.
        /// </summary>
        /// <param name="value1">Specifies the first value.</param>
        /// <param name="value2">Specifies the second value.</param>
        /// <returns><c>true</c> when the two instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerAppSignupPhoneResult value1, CustomerAppSignupPhoneResult value2)
        {
            // ReferenceEquals is used so that these null checks do not re-enter this operator.
            bool  isNull1 = object.ReferenceEquals(value1, null);
            bool  isNull2 = object.ReferenceEquals(value2, null);

            if (isNull1 != isNull2)
            {
                return false;
            }

            if (isNull1)
            {
                return true;
            }

            // The cast selects the Equals(object) override, which compares serialized content.
            return value1.Equals((object)value2);
        }

        /// <summary>
        /// Virtual inequality comparison between two <see cref="CustomerAppSignupPhoneResult"/> objects.
        /// </summary>
        /// <param name="value1">Specifies the first value.</param>
        /// <param name="value2">Specifies the second value.</param>
        /// <returns><c>true</c> when the two instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerAppSignupPhoneResult value1, CustomerAppSignupPhoneResult value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        private JsonWebToken                __JWT;
        private SMSVerificationResultType   __ResultType;
        private ExceptionResult             __WorkflowError;

        /// <summary>
        /// The document cached as a <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerAppSignupPhoneResult()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Deserializing constructor.
        /// </summary>
        [DebuggerStepThrough]
        protected CustomerAppSignupPhoneResult(JObject jObject)
        {
            // The given JObject is kept, not copied. Later __Save calls write into the caller's
            // object.
            __O = jObject;
        }

        /// <summary>
        /// These attributes apply only when Json.NET serializes the object directly. __Load and
        /// __Save handle the JWT key themselves.
        /// </summary>
        [JsonProperty(PropertyName = "JWT", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public JsonWebToken JWT
        {
            get { return __JWT; }

            set
            {
                // Assigning the current value raises no change notification.
                if (value != __JWT)
                {
                    __JWT = value;
                    RaisePropertyChanged("JWT");
                }
            }
        }

        [JsonProperty(PropertyName = "ResultType", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public SMSVerificationResultType ResultType
        {
            get { return __ResultType; }

            set
            {
                if (value != __ResultType)
                {
                    __ResultType = value;
                    RaisePropertyChanged("ResultType");
                }
            }
        }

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

        /// <summary>
        /// Populates the model's properties from <see cref="__O"/> or from the optionally passed source object.
        /// </summary>
        /// <param name="source">The optional soruce object.</param>
        /// <param name="isDerived">
        /// <b>INTERNAL USE ONLY</b>: 
        /// This is used by auto-generated code to indicate when a derived type
        /// has called this method as part of implementing a derived model.  This
        /// is used to prevent infinite recursion when loading and saving types
        /// in an inheritance chain, where <b>jObject</b> would servie as the
        /// source of the infinite recursion.
        /// </param>
        [DebuggerStepThrough]
        virtual public void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // A property missing from the source leaves its current value in place rather than
                // resetting it. Loading into a used instance can therefore mix old and new values.
                __O = source;
            }

            if (__O == null)
            {
                // Guards against __O having been set to null through its public setter.
                __O = new JObject();
            }

            JProperty property;

            property = __O.Property("JWT");

            // An absent key leaves the field unchanged.
            if (property != null)
            {
                JWT = property.Value.ToObject<JsonWebToken>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("ResultType");

            if (property != null)
            {
                ResultType = property.Value.ToObject<SMSVerificationResultType>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("WorkflowError");

            if (property != null)
            {
                WorkflowError = property.Value.ToObject<ExceptionResult>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Populates the object <see cref="__O"/> from the model's properties.
        /// </summary>
        /// <returns>The updated <see cref="__O"/>.</returns>
        [DebuggerStepThrough]
        virtual public JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // A null value removes the key instead of writing JSON null. Keys this type does not
            // know are left in __O.
            if (JWT == null)
            {
                if (__O.Property("JWT") != null)
                {
                    __O.Remove("JWT");
                }
            }
            else
            {
                __O["JWT"] = RoundtripDataHelper.FromObject(JWT, typeof(CustomerAppSignupPhoneResult), "JWT");
            }

            // The enum's default (zero) value is dropped from the JSON. Loading it back leaves
            // ResultType at its default, so the round trip still yields zero.
            if (ResultType == default(SMSVerificationResultType))
            {
                if (__O.Property("ResultType") != null)
                {
                    __O.Remove("ResultType");
                }
            }
            else
            {
                __O["ResultType"] = RoundtripDataHelper.FromObject(ResultType, typeof(CustomerAppSignupPhoneResult), "ResultType");
            }

            if (WorkflowError == null)
            {
                if (__O.Property("WorkflowError") != null)
                {
                    __O.Remove("WorkflowError");
                }
            }
            else
            {
                __O["WorkflowError"] = RoundtripDataHelper.FromObject(WorkflowError, typeof(CustomerAppSignupPhoneResult), "WorkflowError");
            }

            return __O;
        }

        /// <summary>
        /// Returns the model as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes sure property edits appear in the text.
            __Save();
            return RoundtripDataHelper.Serialize(__O);
        }

        /// <summary>
        /// Returns the model as JSON text, optionally formatted.
        /// </summary>
        /// <param name="indented">Specifies whether the JSON should be formatted.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the model as a <see cref="JObject"/>.
        /// </summary>
        /// <returns>The requested <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // The copy is detached, so edits to the returned object do not reach this model.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the model as JSON bytes encoded as UTF-8.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        virtual public byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        /// <summary>
        /// Deep clones the model.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerAppSignupPhoneResult DeepClone()
        {
            __Save();
            // The clone is built from a detached copy of __O and shares no JSON with this
            // instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance into a derived <see cref="CustomerAppSignupPhoneResult"/> instance,
        /// transferring any serialized properties.
        /// </summary>
        /// <typeparam name="T">Specifies the derived type.</typeparam>
        /// <param name="noClone">Optionally specifies that the memory for the new derived object will be shared with the original.</param>
        /// <returns>The new derived object.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerAppSignupPhoneResult
        {
            __Save();
            // With noClone the derived object shares this __O, so a __Save on either one writes
            // into the same JObject.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Checks to see if the object has the same data as another <see cref="CustomerAppSignupPhoneResult"/> object.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        /// <returns><c>true</c> if both objects have the same data.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // obj is typed object here, so this is a plain reference check and does not call the
            // overloaded operator.
            if (this == obj)
            {
                return true;
            }

            var other = obj as CustomerAppSignupPhoneResult;

            if (other == null)
            {
                return false;
            }

            // Both sides are saved first so that property edits not yet written to __O take part
            // in the comparison. This rewrites the other instance's __O as well.
            __Save();
            other.__Save();

            // The whole document is compared, so JSON properties that this type does not model
            // still make two instances unequal.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Computes the model's hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the model doesn't have any properties marked for hashing.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so instances cannot serve as keys in a Dictionary or members of a
            // HashSet.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the model as JSON over a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">Specifies the target stream.</param>
        [DebuggerStepThrough]
        virtual public void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer chain leaves the caller's stream open, like the async variant
            // below.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously serializes the model as JSON over a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">Specifies the target stream.</param>
        /// <returns>The task to be awaited.</returns>
        [DebuggerStepThrough]
        virtual public async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() produces indented JSON, so this output is formatted differently
            // from WriteJsonTo. The stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
