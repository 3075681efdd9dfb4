using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Data;
using Neon.Tasks;
using Neon.Net;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace Mivolin.App
{
    /// <summary>
    /// Place matches.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class PlaceMatch : NotifyPropertyChanged, IRoundtripData
    {
        static PlaceMatch()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Deserializes a strongly typed instance from its JSON text representation.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any of the parameters are <c>null</c>.</exception>
        /// <remarks>
        /// <para>
        /// When possible, use the <see cref="CreateFrom(JObject)"/> method instead of this method
        /// because the JSON text returned by a <see cref="IRoundtripData"/> instance's <see cref="ToString()"/> 
        /// method may not to be deterministic with respect to the property order.
        /// </para>
        /// </remarks>
        [DebuggerStepThrough]
        static public PlaceMatch CreateFrom(string jsonText)
        {
            // Both null and "" raise ArgumentNullException, so an empty body is never parsed.
            if (String.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object is kept as the backing store. Keys other than the five declared
            // ones stay in __O and are written out again on save.
            var created = new PlaceMatch(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Loading resets each missing string to "". Location is filled only if its key exists.
            created.__Load();

            return created;
        }

        /// <summary>
        /// Deserializes a strongly typed instance from another <see cref="JObject"/>. 
        /// </summary>
        /// <param name="jObject">The other <see cref="JObject"/>.</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any of the parameters are <c>null</c>.</exception>
        [DebuggerStepThrough]
        static public PlaceMatch CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The JObject is kept without copying, so saves on this instance add, overwrite or
            // remove keys in the caller's object. Saving removes a key whenever its string
            // property is "".
            var created = new PlaceMatch(jObject);

            created.__Load();

            return created;
        }

        /// <summary>
        /// Deserializes a strongly typed instance from a stream. 
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The character encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        /// <remarks>
        /// When possible, use the <see cref="CreateFrom(JObject)"/> method instead of this method
        /// because the JSON text returned by a <see cref="IRoundtripData"/> instance's <see cref="ToString()"/> 
        /// method may not to be deterministic with respect to the property order.
        /// </remarks>
        [DebuggerStepThrough]
        static public PlaceMatch CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceMatch created;

            // leaveOpen leaves the stream open for the caller. Byte order mark detection is off,
            // so the given encoding is never swapped for another.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The string overload loads already, and an empty stream gives "" and so
                // ArgumentNullException naming jsonText.
                created = CreateFrom(reader.ReadToEnd());
            }

            // A second load from the same __O yields the same values, since every declared key is
            // read again.
            created.__Load();

            return created;
        }

        /// <summary>
        /// Deserializes a strongly typed instance from a byte array. 
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="bytes" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        static public PlaceMatch CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, because this overload takes no encoding.
            var created = CreateFrom(Encoding.UTF8.GetString(bytes));

            created.__Load();

            return created;
        }

        /// <summary>
        /// Deserializes a strongly typed instance from a stream using asynchronous IO.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The character encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        /// <remarks>
        /// When possible, use the <see cref="CreateFrom(JObject)"/> method instead of this method
        /// because the JSON text returned by a <see cref="IRoundtripData"/> instance's <see cref="ToString()"/> 
        /// method may not to be deterministic with respect to the property order.
        /// </remarks>
        [DebuggerStepThrough]
        static public async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaited first so that the read continues without the caller's synchronization
            // context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceMatch created;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                created = CreateFrom(await reader.ReadToEndAsync());
            }

            created.__Load();

            // The task result is object, so callers cast it to PlaceMatch.
            return created;
        }

        /// <summary>
        /// Deserializes a strongly typed instance from a <see cref="JsonResponse"/> instance.
        /// </summary>
        /// <param name="response">The HTTP response.</param>
        /// <returns>The strongly typed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response" /> is <c>null</c>.</exception>
        /// <remarks>
        /// When possible, use the <see cref="CreateFrom(JObject)"/> method instead of this method
        /// because the JSON text returned by a <see cref="IRoundtripData"/> instance's <see cref="ToString()"/> 
        /// method may not to be deterministic with respect to the property order.
        /// </remarks>
        [DebuggerStepThrough]
        static public PlaceMatch CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText raises ArgumentNullException from the string overload, naming
            // jsonText.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        /// <param name="value1">Value being compared.</param>
        /// <param name="value2">Value being compared.</param>
        /// <returns><c>true</c> if values are equal.</returns>
        [DebuggerStepThrough]
        static public bool operator ==(PlaceMatch value1, PlaceMatch value2)
        {
            // The object casts keep these null tests from calling this operator again.
            var null1 = (object)value1 == null;
            var null2 = (object)value2 == null;

            if (null1 != null2)
            {
                return false;
            }
            else if (null1)
            {
                return true;
            }
            else
            {
                // Both are non-null, so equality is decided by the saved JSON in Equals.
                return value1.Equals((object)value2);
            }
        }

        /// <summary>
        /// Compares two instances for inequality.
        /// </summary>
        /// <param name="value1">Value being compared.</param>
        /// <param name="value2">Value being compared.</param>
        /// <returns><c>true</c> if values are unequal.</returns>
        [DebuggerStepThrough]
        static public bool operator !=(PlaceMatch value1, PlaceMatch value2)
        {
            return !(value1 == value2);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public PlaceMatch()
        {
            // With an empty backing object, every string is "" and Location is null, so saving
            // yields {}.
            this.__O = new JObject();
        }

        /// <summary>
        /// Internal constructor that replaces the response's internal <see cref="JObject"/> with
        /// another instance.  This will be used for derived types defined by client code.
        /// </summary>
        /// <param name="jObject">The new <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected PlaceMatch(JObject jObject)
        {
            // A null argument is tolerated, since __Load and __Save replace a null __O with an
            // empty one.
            this.__O = jObject;
        }

        /// <summary>
        /// Contains the human readable name for the result.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string Description
        {
            get { return __Description; }
            set
            {
                // For strings, != compares characters ordinally, so assigning identical text
                // raises no PropertyChanged.
                if (value != __Description)
                {
                    __Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Starts as "", matching [DefaultValue("")]. __Save treats "" as absent and omits the key.
        /// </summary>
        private string __Description = "";

        /// <summary>
        /// Contains the main text to be displayed in the result match.
        /// </summary>
        [JsonProperty(PropertyName = "MainText", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string MainText
        {
            get { return __MainText; }
            set
            {
                if (value != __MainText)
                {
                    __MainText = value;
                    RaisePropertyChanged(nameof(MainText));
                }
            }
        }

        private string __MainText = "";

        /// <summary>
        /// Contains the secondary text to be displayed in the result match.
        /// </summary>
        [JsonProperty(PropertyName = "SecondaryText", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string SecondaryText
        {
            get { return __SecondaryText; }
            set
            {
                if (value != __SecondaryText)
                {
                    __SecondaryText = value;
                    RaisePropertyChanged(nameof(SecondaryText));
                }
            }
        }

        private string __SecondaryText = "";

        /// <summary>
        /// Contains the places id which can be used to fetch details for an individual place.
        /// </summary>
        [JsonProperty(PropertyName = "PlaceId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string PlaceId
        {
            get { return __PlaceId; }
            set
            {
                if (value != __PlaceId)
                {
                    __PlaceId = value;
                    RaisePropertyChanged(nameof(PlaceId));
                }
            }
        }

        private string __PlaceId = "";

        /// <summary>
        /// Contains the geodetic location of the match.
        /// </summary>
        [JsonProperty(PropertyName = "Location", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Location Location
        {
            get { return __Location; }
            set
            {
                // An equal Location under the type's != operator leaves the field alone and raises
                // nothing.
                if (value != __Location)
                {
                    __Location = value;
                    RaisePropertyChanged(nameof(Location));
                }
            }
        }

        /// <summary>
        /// Unlike the strings, Location starts as null and is saved only when non-null.
        /// </summary>
        private Location __Location;

        /// <inheritdoc/>
        /// <remarks>
        /// <para>
        /// Unmarshals the type's properties from the <see cref="__O"/> instance or
        /// from a new instance created from <paramref name="source"/>, if passed.
        /// </para>
        /// <note>
        /// This is invoked automatically by property getters and setters, so typically
        /// client code doesn't need to call this.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // A passed source replaces __O outright, so fields from the previous backing
                // object are lost.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty property;

                        property = this.__O.Property("Description");

            if (property != null)
            {
                // This is an explicit JToken-to-string conversion. JSON null gives a null string,
                // a number or boolean gives its text, and an object or array makes the cast throw.
                this.Description = (string)property.Value;
            }
            else 
            {
                // A missing key resets to "" so that text loaded earlier does not linger.
                this.Description = "";
            }

            property = this.__O.Property("MainText");

            if (property != null)
            {
                this.MainText = (string)property.Value;
            }
            else 
            {
                this.MainText = "";
            }

            property = this.__O.Property("SecondaryText");

            if (property != null)
            {
                this.SecondaryText = (string)property.Value;
            }
            else 
            {
                this.SecondaryText = "";
            }

            property = this.__O.Property("PlaceId");

            if (property != null)
            {
                this.PlaceId = (string)property.Value;
            }
            else 
            {
                this.PlaceId = "";
            }

            property = this.__O.Property("Location");

            if (property != null)
            {
                // Unlike the strings above, a missing Location key leaves the current Location in
                // place instead of clearing it.
                this.Location = property.Value.ToObject<Location>(RoundtripDataHelper.Serializer);
            }
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Only exactly "" counts as empty. A null string is not "" and goes to the else
            // branch, which writes an explicit JSON null. For example, Description null saves as
            // "Description": null, while Description "" removes the key.
            if (this.Description == "")
            {
                if (this.__O.Property(@"Description") != null)
                {
                    this.__O.Remove(@"Description");
                }
            }
            else
            {
                // The string becomes a JSON string value here, or JSON null when Description is
                // null.
                this.__O[@"Description"] = this.Description;
            }

            if (this.MainText == "")
            {
                if (this.__O.Property(@"MainText") != null)
                {
                    this.__O.Remove(@"MainText");
                }
            }
            else
            {
                this.__O[@"MainText"] = this.MainText;
            }

            if (this.SecondaryText == "")
            {
                if (this.__O.Property(@"SecondaryText") != null)
                {
                    this.__O.Remove(@"SecondaryText");
                }
            }
            else
            {
                this.__O[@"SecondaryText"] = this.SecondaryText;
            }

            if (this.PlaceId == "")
            {
                if (this.__O.Property(@"PlaceId") != null)
                {
                    this.__O.Remove(@"PlaceId");
                }
            }
            else
            {
                this.__O[@"PlaceId"] = this.PlaceId;
            }

            // A null Location removes the key rather than writing null, so an unplaced match
            // carries no Location field.
            if (this.Location == null)
            {
                if (this.__O.Property(@"Location") != null)
                {
                    this.__O.Remove(@"Location");
                }
            }
            else
            {
                // Only the five declared keys are touched by this save. Every other key in __O is
                // kept as loaded.
                this.__O[@"Location"] = RoundtripDataHelper.FromObject(this.Location, typeof(PlaceMatch), @"Location");
            }

            return this.__O;
        }

        /// <summary>
        /// Serializes the type instance to JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        /// <remarks>
        /// <note>
        /// This method differs from its base <see cref="object.ToString()"/> method
        /// in that it generates valid JSON while <see cref="object.ToString()"/>
        /// simply returns the type name.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text show the current properties rather than the JSON last
            // loaded.
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the type instance to JSON text, optionally indenting it.
        /// </summary>
        /// <param name="indented">Indicates whether the JSON should be indented or written on a single line.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the internal <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // The clone stops callers from editing this instance's backing object through the
            // result.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Converts the instance to an equivalent sequence of bytes.
        /// </summary>
        /// <returns>The encoded byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of a type instance, including any internal state.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public PlaceMatch DeepClone()
        {
            __Save();

            // The copy is reloaded from a cloned __O, so it keeps undeclared fields and shares no
            // JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts a base type instance into a derived type, typically used by
        /// client code when dealing with derived types.
        /// </summary>
        /// <typeparam name="T">Identifies the derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifies that the actual source JSON <see cref="JObject"/>
        /// instance will be used to create the derived instance instead of cloning it.
        /// </param>
        /// <returns>The derived type instance.</returns>
        /// <exception cref="ArgumentException">Thrown when the derived type has not been registered or when the derived type cannot be constructed from the source type.</exception>
        /// <remarks>
        /// <note>
        /// By default, this method clones the source JSON <see cref="JObject"/> before
        /// instantiating the derived type.  This ensures that the two instances will
        /// be completely independent when this is typically what is desired.  This does
        /// introduce some overhead though.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : PlaceMatch, IRoundtripData
        {
            __Save();

            // With noClone, both instances share one __O, and a save on either rewrites keys the
            // other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        /// <param name="obj">Value being compared.</param>
        /// <returns><c>true</c> if values are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var instance = obj as PlaceMatch;

            if (instance == null)
            {
                return false;
            }

            // Both sides are saved first, so "" strings and null Location drop their keys before
            // comparing. For example, {"MainText":""} and {} compare equal. This call also
            // rewrites the other instance's __O.
            __Save();
            instance.__Save();

            return JToken.DeepEquals(__O, instance.__O);
        }

        /// <summary>
        /// Returns the hash object code for the instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // We're going to throw an exception here to ensure that client
            // code doesn't pass this type to something like a dictionary
            // definition.  It's possible to construct an efficient DM based 
            // hash code, but given that these are going to be JSON mutable, 
            // a JSON ordering issue might end up breaking the system.
            // If we throw an exception here, client code is forced
            // to roundtrip the instance into something like an
            // IEquatable derived type first and use that for the
            // dictionary so this won't be an issue.

            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Serializes the instance to a stream as JSON.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The writer is flushed and the passed stream is left open for the caller. The
            // output is unindented UTF-8.
            using (var writer = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// Serializes the instance to a stream as JSON using asynchronous IO.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() indents by default, so these bytes differ in whitespace from
            // ToBytes. The stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
