/*
 * Wraps a JSON object as a change-notifying data model with ten typed properties, and keeps the
 * original JObject in __O so that keys the class does not model survive a round trip. Every
 * CreateFrom overload reduces its input to a JObject, stores it and calls __Load, which copies
 * each known key from __O into the matching typed property. Every output path (ToString, ToBytes,
 * ToJObject, DeepClone, ToDerived, Equals, WriteJsonTo) first calls __Save, which writes the typed
 * properties back into __O. __Save removes a key when its property is null or the type's default.
 * Property edits therefore reach __O only after __Save runs. JSON keys match the property names,
 * except that CurrencyString uses "Currency" and Currency uses "CurrencyType".
 */
namespace Mivolin.App
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;
    using Neon.Data;
    using Neon.Net;
    using Neon.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class MivolinPostmatesDeliveryQuote : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once, before the type is first used.
        /// </summary>
        static MivolinPostmatesDeliveryQuote()
        {
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuote CreateFrom(string jsonText)
        {
            // An empty string is rejected here too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }
            MivolinPostmatesDeliveryQuote instance = new MivolinPostmatesDeliveryQuote(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            // Passing null keeps the JObject that was just deserialized as __O instead of
            // replacing it.
            instance.__Load(null);
            return instance;
        }
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuote CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }
            // The caller's JObject becomes __O as is, so later __Save calls write into that same
            // object.
            MivolinPostmatesDeliveryQuote instance = new MivolinPostmatesDeliveryQuote(jObject);
            instance.__Load(null);
            return instance;
        }
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuote CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
               throw new ArgumentNullException(nameof(stream));
            }
            MivolinPostmatesDeliveryQuote instance;
            // Byte-order-mark detection is off, so the given or default UTF-8 encoding is always
            // used; leaveOpen is true, so the caller's stream stays open after the reader is
            // disposed.
            using (StreamReader reader = new StreamReader(stream, encoding, false, 8192, true))
            {
               instance = MivolinPostmatesDeliveryQuote.CreateFrom(reader.ReadToEnd());
            }
            // The string overload has already run __Load. This second pass re-reads the same __O,
            // and the setters raise no notifications because no value changes.
            instance.__Load(null);
            return instance;
        }
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuote CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }
            // The bytes are decoded as UTF-8. An empty array becomes an empty string, which the
            // string overload rejects with ArgumentNullException.
            MivolinPostmatesDeliveryQuote instance = MivolinPostmatesDeliveryQuote.CreateFrom(Encoding.UTF8.GetString(bytes));
            instance.__Load(null);
            return instance;
        }
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
               throw new ArgumentNullException(nameof(stream));
            }
            MivolinPostmatesDeliveryQuote instance;
            using (StreamReader reader = new StreamReader(stream, encoding, false, 8192, true))
            {
               // Only the read is asynchronous. Parsing and loading reuse the synchronous string
               // overload.
               instance = MivolinPostmatesDeliveryQuote.CreateFrom(await reader.ReadToEndAsync());
            }
            instance.__Load(null);
            return instance;
        }
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuote CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            // A response whose JsonText is null or empty fails in the string overload with
            // ArgumentNullException.
            return MivolinPostmatesDeliveryQuote.CreateFrom(response.JsonText);
        }
        [DebuggerStepThrough]
        public static bool operator ==(MivolinPostmatesDeliveryQuote value1, MivolinPostmatesDeliveryQuote value2)
        {
            // Casting to object makes these null checks reference comparisons, so they do not call
            // this operator again.
            bool isNull1 = (object) value1 == null;
            bool isNull2 = (object) value2 == null;
            if (isNull1 != isNull2)
            {
                return false;
            }
            if (isNull1)
            {
                return true;
            }
            // Equals saves both instances and compares their JSON deeply, so this operator also
            // writes pending property values into both __O objects.
            return value1.Equals(value2);
        }
        [DebuggerStepThrough]
        public static bool operator !=(MivolinPostmatesDeliveryQuote value1, MivolinPostmatesDeliveryQuote value2)
        {
            return !(value1 == value2);
        }
        /// <summary>
        /// Backing JSON for the instance. JsonIgnore keeps Json.NET from serializing this handle as
        /// a property of its own.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }
        [DebuggerStepThrough]
        public MivolinPostmatesDeliveryQuote()
        {
            this.__O = new JObject();
        }
        [DebuggerStepThrough]
        protected MivolinPostmatesDeliveryQuote(JObject jObject)
        {
            // The JObject is stored without copying, and CreateFrom relies on this.
            this.__O = jObject;
        }
        string __Kind;
        /// <summary>
        /// These attributes apply only when Json.NET serializes the object directly. __Load and
        /// __Save read and write __O by key name and do not use them.
        /// </summary>
        [JsonProperty(PropertyName = "Kind", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Kind
        {
            get
            {
                return this.__Kind;
            }
            set
            {
                // Every setter in the class follows this pattern: it raises PropertyChanged only
                // when the new value differs from the stored one.
                if (value != this.__Kind)
                {
                    this.__Kind = value;
                    this.RaisePropertyChanged("Kind");
                }
            }
        }
        string __Id;
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Id
        {
            get
            {
                return this.__Id;
            }
            set
            {
                if (value != this.__Id)
                {
                    this.__Id = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// __Save treats the default DateTime value as absent, so that value can never be written
        /// to JSON.
        /// </summary>
        System.DateTime __Created;
        [JsonProperty(PropertyName = "Created", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public System.DateTime Created
        {
            get
            {
                return this.__Created;
            }
            set
            {
                if (value != this.__Created)
                {
                    this.__Created = value;
                    this.RaisePropertyChanged("Created");
                }
            }
        }
        System.DateTime __Expires;
        [JsonProperty(PropertyName = "Expires", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public System.DateTime Expires
        {
            get
            {
                return this.__Expires;
            }
            set
            {
                if (value != this.__Expires)
                {
                    this.__Expires = value;
                    this.RaisePropertyChanged("Expires");
                }
            }
        }
        /// <summary>
        /// Zero is treated as absent. A quote loaded from {"Fee":0} saves with no Fee key at all.
        /// </summary>
        int __Fee;
        [JsonProperty(PropertyName = "Fee", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int Fee
        {
            get
            {
                return this.__Fee;
            }
            set
            {
                if (value != this.__Fee)
                {
                    this.__Fee = value;
                    this.RaisePropertyChanged("Fee");
                }
            }
        }
        string __CurrencyString;
        /// <summary>
        /// Stored under the JSON key "Currency", not "CurrencyString".
        /// </summary>
        [JsonProperty(PropertyName = "Currency", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CurrencyString
        {
            get
            {
                return this.__CurrencyString;
            }
            set
            {
                if (value != this.__CurrencyString)
                {
                    this.__CurrencyString = value;
                    this.RaisePropertyChanged("CurrencyString");
                }
            }
        }
        string __Currency;
        /// <summary>
        /// Stored under the JSON key "CurrencyType", even though the property is named Currency.
        /// </summary>
        [JsonProperty(PropertyName = "CurrencyType", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Currency
        {
            get
            {
                return this.__Currency;
            }
            set
            {
                if (value != this.__Currency)
                {
                    this.__Currency = value;
                    this.RaisePropertyChanged("Currency");
                }
            }
        }
        System.DateTime __DropoffEta;
        [JsonProperty(PropertyName = "DropoffEta", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public System.DateTime DropoffEta
        {
            get
            {
                return this.__DropoffEta;
            }
            set
            {
                if (value != this.__DropoffEta)
                {
                    this.__DropoffEta = value;
                    this.RaisePropertyChanged("DropoffEta");
                }
            }
        }
        int __Duration;
        [JsonProperty(PropertyName = "Duration", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int Duration
        {
            get
            {
                return this.__Duration;
            }
            set
            {
                if (value != this.__Duration)
                {
                    this.__Duration = value;
                    this.RaisePropertyChanged("Duration");
                }
            }
        }
        int __PickupDuration;
        [JsonProperty(PropertyName = "PickupDuration", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int PickupDuration
        {
            get
            {
                return this.__PickupDuration;
            }
            set
            {
                if (value != this.__PickupDuration)
                {
                    this.__PickupDuration = value;
                    this.RaisePropertyChanged("PickupDuration");
                }
            }
        }
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces __O. Null keeps the current one and simply reloads from
            // it.
            if (source != null)
            {
               this.__O = source;
            }
            if (this.__O == null)
            {
               this.__O = new JObject();
            }
            // A key missing from __O leaves its property unchanged. Loading a new source does not
            // reset properties that the source lacks.
            JProperty __JProperty;
            __JProperty = this.__O.Property("Kind");
            if (__JProperty != null)
            {
               // The string cast turns a JSON null into a null property.
               this.Kind = (string) __JProperty.Value;
            }
            __JProperty = this.__O.Property("Id");
            if (__JProperty != null)
            {
               this.Id = (string) __JProperty.Value;
            }
            __JProperty = this.__O.Property("Created");
            if (__JProperty != null)
            {
               // DateTime values go through the shared RoundtripDataHelper.Serializer, so its
               // settings decide how date text is parsed.
               this.Created = __JProperty.Value.ToObject<System.DateTime>(RoundtripDataHelper.Serializer);
            }
            __JProperty = this.__O.Property("Expires");
            if (__JProperty != null)
            {
               this.Expires = __JProperty.Value.ToObject<System.DateTime>(RoundtripDataHelper.Serializer);
            }
            __JProperty = this.__O.Property("Fee");
            if (__JProperty != null)
            {
               // The explicit int cast throws when the JSON value is null or cannot be converted
               // to an integer. Duration and PickupDuration below are loaded the same way.
               this.Fee = (int) __JProperty.Value;
            }
            __JProperty = this.__O.Property("Currency");
            if (__JProperty != null)
            {
               this.CurrencyString = (string) __JProperty.Value;
            }
            __JProperty = this.__O.Property("CurrencyType");
            if (__JProperty != null)
            {
               this.Currency = (string) __JProperty.Value;
            }
            __JProperty = this.__O.Property("DropoffEta");
            if (__JProperty != null)
            {
               this.DropoffEta = __JProperty.Value.ToObject<System.DateTime>(RoundtripDataHelper.Serializer);
            }
            __JProperty = this.__O.Property("Duration");
            if (__JProperty != null)
            {
               this.Duration = (int) __JProperty.Value;
            }
            __JProperty = this.__O.Property("PickupDuration");
            if (__JProperty != null)
            {
               this.PickupDuration = (int) __JProperty.Value;
            }
        }
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // A null __O is replaced with an empty object, so saving always has a target.
            if (this.__O == null)
            {
               this.__O = new JObject();
            }
            // A null string removes the key instead of writing a JSON null. Loading {"Kind":null}
            // and saving therefore drops the Kind key.
            if (this.Kind == null)
            {
               if (this.__O.Property("Kind") != null)
               {
                     this.__O.Remove("Kind");
               }
            }
            else
            {
               this.__O["Kind"] = this.Kind;
            }
            if (this.Id == null)
            {
               if (this.__O.Property("Id") != null)
               {
                     this.__O.Remove("Id");
               }
            }
            else
            {
               this.__O["Id"] = this.Id;
            }
            // The default DateTime removes the key. Any other value is converted through
            // RoundtripDataHelper.FromObject with this type and property name.
            if (this.Created == default(System.DateTime))
            {
               if (this.__O.Property("Created") != null)
               {
                     this.__O.Remove("Created");
               }
            }
            else
            {
               this.__O["Created"] = RoundtripDataHelper.FromObject(this.Created, typeof(MivolinPostmatesDeliveryQuote), "Created");
            }
            if (this.Expires == default(System.DateTime))
            {
               if (this.__O.Property("Expires") != null)
               {
                     this.__O.Remove("Expires");
               }
            }
            else
            {
               this.__O["Expires"] = RoundtripDataHelper.FromObject(this.Expires, typeof(MivolinPostmatesDeliveryQuote), "Expires");
            }
            // Zero removes the key, even if the source JSON held an explicit 0.
            if (this.Fee == 0)
            {
               if (this.__O.Property("Fee") != null)
               {
                     this.__O.Remove("Fee");
               }
            }
            else
            {
               this.__O["Fee"] = this.Fee;
            }
            if (this.CurrencyString == null)
            {
               if (this.__O.Property("Currency") != null)
               {
                     this.__O.Remove("Currency");
               }
            }
            else
            {
               this.__O["Currency"] = this.CurrencyString;
            }
            // Currency is written under "CurrencyType". CurrencyString, above, is written under
            // "Currency".
            if (this.Currency == null)
            {
               if (this.__O.Property("CurrencyType") != null)
               {
                     this.__O.Remove("CurrencyType");
               }
            }
            else
            {
               this.__O["CurrencyType"] = this.Currency;
            }
            if (this.DropoffEta == default(System.DateTime))
            {
               if (this.__O.Property("DropoffEta") != null)
               {
                     this.__O.Remove("DropoffEta");
               }
            }
            else
            {
               this.__O["DropoffEta"] = RoundtripDataHelper.FromObject(this.DropoffEta, typeof(MivolinPostmatesDeliveryQuote), "DropoffEta");
            }
            // Duration and PickupDuration follow the same rule as Fee: a value of 0 is dropped
            // from the JSON.
            if (this.Duration == 0)
            {
               if (this.__O.Property("Duration") != null)
               {
                     this.__O.Remove("Duration");
               }
            }
            else
            {
               this.__O["Duration"] = this.Duration;
            }
            if (this.PickupDuration == 0)
            {
               if (this.__O.Property("PickupDuration") != null)
               {
                     this.__O.Remove("PickupDuration");
               }
            }
            else
            {
               this.__O["PickupDuration"] = this.PickupDuration;
            }
            // Returns the live __O, not a copy. Changes the caller makes to it affect this
            // instance.
            return this.__O;
        }
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Even ToString writes pending property values into __O before serializing.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // The clone gives the caller a JObject that is independent of this instance's __O.
            return RoundtripDataHelper.DeepClone(this.__O);
        }
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            // The bytes are the compact JSON text encoded as UTF-8, the same text that ToString()
            // returns.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }
        [DebuggerStepThrough]
        public MivolinPostmatesDeliveryQuote DeepClone()
        {
            this.__Save();
            // CreateFrom stores the cloned JObject and loads it, so the copy shares no JSON with
            // this instance.
            return MivolinPostmatesDeliveryQuote.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : MivolinPostmatesDeliveryQuote, IRoundtripData
        {
            this.__Save();
            // With noClone true, both instances share one JObject. A save on either one writes
            // into the JSON the other one holds.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            MivolinPostmatesDeliveryQuote value = obj as MivolinPostmatesDeliveryQuote;
            if (value == null)
            {
                return false;
            }
            // Both sides are saved first, so pending property edits count in the comparison. Keys
            // the class does not model are compared as well.
            this.__Save();
            value.__Save();
            return JToken.DeepEquals(this.__O, value.__O);
        }
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws. Instances cannot serve as dictionary keys or be placed in hash-based
            // sets.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();
            // Disposing the writer also disposes the StreamWriter, which leaves the caller's
            // stream open. The StreamWriter's default encoding is UTF-8.
            using (JsonTextWriter jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
               // JsonTextWriter's default is no indentation, so this writes compact JSON.
               this.__O.WriteTo(jsonWriter);
            }
        }
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            this.__Save();
            // JObject.ToString() produces indented JSON, so this writes formatted text, unlike the
            // compact output of WriteJsonTo. The stream is not closed.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
