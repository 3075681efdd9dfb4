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
    /// Data model: Holds information for a Belnorel order update.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class BelnorelOrderUpdateArgs : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once per type, before the first instance or static member is used.
        /// </summary>
        static BelnorelOrderUpdateArgs()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Creates an instance from the JSON text passed.
        /// </summary>
        public static BelnorelOrderUpdateArgs CreateFrom(string jsonText)
        {
            // Null and empty text both throw ArgumentNullException. Whitespace-only text gets past
            // this check and is left to the deserializer.
            if (string.IsNullOrEmpty(jsonText))
                throw new ArgumentNullException(nameof(jsonText));

            // The parsed object becomes the backing store, and __Load then copies its known keys
            // into the properties.
            var instance = new BelnorelOrderUpdateArgs(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject"/>.
        /// </summary>
        public static BelnorelOrderUpdateArgs CreateFrom(JObject jObject)
        {
            // Only null is rejected here. An empty JObject is accepted and leaves every property
            // at its default.
            if (jObject == null)
                throw new ArgumentNullException(nameof(jObject));

            // The caller's JObject is kept by reference, not copied. Later __Save calls write into
            // that same object, so the caller sees those changes.
            var instance = new BelnorelOrderUpdateArgs(jObject);
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance by parsing model data from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to UTF-8.</param>
        public static BelnorelOrderUpdateArgs CreateFrom(Stream stream, Encoding encoding = null)
        {
            // Passing null for the encoding means UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // leaveOpen keeps the caller's stream open after the reader is disposed. Passing false
            // for byte-order-mark detection means the given encoding is always used, whatever BOM
            // the stream starts with.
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
        public static BelnorelOrderUpdateArgs CreateFrom(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            // Bytes are always decoded as UTF-8. An empty array becomes empty text, which the
            // string overload rejects.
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
            // Awaiting this first keeps the rest of the method from resuming on the caller's
            // synchronization context.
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
        public static BelnorelOrderUpdateArgs CreateFrom(JsonResponse response)
        {
            if (response == null)
                throw new ArgumentNullException(nameof(response));

            // A null or empty JsonText throws from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Our equality operator can do reference or value testing for equality depending on the
        /// arguments passed.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        public static bool operator ==(BelnorelOrderUpdateArgs value1, BelnorelOrderUpdateArgs value2)
        {
            // If both sides are null the result is true, and if only one is null it is false.
            // Otherwise this falls through to Equals, which re-saves and compares both backing
            // objects, so each == costs two full saves.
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
        public static bool operator !=(BelnorelOrderUpdateArgs value1, BelnorelOrderUpdateArgs value2)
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
        public BelnorelOrderUpdateArgs()
        {
            // Keeps __O non-null for a freshly built instance, so __Save and the writers can use
            // it directly.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an derived instance by initializing the backing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The backing object or <c>null</c>.</param>
        protected BelnorelOrderUpdateArgs(JObject jObject)
        {
            // A null jObject is allowed here. __Load and __Save replace it with an empty object.
            this.__O = jObject;
        }

        /// <summary>
        /// OrderUpdateType.
        /// </summary>
        [JsonProperty(PropertyName="Type", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.Always, Order=0)]
        public BelnorelOrderUpdateType OrderUpdateType
        {
            get { return this.__OrderUpdateType; }
            set
            {
                // PropertyChanged is raised only when the value actually changes. Assigning the
                // same value again raises nothing, and this holds for every property below.
                if (value != this.__OrderUpdateType)
                {
                    this.__OrderUpdateType = value;
                    RaisePropertyChanged(nameof(OrderUpdateType));
                }
            }
        }
        private BelnorelOrderUpdateType __OrderUpdateType;

        /// <summary>
        /// CancellationReason.
        /// </summary>
        [JsonProperty(PropertyName="CancellationReason", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string CancellationReason
        {
            get { return this.__CancellationReason; }
            set
            {
                if (value != this.__CancellationReason)
                {
                    this.__CancellationReason = value;
                    RaisePropertyChanged(nameof(CancellationReason));
                }
            }
        }
        private string __CancellationReason;

        /// <summary>
        /// PickupDate.
        /// </summary>
        [JsonProperty(PropertyName="PickupDate", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public System.DateTime PickupDate
        {
            get { return this.__PickupDate; }
            set
            {
                if (value != this.__PickupDate)
                {
                    this.__PickupDate = value;
                    RaisePropertyChanged(nameof(PickupDate));
                }
            }
        }
        private System.DateTime __PickupDate;

        /// <summary>
        /// PickupTime.
        /// </summary>
        [JsonProperty(PropertyName="PickupTime", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public TimeWindow PickupTime
        {
            get { return this.__PickupTime; }
            set
            {
                if (value != this.__PickupTime)
                {
                    this.__PickupTime = value;
                    RaisePropertyChanged(nameof(PickupTime));
                }
            }
        }
        private TimeWindow __PickupTime;

        /// <summary>
        /// DeliveryDate.
        /// </summary>
        [JsonProperty(PropertyName="DeliveryDate", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public System.DateTime DeliveryDate
        {
            get { return this.__DeliveryDate; }
            set
            {
                if (value != this.__DeliveryDate)
                {
                    this.__DeliveryDate = value;
                    RaisePropertyChanged(nameof(DeliveryDate));
                }
            }
        }
        private System.DateTime __DeliveryDate;

        /// <summary>
        /// DeliveryTime.
        /// </summary>
        [JsonProperty(PropertyName="DeliveryTime", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public TimeWindow DeliveryTime
        {
            get { return this.__DeliveryTime; }
            set
            {
                if (value != this.__DeliveryTime)
                {
                    this.__DeliveryTime = value;
                    RaisePropertyChanged(nameof(DeliveryTime));
                }
            }
        }
        private TimeWindow __DeliveryTime;

        /// <summary>
        /// Notes.
        /// </summary>
        [JsonProperty(PropertyName="Notes", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string Notes
        {
            get { return this.__Notes; }
            set
            {
                if (value != this.__Notes)
                {
                    this.__Notes = value;
                    RaisePropertyChanged(nameof(Notes));
                }
            }
        }
        private string __Notes;

        /// <summary>
        /// Status.
        /// </summary>
        [JsonProperty(PropertyName="Status", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public BelnorelOrderStatus Status
        {
            get { return this.__Status; }
            set
            {
                if (value != this.__Status)
                {
                    this.__Status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }
        private BelnorelOrderStatus __Status;

        /// <summary>
        /// Client.
        /// </summary>
        [JsonProperty(PropertyName="Client", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public Client Client
        {
            get { return this.__Client; }
            set
            {
                if (value != this.__Client)
                {
                    this.__Client = value;
                    RaisePropertyChanged(nameof(Client));
                }
            }
        }
        private Client __Client;

        /// <summary>
        /// PostmatesDelivery.
        /// </summary>
        [JsonProperty(PropertyName="PostmatesDelivery", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public object PostmatesDelivery
        {
            get { return this.__PostmatesDelivery; }
            set
            {
                // For an object-typed value this is a reference comparison. A different instance
                // with equal content still counts as a change.
                if (value != this.__PostmatesDelivery)
                {
                    this.__PostmatesDelivery = value;
                    RaisePropertyChanged(nameof(PostmatesDelivery));
                }
            }
        }
        private object __PostmatesDelivery;

        /// <summary>
        /// RefundAmount.
        /// </summary>
        [JsonProperty(PropertyName="RefundAmount", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public decimal? RefundAmount
        {
            get { return this.__RefundAmount; }
            set
            {
                if (value != this.__RefundAmount)
                {
                    this.__RefundAmount = value;
                    RaisePropertyChanged(nameof(RefundAmount));
                }
            }
        }
        private decimal? __RefundAmount;

        /// <summary>
        /// RefundReason.
        /// </summary>
        [JsonProperty(PropertyName="RefundReason", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public StripeRefundReason? RefundReason
        {
            get { return this.__RefundReason; }
            set
            {
                if (value != this.__RefundReason)
                {
                    this.__RefundReason = value;
                    RaisePropertyChanged(nameof(RefundReason));
                }
            }
        }
        private StripeRefundReason? __RefundReason;

        /// <summary>
        /// Initializes properties by promoting the value of the underlying <see cref="__O"/>
        /// object to the class properties.
        /// </summary>
        /// <param name="source">Optionally specifies the backing <see cref="JObject"/> (defaults to <see cref="__O"/>).</param>
        /// <param name="isDerived">Indicates whether the class is derived.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object, and the caller's object is then
            // shared rather than copied.
            if (source != null)
                this.__O = source;

            if (this.__O == null)
                this.__O = new JObject();

            JProperty property;

            // Only keys present in __O are assigned, and absent keys leave the current property
            // values as they are. Loading onto a populated instance therefore merges rather than
            // resets.
            if ((property = this.__O.Property("Type")) != null)
                this.OrderUpdateType        = property.Value.ToObject<BelnorelOrderUpdateType>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("CancellationReason")) != null)
                this.CancellationReason     = (string)property.Value;

            if ((property = this.__O.Property("PickupDate")) != null)
                this.PickupDate             = property.Value.ToObject<System.DateTime>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("PickupTime")) != null)
                this.PickupTime             = property.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("DeliveryDate")) != null)
                this.DeliveryDate           = property.Value.ToObject<System.DateTime>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("DeliveryTime")) != null)
                this.DeliveryTime           = property.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("Notes")) != null)
                this.Notes                  = (string)property.Value;

            if ((property = this.__O.Property("Status")) != null)
                this.Status                 = property.Value.ToObject<BelnorelOrderStatus>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("Client")) != null)
                this.Client                 = property.Value.ToObject<Client>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("PostmatesDelivery")) != null)
                this.PostmatesDelivery      = property.Value.ToObject<object>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("RefundAmount")) != null)
                this.RefundAmount           = property.Value.ToObject<decimal?>(RoundtripDataHelper.Serializer);

            if ((property = this.__O.Property("RefundReason")) != null)
                this.RefundReason           = property.Value.ToObject<StripeRefundReason?>(RoundtripDataHelper.Serializer);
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

            // Type is always written, even at its default, to match its Required.Always and
            // DefaultValueHandling.Include settings.
            this.__O["Type"]                    = RoundtripDataHelper.FromObject(this.OrderUpdateType, typeof(BelnorelOrderUpdateArgs), "OrderUpdateType");

            // Keys in __O that no property maps to are never touched. They survive a load followed
            // by a save.
            if (CancellationReason == null)
            {
                if (this.__O.Property("CancellationReason") != null)
                    this.__O.Remove("CancellationReason");
            }
            else
                this.__O["CancellationReason"] = CancellationReason;

            // DateTime.MinValue is treated as "not set" and removes the key. A date equal to
            // default(DateTime) can't be stored.
            if (PickupDate == default(System.DateTime))
            {
                if (this.__O.Property("PickupDate") != null)
                    this.__O.Remove("PickupDate");
            }
            else
                this.__O["PickupDate"]      = RoundtripDataHelper.FromObject(PickupDate, typeof(BelnorelOrderUpdateArgs), "PickupDate");

            if (PickupTime == null)
            {
                if (this.__O.Property("PickupTime") != null)
                    this.__O.Remove("PickupTime");
            }
            else
                this.__O["PickupTime"]      = RoundtripDataHelper.FromObject(PickupTime, typeof(BelnorelOrderUpdateArgs), "PickupTime");

            if (DeliveryDate == default(System.DateTime))
            {
                if (this.__O.Property("DeliveryDate") != null)
                    this.__O.Remove("DeliveryDate");
            }
            else
                this.__O["DeliveryDate"]    = RoundtripDataHelper.FromObject(DeliveryDate, typeof(BelnorelOrderUpdateArgs), "DeliveryDate");

            if (DeliveryTime == null)
            {
                if (this.__O.Property("DeliveryTime") != null)
                    this.__O.Remove("DeliveryTime");
            }
            else
                this.__O["DeliveryTime"]    = RoundtripDataHelper.FromObject(DeliveryTime, typeof(BelnorelOrderUpdateArgs), "DeliveryTime");

            if (Notes == null)
            {
                if (this.__O.Property("Notes") != null)
                    this.__O.Remove("Notes");
            }
            else
                this.__O["Notes"]           = Notes;

            // Status 0 removes the key instead of writing it, so the enum member with value 0
            // never appears in the JSON.
            if (this.Status == 0)
            {
                if (this.__O.Property("Status") != null)
                    this.__O.Remove("Status");
            }
            else
                this.__O["Status"]          = RoundtripDataHelper.FromObject(this.Status, typeof(BelnorelOrderUpdateArgs), "Status");

            if (this.Client == 0)
            {
                if (this.__O.Property("Client") != null)
                    this.__O.Remove("Client");
            }
            else
                this.__O["Client"]          = RoundtripDataHelper.FromObject(this.Client, typeof(BelnorelOrderUpdateArgs), "Client");

            if (PostmatesDelivery == null)
            {
                if (this.__O.Property("PostmatesDelivery") != null)
                    this.__O.Remove("PostmatesDelivery");
            }
            else
                this.__O["PostmatesDelivery"] = RoundtripDataHelper.FromObject(PostmatesDelivery, typeof(BelnorelOrderUpdateArgs), "PostmatesDelivery");

            // Only null removes the key. A refund of 0m has a value, so it is written as
            // "RefundAmount": 0.
            if (!RefundAmount.HasValue)
            {
                if (this.__O.Property("RefundAmount") != null)
                    this.__O.Remove("RefundAmount");
            }
            else
                this.__O["RefundAmount"]    = RoundtripDataHelper.FromObject(RefundAmount, typeof(BelnorelOrderUpdateArgs), "RefundAmount");

            if (!RefundReason.HasValue)
            {
                if (this.__O.Property("RefundReason") != null)
                    this.__O.Remove("RefundReason");
            }
            else
                this.__O["RefundReason"]    = RoundtripDataHelper.FromObject(RefundReason, typeof(BelnorelOrderUpdateArgs), "RefundReason");

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into JSON text notation.
        /// </summary>
        public override string ToString()
        {
            // Saving first pushes the current property values into __O. Without it the text would
            // show stale data. The same holds for each writer below.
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
            // The caller gets a copy, so editing the returned JObject does not change this
            // instance.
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
        public BelnorelOrderUpdateArgs DeepClone()
        {
            this.__Save();
            // The clone is loaded into a new instance with its own backing object, so changes to
            // one don't reach the other.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Casts the instance to a derived type.
        /// </summary>
        /// <typeparam name="T">Identifies the derived type.</typeparam>
        /// <param name="noClone">Required if the derived type has defined nameless properties.</param>
        public T ToDerived<T>(bool noClone = false)
            where T : BelnorelOrderUpdateArgs, IRoundtripData
        {
            this.__Save();
            // With noClone the derived instance shares this instance's backing object, so saves
            // from either one overwrite the same JObject.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares objects by comparing the underlying <see cref="JObject"/>s.
        /// </summary>
        /// <param name="obj">The other value being compared.</param>
        public override bool Equals(object obj)
        {
            // obj is typed as object, so this test is a reference comparison rather than the
            // overloaded operator.
            if (this == obj)
                return true;

            var value = obj as BelnorelOrderUpdateArgs;

            if (value == null)
                return false;

            // Both instances are saved, which updates their backing objects. Values that __Save
            // removes, such as a default date, compare equal to a missing key. Unmapped keys are
            // compared too.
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

            // Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
            // stream passed in open. JsonTextWriter's default formatting writes compact JSON.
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
            // JObject.ToString() produces indented JSON, unlike the compact output of ToString()
            // and WriteJsonTo. This path does not dispose the stream.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
   }
}
