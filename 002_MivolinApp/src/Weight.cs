using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Tasks;
using Couchbase;
using Couchbase.Lite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// A number with a unit. It has no "__T" marker, document filter or key, so __Load accepts any
    /// JSON object, including an empty one.
    /// </summary>
    public class Weight : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Creates an instance of <see cref="Weight" /> from the passed JSON text.
        /// </summary>
        /// <param name="jsonText">The source JSON text.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static Weight CreateFrom(string jsonText)
        {
            // Empty text is rejected with ArgumentNullException as well as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new Weight(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="Weight" /> from the passed <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source JSON object.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static Weight CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The passed JObject is adopted, not copied. Later __Save calls write into the
            // caller's object.
            var instance = new Weight(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="Weight" /> from a <see cref="Stream" /> containing
        /// the serialized JSON text.
        /// </summary>
        /// <param name="stream">The source <see cref="Stream" />.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static Weight CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Weight instance;

            // leaveOpen leaves the stream with the caller. With byte-order-mark detection off, the
            // given encoding is always used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="Weight" /> from a UTF-8 encoded byte array containing
        /// the serialized JSON text.
        /// </summary>
        /// <param name="bytes">The serialized data.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static Weight CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clears the caller's synchronization context, so the awaited read does not resume on
            // it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Weight instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="Weight" /> from the response from a 
        /// RESTful API call for one.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Weight CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> when the two instances are equal.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns><c>true</c> when they are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Weight value1, Weight value2)
        {
            var class1IsNull = object.ReferenceEquals(value1, null);
            var class2IsNull = object.ReferenceEquals(value2, null);

            // Exactly one null side means unequal, and two nulls mean equal. Equals runs only when
            // both sides are non-null.
            if (class1IsNull != class2IsNull)
            {
                return false;
            }

            if (class1IsNull)
            {
                return true;  // Both are null.
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Returns <c>true</c> when the two instances are different.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns><c>true</c> when they are different.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Weight value1, Weight value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

#pragma warning disable 0108
        /// <summary>
        /// Provides the underlying <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }
#pragma warning restore 0108

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        [DebuggerStepThrough]
        public Weight()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JSON source object.</param>
        [DebuggerStepThrough]
        protected Weight(JObject jObject)
        {
            // Only shares the passed JObject and loads nothing; callers follow with __Load.
            this.__O = jObject;
        }

        /// <summary>
        /// The numeric weight value.
        /// </summary>
        [JsonProperty(PropertyName = "Value", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public double Value
        {
            get { return __Value; }
            // NaN never equals itself, so assigning NaN raises PropertyChanged every time, even
            // when the value is already NaN. -0.0 == 0.0, so flipping the sign of zero raises
            // nothing.
            set { if (value != __Value) { __Value = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// The unit of the weight, such as pounds or ounces.
        /// </summary>
        [JsonProperty(PropertyName = "Unit", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Unit
        {
            get { return __Unit; }
            // An equal string is silent because string comparison is by value.
            set { if (value != __Unit) { __Unit = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Loads the instance from <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived"><c>true</c> when an instance of a derived class is being loaded.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Load the properties.

            var __jToken = __O.Property("Value");

            // A missing key leaves the current value, which is 0 on a new instance. A JSON null
            // here cannot be cast to double and throws.
            if (__jToken != null)
            {
                Value = (double)__jToken.Value;
            }

            __jToken = __O.Property("Unit");

            if (__jToken != null)
            {
                // A missing key leaves Unit as it was; a JSON null sets it to null.
                Unit = (string)__jToken.Value;
            }
        }

        /// <summary>
        /// Saves the instance to <see cref="JObject" />.
        /// </summary>
        /// <returns>The <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // Value is always written, so an unset weight saves as 0. Unit is written even when
            // null. Keys in __O that are not modelled here are kept.
            __O["Value"] = Value;
            __O["Unit"] = Unit;

            return __O;
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        [DebuggerStepThrough]
        static Weight()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Serializes to a JSON string.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes to a JSON string optionally indenting the text.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to indent.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the underlying data as as a standalone <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the data to a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the data.
        /// </summary>
        [DebuggerStepThrough]
        public Weight DeepClone()
        {
            this.__Save();

            // Saves first so the clone reflects the current property values, not the last loaded
            // JSON.
            return Weight.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance into a derived type.
        /// </summary>
        /// <typeparam name="T">The target type that must be a subclass of the current type.</typeparam>
        /// <param name="noClone">
        /// Pass <c>false</c> (the default) to build the result from a clone of the data, <c>true</c> to build it
        /// on the existing underlying <see cref="JObject" />.  This is useful when
        /// loading data and casting the result to strong derived type.
        /// </param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Weight, IRoundtripData
        {
            this.__Save();

            // With noClone true both instances share one JObject. A __Save on either one
            // overwrites keys the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares an object to the current instance to determine whether they are equal.
        /// </summary>
        /// <param name="obj">The object being evaluated.</param>
        /// <returns><c>true</c> when they are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var @this = obj as Weight;

            if (@this == null)
            {
                return false;
            }

            // Both sides are saved first, which rewrites their __O. The whole JSON is then
            // compared, so extra unmodelled keys make otherwise equal weights unequal.
            this.__Save();
            @this.__Save();

            return JToken.DeepEquals(this.__O, @this.__O);
        }

        /// <summary>
        /// Hashing is not supported because no data model property is tagged as a hash source.
        /// </summary>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Because hashing throws, instances cannot be Dictionary keys or HashSet members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }
        private double __Value;
        private string __Unit;

        /// <summary>
        /// Saves the data as JSON text to the output stream, leaving the stream open when done.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter leaves the passed stream open. The text is UTF-8
            // without a byte-order mark.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the data as UTF-8 encoded JSON text to the output stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Clears the caller's synchronization context before the write.
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented text, unlike ToString() and ToBytes(). The
            // stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
