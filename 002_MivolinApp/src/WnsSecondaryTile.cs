using System;
using System.Diagnostics.Contracts;
using System.IO;
using System.Threading.Tasks;

using Mivolin;
using Neon.Net;
using Neon.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Neon.Common;
using Neon.Tasks;
using Neon.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

namespace Mivolin.App
{
    /// <summary>
    /// Describes a local secondary tile.
    /// </summary>
    public class WnsSecondaryTile : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// This static constructor ensures that the [Neon.Common]
        /// assembly will be loaded when this assembly is loaded,
        /// ensuring that the necessary global settings have also
        /// been established correctly.
        /// </summary>
        static WnsSecondaryTile()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The new instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static WnsSecondaryTile CreateFrom(string jsonText)
        {
            // An empty string is rejected too, and it is reported as ArgumentNullException. For
            // example, CreateFrom("") throws.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing object directly. __Load then copies its
            // values into the typed properties.
            var instance = new WnsSecondaryTile(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Without this step the properties would stay null, even though __O holds the data.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from an existing converted <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The input <see cref="JObject"/>.</param>
        /// <returns>The new instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static WnsSecondaryTile CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is kept, not copied. Later __Save calls write into that same
            // object.
            var instance = new WnsSecondaryTile(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from input encoded as text read from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (UTF8 by default).</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if a required argument is null.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static WnsSecondaryTile CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            WnsSecondaryTile instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed. With
            // byte-order-mark detection off, the given encoding is used rather than one inferred
            // from the stream. 8192 is the read buffer size.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from UTF-8 encoded input.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The new instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static WnsSecondaryTile CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Always decoded as UTF-8. Use the Stream overload for other encodings.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from input encoded as text read from a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (UTF8 by default).</param>
        /// <returns>
        /// A <see cref="Task"/> that resolves to the new instance.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if a required argument is null.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Resumes off the caller's synchronization context for the read below.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            WnsSecondaryTile instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse"/>
        /// </summary>
        /// <param name="response">The input response.</param>
        /// <returns>The new instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static WnsSecondaryTile CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response with an empty body throws ArgumentNullException through
            // CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns true if the first value is equal to the second.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> when the values are equal.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool operator ==(WnsSecondaryTile value1, WnsSecondaryTile value2)
        {
            // The casts to object keep these null tests from calling this operator recursively.
            var null1 = (object)value1 == null;
            var null2 = (object)value2 == null;

            if (null1 && null2)
            {
                return true;
            }
            else if (null1 != null2)
            {
                return false;
            }
            else
            {
                // Both are non-null here, so equality is the JSON comparison done by Equals.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Returns true if the first value is not equal to the second.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> when the values are not equal.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public static bool operator !=(WnsSecondaryTile value1, WnsSecondaryTile value2)
        {
            // Defined as the negation of == so the two operators can never disagree.
            return !(value1 == value2);
        }


        /// <summary>
        /// Constructs an uninitialized instance.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public WnsSecondaryTile()
        {
            // Starts with an empty backing object, and every property is null.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an uninitialized instance that uses an existing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The backing <see cref="JObject"/>.</param>
        [System.Diagnostics.DebuggerStepThrough]
        protected WnsSecondaryTile(JObject jObject)
        {
            // Holds the reference as given. __Load fills the properties from it.
            this.__O = jObject;
        }

        /// <summary>
        /// The typed values live in these fields and are separate from __O. __O only catches up on
        /// __Save, and the fields only on __Load.
        /// </summary>
        private string __PushChannel;
        private bool? __PushChannelExpired;
        private ObservableCollection<string> __Tags;
        private Dictionary<string, InstallationTemplate> __Templates;

        /// <summary>
        /// Returns a reference to the underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Gets/sets the target push channel.
        /// </summary>
        [JsonProperty(PropertyName = "pushChannel", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public string PushChannel
        {
            get
            {
                return __PushChannel;
            }

            set
            {
                // PropertyChanged fires only on an actual change, so assigning the same value
                // raises nothing.
                if (value != __PushChannel)
                {
                    __PushChannel = value;
                    RaisePropertyChanged("PushChannel");
                }
            }
        }

        /// <summary>
        /// Gets/sets an indicator that the channel has expired.
        /// </summary>
        [JsonProperty(PropertyName = "pushChannelExpired", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public bool? PushChannelExpired
        {
            get
            {
                return __PushChannelExpired;
            }

            set
            {
                // Nullable comparison, so a change between null and false counts as a change and
                // raises the event.
                if (value != __PushChannelExpired)
                {
                    __PushChannelExpired = value;
                    RaisePropertyChanged("PushChannelExpired");
                }
            }
        }

        /// <summary>
        /// Gets/sets the notification tags.
        /// </summary>
        [JsonProperty(PropertyName = "tags", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public ObservableCollection<string> Tags
        {
            get
            {
                return __Tags;
            }

            set
            {
                // This compares references. Adding or removing tags in the existing collection
                // raises no event here.
                if (value != __Tags)
                {
                    __Tags = value;
                    RaisePropertyChanged("Tags");
                }
            }
        }

        /// <summary>
        /// Gets/sets the notification templates.
        /// </summary>
        [JsonProperty(PropertyName = "templates", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public Dictionary<string, InstallationTemplate> Templates
        {
            get
            {
                return __Templates;
            }

            set
            {
                if (value != __Templates)
                {
                    __Templates = value;
                    RaisePropertyChanged("Templates");
                }
            }
        }

        /// <summary>
        /// Called to populate the instance properties from an existing corresponding <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The input <see cref="JObject"/> or <c>null</c> to use <see cref="__O"/>.</param>
        /// <param name="isDerived">Optionally provided by derived classes indicating that this method was invoked for those classes.</param>
        /// <remarks>
        /// <note>
        /// When <paramref name="source"/> is not <c>null</c>, which-ever
        /// property values exist in <paramref name="source"/> will be 
        /// loaded.
        /// When <paramref name="source"/> is <c>null</c>, then the properties
        /// will be loaded from <see cref="__O"/>.
        /// </note>
        /// </remarks>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object. The previous one is no longer updated
            // by __Save.
            if (source != null)
            {
                this.__O = source;
            }

            // __O has a public setter and may have been set to null.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // A missing key leaves the current property value as it is; the property is not reset
            // to null.
            jProperty = this.__O.Property("pushChannel");

            if (jProperty != null)
            {
                // A JSON null converts to a null string.
                this.PushChannel = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("pushChannelExpired");

            if (jProperty != null)
            {
                // Uses the shared serializer so that reads use the same settings as __Save.
                this.PushChannelExpired = jProperty.Value.ToObject<bool?>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("tags");

            if (jProperty != null)
            {
                // This always creates a new collection, so the setter raises PropertyChanged even
                // when the contents are unchanged.
                this.Tags = jProperty.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("templates");

            if (jProperty != null)
            {
                this.Templates = jProperty.Value.ToObject<Dictionary<string, InstallationTemplate>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Populates the backing <see cref="JObject"/> from the property values and then returns it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // __O may have been set to null through its public setter.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }


            // A null property removes the key instead of writing a JSON null. Because __Load skips
            // absent keys, null does not overwrite an existing value on a later load.
            if (this.PushChannel == null)
            {
                if (this.__O.Property("pushChannel") != null)
                {
                    this.__O.Remove("pushChannel");
                }
            }
            else
            {
                this.__O["pushChannel"] = this.PushChannel;
            }

            if (!this.PushChannelExpired.HasValue)
            {
                if (this.__O.Property("pushChannelExpired") != null)
                {
                    this.__O.Remove("pushChannelExpired");
                }
            }
            else
            {
                this.__O["pushChannelExpired"] = RoundtripDataHelper.FromObject(this.PushChannelExpired, typeof(WnsSecondaryTile), "PushChannelExpired");
            }

            if (this.Tags == null)
            {
                if (this.__O.Property("tags") != null)
                {
                    this.__O.Remove("tags");
                }
            }
            else
            {
                // Writes a snapshot of the collection. Later edits to Tags reach __O only on the
                // next __Save.
                this.__O["tags"] = RoundtripDataHelper.FromObject(this.Tags, typeof(WnsSecondaryTile), "Tags");
            }

            if (this.Templates == null)
            {
                if (this.__O.Property("templates") != null)
                {
                    this.__O.Remove("templates");
                }
            }
            else
            {
                this.__O["templates"] = RoundtripDataHelper.FromObject(this.Templates, typeof(WnsSecondaryTile), "Templates");
            }

            // Returns the backing object itself, not a copy, so edits to it change this instance's
            // stored JSON. ToJObject returns a clone instead.
            return this.__O;
        }

        /// <summary>
        /// Converts the instance to a formatted string.
        /// </summary>
        /// <returns>The JSON text representation of the instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public override string ToString()
        {
            // Every output method saves first, so the JSON reflects the current property values.
            __Save();

            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// <para>
        /// Converts the instance to a formatted string.
        /// </para>
        /// <note>
        /// This method indents the output when requested.
        /// </note>
        /// </summary>
        /// <param name="indented">Output indented?</param>
        /// <returns>The string representation of the instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            // With indented false, the output matches the parameterless ToString.
            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the instance to a deep clone of the backing <see cref="JObject"/>.
        /// </summary>
        /// <returns>The cloned <see cref="JObject"/>.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A deep clone, so the caller's edits never reach __O.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Returns the serialized UTF-8 bytes for the instance.
        /// </summary>
        /// <returns>The byte array.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            // Compact JSON as UTF-8 bytes without a byte-order mark, the form CreateFrom(byte[])
            // reads back.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Creates a new instance with the property values cloned from the 
        /// current instance.
        /// </summary>
        /// <returns>The new instance.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public WnsSecondaryTile DeepClone()
        {
            __Save();

            // The clone goes through CreateFrom, so the copy owns a separate JObject and has its
            // properties loaded.
            return WnsSecondaryTile.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }


        /// <summary>
        /// Converts the instance into a dynamically derived data model class.
        /// </summary>
        /// <typeparam name="T">Specifies the desired derived type.  This must implement <see cref="IRoundtripData"/> and have a default constructor to avoid a compiler complaint, although that constructor won't be compiled or executed.</typeparam>
        /// <param name="noClone">Optionally specifies that the backing <see cref="JObject"/> should not be cloned.</param>
        /// <returns>The new derived instance.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if there's no type mapping for the type named within the data.</exception>
        /// <exception cref="InvalidDataException">Thrown if the data did not specify the type or the validation failed.</exception>
        /// <exception cref="InvalidCastException">Thrown if the assigned or derived class is not a subclass of <typeparamref name="T"/>.</exception>
        /// <remarks>
        /// <para>
        /// This method is intended to be used when the source of the instance is trusted.
        /// It first serializes the current data into JSON, and then uses the new JSON to
        /// create and load the new derived instance.  This method then tests whether the
        /// derived instance will serialize to the same JSON.  If so, the method will return 
        /// the new derived instance.  If the check fails, then <see cref="InvalidDataException"/>
        /// will be thrown.
        /// </para>
        /// <para>
        /// This is useful in scenarios where we want to use methods on the derived data class
        /// whose behavior depends on properties that weren't present in the original source
        /// object.  Using <see cref="ToDerived{T}" /> ensures that these attributes will exist
        /// and return reasonable defaults.
        /// </para>
        /// <para>
        /// This trust but validate  behavior isn't appropriate if you need to be very careful 
        /// about possible invalid input.  In this situation, you won't be able to validate
        /// the original stream.  You'll need to persist the the original input, try to
        /// deserialize the derived class from that, perform forward and backward compatability
        /// validation checks and throw exceptions for incompatibilities as may be required.
        /// </para>
        /// </remarks>
        [System.Diagnostics.DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : WnsSecondaryTile, IRoundtripData
        {
            __Save();

            // With noClone the derived instance shares __O, and values saved by either one show up
            // in the other.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines if the current instance equals another.
        /// </summary>
        /// <param name="obj">The object or value to be compared.</param>
        /// <returns> 
        /// <c>true</c> when <paramref name="obj"/> is the current object or when both
        /// the current and the passed objects have the same property values.
        /// <c>false</c> is also returned when one of the objects is <c>null</c>.
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // The same reference is equal at once, without saving.
            if ((object)this == obj)
            {
                return true;
            }

            var other = obj as WnsSecondaryTile;

            if ((object)other == null)
            {
                return false;
            }

            // Both sides are saved first, so property edits not yet saved still count. As a side
            // effect, Equals writes into both backing objects. Keys in __O that no property maps
            // also take part in the comparison.
            __Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Rehashes the instance.  We didn't generate an override because there is no 
        /// source property tagged with <see cref="HashSourceAttribute"/>.
        /// </summary>
        /// <returns>Returns the cached hash code.</returns>
        /// <exception cref="InvalidOperationException">Thrown whenever there's no source hash property.</exception>
        [System.Diagnostics.DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Any hash-based use, such as a Dictionary key or a HashSet entry, throws here.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the model as formatted JSON text to a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also closes the StreamWriter it wraps, which leaves the
            // passed stream open.
            using (var textWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(textWriter);
            }
        }

        /// <summary>
        /// Writes the model as formatted JSON text to a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <returns>A task announcing when the operation has completed.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString produces indented JSON, so this output differs in whitespace from
            // ToBytes. This path never disposes the stream.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
