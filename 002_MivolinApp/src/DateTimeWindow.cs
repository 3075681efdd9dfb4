using System;
using System.Diagnostics;
using System.IO;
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
    /// RoundtripData&lt;/&gt; type.
    /// </summary>
    #pragma warning disable 0618 // disable obsolete compiler warnings
    #pragma warning disable 0612 // disable obsolete compiler warnings
    public class DateTimeWindow : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Property values live in the backing fields, and __O holds the JSON they are loaded from
        /// and saved to. __O only matches the fields after __Save runs, so every method that
        /// exposes or compares JSON calls __Save first.
        /// </summary>
        static DateTimeWindow()
        {
            #pragma warning disable 0618, 0612, 612
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
            #pragma warning restore 0618, 0612, 612
        }

        /// <summary>
        /// Parses an instance from a JSON string.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jsonText" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DateTimeWindow CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null and never
            // reaches the deserializer.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new DateTimeWindow(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Copies the JSON values into the properties. Until this runs, they hold only their
            // field defaults.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" /> instance.
        /// </summary>
        /// <param name="jObject">THe input JSON object.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DateTimeWindow CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new DateTimeWindow(jObject);

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the character encoding to be applied when decoding
        /// the input data.  This defaults to <see cref="Encoding.UTF8" />.
        /// </param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DateTimeWindow CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            DateTimeWindow instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed. Passing false
            // for detection means a byte-order mark does not switch the given encoding.
            using (var reader = new StreamReader(stream, encoding, false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static DateTimeWindow CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8. Unlike the stream overloads, this one has no
            // encoding parameter.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the character encoding to be applied when decoding
        /// the input data.  This defaults to <see cref="Encoding.UTF8" />.
        /// </param>
        /// <returns>The instance.</returns>
        /// <remarks>
        /// <note>
        /// You must use a <paramref name="encoding" /> that matches the way the stream was
        /// originally encoded.
        /// </note>
        /// <note>
        /// <b>IMPORTANT:</b> This method leaves the input stream open by design so you'll
        /// be able to continue using the stream after the call.  It will be your responsibility
        /// to close the stream.
        /// </note>
        /// </remarks>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clears the synchronization context before any read is awaited.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            DateTimeWindow instance;

            using (var reader = new StreamReader(stream, encoding, false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            // The result is typed as object, so callers must cast it to DateTimeWindow.
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static DateTimeWindow CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A null or empty JsonText throws ArgumentNullException naming jsonText, not response.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Normalizes reference type comparison code to do the right thing.
        /// </summary>
        /// <param name="value1">The first value..</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(DateTimeWindow value1, DateTimeWindow value2)
        {
            // ReferenceEquals is used here so the null checks do not call this operator again and
            // recurse.
            bool isNull1 = ReferenceEquals(value1, null);
            bool isNull2 = ReferenceEquals(value2, null);

            if (isNull1 || isNull2)
            {
                if (isNull1 && isNull2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Two non-null instances are compared by their saved JSON through Equals, not by
                // reference.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Normalizes reference type comparison code to do the right thing when checking for inequality.
        /// </summary>
        /// <param name="value1">The first value..</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are NOT equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(DateTimeWindow value1, DateTimeWindow value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the raw <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; } = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerStepThrough]
        public DateTimeWindow()
        {
            // Starts with an empty JSON object so __Save and the JSON accessors have an object to
            // write into.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from JSON.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" /> instance.</param>
        [DebuggerStepThrough]
        protected DateTimeWindow(JObject jObject)
        {
            // The given object is used as is, not copied, so later __Save calls write into the
            // caller's JObject.
            this.__O  = jObject;
        }

        /// <summary>
        /// StartDate.
        /// </summary>
        [JsonProperty(PropertyName = "StartDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime StartDate
        {
            get { return __StartDate; }

            set
            {
                // Assigning the value already held raises no PropertyChanged event. Because __Load
                // goes through these setters, loading raises events only for values that change.
                if (value != __StartDate)
                {
                    __StartDate = value;
                    RaisePropertyChanged(nameof(StartDate));
                }
            }
        }

        private DateTime __StartDate;

        /// <summary>
        /// EndDate.
        /// </summary>
        [JsonProperty(PropertyName = "EndDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime EndDate
        {
            get { return __EndDate; }

            set
            {
                if (value != __EndDate)
                {
                    __EndDate = value;
                    RaisePropertyChanged(nameof(EndDate));
                }
            }
        }

        private DateTime __EndDate;

        /// <summary>
        /// Called to load the properties from the underlying <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The optional source <see cref="JObject" />.</param>
        /// <param name="isDerived">Optionally specifies that a derived type is loading from the JSON.</param>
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

            // A missing key leaves StartDate at its current value rather than resetting it.
            // Reloading an existing instance from a source without the key therefore keeps the old
            // date.
            var property = __O.Property("StartDate");

            if (property != null)
            {
                StartDate = property.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer); ;
            }

            property = __O.Property("EndDate");

            if (property != null)
            {
                EndDate = property.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer); ;
            }
        }

        /// <summary>
        /// Called to persist the properties to the underlying <see cref="JObject" />.
        /// </summary>
        /// <returns>The persisted <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A date equal to default(DateTime) is removed from the JSON instead of being written.
            // __Load then leaves the property untouched, so the default comes back as an absent
            // key.
            if (StartDate == default(DateTime))
            {
                if (this.__O.Property("StartDate") != null)
                {
                    this.__O.Remove("StartDate");
                }
            }
            else
            {
                this.__O["StartDate"] = RoundtripDataHelper.FromObject(StartDate, typeof(DateTimeWindow), "StartDate");
            }

            if (EndDate == default(DateTime))
            {
                if (this.__O.Property("EndDate") != null)
                {
                    this.__O.Remove("EndDate");
                }
            }
            else
            {
                this.__O["EndDate"] = RoundtripDataHelper.FromObject(EndDate, typeof(DateTimeWindow), "EndDate");
            }

            return this.__O;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saves first, so calling ToString also updates __O as a side effect.
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a JSON string.
        /// </summary>
        /// <param name="indented">
        /// Optionally pass <c>true</c> to indent the JSON (easier to read).
        /// Thais defaults to <c>false</c> to optimal serialization performance.
        /// </param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the raw underlying <see cref="JObject" />.
        /// </summary>
        /// <returns>The JSON object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // Returns a deep copy, so edits to the result never reach this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance to a byte array.
        /// </summary>
        /// <returns>The serialized bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep instance clone.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public DateTimeWindow DeepClone()
        {
            __Save();
            // Saving first means the clone includes property changes not yet written to __O.
            return DateTimeWindow.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance into its derived equivalent.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifies that the current object fields should be linked
        /// directly to the returned object without cloning.  This defaults
        /// to <c>false</c>.
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <remarks>
        /// <note>
        /// The <typeparamref name="T" /> must be the type of the derived
        /// type with the <see cref="RoundtripObjTypeAttribute" />.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : DateTimeWindow, IRoundtripData
        {
            __Save();
            // With noClone, the derived instance shares this object's __O, so saves on either one
            // write into the same JSON.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as DateTimeWindow;
            // This == goes through the operator above, which handles null without calling Equals.
            if (value == null)
            {
                return false;
            }

            // Both sides are saved, which mutates their __O, before the comparison. Keys in __O
            // that no property maps to are kept by __Save and also count in the comparison.
            __Save();
            value.__Save();

            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so instances cannot serve as keys in dictionaries or hash sets.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Returns a JSON representation of this type.  Note that this will have
        /// side effects when any property's type is a custom type because this
        /// method will persist any property values to the underlying <see cref="JObject" />
        /// before serializing which could cause default values of correct types
        /// to be encoded as <c>null</c>.
        /// </summary>
        /// <param name="stream">The <see cref="MemoryStream" />.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JSON writer also disposes the StreamWriter, which leaves the stream
            // open. The stream is therefore still open when this returns.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Returns a JSON representation of this type asynchronously.  Note that this will have
        /// side effects when any property's type is a custom type because this
        /// method will persist any property values to the underlying <see cref="JObject" />
        /// before serializing which could cause default values of correct types
        /// to be encoded as <c>null</c>.
        /// </summary>
        /// <param name="stream">The <see cref="MemoryStream" />.</param>
        /// <remarks>
        /// <note>
        /// This method uses a crude task-based function to write the serialized bytes to the stream.
        /// If you need optimal async performance then you should use async streams and IO operations
        /// instead of the <see cref="Stream"/> class.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, so this output differs in whitespace from
            // WriteJsonTo and ToString(). This method leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
#pragma warning restore 0618
#pragma warning restore 0612
