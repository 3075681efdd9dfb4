using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Data;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Data Model representing CustomerOrderProduct.
    /// </summary>
    public class CustomerOrderProduct : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CustomerOrderProduct()
        {
            // Runs once for this type, before the first instance is created or any static member
            // is used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a CustomerOrderProduct instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrderProduct CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same exception as null. The stream, byte array
            // and response overloads all pass through here, so empty input from them fails too.
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException(nameof(jsonText)); }

            // The parsed object becomes the backing JSON. Fields with no matching property stay in
            // it, and later saves write them back out unchanged.
            var instance = new CustomerOrderProduct(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerOrderProduct instance from <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrderProduct CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException(nameof(jObject)); }

            // The caller's object is used as is, not copied. Every later save writes property
            // values into it, and edits made to it appear after the next load.
            var instance = new CustomerOrderProduct(jObject);

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerOrderProduct instance from a UTF-8 Stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The optional stream encoding (defaults to UTF8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrderProduct CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerOrderProduct instance;

            // With leaveOpen the caller keeps ownership of the stream, so it stays open after
            // reading. The given encoding is always used; a byte order mark does not switch to
            // another one.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // An empty stream reads as "" and is rejected by the string overload with
                // ArgumentNullException.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates a CustomerOrderProduct instance from a UTF-8 byte array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrderProduct CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException(nameof(bytes)); }

            // Bytes are always decoded as UTF-8; unlike the stream overload, this one takes no
            // encoding.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Asynchronously creates a CustomerOrderProduct instance from a UTF-8 Stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The optional stream encoding (defaults to UTF8).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaiting this first means the continuations below run without the caller's
            // synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            CustomerOrderProduct instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(isDerived: false);
            // The result is typed as object, so callers must cast it to CustomerOrderProduct.
            return instance;
        }

        /// <summary>
        /// Creates a CustomerOrderProduct instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrderProduct CreateFrom(JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException(nameof(response)); }

            // A null or empty JsonText throws ArgumentNullException from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the instances are equal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerOrderProduct value1, CustomerOrderProduct value2)
        {
            // Two nulls are equal, and null never equals an instance. Otherwise equality compares
            // JSON content through Equals, not references.
            var isNull1 = Object.ReferenceEquals(value1, null);
            var isNull2 = Object.ReferenceEquals(value2, null);

            if (isNull1 != isNull2)
            {
                return false;
            }
            else if (isNull1)
            {
                return true;
            }
            else
            {
                // Equals saves both operands, so even a comparison writes each one's current
                // properties into its backing JSON.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the instances are not equal.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerOrderProduct value1, CustomerOrderProduct value2)
        {
            return !(value1 == value2);
        }

        //-------------------------------------------
        // Instance members

        /// <summary>
        /// Constructs an undefined instance (for serialization).
        /// </summary>
        [DebuggerStepThrough]
        public CustomerOrderProduct()
        {
            // Starts with an empty object so saving always has somewhere to write.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        [DebuggerStepThrough]
        protected CustomerOrderProduct(JObject jObject)
        {
            // Properties keep their defaults until __Load runs. A null here is replaced by an
            // empty object on the next load or save.
            this.__O = jObject;
        }

        /// <summary>
        /// JSON serialized representation of this instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        //---------------------------------
        // Properties

        private string __ProductId;
        /// <summary>
        /// CustomerOrderProduct.ProductId
        /// </summary>
        [JsonProperty(PropertyName = "ProductId", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string ProductId
        {
            get { return this.__ProductId; }
            set
            {
                // PropertyChanged is raised only when the value really changes. Strings compare by
                // value.
                if (value != this.__ProductId)
                {
                    this.__ProductId = value;
                    this.RaisePropertyChanged(nameof(ProductId));
                }
            }
        }

        /// <summary>
        /// The empty default matches DefaultValue("") on the property. Newtonsoft.Json and __Save
        /// therefore both treat an empty name as absent.
        /// </summary>
        private string __Name = "";
        /// <summary>
        /// CustomerOrderProduct.Name
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string Name
        {
            get { return this.__Name; }
            set
            {
                if (value != this.__Name)
                {
                    this.__Name = value;
                    this.RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Zero counts as absent. __Save drops the key for 0, and DefaultValueHandling.Ignore omits
        /// it as well.
        /// </summary>
        private int __Quantity;
        /// <summary>
        /// CustomerOrderProduct.Quantity
        /// </summary>
        [JsonProperty(PropertyName = "Quantity", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public int Quantity
        {
            get { return this.__Quantity; }
            set
            {
                if (value != this.__Quantity)
                {
                    this.__Quantity = value;
                    this.RaisePropertyChanged(nameof(Quantity));
                }
            }
        }

        private CustomerPrice __Price;
        /// <summary>
        /// CustomerOrderProduct.Price
        /// </summary>
        [JsonProperty(PropertyName = "Price", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public CustomerPrice Price
        {
            get { return this.__Price; }
            set
            {
                if (value != this.__Price)
                {
                    this.__Price = value;
                    this.RaisePropertyChanged(nameof(Price));
                }
            }
        }

        /// <summary>
        /// Only replacing the whole collection raises PropertyChanged here. Items added to or
        /// removed from it reach the JSON at the next save.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction> __SpecialInstructions;
        /// <summary>
        /// CustomerOrderProduct.SpecialInstructions
        /// </summary>
        [JsonProperty(PropertyName = "SpecialInstructions", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction> SpecialInstructions
        {
            get { return this.__SpecialInstructions; }
            set
            {
                if (value != this.__SpecialInstructions)
                {
                    this.__SpecialInstructions = value;
                    this.RaisePropertyChanged(nameof(SpecialInstructions));
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction> __ExtraSpecialInstructions;
        /// <summary>
        /// CustomerOrderProduct.ExtraSpecialInstructions
        /// </summary>
        [JsonProperty(PropertyName = "ExtraSpecialInstructions", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction> ExtraSpecialInstructions
        {
            get { return this.__ExtraSpecialInstructions; }
            set
            {
                if (value != this.__ExtraSpecialInstructions)
                {
                    this.__ExtraSpecialInstructions = value;
                    this.RaisePropertyChanged(nameof(ExtraSpecialInstructions));
                }
            }
        }

        /// <summary>
        /// <para>
        /// Loads the instance properties from the JSON.  If <paramref name="source"/> passed,
        /// then JSON will be loaded from that <see cref="JObject"/> then the properties with
        /// be loaded from the new value; otherwise the properties will be loaded from the
        /// current <see cref="__O"/>.
        /// </para>
        /// <note>
        /// Loading from source will replace the existing instance value as well.
        /// </note>
        /// </summary>
        /// <param name="source">The optional source.</param>
        /// <param name="isDerived">Optionally identifies that derived class is loading its state.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source replaces the backing object by reference; it is not copied.
            if (source != null)
            {
                this.__O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // A key missing from the JSON leaves the current value alone, so reloading into a used
            // instance can keep earlier values. Name is the only property reset when its key is
            // absent.
            var __property = __O.Property("ProductId");
            if (__property != null)
            {
                // A JSON null gives a null string.
                this.ProductId = (string)__property.Value;
            }
            __property = __O.Property("Name");
            if (__property != null)
            {
                this.Name = (string)__property.Value;
            }
            else
            {
                // Resets to the default so that a missing Name never keeps an earlier value.
                this.Name = "";
            }
            __property = __O.Property("Quantity");
            if (__property != null)
            {
                // A JSON null, a non-numeric value or a number outside the int range makes this
                // cast throw.
                this.Quantity = (int)__property.Value;
            }
            __property = __O.Property("Price");
            if (__property !=
                null)
            {
                // Nested values are deserialized into new objects. Later edits to them reach the
                // JSON only when __Save runs. Each assignment may raise PropertyChanged during the
                // load.
                this.Price = __property.Value.ToObject<CustomerPrice>(RoundtripDataHelper.Serializer);
            }
            __property = __O.Property("SpecialInstructions");
            if (__property !=
                null)
            {
                this.SpecialInstructions = __property.Value.ToObject<System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction>>(RoundtripDataHelper.Serializer);
            }
            __property = __O.Property("ExtraSpecialInstructions");
            if (__property !=
                null)
            {
                this.ExtraSpecialInstructions = __property.Value.ToObject<System.Collections.ObjectModel.ObservableCollection<CustomerSpecialInstruction>>(RoundtripDataHelper.Serializer);
            }

        }

        /// <summary>
        /// <para>
        /// Returns the <see cref="JObject"/> that will be used to serialize and deserialize 
        /// this instance as JSON.
        /// </para>
        /// <note>
        /// The goal of this method is to ensure that empty collections and other some other 
        /// values that contain no information are removed from the returned JSON object.
        /// </note>
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Same guard as in __Load, so saving still works after __O was set to null.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Each property either overwrites its key or removes it when the value carries
            // nothing: null, "" for Name, 0 for Quantity. Keys that no property maps to are never
            // touched, which keeps unknown fields for the round trip.
            if (this.ProductId == null)
            {
                if (__O.Property("ProductId") != null)
                {
                    __O.Remove("ProductId");
                }
            }
            else
            {
                __O["ProductId"] = this.ProductId;
            }
            if (this.Name == "")
            {
                if (__O.Property("Name") != null)
                {
                    __O.Remove("Name");
                }
            }
            else
            {
                __O["Name"] = this.Name;
            }
            if (this.Quantity == 0)
            {
                if (__O.Property("Quantity") != null)
                {
                    __O.Remove("Quantity");
                }
            }
            else
            {
                __O["Quantity"] = this.Quantity;
            }
            if (this.Price == null)
            {
                if (__O.Property("Price") != null)
                {
                    __O.Remove("Price");
                }
            }
            else
            {
                // The nested value is serialized again on every save and replaces whatever was
                // under the key.
                __O["Price"] = RoundtripDataHelper.FromObject(this.Price, typeof(CustomerOrderProduct), "Price");
            }
            if (this.SpecialInstructions == null)
            {
                if (__O.Property("SpecialInstructions") != null)
                {
                    __O.Remove("SpecialInstructions");
                }
            }
            else
            {
                __O["SpecialInstructions"] = RoundtripDataHelper.FromObject(this.SpecialInstructions, typeof(CustomerOrderProduct), "SpecialInstructions");
            }
            if (this.ExtraSpecialInstructions == null)
            {
                if (__O.Property("ExtraSpecialInstructions") != null)
                {
                    __O.Remove("ExtraSpecialInstructions");
                }
            }
            else
            {
                __O["ExtraSpecialInstructions"] = RoundtripDataHelper.FromObject(this.ExtraSpecialInstructions, typeof(CustomerOrderProduct), "ExtraSpecialInstructions");
            }
            // Returns the live backing object, not a copy. Changes to it affect this instance.
            return __O;
        }

        /// <summary>
        /// Returns the instance serialized into JSON.
        /// </summary>
        /// <returns>JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Don't format the resulting JSON by default.

            __Save();

            // Serializes the object just saved, so the text reflects the current property values.
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized into JSON.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to format the JSON.</param>
        /// <returns>JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject"/> with the unserialized property values.
        /// </summary>
        /// <returns>The unserialized property values.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A deep copy, so the caller can change the result without touching this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns a UTF-8 encoded byte array with JSON serialized representation of this 
        /// instance.
        /// </summary>
        /// <returns>The byte array.</returns>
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
        public CustomerOrderProduct DeepClone()
        {
            // Saving first puts pending property changes into the JSON that gets cloned.
            __Save();

            var clone = RoundtripDataHelper.DeepClone(__O);

            // The clone shares no JSON with this instance.
            return CreateFrom(clone);
        }

        /// <summary>
        /// Returns a deep of the instance converted to a derived type with roundtrip serialization.
        /// </summary>
        /// <typeparam name="T">The derived instance type.</typeparam>
        /// <param name="noClone">
        /// Optionally be more efficient by returning a new instance that shares
        /// the underlying JObject for the current instance instead of cloning it.
        /// This makes sense for situation where the current instance is going
        /// to be abandoned anyway after the conversion.
        /// </param>
        /// <returns>The converted instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerOrderProduct, IRoundtripData
        {
            __Save();

            // With noClone both instances share one JObject, so a save on either writes into the
            // JSON the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Derived types also pass this test, so instances of different derived classes compare
            // equal when their JSON matches.
            if (!(obj is CustomerOrderProduct objCast))
            {
                return false;
            }

            // We need to save overridden subclass property values before
            // comparing the JSON representation.

            __Save();
            objCast.__Save();

            // Unknown fields kept from loading take part in this comparison too.
            return JToken.DeepEquals(__O, objCast.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the instance as JSON to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously Writes the instance as JSON to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // Unlike WriteJsonTo, this text comes from JToken.ToString and is therefore indented.
            // It is written as UTF-8.
            var jsonText = __O.ToString();

            await stream.WriteAsync(Encoding.UTF8.GetBytes(jsonText));
        }
    }
}
