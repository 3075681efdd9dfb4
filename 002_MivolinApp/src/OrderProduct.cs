using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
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
    /// An ordered item. Unlike OrderCompletionTask, a null string, object or collection, or a zero
    /// Quantity, is left out of the saved JSON instead of being written as null or 0. Keys that a
    /// loaded object holds beyond these fields stay in __O across saves.
    /// </summary>
    public class OrderProduct : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members
       
        /// <summary>
        /// Verify that the project or application referenced the [Neon.Common] 
        /// package and called the <see cref="NeonHelper.PackageReferenceToNeonCommonIsRequired()"/>
        /// method at initialization.  This is required so that the compiler
        /// won't optimize away the Neon package references, which will then
        /// break the solution at runtime.  You may see this exception thrown
        /// if this step was missed.
        /// </summary>
        static OrderProduct()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Parses an instance from a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON string.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderProduct CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, with an ArgumentNullException naming
            // jsonText.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            var value = new OrderProduct(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderProduct CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is adopted without a copy, so later saves write into it.
            var value = new OrderProduct(jObject);

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a stream.
        /// </summary>
        /// <param name="stream">The stream</param>
        /// <param name="encoding">Optionally specifies the string encoding (defaults to UTF8).</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderProduct CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderProduct value;
           
            // leaveOpen leaves the stream open for the caller. The encoding is taken as given
            // rather than from a byte order mark.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // An empty stream reads as "" and is rejected by CreateFrom(string).
                value = CreateFrom(reader.ReadToEnd());
            }

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from an array of bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        /// <remarks>
        /// This method converts the bytes into a string via <see cref="Encoding.UTF8"/> encoding
        /// and then invokes <see cref="CreateFrom(string)"/> to parse the instance fields.
        /// </remarks>
        [DebuggerStepThrough]
        public static OrderProduct CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are always decoded as UTF-8. An empty array is rejected like an empty
            // string.
            var value = CreateFrom(Encoding.UTF8.GetString(bytes));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a stream asynchronously.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">Optionally specifies the string encoding (defaults to UTF8).</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The remainder runs without the caller's synchronization context. The result is typed
            // as object, so callers cast it to OrderProduct.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderProduct value;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                value = CreateFrom(await reader.ReadToEndAsync());
            }

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The REST response.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response"/> is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the response does not include valid JSON.</exception>
        /// <remarks>
        /// <note>
        /// This method <b>DOES NOT</b> check the HTTP response status before parsing.
        /// Ensure that the response was successfull before calling this.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static OrderProduct CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // A null or empty JsonText fails in CreateFrom(string), naming jsonText rather than
            // response.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances to determine if their property values match.
        /// </summary>
        /// <param name="value1">The first instance or <c>null</c>.</param>
        /// <param name="value2">The second instance or <c>null</c>.</param>
        /// <returns><c>true</c> if the instances have the same property values.</returns>
        /// <remarks>
        /// <note>
        /// This method calls <see cref="__Save()"/> before making the comparision.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static bool operator ==(OrderProduct value1, OrderProduct value2)
        {
            // The object casts keep these null checks from re-entering this operator.
            if ((object)value1 == null && (object)value2 == null)
            {
                return true;
            }
            else if ((object)value1 == null || (object)value2 == null)
            {
                return false;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Compares two instances to determine if their property values differ.
        /// </summary>
        /// <param name="value1">The first instance or <c>null</c>.</param>
        /// <param name="value2">The second instance or <c>null</c>.</param>
        /// <returns><c>true</c> if the instances have differing property values.</returns>
        /// <remarks>
        /// <note>
        /// This method calls <see cref="__Save()"/> before making the comparision.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static bool operator !=(OrderProduct value1, OrderProduct value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        /// <remarks>
        /// The returned object may not have all values committed, 
        /// so you should call <see cref="__Save"/> first, if necessary.
        /// </remarks>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public OrderProduct()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructor that initializes the instance from a <see cref="JObject"/>
        /// automatically generated by <see cref="RoundtripDataHelper.Deserialize{T}(string)"/> or other 
        /// similar static roundtrip helper methods.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> to be taken over by the instance.</param>
        [DebuggerStepThrough]
        protected OrderProduct(JObject jObject)
        {
            this.__O = jObject;
        }

        private string __ProductId;
        [JsonProperty(PropertyName = "ProductId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string ProductId
        {
            get { return __ProductId; }
            set
            {
                if (value != __ProductId)
                {
                    __ProductId = value;
                    RaisePropertyChanged("ProductId");
                }
            }
        }

        private string __Name;
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return __Name; }
            set
            {
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private int __Quantity;
        [JsonProperty(PropertyName = "Quantity", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int Quantity
        {
            get { return __Quantity; }
            set
            {
                if (value != __Quantity)
                {
                    __Quantity = value;
                    RaisePropertyChanged("Quantity");
                }
            }
        }

        private Price __Price;
        [JsonProperty(PropertyName = "Price", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Price Price
        {
            get { return __Price; }
            set
            {
                if (value != __Price)
                {
                    __Price = value;
                    RaisePropertyChanged("Price");
                }
            }
        }

        private ObservableCollection<SpecialInstruction> __SpecialInstructions;
        [JsonProperty(PropertyName = "SpecialInstructions", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<SpecialInstruction> SpecialInstructions
        {
            get { return __SpecialInstructions; }
            set
            {
                // For the collections this is a reference check. Assigning a different collection
                // with the same items raises PropertyChanged. Adding or removing items raises only
                // the collection's own CollectionChanged, not this event.
                if (value != __SpecialInstructions)
                {
                    __SpecialInstructions = value;
                    RaisePropertyChanged("SpecialInstructions");
                }
            }
        }

        private ObservableCollection<SpecialInstruction> __ExtraSpecialInstructions;
        [JsonProperty(PropertyName = "ExtraSpecialInstructions", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<SpecialInstruction> ExtraSpecialInstructions
        {
            get { return __ExtraSpecialInstructions; }
            set
            {
                if (value != __ExtraSpecialInstructions)
                {
                    __ExtraSpecialInstructions = value;
                    RaisePropertyChanged("ExtraSpecialInstructions");
                }
            }
        }
 
        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Initializes the instance from a specific <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optionally specifies the source <see cref="JObject"/>.  This instance's <see cref="__O"/> property will be used if this is <c>null</c>.</param>
        /// <param name="isDerived">Indicates whether the call is for a derived type.</param>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // An absent key leaves the property at its current value. A JSON null sets a string to
            // null.
            var __property = __O.Property("ProductId");
            if (__property != null)
            {
                ProductId = (string)__property.Value;
            }

            __property = __O.Property("Name");
            if (__property != null)
            {
                Name = (string)__property.Value;
            }

            __property = __O.Property("Quantity");
            if (__property != null)
            {
                // The explicit cast throws when the key holds JSON null or a number outside the
                // int range.
                Quantity = (int)__property.Value;
            }

            __property = __O.Property("Price");
            if (__property != null)
            {
                // Each load builds a new Price object.
                Price = __property.Value.ToObject<Price>(RoundtripDataHelper.Serializer);
            }

            __property = __O.Property("SpecialInstructions");
            if (__property != null)
            {
                // Each load builds a new collection, so handlers attached to the previous
                // collection no longer see changes.
                SpecialInstructions = __property.Value.ToObject<ObservableCollection<SpecialInstruction>>(RoundtripDataHelper.Serializer);
            }

            __property = __O.Property("ExtraSpecialInstructions");
            if (__property != null)
            {
                ExtraSpecialInstructions = __property.Value.ToObject<ObservableCollection<SpecialInstruction>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Ensures that the underlying <see cref="JObject"/> is updated to match the current property values.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // Null removes the key instead of writing null, so a saved object never holds
            // "ProductId": null.
            if (ProductId == null)
            {
                if (__O.Property("ProductId") != null)
                {
                    __O.Remove("ProductId");
                }
            }
            else
            {
                __O["ProductId"] = ProductId;
            }

            if (Name == null)
            {
                if (__O.Property("Name") != null)
                {
                    __O.Remove("Name");
                }
            }
            else
            {
                __O["Name"] = Name;
            }

            // Zero counts as unset. Quantity 0 removes the key, while Quantity 3 writes
            // "Quantity": 3. Loading an object without the key leaves Quantity as it was, which is
            // 0 on a fresh instance. Negative values are written unchanged.
            if (Quantity == 0)
            {
                if (__O.Property("Quantity") != null)
                {
                    __O.Remove("Quantity");
                }
            }
            else
            {
                __O["Quantity"] = Quantity;
            }

            if (Price == null)
            {
                if (__O.Property("Price") != null)
                {
                    __O.Remove("Price");
                }
            }
            else
            {
                // Price is serialized again on every save. Edits made inside the Price object
                // therefore reach the JSON even though no PropertyChanged fired for Price.
                __O["Price"] = RoundtripDataHelper.FromObject(Price, typeof(OrderProduct), "Price");
            }

            if (SpecialInstructions == null)
            {
                if (__O.Property("SpecialInstructions") != null)
                {
                    __O.Remove("SpecialInstructions");
                }
            }
            else
            {
                // An empty collection is not null, so it is written as []. It compares unequal to
                // an item whose list is absent or null.
                __O["SpecialInstructions"] = RoundtripDataHelper.FromObject(SpecialInstructions, typeof(OrderProduct), "SpecialInstructions");
            }

            if (ExtraSpecialInstructions == null)
            {
                if (__O.Property("ExtraSpecialInstructions") != null)
                {
                    __O.Remove("ExtraSpecialInstructions");
                }
            }
            else
            {
                // The current contents are serialized on every save, so added or removed items are
                // captured without any PropertyChanged.
                __O["ExtraSpecialInstructions"] = RoundtripDataHelper.FromObject(ExtraSpecialInstructions, typeof(OrderProduct), "ExtraSpecialInstructions");
            }

            return __O;
        }

        /// <summary>
        /// Formats the instance as a JSON object without indenting.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Formats the instance as a JSON object.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> for an indented formatting.</param>
        /// <returns>The formatted JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns a byte array by formatting the instance as a JSON object without
        /// any indentation and encoding that to a byte array using UTF-8 encoding.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of this instance as base data type.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public OrderProduct DeepClone()
        {
            __Save();

            // The clone is adopted by CreateFrom(JObject) and shares no JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a deep clone of this instance as a derived data type.
        /// </summary>
        /// <param name="noClone">Optionally disable deep cloning (defaults to <c>false</c>).</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : OrderProduct, IRoundtripData
        {
            __Save();

            // With noClone both instances share one __O.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares another object for equality.  This method works by comparing
        /// the property values of the two instances.
        /// </summary>
        /// <param name="obj">The other object being compared to this instance.</param>
        /// <returns><c>true</c> if the instance property values are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // obj is typed object, so this is a reference comparison.
            if (this == obj)
            {
                return true;
            }

            var other = obj as OrderProduct;

            if (other == null)
            {
                return false;
            }

            __Save();
            other.__Save();

            // The whole JSON is compared, extra keys included. Zero and null fields compare equal
            // to absent ones because __Save removes those keys.
            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// This throws a <see cref="InvalidOperationException"/> because
        /// the hash codes of new instances are intended to change across
        /// instance updates.
        /// </summary>
        /// <returns>Always generates an exception.</returns>
        /// <exception cref="InvalidOperationException">Cannot generate hash code.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Because this always throws, instances cannot be used as hash keys or passed through
            // hashing LINQ operators.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the JSON representation of the instance to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer leaves the target stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the JSON representation of the instance to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // This output is indented, unlike WriteJsonTo, and the stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
