#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon.Abstractions;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Represents a price including the total minus tax, tax, and discount.
    /// </summary>
    public class Price : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Price does not implement IPersistableType, so it has no "__T" marker and no key. Its
        /// __Load requires no property, so any JSON object loads.
        /// </summary>
        private decimal __Amount;
        private decimal __Tax;
        private decimal __Discount;
        private Currency __Currency;
        private string __Symbol;
        private ObservableCollection<KeyValuePair<string, string>> __Labels;

        static Price() { NeonHelper.PackageReferenceToNeonCommonIsRequired(); }

        //---------------------------------------------------------------------
        // Type casting helpers

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The source JSON.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new Price CreateFrom(string jsonText)
        {
            // An empty string is rejected just like null, and both throw ArgumentNullException.
            if (String.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // Any JSON object is accepted here. Missing Amount, Tax and Discount become zero
            // during __Load.
            var value = new Price(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param> 
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new Price CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var value = new Price(jObject);

            value.__Load();

            return value;
        }

        /// <summary>
        /// Creates an instance from serialized from data read from a stream.  This is typically used when
        /// reading from an HTTP response stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the character encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new Price CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default encoding is applied before the null check, so passing a null encoding is
            // never an error.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the caller's stream usable after reading. Byte order mark detection
            // is off, so the given encoding (or UTF-8) is always used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var value = CreateFrom(reader.ReadToEnd());

                value.__Load();

                return value;
            }
        }

        /// <summary>
        /// Creates an instance from UTF8-encoded JSON.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new Price CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8, whatever the stream overloads would accept.
            var value = CreateFrom(Encoding.UTF8.GetString(bytes));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Asynchronously creates an instance from serialized from data read from a stream.  This is typically 
        /// used when reading from an HTTP response stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the character encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        [DebuggerStepThrough]
        public static new async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var value = CreateFrom(await reader.ReadToEndAsync());

                value.__Load();

                return value;
            }
        }

        /// <summary>
        /// Creates a typed object from a <see cref="JsonResponse"/> instance.
        /// </summary>
        /// <param name="response">The <see cref="JsonResponse"/>.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new Price CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Used to compare instances for equality.
        /// </summary>
        /// <param name="value1">Left comparison operand.</param>
        /// <param name="value2">Right comparison operand</param>
        /// <returns><c>true</c> when the values are the same.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Price value1, Price value2)
        {
            // The casts to object make these plain reference checks. Using == on the typed
            // operands here would recurse into this operator.
            var isNull1 = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            // Both null gives true and exactly one null gives false. Otherwise the result is the
            // content comparison done by Equals.
            if (isNull1 == isNull2)
            {
                return isNull1 || value1.Equals(value2);
            }

            return false;
        }

        /// <summary>
        /// Used to compare instances for inequality.
        /// </summary>
        /// <param name="value1">Left comparison operand.</param>
        /// <param name="value2">Right comparison operand</param>
        /// <returns><c>true</c> when the instances aren't the same.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Price value1, Price value2)
        {
            return !(value1 == value2);
        }


        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// <para>
        /// The <see cref="JObject"/> holding the instance data.
        /// </para>
        /// <note type="warning">
        /// This <b>must</b> be saved to the JSON data properties prior to using it by any methods.
        /// This is typically done implicitly via property setters.
        /// </note>
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance holding a new empty <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public Price()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The seed <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected Price(JObject jObject)
        {
            // The JObject is kept by reference, not copied, so the caller and this instance share
            // it.
            this.__O = jObject;
        }

        /// <summary>
        ///  Gets or sets the amount of the price before tax and discounts.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        [DefaultValue(0)]
        public decimal Amount
        {
            get => __Amount;
            set
            {
                // Decimals compare by value, so 1.0m and 1.00m count as equal. Assigning 1.00m
                // over 1.0m raises no event and keeps the old scale.
                if (value != __Amount)
                {
                    __Amount = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the tax that will be applied on top of the costs of the items or services.
        /// </summary>
        [JsonProperty(PropertyName = "Tax", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        [DefaultValue(0)]
        public decimal Tax
        {
            get => __Tax;
            set
            {
                if (value != __Tax)
                {
                    __Tax = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the discount that the user received when purchase items or services.
        /// </summary>
        [JsonProperty(PropertyName = "Discount", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        [DefaultValue(0)]
        public decimal Discount
        {
            get => __Discount;
            set
            {
                if (value != __Discount)
                {
                    __Discount = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the currency set for the item/service
        /// </summary>
        [JsonProperty(PropertyName = "Currency", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public Currency Currency
        {
            get => __Currency;
            set
            {
                // An enum comparison, so assigning the current currency again raises no event.
                if (value != __Currency)
                {
                    __Currency = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the displayed currency symbol/code depending on locale
        /// </summary>
        [JsonProperty(PropertyName = "Symbol", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Symbol
        {
            get => __Symbol;
            set
            {
                if (value != __Symbol)
                {
                    __Symbol = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        ///  Labels describing the tax or discount applied to the total
        /// </summary>
        [JsonProperty(PropertyName = "Labels", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<KeyValuePair<string, string>> Labels
        {
            get => __Labels;
            set
            {
                // Only collection references are compared here. Adding or removing labels in the
                // same collection raises nothing from this setter.
                if (value != __Labels)
                {
                    __Labels = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        /// <summary>
        /// Called by any of the many methods to load any missing properties after 
        /// a new instance has been initialized from a <see cref="JObject"/>.  
        /// It will normally seed missing properties to their default values.
        /// This is normally invoked by the <see cref="RoundtripDataFactory.CreateFrom"/> method.
        /// </summary>
        /// <param name="source">Optionally specifies a <see cref="JObject"/> loading source or <c>null</c>.</param>
        /// <param name="isDerived">Pass as <c>true</c> for types derived from <see cref="Price"/>.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces __O, and from then on the instance wraps that JObject.
            if (source != null)
            {
                this.__O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }
            JProperty p;

            // A missing amount is reset to zero, not left at its current value. This mirrors
            // __Save, which drops zeros. For example, loading {} into an instance with Amount 5
            // sets Amount to 0.
            p = __O.Property("Amount");
            if (p != null)
            {
                // The explicit JToken conversion reads a JSON number directly, so 12.5 in the JSON
                // becomes 12.5m.
                this.Amount = (decimal)p.Value;
            }
            else
            {
                this.Amount = decimal.Zero;
            }

            p = __O.Property("Tax");
            if (p != null)
            {
                this.Tax = (decimal)p.Value;
            }
            else
            {
                this.Tax = decimal.Zero;
            }

            p = __O.Property("Discount");
            if (p != null)
            {
                this.Discount = (decimal)p.Value;
            }
            else
            {
                this.Discount = decimal.Zero;
            }

            // Currency, Symbol and Labels missing from the JSON keep their current values. Unlike
            // the amounts, they are not reset.
            p = __O.Property("Currency");
            if (p != null)
            {
                this.Currency = p.Value.ToObject<Currency>(RoundtripDataHelper.Serializer);
            }

            p = __O.Property("Symbol");
            if (p != null)
            {
                this.Symbol = (string)p.Value;
            }

            p = __O.Property("Labels");
            if (p != null)
            {
                this.Labels = p.Value.ToObject<ObservableCollection<KeyValuePair<string, string>>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Saves instance property values held as CLR types back into the related properties 
        /// of the underlying <see cref="JObject"/>.  This is normally invoked by the <see cref="DataModel.ToString()"/>,
        /// <see cref="DataModel.ToJObject"/>, <see cref="DataModel.ToBytes()"/>, <see cref="DataModel.WriteJsonTo(Stream)"/>,
        /// <see cref="DataModel.WriteJsonToAsync(Stream)"/>, and <see cref="DataModel.DeepClone"/> methods prior to saving the 
        /// underlying JSON data.
        /// </summary>
        /// <returns>The underlying <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // Zero removes the key, so 0 and a missing "Amount" serialize the same way. With
            // Amount 0, Tax 1.5 and Discount 0, the only amount key written is "Tax":1.5.
            if (this.Amount == decimal.Zero)
            {
                if (__O.Property("Amount") != null)
                {
                    __O.Remove("Amount");
                }
            }
            else
            {
                __O["Amount"] = (JToken)Amount;
            }

            if (this.Tax == decimal.Zero)
            {
                if (__O.Property("Tax") != null)
                {
                    __O.Remove("Tax");
                }
            }
            else
            {
                __O["Tax"] = (JToken)Tax;
            }

            if (this.Discount == decimal.Zero)
            {
                if (__O.Property("Discount") != null)
                {
                    __O.Remove("Discount");
                }
            }
            else
            {
                __O["Discount"] = (JToken)Discount;
            }

            // Currency.Unspecified is treated as "no value" and leaves no "Currency" key, the same way
            // zero works for the amounts.
            if (this.Currency == Currency.Unspecified)
            {
                if (__O.Property("Currency") != null)
                {
                    __O.Remove("Currency");
                }
            }
            else
            {
                __O["Currency"] = RoundtripDataHelper.FromObject(this.Currency, typeof(Price), "Currency");
            }

            // A null Symbol removes the key instead of writing JSON null.
            if (this.Symbol == null)
            {
                if (__O.Property("Symbol") != null)
                {
                    __O.Remove("Symbol");
                }
            }
            else
            {
                __O["Symbol"] = (JToken)Symbol;
            }

            if (this.Labels == null)
            {
                if (__O.Property("Labels") != null)
                {
                    __O.Remove("Labels");
                }
            }
            else
            {
                __O["Labels"] = RoundtripDataHelper.FromObject(this.Labels, typeof(Price), "Labels");
            }


            // No "__T" marker is written for this type, unlike persistable records.
            return this.__O;
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // __Save runs first so that property values set since the last load reach __O before
            // it is serialized.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Renders the instance as JSON text, optionally indented.
        /// </summary>
        /// <param name="indented">Pass as <c>true</c> to specify indented formatting.</param>
        [DebuggerStepThrough]
        public new string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the underlying <see cref="JObject"/> holding the instance data.
        /// </summary>
        [DebuggerStepThrough]
        public new JObject ToJObject()
        {
            this.__Save();

            // The result is a copy, so edits to it never reach this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as JSON encoded as UTF8 bytes.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Constructs a deep-clone of the instance returning a new instance that references a 
        /// copy of all of the source property values.
        /// </summary>
        [DebuggerStepThrough]
        public new Price DeepClone()
        {
            this.__Save();

            // Because __Load requires nothing, this clone never throws for missing properties.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Constructs a new instance derived  from the current instance from a deep-clone of the actual instance.  This 
        /// method supports cross sharing properties by simply copying the underlying <see cref="JObject"/> data
        /// to the new instance and wrapping it in an new instance of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Pass as <c>true</c> to skip deep cloning.</param>
        [DebuggerStepThrough]
        public new T ToDerived<T>(bool noClone = false)
            where T : Price
        {
            this.__Save();

            // With noClone the new instance wraps this same JObject. Once saved, a change made
            // through either instance is visible to the other.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }


        //---------------------------------------------------------------------
        // Equality (and inequality) support.

        /// <summary>
        /// Used to compare instances for equality.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as Price;

            if (value == null)
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. As a side
            // effect, this writes into both backing JObjects.
            this.__Save();
            value.__Save();

            // The whole JSON is compared, including properties kept from the source JSON that no
            // CLR property maps. A zero amount and a missing one compare equal, because __Save
            // drops zeros on both sides.
            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Prevents this type from inheriting the default <see cref="GetHashCode"/> 
        /// method which is inappropriate for this type.  This method may be overridden
        /// by <see cref="Price"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">At least one data model property must be tagged by <see cref="HashSourceAttribute"/>.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so a Price cannot serve as a Dictionary key or HashSet member.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }


        //---------------------------------------------------------------------
        // Undocumented [IRoundtripData] methods.

        /// <summary>
        /// Serializes the instance to a stream.
        /// </summary>
        /// <param name="stream">The destination output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Flushing the writer pushes the buffered JSON text into the stream, which stays open.
            using (var writer = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                this.__O.WriteTo(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// Asynchronously serializes the instance to a stream.
        /// </summary>
        /// <param name="stream">The destination output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() produces indented JSON. The output holds the same data as
            // WriteJsonTo but differs in whitespace.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}

#pragma warning restore CS1591
