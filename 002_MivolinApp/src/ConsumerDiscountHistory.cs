using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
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
    /// A class that tracks which discounts a user has used.
    /// </summary>
    public class ConsumerDiscountHistory : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// This references the Neon.Common namespace to ensure that the NuGet
        /// package will be restored on the first build and circumventing a
        /// chicken-and-egg problem that first time when neonKUBE clients are
        /// built on a build agents (where Neon.Common is also defined). 
        /// </summary>
        static ConsumerDiscountHistory()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Parses a JSON string as an instance of this class.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static ConsumerDiscountHistory CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException, before
            // any parsing is attempted.
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException(nameof(jsonText)); }

            // The parsed JObject becomes the backing store as is, so keys that no property maps
            // stay in it and are written back out by every later save.
            var instance = new ConsumerDiscountHistory(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // The protected constructor only stores the object; properties are filled in only by
            // __Load.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a JSON object as an instance of this class.  This is useful in 
        /// advanced scenarios where you need to decode JSON data by alternative
        /// means.
        /// </summary>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static ConsumerDiscountHistory CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException(nameof(jObject)); }

            // No copy is made. The caller's JObject becomes __O, so every later save writes into
            // that same object and the caller sees the changes.
            var instance = new ConsumerDiscountHistory(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a STREAM containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The stream encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static ConsumerDiscountHistory CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            ConsumerDiscountHistory instance;

            // Byte-order-mark detection is off, so the given encoding is used as is. leaveOpen
            // keeps the stream open after the reader is disposed, so the caller still owns and
            // closes it.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses an array of UTF-8 encoded bytes containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static ConsumerDiscountHistory CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException(nameof(bytes)); }

            // Bytes are decoded as UTF-8 only. An empty array decodes to an empty string, which
            // the string overload rejects with ArgumentNullException.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses a STREAM containing JSON text as an instance of this class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The stream encoding or <c>null</c> for <see cref="Encoding.UTF8"/> (the default).</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Drops the caller's synchronization context so the read below does not resume on it,
            // for example on a UI thread.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }

            ConsumerDiscountHistory instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            // The result is typed as object, so callers must cast it back to
            // ConsumerDiscountHistory.
            return instance;
        }

        /// <summary>
        /// Parses JSON returned from a Neon <see cref="JsonResponse"/> into an instance of this class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The parsed instance.</returns>
        [DebuggerStepThrough]
        public static ConsumerDiscountHistory CreateFrom(JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException(nameof(response)); }

            // JsonText goes through the string overload, so an empty body throws
            // ArgumentNullException.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements the <c>==</c> operator for this class.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when both instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(ConsumerDiscountHistory value1, ConsumerDiscountHistory value2)
        {
            // ReferenceEquals keeps these null tests from re-entering this operator.
            var v1Null = object.ReferenceEquals(value1, null);
            var v2Null = object.ReferenceEquals(value2, null);

            if (v1Null != v2Null)
            {
                return false;
            }

            // Two nulls count as equal; one null and one instance never do.
            if (v1Null)
            {
                return true;
            }

            // Two instances are compared by their saved JSON content, not by reference.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the <c>!=</c> operator for this class.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when both instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(ConsumerDiscountHistory value1, ConsumerDiscountHistory value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying JSON object holding the instance data.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        //---------------------------------------------------------------------

        // constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        [DebuggerStepThrough]
        public ConsumerDiscountHistory()
        {
            // A fresh instance starts with an empty backing object. Property defaults come from
            // the field initializers, not from JSON.
            this.__O = new JObject();
        }

        [DebuggerStepThrough]
        protected ConsumerDiscountHistory(JObject jObject)
        {
            // Stores the object without reading it. Callers must follow with __Load, or properties
            // keep their initializer values.
            this.__O = jObject;
        }

        private string __Id = "";

        /// <summary>
        /// The ID of the discount.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        [DefaultValue("")]
        public string Id
        {
            get { return __Id; }
            // String != compares by value, so assigning an equal string raises no PropertyChanged.
            // Only a real change notifies.
            set { if (value != this.__Id) { this.__Id = value; RaisePropertyChanged(); } }
        }

        private string __Discount = "";

        /// <summary>
        /// Discount unique Id.
        /// </summary>
        [JsonProperty(PropertyName = "Discount", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue("")]
        public string Discount
        {
            get { return __Discount; }
            set { if (value != this.__Discount) { this.__Discount = value; RaisePropertyChanged(); } }
        }

        private DiscountType __DiscountType;

        /// <summary>
        /// The discount type.
        /// </summary>
        [JsonProperty(PropertyName = "DiscountType", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DiscountType DiscountType
        {
            get { return __DiscountType; }
            set { if (value != this.__DiscountType) { this.__DiscountType = value; RaisePropertyChanged(); } }
        }

        private string __Name;

        /// <summary>
        /// The discount name.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return __Name; }
            set { if (value != this.__Name) { this.__Name = value; RaisePropertyChanged(); } }
        }

        private string __Description;

        /// <summary>
        /// The discount description.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Description
        {
            get { return __Description; }
            set { if (value != this.__Description) { this.__Description = value; RaisePropertyChanged(); } }
        }

        private decimal __Amount;

        /// <summary>
        /// The discount amount.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public decimal Amount
        {
            get { return __Amount; }
            set { if (value != this.__Amount) { this.__Amount = value; RaisePropertyChanged(); } }
        }

        private int? __UsageLimit;

        /// <summary>
        /// The usage limit.
        /// </summary>
        [JsonProperty(PropertyName = "UsageLimit", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int? UsageLimit
        {
            get { return __UsageLimit; }
            set { if (value != this.__UsageLimit) { this.__UsageLimit = value; RaisePropertyChanged(); } }
        }

        private int __Uses;

        /// <summary>
        /// Number of times this discount has been used.
        /// </summary>
        [JsonProperty(PropertyName = "Uses", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        public int Uses
        {
            get { return __Uses; }
            set { if (value != this.__Uses) { this.__Uses = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Unlike the nullable UsageLimit, this uses 0 as its unset value, because __Save leaves
        /// out a 0 and a load of a missing key keeps 0 on a fresh instance.
        /// </summary>
        private int __AccountUsageLimit;

        /// <summary>
        /// Number of times this discount can be used per account.
        /// </summary>
        [JsonProperty(PropertyName = "AccountUsageLimit", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int AccountUsageLimit
        {
            get { return __AccountUsageLimit; }
            set { if (value != this.__AccountUsageLimit) { this.__AccountUsageLimit = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Starts true to match [DefaultValue(true)] and the load and save rules below. Changing
        /// one without the others breaks round trips.
        /// </summary>
        private bool __Enabled = true;

        /// <summary>
        /// Indicates whether the discount is enabled.
        /// </summary>
        [JsonProperty(PropertyName = "Enabled", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return __Enabled; }
            set { if (value != this.__Enabled) { this.__Enabled = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Same true default as Enabled, kept in step with the load and save rules.
        /// </summary>
        private bool __NewCustomers = true;

        /// <summary>
        /// Specifies if the discount is just for NewCustomers or not.
        /// </summary>
        [JsonProperty(PropertyName = "NewCustomers", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        [DefaultValue(true)]
        public bool NewCustomers
        {
            get { return __NewCustomers; }
            set { if (value != this.__NewCustomers) { this.__NewCustomers = value; RaisePropertyChanged(); } }
        }

        private DateTime? __ExpirationDate;

        /// <summary>
        /// The discount expiration date.
        /// </summary>
        [JsonProperty(PropertyName = "ExpirationDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? ExpirationDate
        {
            get { return __ExpirationDate; }
            set { if (value != this.__ExpirationDate) { this.__ExpirationDate = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Not nullable, so default(DateTime) serves as the unset value and is left out of the
        /// JSON.
        /// </summary>
        private DateTime __DateUsed;

        /// <summary>
        /// Date this discount was used
        /// </summary>
        [JsonProperty(PropertyName = "DateUsed", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime DateUsed
        {
            get { return __DateUsed; }
            set { if (value != this.__DateUsed) { this.__DateUsed = value; RaisePropertyChanged(); } }
        }
        //---------------------------------------------------------------------

        // IRoundtripData members

        /// <summary>
        /// Initializes internal data and properties after an instance has been
        /// initialized by deserializing a JObject.
        /// </summary>
        /// <param name="source">The source JSON object or <c>null</c> to initialize a new instance.</param>
        /// <param name="isDerived">
        /// This optionally indicates that a class derived from this one is being
        /// loaded.  The default implementation does not use this.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object outright; null keeps the current one.
            if (source != null)
            {
                this.__O = source;
            }

            // Guards against __O having been set to null through its public setter.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty prop;

            // A missing key leaves the property at its current value, except Id, Enabled and
            // NewCustomers, which are reset. For example, loading {} into an instance whose Name
            // is "A" keeps Name "A" but sets Enabled back to true.
            prop = __O.Property("Id");
            if (prop != null)
            {
                this.Id = (string)prop.Value;
            }
            else
            {
                // A missing Id reads as "", the same value __Save drops, so an absent Id
                // round-trips as absent.
                this.Id = "";
            }

            prop = __O.Property("Discount");
            if (prop != null)
            {
                this.Discount = (string)prop.Value;
            }

            prop = __O.Property("DiscountType");
            if (prop != null)
            {
                this.DiscountType = prop.Value.ToObject<DiscountType>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("Name");
            if (prop != null)
            {
                this.Name = (string)prop.Value;
            }

            prop = __O.Property("Description");
            if (prop != null)
            {
                this.Description = (string)prop.Value;
            }

            prop = __O.Property("Amount");
            if (prop != null)
            {
                this.Amount = (decimal)prop.Value;
            }

            prop = __O.Property("UsageLimit");
            if (prop != null)
            {
                // ToObject keeps a JSON null as null for the nullable type.
                this.UsageLimit = (prop.Value).ToObject<int?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("Uses");
            if (prop != null)
            {
                this.Uses = (int)prop.Value;
            }

            prop = __O.Property("AccountUsageLimit");
            if (prop != null)
            {
                this.AccountUsageLimit = (int)prop.Value;
            }

            prop = __O.Property("Enabled");
            if (prop != null)
            {
                this.Enabled = (bool)prop.Value;
            }
            else
            {
                // Absent means true because __Save omits this key whenever the value is true.
                this.Enabled = true;
            }

            prop = __O.Property("NewCustomers");
            if (prop != null)
            {
                this.NewCustomers = (bool)prop.Value;
            }
            else
            {
                // Absent means true for the same reason as Enabled.
                this.NewCustomers = true;
            }

            prop = __O.Property("ExpirationDate");
            if (prop != null)
            {
                this.ExpirationDate = (prop.Value).ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("DateUsed");
            if (prop != null)
            {
                this.DateUsed = (prop.Value).ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Serializes instance properties into the internal
        /// <see cref="__O"/> property before returning that and
        /// before any JSON manipulations are performed.
        /// </summary>
        /// <returns>The <see cref="JObject"/> for the instance.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Save rule: a property equal to its default is removed from __O rather than written,
            // and the matching load branch restores it. For example, Enabled true and Amount 0
            // produce no "Enabled" or "Amount" keys.
            if (this.Id == "")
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

            // Discount and Uses are always written, even as "" or 0, matching
            // DefaultValueHandling.Include on those properties.
            this.__O["Discount"] = this.Discount;

            // DiscountType.Unspecified counts as unset and is removed.
            if (this.DiscountType == DiscountType.Unspecified)
            {
                if (this.__O.Property("DiscountType") != null)
                {
                    this.__O.Remove("DiscountType");
                }
            }
            else
            {
                 this.__O["DiscountType"] = RoundtripDataHelper.FromObject(this.DiscountType, typeof (ConsumerDiscountHistory), "DiscountType");
            }

            if (this.Name == null)
            {
                if (this.__O.Property("Name") != null)
                {
                    this.__O.Remove("Name");
                }
            }
            else
            {
                 this.__O["Name"] = this.Name;
            }

            if (this.Description == null)
            {
                if (this.__O.Property("Description") != null)
                {
                    this.__O.Remove("Description");
                }
            }
            else
            {
                 this.__O["Description"] = this.Description;
            }

            // An Amount of exactly zero is dropped. A later load then leaves Amount at its current
            // value, which is zero on a fresh instance.
            if (this.Amount == decimal.Zero)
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

            if (this.UsageLimit == null)
            {
                if (this.__O.Property("UsageLimit") != null)
                {
                    this.__O.Remove("UsageLimit");
                }
            }
            else
            {
                 this.__O["UsageLimit"] = RoundtripDataHelper.FromObject(this.UsageLimit, typeof (ConsumerDiscountHistory), "UsageLimit");
            }

            this.__O["Uses"] = this.Uses;

            if (this.AccountUsageLimit == 0)
            {
                if (this.__O.Property("AccountUsageLimit") != null)
                {
                    this.__O.Remove("AccountUsageLimit");
                }
            }
            else
            {
                 this.__O["AccountUsageLimit"] = this.AccountUsageLimit;
            }

            // Written only when false; true is implied when the key is absent.
            if (this.Enabled == true)
            {
                if (this.__O.Property("Enabled") != null)
                {
                    this.__O.Remove("Enabled");
                }
            }
            else
            {
                 this.__O["Enabled"] = this.Enabled;
            }

            if (this.NewCustomers == true)
            {
                if (this.__O.Property("NewCustomers") != null)
                {
                    this.__O.Remove("NewCustomers");
                }
            }
            else
            {
                 this.__O["NewCustomers"] = this.NewCustomers;
            }

            if (this.ExpirationDate == null)
            {
                if (this.__O.Property("ExpirationDate") != null)
                {
                    this.__O.Remove("ExpirationDate");
                }
            }
            else
            {
                 this.__O["ExpirationDate"] = RoundtripDataHelper.FromObject(this.ExpirationDate, typeof (ConsumerDiscountHistory), "ExpirationDate");
            }

            // DateTime.MinValue, the default, counts as unset and is removed.
            if (this.DateUsed == default(DateTime))
            {
                if (this.__O.Property("DateUsed") != null)
                {
                    this.__O.Remove("DateUsed");
                }
            }
            else
            {
                 this.__O["DateUsed"] = RoundtripDataHelper.FromObject(this.DateUsed, typeof (ConsumerDiscountHistory), "DateUsed");
            }


            // Returns the live backing object, not a copy, so edits to it change this instance's
            // JSON.
            return this.__O;
        }

        /// <summary>
        /// Serializes the instance to a string as compact JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Each serialization first pushes current property values into __O, so setter changes
            // made since the last load are included.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a string.
        /// </summary>
        /// <param name="indented">If <c>true</c>, the JSON text will be indented to be human readable.</param>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="__O"/> <see cref="JObject"/> 
        /// instance.
        /// </summary>
        /// <returns>The cloned <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // The clone lets callers edit the result without touching this instance's backing
            // object.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the document into a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            // Encoding.UTF8.GetBytes emits no byte-order mark.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a fully independent deep clone of the current instance.  
        /// </summary>
        /// <returns>The cloned object.</returns>
        [DebuggerStepThrough]
        public ConsumerDiscountHistory DeepClone()
        {
            this.__Save();
            // Saving before cloning makes the copy reflect current property values. The clone
            // shares no JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Creates a derived instance from the current instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to use the existing <see cref="__O"/> 
        /// instance rather than a deep clone.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The cloned object.</returns>
        /// <remarks>
        /// <note>
        /// Set <paramref name="noClone"/> <c>true</c> only if you are sure that the
        /// current instance will not be modified afterwards as this can cause some 
        /// unpredictable behaviours in the derived object.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : ConsumerDiscountHistory, IRoundtripData
        {
            this.__Save();
            // With noClone the derived object and this one share one JObject, so a save on either
            // rewrites the data the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Used to implement default object equality by comparing the current
        /// instance against another.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // obj is typed object, so this is the built-in reference comparison, not the
            // overloaded operator, and it cannot recurse into Equals.
            if (this == obj)
            {
                return true;
            }

            var other = obj as ConsumerDiscountHistory;
            // The overloaded operator settles a null comparison through ReferenceEquals alone,
            // without calling Equals.
            if (other == null)
            {
                return false;
            }

            // Both sides are saved first, so Equals writes into both backing objects. Since whole
            // JObjects are compared, unmapped keys kept in __O also decide equality.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Always throws because no property of this class is tagged as a
        /// hash source.
        /// </summary>
        /// <returns>Never returns.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Any hash-based collection or lookup that hashes an instance gets this exception,
            // while Equals stays usable.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // JsonTextWriter writes compact JSON through a UTF-8 StreamWriter. Disposing it leaves
            // the target stream open, like the readers above.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            this.__Save();
            // JToken.ToString() produces indented JSON, so this output differs in whitespace from
            // the compact output of WriteJsonTo, though the content is the same.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
