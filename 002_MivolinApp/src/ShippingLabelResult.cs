using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;
using Neon.Time;

namespace Mivolin.App
{
    /// <summary>
    /// Data model: Shipping label result.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class ShippingLabelResult : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once per type, before the first instance or static member is used.
        /// </summary>
        static ShippingLabelResult()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Creates an instance from the JSON text passed.
        /// </summary>
        public static ShippingLabelResult CreateFrom(string jsonText)
        {
            // Null and empty text both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
                throw new ArgumentNullException(nameof(jsonText));

            var instance = new ShippingLabelResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject"/>.
        /// </summary>
        public static ShippingLabelResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
                throw new ArgumentNullException(nameof(jObject));

            // The caller's JObject is kept by reference, and __Save later writes into it.
            var instance = new ShippingLabelResult(jObject);
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance by parsing model data from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to UTF-8.</param>
        public static ShippingLabelResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            // Passing null for the encoding means UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // The caller's stream stays open, and BOM detection is off, so the given encoding
            // always applies.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by parsing from a UTF-8 encoded byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        public static ShippingLabelResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            // Bytes are always decoded as UTF-8, and an empty array is rejected as empty text.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance by parsing model data from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to UTF-8.</param>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaiting this first keeps the rest of the method off the caller's synchronization
            // context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by parsing JSON text from a REST response.
        /// </summary>
        /// <param name="response">The input response.</param>
        public static ShippingLabelResult CreateFrom(JsonResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Our equality operator can do reference or value testing for equality depending on the
        /// arguments passed.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        public static bool operator ==(ShippingLabelResult value1, ShippingLabelResult value2)
        {
            // Two nulls are equal and one null is unequal. Otherwise Equals saves and compares
            // both backing objects.
            if (object.ReferenceEquals(value1, null) == object.ReferenceEquals(value2, null))
            {
                if (object.ReferenceEquals(value1, null))
                    return true;
                else
                    return value1.Equals(value2);
            }
            else
                return false;
        }

        /// <summary>
        /// Our inequality operator can do reference or value testing for inequality depending on the
        /// arguments passed.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        public static bool operator !=(ShippingLabelResult value1, ShippingLabelResult value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the backing JSON object underlying the data model.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance from nothing.
        /// </summary>
        public ShippingLabelResult()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an derived instance by initializing the backing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The backing object or <c>null</c>.</param>
        protected ShippingLabelResult(JObject jObject)
        {
            // A null jObject is allowed here. __Load and __Save replace it with an empty object.
            this.__O = jObject;
        }

        /// <summary>
        /// ShipExpressDuffel.
        /// </summary>
        [JsonProperty(PropertyName="ShipExpressDuffel", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public ShipExpressDuffel ShipExpressDuffel
        {
            get { return this.__ShipExpressDuffel; }
            set
            {
                if (value != this.__ShipExpressDuffel)
                {
                    this.__ShipExpressDuffel = value;
                    RaisePropertyChanged(nameof(ShipExpressDuffel));
                }
            }
        }
        private ShipExpressDuffel __ShipExpressDuffel;

        /// <summary>
        /// ShipStandardDuffel.
        /// </summary>
        [JsonProperty(PropertyName="ShipStandardDuffel", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public ShipStandardDuffel ShipStandardDuffel
        {
            get { return this.__ShipStandardDuffel; }
            set
            {
                if (value != this.__ShipStandardDuffel)
                {
                    this.__ShipStandardDuffel = value;
                    RaisePropertyChanged(nameof(ShipStandardDuffel));
                }
            }
        }
        private ShipStandardDuffel __ShipStandardDuffel;

        /// <summary>
        /// LabelContent.
        /// </summary>
        [JsonProperty(PropertyName="LabelContent", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public byte[] LabelContent
        {
            get { return this.__LabelContent; }
            set
            {
                // For the byte array this compares references. A new array with identical bytes
                // still raises PropertyChanged.
                if (value != this.__LabelContent)
                {
                    this.__LabelContent = value;
                    RaisePropertyChanged(nameof(LabelContent));
                }
            }
        }
        private byte[] __LabelContent;

        /// <summary>
        /// Initializes properties by promoting the value of the underlying <see cref="__O"/>
        /// object to the class properties.
        /// </summary>
        /// <param name="source">Optionally specifies the backing <see cref="JObject"/> (defaults to <see cref="__O"/>).</param>
        /// <param name="isDerived">Indicates whether the class is derived.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source becomes the shared backing object.
            if (source != null)
                this.__O = source;

            if (this.__O == null)
                this.__O = new JObject();

            JProperty property;

            // Only keys present in __O are assigned. Missing keys leave the properties unchanged.
            if ((property = this.__O.Property("ShipExpressDuffel")) != null)
                this.ShipExpressDuffel      = property.Value.ToObject<ShipExpressDuffel>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("ShipStandardDuffel")) != null)
                this.ShipStandardDuffel     = property.Value.ToObject<ShipStandardDuffel>(RoundtripDataHelper.Serializer);

            // Newtonsoft reads a byte[] from a base64 string, so LabelContent is expected as
            // base64 text in the JSON.
            if ((property = this.__O.Property("LabelContent")) != null)
                this.LabelContent           = property.Value.ToObject<byte[]>(RoundtripDataHelper.Serializer);
        }

        /// <summary>
        /// Loads the public properties from the instance data to the underlying <see cref="JObject"/>
        /// and returns it.
        /// </summary>
        /// <returns>The resulting <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
                this.__O = new JObject();

            // A null duffel removes its key, and keys with no matching property are left in __O.
            if (this.ShipExpressDuffel == null)
            {
                if (this.__O.Property("ShipExpressDuffel") != null)
                    this.__O.Remove("ShipExpressDuffel");
            }
            else
                this.__O["ShipExpressDuffel"] = RoundtripDataHelper.FromObject(this.ShipExpressDuffel, typeof(ShippingLabelResult), "ShipExpressDuffel");

            if (this.ShipStandardDuffel == null)
            {
                if (this.__O.Property("ShipStandardDuffel") != null)
                    this.__O.Remove("ShipStandardDuffel");
            }
            else
                this.__O["ShipStandardDuffel"] = RoundtripDataHelper.FromObject(this.ShipStandardDuffel, typeof(ShippingLabelResult), "ShipStandardDuffel");

            // A non-null array is written as a base64 string. An empty array is still written, as
            // an empty string, and does not remove the key.
            if (LabelContent == null)
            {
                if (this.__O.Property("LabelContent") != null)
                    this.__O.Remove("LabelContent");
            }
            else
                this.__O["LabelContent"] = RoundtripDataHelper.FromObject(LabelContent, typeof(ShippingLabelResult), "LabelContent");

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into JSON text notation.
        /// </summary>
        public override string ToString()
        {
            // Saving first puts the current property values into __O before serializing.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Converts the instance into JSON text notation.
        /// </summary>
        /// <param name="indented">Optionally formats the output with indentation.</param>
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        public JObject ToJObject()
        {
            this.__Save();
            // The caller gets a copy, so edits to it don't reach this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the instance into UTF-8 encoded JSON text bytes.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Returns a deep copy of the instance.
        /// </summary>
        public ShippingLabelResult DeepClone()
        {
            this.__Save();
            // The clone gets its own backing object.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Casts the instance to a derived type.
        /// </summary>
        /// <typeparam name="T">Identifies the derived type.</typeparam>
        /// <param name="noClone">Required if the derived type has defined nameless properties.</param>
        public T ToDerived<T>(bool noClone = false)
            where T : ShippingLabelResult, IRoundtripData
        {
            this.__Save();
            // With noClone both instances share one backing JObject.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares objects by comparing the underlying <see cref="JObject"/>s.
        /// </summary>
        /// <param name="obj">The other value being compared.</param>
        public override bool Equals(object obj)
        {
            // obj is typed as object, so this is a reference comparison.
            if (this == obj)
                return true;

            var value = obj as ShippingLabelResult;

            if (value == null)
                return false;

            // Both backing objects are refreshed before the comparison. A null LabelContent and an
            // absent key compare equal, but a different byte array with the same content also
            // compares equal because the base64 text matches.
            this.__Save();
            value.__Save();

            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Generates a hash by for the instance by hashing together the has values
        /// of the data model properties tagged by <see cref="HashSourceAttribute"/>.
        /// </summary>
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the writer leaves the stream passed in open. Output is compact JSON.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();
            // JObject.ToString() writes indented JSON, and this path leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
   }
}
