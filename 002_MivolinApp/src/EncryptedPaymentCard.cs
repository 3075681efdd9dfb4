using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Neon.Data;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// An encrypted payment card for a user.
    /// </summary>
    public class EncryptedPaymentCard : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        // We need to load a referenced package to hint to the build system that
        // it must to copy it to the build output library folder.

        static EncryptedPaymentCard()
        {
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> by deserializing a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public static EncryptedPaymentCard CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the instance's backing object. Any fields not mapped to a
            // property stay in it and are written back out by __Save, which is how unknown fields
            // survive a round trip.
            var instance = new EncryptedPaymentCard(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // The constructor only stores the JObject, so every property stays at its default
            // until __Load copies the values across.
            instance.__Load(null, false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public static EncryptedPaymentCard CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new EncryptedPaymentCard(jObject);

            instance.__Load(null, false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> by deserializing JSON from a stream.
        /// </summary>
        /// <param name="stream">Specifies the JSON stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public static EncryptedPaymentCard CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            EncryptedPaymentCard instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed.
            // Byte-order-mark detection is off, so the given encoding is always used. The buffer
            // is 8 KB.
            using (var reader = new StreamReader(stream, encoding, false, 1024 * 8, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load(null, false);
            return instance;
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> from bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public static EncryptedPaymentCard CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8, and there is no encoding parameter here.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(null, false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> asynchronously by deserializing JSON from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">Optionally specifies the stream encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            EncryptedPaymentCard instance;

            // Like the synchronous overload, the caller's stream is not closed.
            using (var reader = new StreamReader(stream, encoding, false, 1024 * 8, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(null, false);
            return instance;
        }

        /// <summary>
        /// Creates a <see cref="EncryptedPaymentCard" /> from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">Specified the service response.</param>
        /// <returns>The new <see cref="EncryptedPaymentCard" />.</returns>
        public static EncryptedPaymentCard CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Only the response's JSON text is used.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements an equality comparer for two <see cref="EncryptedPaymentCard" /> values.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>
        ///     <c>true</c> when the values are equal, <c>false</c> otherwise.
        /// </returns>
        public static bool operator ==(EncryptedPaymentCard value1, EncryptedPaymentCard value2)
        {
            // Two nulls are equal, and exactly one null is unequal. Equals is only reached when
            // both sides are non-null.
            if (ReferenceEquals(value1, null) != ReferenceEquals(value2, null))
            {
                return false;
            }
            else if (ReferenceEquals(value1, null))
            {
                return true;
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Implements an inequality comparer for two <see cref="EncryptedPaymentCard" /> values.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>
        ///     <c>true</c> when the values are unequal, <c>false</c> otherwise.
        /// </returns>
        public static bool operator !=(EncryptedPaymentCard value1, EncryptedPaymentCard value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        // [Ignored] Unrecognized properties get mapped to this.

        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EncryptedPaymentCard()
        {
            // An empty backing object lets __Save add fields to a new instance without first
            // loading one.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs a instance from a JSON object.
        /// </summary>
        /// <param name="jObject">The source settings.</param>
        protected EncryptedPaymentCard(JObject jObject)
        {
            // The JObject is stored as given and properties are not loaded here. Callers must call
            // __Load before reading them.
            this.__O = jObject;
        }

        /// <summary>
        /// Implements deserialization and initialization for the data model.
        /// </summary>
        /// <param name="source">Optionally specifies the source <see cref="JObject" />.</param>
        /// <param name="isDerived">Pass as <c>true</c> when the method is called for a derived class.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A passed source replaces __O by reference rather than by copy, so later __Save calls
            // write into the caller's object.
            if (source != null)
            {
                this.__O = source;
            }

            // __O has a public setter and can be null, so it is recreated before any lookups.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Only properties present in __O are assigned. A missing field leaves the current
            // property value as it was, which on a new instance is the type's default.
            JProperty p;

            p = __O.Property("Id");

            if (p != null)
            {
                // A JSON null or an absent field both give a null string here. __Save later
                // removes the key, so {"LastFour":null} is saved without LastFour.
                this.Id = (string)p.Value;
            }

            p = __O.Property("LastFour");

            if (p != null)
            {
                this.LastFour = (string)p.Value;
            }

            p = __O.Property("NameOnCard");

            if (p != null)
            {
                this.NameOnCard = (string)p.Value;
            }

            p = __O.Property("EncryptedCard");

            if (p != null)
            {
                this.EncryptedCard = (string)p.Value;
            }

            p = __O.Property("Type");

            if (p != null)
            {
                // The enum and the date go through the shared serializer so they are read with the
                // same settings used elsewhere in RoundtripDataHelper.
                this.Type = p.Value.ToObject<PaymentCardType>(RoundtripDataHelper.Serializer);
            }

            p = __O.Property("ExpirationDate");

            if (p != null)
            {
                this.ExpirationDate = p.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            p = __O.Property("Default");

            if (p != null)
            {
                this.Default = (bool)p.Value;
            }
        }

        /// <summary>
        /// <para>
        /// Serializes the instance into an internal <see cref="JObject" /> and returns it.  This method is called
        /// just before the instance is persisted to the database.  You can override
        /// this to perform transformations that may be required when data model
        /// properties don't map cleanly to the underlying database schema
        /// for properties.
        /// </para>
        /// <note>
        /// <para>
        /// Implementations should serialize properties into the <see cref="JObject" /> returned
        /// via indexers.  For example:
        /// </para>
        /// <code language="cs">
        /// O["myProperty"] = this.MyProperty;
        /// </code>
        /// <para>
        /// or
        /// </para>
        /// <code language="cs">
        /// O["myProperty"] = this.MyProperty != null ? this.MyProperty.Value : (int?)null;
        /// </code>
        /// </note>
        /// </summary>
        /// <returns>The <see cref="JObject" />.</returns>
        public virtual JObject __Save()
        {
            // __O is recreated for the same reason as in __Load, so the indexer writes below have
            // a target.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id is always written, even when null, which matches its Include/AllowNull attribute.
            // Every other property is removed when it holds its default value.
            this.__O["Id"] = this.Id;

            // Example: loading {"Id":"a","LastFour":"1234","X":1}, setting LastFour to null and
            // saving leaves __O as {"Id":"a","X":1}. The unknown "X" is kept.
            if (this.LastFour == null)
            {
                if (__O.Property("LastFour") != null)
                {
                    __O.Remove("LastFour");
                }
            }
            else
            {
                this.__O["LastFour"] = this.LastFour;
            }

            if (this.NameOnCard == null)
            {
                if (__O.Property("NameOnCard") != null)
                {
                    __O.Remove("NameOnCard");
                }
            }
            else
            {
                this.__O["NameOnCard"] = this.NameOnCard;
            }

            if (this.EncryptedCard == null)
            {
                if (__O.Property("EncryptedCard") != null)
                {
                    __O.Remove("EncryptedCard");
                }
            }
            else
            {
                this.__O["EncryptedCard"] = this.EncryptedCard;
            }

            // Unknown is treated as "no type", so the key is dropped rather than written out.
            if (this.Type == PaymentCardType.Unknown)
            {
                if (__O.Property("Type") != null)
                {
                    __O.Remove("Type");
                }
            }
            else
            {
                this.__O["Type"] = RoundtripDataHelper.FromObject(this.Type, typeof(EncryptedPaymentCard), "Type");
            }

            if (this.ExpirationDate == null)
            {
                if (__O.Property("ExpirationDate") != null)
                {
                    __O.Remove("ExpirationDate");
                }
            }
            else
            {
                this.__O["ExpirationDate"] = RoundtripDataHelper.FromObject(this.ExpirationDate, typeof(EncryptedPaymentCard), "ExpirationDate");
            }

            // false is stored by leaving the key out. A document loaded with "Default": false is
            // saved without the key, and on reload the property reads false again.
            if (this.Default == false)
            {
                if (__O.Property("Default") != null)
                {
                    __O.Remove("Default");
                }
            }
            else
            {
                this.__O["Default"] = this.Default;
            }

            return this.__O;
        }

        /// <summary>
        /// Returns the instance serialized to a JSON text string.
        /// </summary>
        /// <returns>The JSON text.</returns>
        public override string ToString()
        {
            // Every serializing method calls __Save first so that __O reflects property changes
            // made since the last load or save.
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized to a JSON text string.
        /// </summary>
        /// <param name="indented">
        /// Optionally indent the string (or not).  This
        /// defaults to <c>true</c>.
        /// </param>
        /// <returns>The JSON text.</returns>
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the instance's underlying <see cref="JObject" />.
        /// </summary>
        /// <returns>The cloned <see cref="JObject" />.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The clone lets callers modify the result without touching this instance's backing
            // object.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Returns the instance serialized to a JSON string, encoded as UTF-8.
        /// </summary>
        /// <returns>The byte array.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Generates a deep clone of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public EncryptedPaymentCard DeepClone()
        {
            __Save();
            // Cloning before CreateFrom gives the copy its own JObject. Changes to the copy never
            // reach this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance into a derived type.
        /// </summary>
        /// <param name="noClone">Pass <c>true</c> to share the underlying <see cref="JObject" /> rather than cloning it.</param>
        /// <returns>The derived instance.</returns>
        public T ToDerived<T>(bool noClone = false) where T : EncryptedPaymentCard
        {
            __Save();
            // With noClone both instances share one JObject, so a __Save on either one overwrites
            // fields the other wrote.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var otherTarget = obj as EncryptedPaymentCard;

            if (otherTarget == null)
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. This
            // rewrites each instance's __O. Equality covers the whole JSON, unknown fields
            // included.
            __Save();
            otherTarget.__Save();

            // Because only the JSON is compared, a derived instance with identical JSON compares
            // equal to a base instance.
            return JToken.DeepEquals(this.__O, otherTarget.__O);
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Hash codes are not supported for this type.
        /// </summary>
        /// <returns>Never returns; always throws <see cref="InvalidOperationException" />.</returns>
        public override int GetHashCode()
        {
            // Since this always throws, instances can't serve as keys in a Dictionary or as
            // members of a HashSet.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the instance to a stream with JSON.
        /// </summary>
        /// <param name="stream">Specifies the output stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also disposes the StreamWriter created here, which
            // leaves the caller's stream open. The StreamWriter writes UTF-8.
            using (JsonTextWriter jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously serializes the instance to a stream with JSON.
        /// </summary>
        /// <param name="stream">Specifies the output stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, so this output is formatted differently
            // from WriteJsonTo and ToBytes. The stream is not closed here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        //-----------------------------------------------------------------
        // Model properties

        private string __Id;
        /// <summary>
        /// Identifies the encrypted payment card.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.AllowNull)]
        public string Id
        {
            get { return this.__Id; }
            set
            {
                // The change event fires only when the value actually changes, so assigning the
                // same value again raises nothing. __Load assignments raise events too.
                if (value != this.__Id)
                {
                    this.__Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private string __LastFour;
        /// <summary>
        /// These are the last four numbers of this card.
        /// </summary>
        [JsonProperty(PropertyName = "LastFour", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LastFour
        {
            get { return this.__LastFour; }
            set
            {
                if (value != this.__LastFour)
                {
                    this.__LastFour = value;
                    RaisePropertyChanged(nameof(LastFour));
                }
            }
        }

        private string __NameOnCard;
        /// <summary>
        /// This is the name on the card.
        /// </summary>
        [JsonProperty(PropertyName = "NameOnCard", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string NameOnCard
        {
            get { return this.__NameOnCard; }
            set
            {
                if (value != this.__NameOnCard)
                {
                    this.__NameOnCard = value;
                    RaisePropertyChanged(nameof(NameOnCard));
                }
            }
        }

        private string __EncryptedCard;
        /// <summary>
        /// This is the encrypted payment card information.
        /// </summary>
        [JsonProperty(PropertyName = "EncryptedCard", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string EncryptedCard
        {
            get { return this.__EncryptedCard; }
            set
            {
                if (value != this.__EncryptedCard)
                {
                    this.__EncryptedCard = value;
                    RaisePropertyChanged(nameof(EncryptedCard));
                }
            }
        }

        private PaymentCardType __Type;
        /// <summary>
        /// Specifies the type of the card. If this is set to <see cref="PaymentCardType.Unknown" /> then this card will have an empty value for this.
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public PaymentCardType Type
        {
            get { return this.__Type; }
            set
            {
                // Setting Type back to its current value raises no event. Unknown is also what
                // __Save treats as absent.
                if (value != this.__Type)
                {
                    this.__Type = value;
                    RaisePropertyChanged(nameof(Type));
                }
            }
        }

        private DateTime? __ExpirationDate;
        /// <summary>
        /// Specifies the expiration date of the card. This can sometimes be an empty value.
        /// </summary>
        [JsonProperty(PropertyName = "ExpirationDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public DateTime? ExpirationDate
        {
            get { return this.__ExpirationDate; }
            set
            {
                // Nullable comparison treats two nulls as equal and null against any date as
                // different.
                if (value != this.__ExpirationDate)
                {
                    this.__ExpirationDate = value;
                    RaisePropertyChanged(nameof(ExpirationDate));
                }
            }
        }

        private bool __Default;
        /// <summary>
        /// Specifies whether this card is the users default payment option.
        /// </summary>
        [JsonProperty(PropertyName = "Default", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool Default
        {
            get { return this.__Default; }
            set
            {
                if (value != this.__Default)
                {
                    this.__Default = value;
                    RaisePropertyChanged(nameof(Default));
                }
            }
        }
    }
}
