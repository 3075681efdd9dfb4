using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Neon.Common;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Price model backed by a JObject held in __O: __Load copies JSON into the typed properties
    /// and __Save writes them back. Properties this class doesn't model are never touched, so they
    /// survive a load and save round trip.
    /// </summary>
    public class CustomerPrice : Neon.Data.NotifyPropertyChanged, Neon.Data.IRoundtripData
    {
        static CustomerPrice()
        {
            // This ensures that the [Neon.Common.dll] assembly will be
            // included into the output directory when building apps that
            // reference this assembly.
            //
            // See the note in [NeonHelper.PackageReferenceToNeonCommonIsRequired()]
            // for more information.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the JSON text passed.
        /// </para>
        /// <note>
        /// Properties on JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="jsonText">The JSON text to be parsed.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerPrice CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same exception as null, so "" never reaches the
            // parser.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing __O itself, not a copy, so any extra
            // properties in the text are kept and written out again by __Save.
            var instance = new CustomerPrice(Neon.Data.RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the <see cref="JObject"/> passed.
        /// </para>
        /// <note>
        /// Properties on the <see cref="JObject"/> passed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerPrice CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is wrapped without copying, and later saves on this instance
            // write into it. Pass a clone if the caller needs its own object left unchanged.
            var instance = new CustomerPrice(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Creates an instance from the JSON text in the <see cref="Stream"/> passed.
        /// </para>
        /// <note>
        /// Properties on the JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="stream">The read-readable <see cref="Stream" /> containing the JSON text.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerPrice CreateFrom(Stream stream, System.Text.Encoding encoding = null)
        {
            // A null encoding means UTF-8.
            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerPrice instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed, so the caller
            // still owns it. Byte-order-mark detection is off, so the given encoding is used as
            // is.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // An empty stream reads as "" and is rejected by the string overload with
                // ArgumentNullException.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from a byte array encoded for UTF8.
        /// </summary>
        /// <param name="bytes">The bytes to be parsed.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public static CustomerPrice CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. An empty array becomes "" and throws in the
            // string overload.
            var instance = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// <para>
        /// Asynchronously creates an instance from the JSON text in the <see cref="Stream"/> passed.
        /// </para>
        /// <note>
        /// Properties on the JSON text being parsed will be case-insensitive.
        /// </note>
        /// </summary>
        /// <param name="stream">The read-readable <see cref="Stream" /> containing the JSON text.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any required parameters passed are NULL.</exception>
        /// <exception cref="JsonSerializationException">Thrown if the JSON text passed isn't valid.</exception>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, System.Text.Encoding encoding = null)
        {
            // The rest of the method runs without the caller's synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerPrice instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Implicity casts a <see cref="JsonResponse"/> into <see cref="global::Mivolin.App.CustomerPrice"/>.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The parsed type.</returns>
        [DebuggerStepThrough]
        public static CustomerPrice CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Only the response's JSON text is used, so an empty body throws like an empty string.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// The equals operator.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns><c>true</c> when equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerPrice value1, CustomerPrice value2)
        {
            // Casting to object compares references, so this null test doesn't call back into this
            // operator.
            var isValue1Null = (object)value1 == null;
            var isValue2Null = (object)value2 == null;

            // Exactly one null gives false and both null gives true. Otherwise equality is decided
            // by Equals on the saved JSON.
            if (isValue1Null == isValue2Null)
            {
                if (isValue1Null)
                {
                    return true;
                }

                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The not-equals operator.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns><c>true</c> when not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerPrice value1, CustomerPrice value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an empty instance.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerPrice()
        {
            // A new instance saves as {} until a property gets a non-default value, because __Save
            // drops zero, null and default values.
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor: JSON backed.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected CustomerPrice(JObject jObject)
        {
            this.__O = jObject;
        }

        /// <summary>
        /// IgnoreAndPopulate with a default of 0 matches __Save and __Load: a zero Amount is left
        /// out of the JSON, and a missing one reads back as 0.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [System.ComponentModel.DefaultValue(0)]
        public decimal Amount
        {
            get { return this.__Amount; }
            set
            {
                // PropertyChanged fires only on a real change, so a __Load that assigns the same
                // values raises no events.
                if (value != this.__Amount)
                {
                    this.__Amount = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private decimal __Amount;

        [JsonProperty(PropertyName = "Tax", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [System.ComponentModel.DefaultValue(0)]
        public decimal Tax
        {
            get { return this.__Tax; }
            set
            {
                if (value != this.__Tax)
                {
                    this.__Tax = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private decimal __Tax;

        [JsonProperty(PropertyName = "Currency", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Currency Currency
        {
            get { return this.__Currency; }
            set
            {
                if (value != this.__Currency)
                {
                    this.__Currency = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private Currency __Currency;

        [JsonProperty(PropertyName = "Symbol", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Symbol
        {
            get { return this.__Symbol; }
            set
            {
                if (value != this.__Symbol)
                {
                    this.__Symbol = value;
                    this.RaisePropertyChanged();;
                }
            }
        }
        private string __Symbol;

        /// <summary>
        /// Reloads the current instance.
        /// </summary>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Save the source if necessary and then wrap the
            // class around it.

            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            var pAmount = this.__O.Property("Amount");

            if (pAmount != null)
            {
                this.Amount = (decimal)pAmount.Value;
            }
            else
            {
                // A missing Amount resets to 0, so reloading from a source without it clears an
                // earlier value.
                this.Amount = 0;
            }

            var pTax = this.__O.Property("Tax");

            if (pTax != null)
            {
                this.Tax = (decimal)pTax.Value;
            }
            else
            {
                this.Tax = 0;
            }

            var pCurrency = this.__O.Property("Currency");

            // Unlike Amount and Tax, a missing Currency or Symbol leaves the current value in
            // place on reload.
            if (pCurrency != null)
            {
                // Converted with the shared roundtrip serializer, so reading uses the same
                // settings FromObject uses when saving.
                this.Currency = pCurrency.Value.ToObject<Currency>(Neon.Data.RoundtripDataHelper.Serializer);
            }

            var pSymbol = this.__O.Property("Symbol");

            if (pSymbol != null)
            {
                this.Symbol = (string)pSymbol.Value;
            }
        }

        /// <summary>
        /// Saves the current instance to JSON.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Zero amounts are removed from the JSON rather than written. For example, Amount 12.5
            // with Tax 0 saves as {"Amount":12.5}, and any existing "Tax" key is dropped.
            if (this.Amount == 0)
            {
                if (this.__O.Property("Amount") != null)
                {
                    this.__O.Remove("Amount");
                }
            }
            else
            {
                this.__O["Amount"] = this.Amount;
            }

            if (this.Tax == 0)
            {
                if (this.__O.Property("Tax") != null)
                {
                    this.__O.Remove("Tax");
                }
            }
            else
            {
                this.__O["Tax"] = this.Tax;
            }

            // A default Currency is removed rather than written, mirroring the zero rule above.
            if (this.Currency == default(global::Mivolin.App.Currency))
            {
                if (this.__O.Property("Currency") != null)
                {
                    this.__O.Remove("Currency");
                }
            }
            else
            {
                this.__O["Currency"] = Neon.Data.RoundtripDataHelper.FromObject(this.Currency, typeof(global::Mivolin.App.CustomerPrice), "Currency");
            }

            // Null removes the key. An empty string is still written.
            if (this.Symbol == null)
            {
                if (this.__O.Property("Symbol") != null)
                {
                    this.__O.Remove("Symbol");
                }
            }
            else
            {
                this.__O["Symbol"] = this.Symbol;
            }

            // This returns the backing object itself, not a copy, so edits through it change this
            // instance's JSON.
            return this.__O;
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect the current property values rather than whatever
            // __O held at the last load.
            this.__Save();

            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to have the JSON text indented.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the instance into a <see cref="JObject"/>.
        /// </summary>
        /// <returns>The converted <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // A deep clone, so changes the caller makes don't reach this instance.
            return Neon.Data.RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serialize the instance as a UTF8 encoded byte array.
        /// </summary>
        /// <returns>The generated byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return System.Text.Encoding.UTF8.GetBytes(Neon.Data.RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// <para>
        /// Creates a deep-copy of the instance using an intermediate JSON serialization.
        /// </para>
        /// <note>
        /// This method specifically avoids assigning nested/inner instances to preserve
        /// any misc/extra JSON properties so that scenarios like <c>derived-types</c>
        /// will be handled intelligently.
        /// </note>
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public global::Mivolin.App.CustomerPrice DeepClone()
        {
            __Save();
            // The copy is built from a clone of the saved JSON. It keeps the unmodelled properties
            // too and shares no objects with this instance.
            return CreateFrom(Neon.Data.RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Creates a potentially derived type from the current instance.
        /// </summary>
        /// <typeparam name="T">Specifies the target type.</typeparam>
        /// <param name="noClone">
        /// Optionally specify that the current instance's
        /// <see cref="__O" /> itself is to be passed to the
        /// new instance's constructor rather than a clone of it.
        /// This defaults to <c>false</c> which is the safest and
        /// also the most costly option.
        /// </param>
        /// <returns>The newly created target type instance.</returns>
        /// <remarks>
        /// Setting <paramref name="noClone"/> to <c>true</c> will leave
        /// the current instance useless since its <see cref="__O" /> has
        /// been transfered to the new instance.  Use this with great care
        /// and be sure to never again use the current instance and that the
        /// target type constructor performs some small amount of initialization
        /// work at most.
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerPrice, Neon.Data.IRoundtripData
        {
            __Save();
            // With noClone the new instance takes this instance's __O. Both would then write into
            // the same object, so this instance must not be used afterwards.
            return Neon.Data.RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : Neon.Data.RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares the instance against another value.
        /// </summary>
        /// <param name="obj">The other value.</param>
        /// <returns><c>true</c> if the values are identical.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var rdObj = obj as global::Mivolin.App.CustomerPrice;

            if (rdObj == null)
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. Equals
            // therefore rewrites the backing JSON of both objects.
            this.__Save();
            rdObj.__Save();

            // Unmodelled properties count too: two prices with the same Amount compare unequal if
            // only one carries an extra property.
            return JToken.DeepEquals(this.__O, rdObj.__O);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances can't be keys in dictionaries or members of hash
            // sets.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serialize the instance into a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JSON writer also disposes the StreamWriter, which leaves the target
            // stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serialize the instance into a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() produces indented text, unlike the compact output of ToString()
            // and ToBytes(). The stream is left open here.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
