using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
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
    public class OrderUpdateArgs : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Implementation

        /// <summary>
        /// Raises <see cref="Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired()"/> to
        /// force projects to include a <b>package</b> (not project) reference to the
        /// <b>"Neon.Common"</b> assembly.  This helps avoid complications that can
        /// occur when a NuGet dependency is satisfied by a project instead of an assembly.
        /// </summary>
        static OrderUpdateArgs()
        {
            // Runs once before first use of the type, so a missing package reference surfaces on
            // the first access to any member.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        
        // Backing fields for the known data properties.
        
        private OrderUpdateType __OrderUpdateType;
        private string __WasherId;
        private string __PickupDriverId;
        private string __DropoffDriverId;
        private string __CancellationReason;
        private DateTime __PickupDate;
        private TimeWindow __PickupTime;
        private DateTime __DeliveryDate;
        private TimeWindow __DeliveryTime;
        private ObservableCollection<OrderProduct> __OrderProducts;
        private string __Notes;
        private OrderStatus __Status;
        private Client __Client;
        private bool __CustomerHasBags;
        private Object __PostmatesDelivery;
        private decimal? __RefundAmount;
        private StripeRefundReason? __RefundReason;

        /// <summary>
        /// This property provides access to the underlying <see cref="JObject"/>.  This 
        /// definitely should <b>not</b> be serialized along with the model since that
        /// would include infinite recursion and the like.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Instantiates a model with all of its properties initialized to their default (likely
        /// null) values.
        /// </summary>
        public OrderUpdateArgs()
        {
            // Starting with an empty object means __Save and __Load never meet a null wrapper on a
            // freshly built instance.
            this.__O = new JObject();
        }

        /// <summary>
        /// This protected constructor wraps an existing <see cref="JObject"/> and is used
        /// by the <c>CreateFrom</c> methods when deserializing.
        /// </summary>
        protected OrderUpdateArgs(JObject jObject)
        {
            this.__O = jObject;
        }

        /// <summary>
        /// The operation to perfrom
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.AllowNull, Order = 0)]
        public OrderUpdateType OrderUpdateType
        {
            get { return this.__OrderUpdateType; }
            // The event is raised only when the value actually changes, so setting the same value
            // again does not refresh bound views.
            set { if (value != this.__OrderUpdateType) { this.__OrderUpdateType = value; this.RaisePropertyChanged("OrderUpdateType"); } }
        }
        /// <summary>
        /// The washer assigned to the order
        /// </summary>
        [JsonProperty(PropertyName = "WasherId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string WasherId
        {
            get { return this.__WasherId; }
            set { if (value != this.__WasherId) { this.__WasherId = value; this.RaisePropertyChanged("WasherId"); } }
        }
        /// <summary>
        /// The pickup driver assigned to the order
        /// </summary>
        [JsonProperty(PropertyName = "PickupDriverId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string PickupDriverId
        {
            get { return this.__PickupDriverId; }
            set { if (value != this.__PickupDriverId) { this.__PickupDriverId = value; this.RaisePropertyChanged("PickupDriverId"); } }
        }
        /// <summary>
        /// The dropoff driver assigned to the order
        /// </summary>
        [JsonProperty(PropertyName = "DropoffDriverId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string DropoffDriverId
        {
            get { return this.__DropoffDriverId; }
            set { if (value != this.__DropoffDriverId) { this.__DropoffDriverId = value; this.RaisePropertyChanged("DropoffDriverId"); } }
        }
        [JsonProperty(PropertyName = "CancellationReason", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CancellationReason
        {
            get { return this.__CancellationReason; }
            set { if (value != this.__CancellationReason) { this.__CancellationReason = value; this.RaisePropertyChanged("CancellationReason"); } }
        }
        [JsonProperty(PropertyName = "PickupDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime PickupDate
        {
            get { return this.__PickupDate; }
            set { if (value != this.__PickupDate) { this.__PickupDate = value; this.RaisePropertyChanged("PickupDate"); } }
        }
        [JsonProperty(PropertyName = "PickupTime", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public TimeWindow PickupTime
        {
            get { return this.__PickupTime; }
            set { if (value != this.__PickupTime) { this.__PickupTime = value; this.RaisePropertyChanged("PickupTime"); } }
        }
        [JsonProperty(PropertyName = "DeliveryDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime DeliveryDate
        {
            get { return this.__DeliveryDate; }
            set { if (value != this.__DeliveryDate) { this.__DeliveryDate = value; this.RaisePropertyChanged("DeliveryDate"); } }
        }
        [JsonProperty(PropertyName = "DeliveryTime", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public TimeWindow DeliveryTime
        {
            get { return this.__DeliveryTime; }
            set { if (value != this.__DeliveryTime) { this.__DeliveryTime = value; this.RaisePropertyChanged("DeliveryTime"); } }
        }
        [JsonProperty(PropertyName = "OrderProducts", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<OrderProduct> OrderProducts
        {
            get { return this.__OrderProducts; }
            // Comparison is by reference, so replacing the list raises a change while adding or
            // removing items inside it does not.
            set { if (value != this.__OrderProducts) { this.__OrderProducts = value; this.RaisePropertyChanged("OrderProducts"); } }
        }
        [JsonProperty(PropertyName = "Notes", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Notes
        {
            get { return this.__Notes; }
            set { if (value != this.__Notes) { this.__Notes = value; this.RaisePropertyChanged("Notes"); } }
        }
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public OrderStatus Status
        {
            get { return this.__Status; }
            set { if (value != this.__Status) { this.__Status = value; this.RaisePropertyChanged("Status"); } }
        }
        [JsonProperty(PropertyName = "Client", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Client Client
        {
            get { return this.__Client; }
            set { if (value != this.__Client) { this.__Client = value; this.RaisePropertyChanged("Client"); } }
        }
        [JsonProperty(PropertyName = "CustomerHasBags", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool CustomerHasBags
        {
            get { return this.__CustomerHasBags; }
            set { if (value != this.__CustomerHasBags) { this.__CustomerHasBags = value; this.RaisePropertyChanged("CustomerHasBags"); } }
        }
        /// <summary>
        /// The postmates delivery for the order
        /// </summary>
        [JsonProperty(PropertyName = "PostmatesDelivery", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Object PostmatesDelivery
        {
            get { return this.__PostmatesDelivery; }
            set { if (value != this.__PostmatesDelivery) { this.__PostmatesDelivery = value; this.RaisePropertyChanged("PostmatesDelivery"); } }
        }
        [JsonProperty(PropertyName = "RefundAmount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public decimal? RefundAmount
        {
            get { return this.__RefundAmount; }
            // Nullable comparison treats null and a value as different, so moving between them
            // raises the change.
            set { if (value != this.__RefundAmount) { this.__RefundAmount = value; this.RaisePropertyChanged("RefundAmount"); } }
        }
        [JsonProperty(PropertyName = "RefundReason", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public StripeRefundReason? RefundReason
        {
            get { return this.__RefundReason; }
            set { if (value != this.__RefundReason) { this.__RefundReason = value; this.RaisePropertyChanged("RefundReason"); } }
        }

        /// <summary>
        /// Populates the instance with data from a <see cref="JObject"/> (or derived type).
        /// This method is useful for polymorphic deserialization.
        /// </summary>
        /// <param name="source">The <see cref="JObject"/>.</param>
        /// <param name="isDerived">
        /// Pass <c>true</c> if the instance is a derived type, <c>false</c> forces a reload 
        /// of the data in base types.
        /// </param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the wrapped object outright, so any edits made to the
            // previous one and not yet saved are no longer reachable through this instance.
            if (source != null)
            {
                this.__O = source;
            }
            
            // This also covers a derived instance or a caller that set __O to null, so every
            // property lookup below always has an object to read from.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // Each property is assigned only when its key exists; a missing key keeps the current
            // value, so loading a partial object on top of an existing instance merges rather than
            // resets.
            jProperty = this.__O.Property("Type");
            
            if (jProperty != null)
            {
                // The JSON key is "Type" while the property is OrderUpdateType; the serializer
                // attribute uses the same key, and both must change together or the value stops
                // round-tripping.
                this.OrderUpdateType = jProperty.Value.ToObject<OrderUpdateType>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("WasherId");
            
            if (jProperty != null)
            {
                // An explicit JSON null casts to a null string here, which then clears the field;
                // only an absent key keeps the old value.
                this.WasherId = (string)jProperty.Value;
            }
            
            jProperty = this.__O.Property("PickupDriverId");
            
            if (jProperty != null)
            {
                this.PickupDriverId = (string)jProperty.Value;
            }
            
            jProperty = this.__O.Property("DropoffDriverId");
            
            if (jProperty != null)
            {
                this.DropoffDriverId = (string)jProperty.Value;
            }
            
            jProperty = this.__O.Property("CancellationReason");
            
            if (jProperty != null)
            {
                this.CancellationReason = (string)jProperty.Value;
            }
            
            jProperty = this.__O.Property("PickupDate");
            
            if (jProperty != null)
            {
                // Converting through the shared serializer keeps date parsing consistent with how
                // __Save writes these values through the same helper.
                this.PickupDate = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("PickupTime");
            
            if (jProperty != null)
            {
                this.PickupTime = jProperty.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("DeliveryDate");
            
            if (jProperty != null)
            {
                this.DeliveryDate = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("DeliveryTime");
            
            if (jProperty != null)
            {
                this.DeliveryTime = jProperty.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("OrderProducts");
            
            if (jProperty != null)
            {
                this.OrderProducts = jProperty.Value.ToObject<ObservableCollection<OrderProduct>>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("Notes");
            
            if (jProperty != null)
            {
                this.Notes = (string)jProperty.Value;
            }
            
            jProperty = this.__O.Property("Status");
            
            if (jProperty != null)
            {
                this.Status = jProperty.Value.ToObject<OrderStatus>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("Client");
            
            if (jProperty != null)
            {
                this.Client = jProperty.Value.ToObject<Client>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("CustomerHasBags");
            
            if (jProperty != null)
            {
                // The bool cast throws if the stored value is null or not a boolean, unlike the
                // string casts above which accept null.
                this.CustomerHasBags = (bool)jProperty.Value;
            }
            
            jProperty = this.__O.Property("PostmatesDelivery");
            
            if (jProperty != null)
            {
                // With a target type of Object the value stays as JSON tokens rather than a typed
                // object, so readers of PostmatesDelivery must handle a JToken.
                this.PostmatesDelivery = jProperty.Value.ToObject<Object>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("RefundAmount");
            
            if (jProperty != null)
            {
                // Nullable targets let an explicit JSON null load as null instead of failing the
                // conversion.
                this.RefundAmount = jProperty.Value.ToObject<decimal?>(RoundtripDataHelper.Serializer);
            }
            
            jProperty = this.__O.Property("RefundReason");
            
            if (jProperty != null)
            {
                this.RefundReason = jProperty.Value.ToObject<StripeRefundReason?>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Serializes the instance to its <see cref="JObject"/> representation.
        /// </summary>
        /// <returns>The equivalent <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            // __Save never discards the wrapped object; it writes known properties into it and
            // leaves every other key untouched, so fields this type does not model survive a load
            // and save cycle and reach the output unchanged.
            if (object.ReferenceEquals(this.__O, null))
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // Type is written unconditionally, even at its default enum value, matching the
            // attribute that includes defaults; every other property is dropped from the JSON when
            // it holds its default.
            this.__O["Type"] = RoundtripDataHelper.FromObject((object)this.OrderUpdateType, typeof(OrderUpdateArgs), "OrderUpdateType");
            
            // Null removes the key instead of writing a JSON null, so an unset value and a value
            // never sent produce the same output.
            if (this.WasherId == null)
            {
                jProperty = this.__O.Property("WasherId");
                if (jProperty != null)
                {
                    this.__O.Remove("WasherId");
                }
            }
            else
            {
                this.__O["WasherId"] = this.WasherId;
            }
            
            if (this.PickupDriverId == null)
            {
                jProperty = this.__O.Property("PickupDriverId");
                if (jProperty != null)
                {
                    this.__O.Remove("PickupDriverId");
                }
            }
            else
            {
                this.__O["PickupDriverId"] = this.PickupDriverId;
            }
            
            if (this.DropoffDriverId == null)
            {
                jProperty = this.__O.Property("DropoffDriverId");
                if (jProperty != null)
                {
                    this.__O.Remove("DropoffDriverId");
                }
            }
            else
            {
                this.__O["DropoffDriverId"] = this.DropoffDriverId;
            }
            
            if (this.CancellationReason == null)
            {
                jProperty = this.__O.Property("CancellationReason");
                if (jProperty != null)
                {
                    this.__O.Remove("CancellationReason");
                }
            }
            else
            {
                this.__O["CancellationReason"] = this.CancellationReason;
            }
            
            // default(DateTime) is treated as unset, so a date of 0001-01-01 cannot be sent; it is
            // removed from the JSON just like a missing date.
            if (this.PickupDate == default(DateTime))
            {
                jProperty = this.__O.Property("PickupDate");
                if (jProperty != null)
                {
                    this.__O.Remove("PickupDate");
                }
            }
            else
            {
                this.__O["PickupDate"] = RoundtripDataHelper.FromObject((object)this.PickupDate, typeof(OrderUpdateArgs), "PickupDate");
            }
            
            if (this.PickupTime == null)
            {
                jProperty = this.__O.Property("PickupTime");
                if (jProperty != null)
                {
                    this.__O.Remove("PickupTime");
                }
            }
            else
            {
                this.__O["PickupTime"] = RoundtripDataHelper.FromObject((object)this.PickupTime, typeof(OrderUpdateArgs), "PickupTime");
            }
            
            if (this.DeliveryDate == default(DateTime))
            {
                jProperty = this.__O.Property("DeliveryDate");
                if (jProperty != null)
                {
                    this.__O.Remove("DeliveryDate");
                }
            }
            else
            {
                this.__O["DeliveryDate"] = RoundtripDataHelper.FromObject((object)this.DeliveryDate, typeof(OrderUpdateArgs), "DeliveryDate");
            }
            
            if (this.DeliveryTime == null)
            {
                jProperty = this.__O.Property("DeliveryTime");
                if (jProperty != null)
                {
                    this.__O.Remove("DeliveryTime");
                }
            }
            else
            {
                this.__O["DeliveryTime"] = RoundtripDataHelper.FromObject((object)this.DeliveryTime, typeof(OrderUpdateArgs), "DeliveryTime");
            }
            
            if (this.OrderProducts == null)
            {
                jProperty = this.__O.Property("OrderProducts");
                if (jProperty != null)
                {
                    this.__O.Remove("OrderProducts");
                }
            }
            else
            {
                this.__O["OrderProducts"] = RoundtripDataHelper.FromObject((object)this.OrderProducts, typeof(OrderUpdateArgs), "OrderProducts");
            }
            
            if (this.Notes == null)
            {
                jProperty = this.__O.Property("Notes");
                if (jProperty != null)
                {
                    this.__O.Remove("Notes");
                }
            }
            else
            {
                this.__O["Notes"] = this.Notes;
            }
            
            // A status whose underlying value is 0 is treated as unset and removed, so whichever
            // OrderStatus member has that value never appears in the output.
            if (this.Status == 0)
            {
                jProperty = this.__O.Property("Status");
                if (jProperty != null)
                {
                    this.__O.Remove("Status");
                }
            }
            else
            {
                this.__O["Status"] = RoundtripDataHelper.FromObject((object)this.Status, typeof(OrderUpdateArgs), "Status");
            }
            
            if (this.Client == 0)
            {
                jProperty = this.__O.Property("Client");
                if (jProperty != null)
                {
                    this.__O.Remove("Client");
                }
            }
            else
            {
                this.__O["Client"] = RoundtripDataHelper.FromObject((object)this.Client, typeof(OrderUpdateArgs), "Client");
            }
            
            // false is the default, so the key only exists when the customer has bags; a reader
            // must treat a missing key as false.
            if (this.CustomerHasBags == default(bool))
            {
                jProperty = this.__O.Property("CustomerHasBags");
                if (jProperty != null)
                {
                    this.__O.Remove("CustomerHasBags");
                }
            }
            else
            {
                this.__O["CustomerHasBags"] = this.CustomerHasBags;
            }
            
            if (this.PostmatesDelivery == null)
            {
                jProperty = this.__O.Property("PostmatesDelivery");
                if (jProperty != null)
                {
                    this.__O.Remove("PostmatesDelivery");
                }
            }
            else
            {
                this.__O["PostmatesDelivery"] = RoundtripDataHelper.FromObject(this.PostmatesDelivery, typeof(OrderUpdateArgs), "PostmatesDelivery");
            }
            
            // Unlike Status, a refund amount of 0 is still written because only null counts as
            // unset here.
            if (this.RefundAmount == null)
            {
                jProperty = this.__O.Property("RefundAmount");
                if (jProperty != null)
                {
                    this.__O.Remove("RefundAmount");
                }
            }
            else
            {
                this.__O["RefundAmount"] = RoundtripDataHelper.FromObject((object)this.RefundAmount, typeof(OrderUpdateArgs), "RefundAmount");
            }
            
            if (this.RefundReason == null)
            {
                jProperty = this.__O.Property("RefundReason");
                if (jProperty != null)
                {
                    this.__O.Remove("RefundReason");
                }
            }
            else
            {
                this.__O["RefundReason"] = RoundtripDataHelper.FromObject((object)this.RefundReason, typeof(OrderUpdateArgs), "RefundReason");
            }
            
            // The returned object is the live wrapped instance, not a copy; changes a caller makes
            // to it alter this model's stored JSON.
            return this.__O;
        }

        /// <summary>
        /// Returns the instance formatted as a <b>non-indented</b> JSON text string.
        /// </summary>
        public override string ToString()
        {
            // Saving first pushes current property values into the wrapped object, since
            // serialization reads only that object.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns the instance formatted as a JSON text string.
        /// </summary>
        /// <param name="indented">
        /// Pass <c>true</c> to return an indented string.
        /// </param>
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the model's underlying <see cref="JObject"/>.
        /// </summary>
        public JObject ToJObject()
        {
            // The copy is cut after saving, so later edits to either the model or the returned
            // object do not affect the other.
            this.__Save();
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Returns a byte array holding the model serialized as a JSON <see cref="string"/> 
        /// encoded using UTF-8.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        public OrderUpdateArgs DeepClone()
        {
            // The clone is built from a deep copy of the saved JSON, so unknown fields are carried
            // over as well as the known properties.
            this.__Save();
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// <para>
        /// Converts the instance into a derived type, transferring any known data
        /// properties to a new derived instance.
        /// </para>
        /// <note>
        /// The derived instance will not include any properties defined in the base
        /// type (this one).  It will just include any extended properties defined by
        /// the derived type (that aren't unknown to base type indicated by poorly 
        /// named JSON property names) plus all of the custom properties that
        /// weren't known to the base model (again, doesn't include those custom
        /// properties defined in the base type).
        /// </note>
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// <note type="tip">
        /// Passing this as <c>true</c> minimizes data copying but the derived
        /// result will then share the <see cref="__O"/> property with
        /// the this instance meaning that changes to the derived instance will
        /// also be visible to the base instance or any other derived instances
        /// referencing the same underlying <see cref="__O"/>.
        /// </note>
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <exception cref="TypeLoadException">
        /// Raised if <typeparamref name="T"/> doesn't derive from <b>OrderUpdateArgs</b>.
        /// </exception>
        public T ToDerived<T>(bool noClone = false)
            where T : OrderUpdateArgs, IRoundtripData
        {
            // Saving before handing off means the derived instance sees the current property
            // values, not whatever was last loaded.
            __Save();
            // With noClone the derived instance wraps this same object, so saving either one
            // overwrites keys the other wrote.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Evaluates the model for reference or value equality with another object.
        /// </summary>
        /// <param name="obj">The object being compared with this intance.</param>
        /// <returns><c>true</c> if the passed object is equal to the model or <c>false</c> otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Identical references are equal without saving, which avoids the cost of two full
            // saves.
            if (object.ReferenceEquals(this, obj))
            {
                return true;  // Same reference so we're equal
            }

            var item = obj as OrderUpdateArgs;

            if (item == null)
            {
                return false;  // Different types are never equal
            }

            // Both sides are saved first because comparison is over the JSON, including unknown
            // fields; two models with equal properties but different extra keys compare unequal.
            this.__Save();
            item.__Save();
            
            // Comparing saved JSON means a default date and an absent date are equal, since both
            // leave the key out.
            return JToken.DeepEquals(this.__O, item.__O);
        }

        /// <summary>
        /// Always throws <see cref="InvalidOperationException"/> because no property
        /// of this model is tagged with <c>[HashSourceAttribute]</c>.
        /// </summary>
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the model as a JSON document to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();
            
            // Disposing the JSON writer disposes the StreamWriter it wraps and, through it, the
            // target stream.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)))
            {
                // Output is written through the StreamWriter's default encoding, which for this
                // constructor is UTF-8 without a byte order mark.
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the model as a JSON document to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Clearing the synchronization context makes the continuations run off the caller's
            // context, so awaiting this from the user interface thread does not resume on it.
            await SyncContext.ClearAsync;
            
            this.__Save();
            // JObject.ToString formats with indentation, so this output is indented, unlike
            // ToBytes and the parameterless ToString.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
        
        //-----------------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Tests two instances for reference or value equality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> when the instances are any equal.</returns>
        public static bool operator == (OrderUpdateArgs value1, OrderUpdateArgs value2)
        {
            // Checking null on both sides before calling Equals avoids a null dereference and
            // keeps the operator from recursing into itself.
            if (ReferenceEquals(value1, null) != ReferenceEquals(value2, null))
            {
                return false;   // Only one value is <c>null</c>
            }

            if (ReferenceEquals(value1, null))
            {
                return true;    // Both values are <c>null</c>
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Tests two instances for reference or value inequality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> when the instances are not equal.</returns>
        public static bool operator != (OrderUpdateArgs value1, OrderUpdateArgs value2)
        {
            // Defined through == so the two operators always agree.
            return !(value1 == value2);
        }

        /// <summary>
        /// Creates an equivalent model from a JSON string.
        /// </summary>
        /// <param name="jsonText">The input string.</param>
        /// <returns>The instance.</returns>
        public static OrderUpdateArgs CreateFrom(string jsonText)
        {
            // An empty string is rejected as well as null, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var jObject = RoundtripDataHelper.Deserialize<JObject>(jsonText);
            // The protected constructor wraps the parsed object directly, so the model owns it and
            // no copy is made.
            var model   = new OrderUpdateArgs(jObject);
            
            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an equivalent model from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The input object.</param>
        /// <returns>The instance.</returns>
        public static OrderUpdateArgs CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's object is wrapped, not copied; later saves on the model write into the
            // caller's JObject.
            var model = new OrderUpdateArgs(jObject);

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an equivalent model from a JSON text string in a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the <see cref="string"/> encoding (defaults to UTF-8).
        /// </param>
        /// <returns>The instance.</returns>
        public static OrderUpdateArgs CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default applies before the null check on the stream, so a null encoding is never
            // an error.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the caller's stream usable after reading, and byte order marks are
            // not used to pick the encoding, so the given encoding always decides how bytes are
            // read.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var model = CreateFrom(reader.ReadToEnd());

                model.__Load();

                return model;
            }
        }

        /// <summary>
        /// Creates an equivalent model from a binary JSON as a byte array.
        /// </summary>
        /// <param name="bytes">The byte array holding the text.</param>
        /// <returns>The instance.</returns>
        public static OrderUpdateArgs CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always read as UTF-8, matching what ToBytes produces.
            var model = CreateFrom(Encoding.UTF8.GetString(bytes));

            model.__Load();

            return model;
        }

        /// <summary>
        /// Creates an equivalent model from a JSON text string in a stream asynchronously.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">
        /// Optionally specifies the <see cref="string"/> encoding (defaults to UTF-8).
        /// </param>
        /// <returns>The instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The stream stays open for the caller after the read completes, as in the synchronous
            // overload.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var model = CreateFrom(await reader.ReadToEndAsync());

                model.__Load();

                // The model is returned typed as object, so callers must cast to OrderUpdateArgs.
                return model;
            }
        }

        /// <summary>
        /// Creates an equivalent model from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The input response.</param>
        /// <returns>The instance.</returns>
        public static OrderUpdateArgs CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response is parsed from its text, so an empty body raises the same
            // ArgumentNullException as an empty string.
            return CreateFrom(response.JsonText);
        }
    }
}
