using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Common return object for errors.
    /// </summary>
    public class ExceptionResult : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Properties are cached in these fields, while __O holds the stored JSON. __Load and
        /// __Save copy between the two, so a property change reaches __O only when __Save runs.
        /// </summary>
        private string __StackTrace;
        private string __Description;
        private string __ErrorCode;

        static ExceptionResult()
        {
            // This call into Neon.Common means that assembly must load before this type can be
            // used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Loads an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">JSON text.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static ExceptionResult CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing JSON. Keys this model does not define stay in
            // it, and __Save writes them back unchanged.
            var instance = new ExceptionResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static ExceptionResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is kept by reference, not copied, so a later __Save writes
            // property values into that same object.
            var instance = new ExceptionResult(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static ExceptionResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            ExceptionResult instance;

            // The final true leaves the stream open after reading, so the caller still owns and
            // disposes it. The false keeps a byte order mark from switching decoding away from the
            // given encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // An empty stream reads as an empty string, which the string overload rejects with
                // ArgumentNullException.
                instance = CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom already loaded the properties. This second pass reads the same backing
            // object, and the setters' equality checks stop it from raising change events again.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text encoded as UTF-8 bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static ExceptionResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // An empty array decodes to an empty string and is rejected like an empty stream.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Leaves the caller's synchronization context, so the read that follows does not
            // resume on it.
            await SyncContext.ClearAsync;

            // The result is typed object, so callers must cast it to ExceptionResult.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            ExceptionResult instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Returns an instance from a <see cref="JsonResponse"/> or throws an exception
        /// if the result is not JSON.
        /// </summary>
        /// <param name="response">The response message.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static ExceptionResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Empty response text throws ArgumentNullException from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Tests for equality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(ExceptionResult value1, ExceptionResult value2)
        {
            // Two nulls are equal and one null is not. Otherwise Equals compares saved JSON, which
            // writes both instances' properties into their backing objects.
            bool left  = value1 is null;
            bool right = value2 is null;

            if (left == right)
            {
                if (left)
                {
                    return true;
                }
                else
                {
                    return value1.Equals(value2);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tests for inequality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are not equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(ExceptionResult value1, ExceptionResult value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Holds the raw JSON.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set;  }

		/// <summary>
		/// Default constructor.
		/// </summary>
		[DebuggerStepThrough]
		public ExceptionResult()
        {
            // Starts with an empty object, so every property keeps its default until it is set or
            // loaded.
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected ExceptionResult(JObject jObject)
        {
            // There is no null check here; the next __Load or __Save replaces a null with an empty
            // object.
            __O = jObject;
        }

        /// <summary>
        /// Used to propagate exceptions.
        /// </summary>
        [JsonProperty(PropertyName = "StackTrace", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string StackTrace
        {
            get
            {
                return __StackTrace;
            }

            set
            {
                // Only a real change is stored and announced. Assigning an equal string again
                // raises no PropertyChanged.
                if (value != __StackTrace)
                {
                    __StackTrace = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Omitted from saved JSON while null. A missing key on load leaves the current value in
        /// place.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Description
        {
            get
            {
                return __Description;
            }

            set
            {
                if (value != __Description)
                {
                    __Description = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Held as a string, so any code text round-trips unchanged. A null value removes the key
        /// on save.
        /// </summary>
        [JsonProperty(PropertyName = "ErrorCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string ErrorCode
        {
            get
            {
                return __ErrorCode;
            }

            set
            {
                if (value != __ErrorCode)
                {
                    __ErrorCode = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Generated to load JSON object properties into instance properies.
        /// </summary>
        /// <param name="source">Optionally overrides the current backing JSON.</param>
        /// <param name="isDerived">Pass this as <c>true</c> for derived types.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces the backing object by reference and is not copied.
            if (source != null)
            {
                __O = source;
            }
            
            // Covers a null passed to the protected constructor.
            if (__O == null)
            {
                __O = new JObject();
            }
            
            // Only keys that are present are copied. An absent key leaves its property as it was
            // rather than resetting it to null.
            var _value = __O.Property("StackTrace");
            
            if (_value != null)
            {
                // A JSON null gives null, but an object or array under this key makes the string
                // cast throw.
                StackTrace = (string)_value.Value;
            }
            
            _value = __O.Property("Description");
            
            if (_value != null)
            {
                Description = (string)_value.Value;
            }
            
            _value = __O.Property("ErrorCode");
            
            if (_value != null)
            {
                ErrorCode = (string)_value.Value;
            }
            
        }

        /// <summary>
        /// Generated to save instance properies to JSON object properties.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }
            
            // A null removes the key instead of writing a JSON null. For example,
            // {"StackTrace":null} loads as null and saves back as {}.
            if (StackTrace == null)
            {
                if (__O.Property("StackTrace") != null)
                {
                    __O.Remove("StackTrace");
                }
            }
            else
            {
                __O["StackTrace"] = StackTrace;
            }
            
            if (Description == null)
            {
                if (__O.Property("Description") != null)
                {
                    __O.Remove("Description");
                }
            }
            else
            {
                __O["Description"] = Description;
            }
            
            if (ErrorCode == null)
            {
                if (__O.Property("ErrorCode") != null)
                {
                    __O.Remove("ErrorCode");
                }
            }
            else
            {
                __O["ErrorCode"] = ErrorCode;
            }
            
            // This is the live backing object, not a copy. Edits made to it skip the properties
            // until the next __Load.
            return __O;
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text match the current property values.
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <param name="indented">Optionally indent the output.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the instance's backing <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // The result is a clone, so changes to it do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance as UTF-8 encoded JSON text.
        /// </summary>
        /// <returns>The JSON text bytes.</returns>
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
        public ExceptionResult DeepClone()
        {
            __Save();

            // Cloning the saved JSON keeps the copy independent. CreateFrom then loads its
            // properties.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a new derived model instance for this model instance.
        /// </summary>
        /// <typeparam name="T">The derived model type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to return a new instance that
        /// references this instance's backing <see cref="JObject"/> without cloning.
        /// This is a bit lighter weight but keep in mind that any changes
        /// to the fields of the two instances will also be reflected in
        /// the other.
        /// </param>
        /// <returns>The derived model instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : ExceptionResult, IRoundtripData
        {
            __Save();

            // With noClone, both instances share one backing object, and whichever saves last sets
            // the shared keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Determines whether two model instances are equivalent.
        /// </summary>
        /// <param name="obj">The instance being compared.</param>
        /// <returns><c>true</c> when the two instances are equivalent.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // The same reference counts as equal without saving.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var model = obj as ExceptionResult;

            if (model == null)
            {
                return false;
            }

            // Both sides are saved so the comparison sees current values. This also changes the
            // other instance's backing object.
            __Save();
            model.__Save();

            // The whole JSON is compared, including keys this model does not define. Two instances
            // with equal properties still differ if their extra keys differ.
            return JToken.DeepEquals(__O, model.__O);
        }

        /// <summary>
        /// Returns a hashcode for the instance.
        /// </summary>
        /// <returns>The hashcode.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances cannot serve as dictionary keys or hash set
            // members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the stream
            // open, like the CreateFrom overloads. The output is compact UTF-8.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString indents its output, so this writes indented JSON where WriteJsonTo
            // writes compact JSON. The stream stays open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
