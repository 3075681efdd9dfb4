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

namespace Mivolin.App
{
    /// <summary>
    /// The CustomerOrder being returned from a successful transaction. If there
    /// is an error, this entity will not be populated.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class PlaceCustomerOrderResult : NotifyPropertyChanged, IRoundtripData
    {
        static PlaceCustomerOrderResult()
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
        static public PlaceCustomerOrderResult CreateFrom(string jsonText)
        {
            // Null and "" are rejected alike with ArgumentNullException, so an empty response body
            // never gets as far as the parser.
            if (String.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object is kept as the backing store without copying. Fields this model
            // does not declare survive in __O and are written back by later saves.
            var created = new PlaceCustomerOrderResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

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
        static public PlaceCustomerOrderResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // No copy is made: __Save later writes CustomerOrder and WorkflowError into this same
            // JObject, so the caller's object changes too.
            var created = new PlaceCustomerOrderResult(jObject);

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
        static public PlaceCustomerOrderResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceCustomerOrderResult created;

            // The caller still owns the stream after reading. The given encoding is used as it is,
            // and no other encoding is chosen from a byte order mark.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The string overload already loads. An empty stream yields "" and raises
                // ArgumentNullException naming jsonText.
                created = CreateFrom(reader.ReadToEnd());
            }

            // This loads again from the same __O, so the properties come out the same as after the
            // first load.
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
        static public PlaceCustomerOrderResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, because there is no encoding parameter here.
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
            // Awaited first so that the remaining work does not resume on the caller's
            // synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            PlaceCustomerOrderResult created;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                created = CreateFrom(await reader.ReadToEndAsync());
            }

            created.__Load();

            // The task result is typed as object, so callers cast it to PlaceCustomerOrderResult.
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
        static public PlaceCustomerOrderResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText fails in the string overload with ArgumentNullException naming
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
        static public bool operator ==(PlaceCustomerOrderResult value1, PlaceCustomerOrderResult value2)
        {
            // The casts to object make these reference checks and avoid calling this operator
            // recursively.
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
                // Both are non-null, so the outcome depends on the saved JSON compared by Equals.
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
        static public bool operator !=(PlaceCustomerOrderResult value1, PlaceCustomerOrderResult value2)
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
        public PlaceCustomerOrderResult()
        {
            // An empty backing object, with both CustomerOrder and Error null, saves as {}.
            this.__O = new JObject();
        }

        /// <summary>
        /// Internal constructor that replaces the response's internal <see cref="JObject"/> with
        /// another instance.  This will be used for derived types defined by client code.
        /// </summary>
        /// <param name="jObject">The new <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected PlaceCustomerOrderResult(JObject jObject)
        {
            // A null argument is allowed, because __Load and __Save substitute an empty JObject.
            this.__O = jObject;
        }

        /// <summary>
        /// Constructs a customer order to be typically cashed out
        /// in the native point of sale.
        /// </summary>
        [JsonProperty(PropertyName = "CustomerOrder", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public CustomerOrder CustomerOrder
        {
            get { return __CustomerOrder; }
            set
            {
                // Setting an equal value raises no PropertyChanged. Only a change under the type's
                // != operator notifies.
                if (value != __CustomerOrder)
                {
                    __CustomerOrder = value;
                    RaisePropertyChanged(nameof(CustomerOrder));
                }
            }
        }

        private CustomerOrder __CustomerOrder;

        /// <summary>
        /// For non-2xx status codes, contains the error message associated with workflow error. 
        /// </summary>
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ExceptionResult Error
        {
            get { return __Error; }
            set
            {
                // Same rule as CustomerOrder: an equal value under != leaves Error as it is and
                // raises nothing.
                if (value != __Error)
                {
                    __Error = value;
                    RaisePropertyChanged(nameof(Error));
                }
            }
        }

        private ExceptionResult __Error;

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
                // A passed source replaces __O entirely, so extra fields from the old backing
                // object are lost.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty property;

                        property = this.__O.Property("CustomerOrder");

            // A missing CustomerOrder key leaves the property's current value in place instead of
            // clearing it.
            if (property != null)
            {
                this.CustomerOrder = property.Value.ToObject<CustomerOrder>(RoundtripDataHelper.Serializer);
            }

            // The JSON key is WorkflowError although the property is Error. Either key may be
            // present or absent on its own, and a missing key leaves Error unchanged.
            property = this.__O.Property("WorkflowError");

            if (property != null)
            {
                this.Error = property.Value.ToObject<ExceptionResult>(RoundtripDataHelper.Serializer);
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

            // A null CustomerOrder removes the key instead of writing null, so a result that holds
            // only an error serializes without a CustomerOrder field. The payload model, by
            // contrast, always writes its key.
            if (this.CustomerOrder == null)
            {
                if (this.__O.Property(@"CustomerOrder") != null)
                {
                    this.__O.Remove(@"CustomerOrder");
                }
            }
            else
            {
                this.__O[@"CustomerOrder"] = RoundtripDataHelper.FromObject(this.CustomerOrder, typeof(PlaceCustomerOrderResult), @"CustomerOrder");
            }

            // Same rule for the error: a null Error drops WorkflowError, so a result with no error
            // has no error field at all.
            if (this.Error == null)
            {
                if (this.__O.Property(@"WorkflowError") != null)
                {
                    this.__O.Remove(@"WorkflowError");
                }
            }
            else
            {
                this.__O[@"WorkflowError"] = RoundtripDataHelper.FromObject(this.Error, typeof(PlaceCustomerOrderResult), @"Error");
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
            // Saving first makes the text reflect the current properties rather than the JSON last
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

            // The clone keeps this instance's backing object out of the caller's reach.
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
        public PlaceCustomerOrderResult DeepClone()
        {
            __Save();

            // The copy is reloaded from a cloned __O, so it keeps undeclared fields but shares no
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
            where T : PlaceCustomerOrderResult, IRoundtripData
        {
            __Save();

            // With noClone, both instances use one __O, and a save on either overwrites keys the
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

            var instance = obj as PlaceCustomerOrderResult;

            if (instance == null)
            {
                return false;
            }

            // Saving both sides first means a key holding JSON null and a missing key compare
            // equal. For example, {"WorkflowError":null} loads Error as null, saving removes the
            // key, and the result then equals {}. The other instance's __O is rewritten by this
            // call.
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

            // The writer is flushed and the stream is left open for the caller. The JSON is
            // written unindented as UTF-8.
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
            // ToBytes for the same data. The stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
