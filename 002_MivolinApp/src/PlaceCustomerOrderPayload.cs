using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Data;
using Neon.Tasks;
using Neon.Net;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Defines the request  data model received by the 
    /// <b>PlaceCustomerOrder</b> stored procedure.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class PlaceCustomerOrderPayload : NotifyPropertyChanged, IRoundtripData
    {
        static PlaceCustomerOrderPayload()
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
        static public PlaceCustomerOrderPayload CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, so both "" and null raise
            // ArgumentNullException before any JSON parsing happens.
            if (String.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing store as it is. JSON fields this model does
            // not declare stay in __O, and later saves write them back out unchanged.
            var created = new PlaceCustomerOrderPayload(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Constructing only sets __O; CustomerOrder is not filled until this load reads it
            // from the JSON.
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
        static public PlaceCustomerOrderPayload CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is not copied. This instance keeps it as __O, and every later
            // __Save writes property values into that same object, so the caller sees those edits.
            var created = new PlaceCustomerOrderPayload(jObject);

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
        static public PlaceCustomerOrderPayload CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding means UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceCustomerOrderPayload created;

            // leaveOpen keeps the caller's stream usable after the reader is disposed. With byte
            // order mark detection off, the reader does not switch to an encoding inferred from a
            // byte order mark.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The string overload already runs __Load. An empty stream reads as "" and so
                // raises ArgumentNullException naming jsonText, not stream.
                created = CreateFrom(reader.ReadToEnd());
            }

            // This rereads the same __O that the string overload just loaded, so CustomerOrder
            // ends with the same value.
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
        static public PlaceCustomerOrderPayload CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, because unlike the stream overloads this one
            // takes no encoding.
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
            // Awaited first so that the rest of the method runs without the caller's
            // synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceCustomerOrderPayload created;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                created = CreateFrom(await reader.ReadToEndAsync());
            }

            created.__Load();

            // The task result is typed as object, so callers must cast it back to
            // PlaceCustomerOrderPayload.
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
        static public PlaceCustomerOrderPayload CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText goes on to the string overload, where it raises
            // ArgumentNullException naming jsonText.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        /// <param name="value1">Value being compared.</param>
        /// <param name="value2">Value being compared.</param>
        /// <returns><c>true</c> if values are equal.</returns>
        [DebuggerStepThrough]
        static public bool operator ==(PlaceCustomerOrderPayload value1, PlaceCustomerOrderPayload value2)
        {
            // The casts to object make these reference checks. Comparing the typed values with ==
            // would call this operator again and recurse without end.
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
                // Both are non-null, so Equals decides by comparing the saved JSON, not the
                // references.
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
        static public bool operator !=(PlaceCustomerOrderPayload value1, PlaceCustomerOrderPayload value2)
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
        public PlaceCustomerOrderPayload()
        {
            // Starts with an empty backing object, and CustomerOrder stays null until it is set or
            // loaded.
            this.__O = new JObject();
        }

        /// <summary>
        /// Internal constructor that replaces the response's internal <see cref="JObject"/> with
        /// another instance.  This will be used for derived types defined by client code.
        /// </summary>
        /// <param name="jObject">The new <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected PlaceCustomerOrderPayload(JObject jObject)
        {
            // The argument may be null. __Load and __Save replace a null __O with an empty object
            // before using it.
            this.__O = jObject;
        }

        /// <summary>
        /// Construct a customer order to be typically cashed out
        /// in the native point of sale.
        /// </summary>
        [JsonProperty(PropertyName = "CustomerOrder", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public CustomerOrder CustomerOrder
        {
            get { return __CustomerOrder; }
            set
            {
                // Assigning a value that equals the current one under the type's != operator
                // raises no PropertyChanged.
                if (value != __CustomerOrder)
                {
                    __CustomerOrder = value;
                    RaisePropertyChanged(nameof(CustomerOrder));
                }
            }
        }

        private CustomerOrder __CustomerOrder;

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
                // A passed source replaces the backing object outright, so the previous __O and
                // any extra fields it held are dropped.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty property;

                        property = this.__O.Property("CustomerOrder");

            // When the JSON has no CustomerOrder key, the property keeps its current value; it is
            // not reset to null.
            if (property != null)
            {
                this.CustomerOrder = property.Value.ToObject<CustomerOrder>(RoundtripDataHelper.Serializer);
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
            // The key is written even when CustomerOrder is null, in line with Required.Always on
            // the property. Every other key in __O is left alone, which is what lets undeclared
            // fields round-trip.
            this.__O[@"CustomerOrder"] = RoundtripDataHelper.FromObject(this.CustomerOrder, typeof(PlaceCustomerOrderPayload), @"CustomerOrder");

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
            // Saving first pushes the current property values into __O. Without it the text would
            // show the last loaded JSON.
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

            // The returned clone keeps callers from editing this instance's backing object through
            // it.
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
        public PlaceCustomerOrderPayload DeepClone()
        {
            __Save();

            // Saving before cloning makes the copy carry the current CustomerOrder as well as any
            // undeclared fields. The copy shares no JSON with this instance.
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
            where T : PlaceCustomerOrderPayload, IRoundtripData
        {
            __Save();

            // With noClone, the derived instance and this one share a single __O, so a save on
            // either overwrites keys the other reads.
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

            var instance = obj as PlaceCustomerOrderPayload;

            if (instance == null)
            {
                return false;
            }

            // Both sides are saved first so that unsaved property changes count. This writes into
            // the other instance's __O as well, and undeclared fields take part in the comparison.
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

            // Disposing the JSON writer also disposes the StreamWriter, which leaves the passed
            // stream open. The output is unindented UTF-8 with no byte order mark.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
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

            // JObject.ToString() with no arguments writes indented JSON, so these bytes have more
            // whitespace than ToBytes produces for the same data. Here the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
