using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Data;
using Neon.IO;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;
using Neon.Time;
using Couchbase.Linq.Filters;
#pragma warning disable CS0108  // Hide inherited member.
#pragma warning disable CS1591  // Missing XML comment for publicly visible type or member
#pragma warning disable CS8618  // Non-nullable field is uninitialized. Consider declaring as nullable.

namespace Mivolin.App
{
    /// <summary>
    /// Holds the information related to a customer's order.
    /// </summary>
    public class CustomerOrder : NotifyPropertyChanged, IRoundtripData, IPersistableType<CustomerOrder>
    {
        static CustomerOrder()
        {
            // This call runs once before any static member is used, and it ties the assembly to
            // its Neon.Common reference.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Call this to ensure that the type is properly registered after an application
        /// restart when trying to deserialize the JSON for derived subtypes.  To ensure this,
        /// you'll need to call the derived type's static <b>PersistableInitialize()</b> method,
        /// which will be generated (for derived types) to call this for you.
        /// </summary>
        [DebuggerStepThrough]
        public static new void PersistableInitialize()
        {
            // This must run before document queries for this type are issued, so that they are
            // restricted to its documents.
            DocumentFilterManager.SetFilter<CustomerOrder>(new CustomerOrderFilter());
        }

        /// <summary>
        /// Deserializes an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The deserialized instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrder CreateFrom(string jsonText)
        {
            // An empty string is rejected as well as null, since an empty document cannot carry
            // the required "__T".
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing store directly, with no copy, and typed
            // properties are filled only by the __Load that follows.
            var instance = new CustomerOrder(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">Specifies the <see cref="JObject"/> being deserialized.</param>
        /// <returns>The deserialized instance.</returns>
        [DebuggerStepThrough]
        public static CustomerOrder CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new CustomerOrder(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a stream.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to be deserialized.</param>
        /// <param name="encoding">Optional <see cref="Encoding"/> (defaults to UTF-8).</param>
        /// <returns>The instance deserialized from the stream.</returns>
        [DebuggerStepThrough]
        public static CustomerOrder CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding is replaced by UTF-8 before the stream is checked. With UTF-8 and
            // the flag set to false, a byte-order mark is not used to detect the encoding.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the caller's stream open after reading. Disposing it remains the
            // caller's job, and the stream's position is left at the end.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Deserializes an instance from a byte array.
        /// </summary>
        /// <param name="bytes">The UTF-8 encoded JSON bytes.</param>
        /// <returns>The instance deserialized from the bytes.</returns>
        [DebuggerStepThrough]
        public static CustomerOrder CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. Text stored in another encoding must go
            // through the Stream overload with an explicit encoding.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Deserializes an instance from a stream asynchronously.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to be deserialized.</param>
        /// <param name="encoding">Optional <see cref="Encoding"/> (defaults to UTF-8).</param>
        /// <returns>The instance deserialized from the stream.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaiting this moves the rest of the method off any captured synchronization context,
            // so the read continuation does not need the UI thread.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Deserializes a new instance from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">Specifies the <see cref="JsonResponse" />.</param>
        /// <returns>The deserialized instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static CustomerOrder CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Only the response's JSON text is used. An empty body throws ArgumentNullException
            // from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if a <see cref="IPersistableType" /> instance is of this type.
        /// </summary>
        /// <param name="instance">The instance being tested.</param>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // The comparison is on the stored type name, not the runtime class. An instance whose
            // JSON carries another type's "__T" returns false even if it is a CustomerOrder.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates the Couchbase persistence key for an object instance from its
        /// key property values.
        /// </summary>
        /// <param name="args">
        /// Specifies the property values used to construct the key. These values
        /// will be appended to the type key in the order specified.
        /// </param>
        /// <returns>The persistence key.</returns>
        [DebuggerStepThrough]
        public static new string CreateKey(params object[] args)
        {
            // The arguments are appended in the order given. CreateKey(x) matches GetKey() only
            // when x is the Id value alone.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Overloaded equality comparison operator.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if they're equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(CustomerOrder value1, CustomerOrder value2)
        {
            // Exactly one side null is unequal, and both null is equal. This is checked before
            // Equals is called, so a null left operand never dereferences.
            if (object.ReferenceEquals(value1, null) != object.ReferenceEquals(value2, null))
            {
                return false;
            }

            // When both sides are null the left ReferenceEquals short-circuits to true. Otherwise
            // value1 is known to be non-null here.
            return object.ReferenceEquals(value1, null) || value1.Equals(value2);
        }

        /// <summary>
        /// Overloaded inequality comparison operator.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if they're not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(CustomerOrder value1, CustomerOrder value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the <c>string</c> type prefix for the type.
        /// </summary>
        public const string PersistedType = "Mivolin.Models.Customer.CustomerOrder";

        /// <summary>
        /// This is null until the type name is first read or assigned, and the __T getter fills it
        /// from __O.
        /// </summary>
        private string cachedT;

        /// <summary>
        /// Returns the <see cref="JObject"/> being proxied.
        /// </summary>
        /// <remarks>
        /// <note type="warning">
        /// This property is <b>not</b> consistent with the underlying <see cref="JObject"/>.
        /// Changes you make to the model will be saved to the underlying <see cref="JObject"/>
        /// only when <see cref="__Save"/> is called.  This will also be called internally
        /// before the model is persisted by <see cref="ToJObject()"/> and other methods.
        /// </note>
        /// </remarks>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Constructs a model from a native <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">Specifies the <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected CustomerOrder(JObject jObject)
        {
            // The constructor sets the type without reading the JSON. The real value from "__T" is
            // applied only when __Load runs.
            __T  = PersistedType;
            __O  = jObject;
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> This constructor is used by the deserializer.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerOrder()
        {
            __T = PersistedType;
            // A new instance starts with an empty backing object, so __Save always has somewhere
            // to write.
            __O = new JObject();
        }
        
        private string __Id;

        [JsonProperty(PropertyName="Id", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public string Id
        {
            get => __Id;
            set
            {
                // Change notification fires only when the value actually differs. Loading the same
                // value again raises nothing, and for object-valued properties the test uses the
                // type's != operator rather than a deep comparison.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private string __AccountId;

        [JsonProperty(PropertyName="AccountId", Required=Newtonsoft.Json.Required.Always, DefaultValueHandling=DefaultValueHandling.Include, Order=0)]
        public string AccountId
        {
            get => __AccountId;
            set
            {
                if (value != __AccountId)
                {
                    __AccountId = value;
                    RaisePropertyChanged(nameof(AccountId));
                }
            }
        }

        private string __UserId;

        [JsonProperty(PropertyName="UserId", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public string UserId
        {
            get => __UserId;
            set
            {
                if (value != __UserId)
                {
                    __UserId = value;
                    RaisePropertyChanged(nameof(UserId));
                }
            }
        }

        /// <summary>
        /// Placed is the starting status for a new instance. It is also what remains when loaded
        /// JSON lacks "OrderStatus", even though the contract marks it as required.
        /// </summary>
        private OrderStatus __OrderStatus = OrderStatus.Placed;

        [JsonProperty(PropertyName="OrderStatus", Required=Newtonsoft.Json.Required.Always, DefaultValueHandling=DefaultValueHandling.Include, Order=0)]
        [DefaultValue(OrderStatus.Placed)]
        public OrderStatus OrderStatus
        {
            get => __OrderStatus;
            set
            {
                if (value != __OrderStatus)
                {
                    __OrderStatus = value;
                    RaisePropertyChanged(nameof(OrderStatus));
                }
            }
        }

        private StreetAddress __PickUpAddress;

        [JsonProperty(PropertyName="PickUpAddress", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public StreetAddress PickUpAddress
        {
            get => __PickUpAddress;
            set
            {
                if (value != __PickUpAddress)
                {
                    __PickUpAddress = value;
                    RaisePropertyChanged(nameof(PickUpAddress));
                }
            }
        }

        private StreetAddress __DeliveryAddress;

        [JsonProperty(PropertyName="DeliveryAddress", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public StreetAddress DeliveryAddress
        {
            get => __DeliveryAddress;
            set
            {
                if (value != __DeliveryAddress)
                {
                    __DeliveryAddress = value;
                    RaisePropertyChanged(nameof(DeliveryAddress));
                }
            }
        }

        /// <summary>
        /// The collection instance itself is tracked. Adding or removing items raises the
        /// collection's own events, not a property change for OrderProducts here.
        /// </summary>
        private ObservableCollection<CustomerOrderProduct> __OrderProducts;

        [JsonProperty(PropertyName="OrderProducts", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public ObservableCollection<CustomerOrderProduct> OrderProducts
        {
            get => __OrderProducts;
            set
            {
                if (value != __OrderProducts)
                {
                    __OrderProducts = value;
                    RaisePropertyChanged(nameof(OrderProducts));
                }
            }
        }

        private string __PaymentMethodId;

        [JsonProperty(PropertyName="PaymentMethodId", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public string PaymentMethodId
        {
            get => __PaymentMethodId;
            set
            {
                if (value != __PaymentMethodId)
                {
                    __PaymentMethodId = value;
                    RaisePropertyChanged(nameof(PaymentMethodId));
                }
            }
        }

        private TimeWindow __PickUpTimeWindow;

        [JsonProperty(PropertyName="PickUpTimeWindow", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public TimeWindow PickUpTimeWindow
        {
            get => __PickUpTimeWindow;
            set
            {
                if (value != __PickUpTimeWindow)
                {
                    __PickUpTimeWindow = value;
                    RaisePropertyChanged(nameof(PickUpTimeWindow));
                }
            }
        }

        private TimeWindow __DeliveryTimeWindow;

        [JsonProperty(PropertyName="DeliveryTimeWindow", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public TimeWindow DeliveryTimeWindow
        {
            get => __DeliveryTimeWindow;
            set
            {
                if (value != __DeliveryTimeWindow)
                {
                    __DeliveryTimeWindow = value;
                    RaisePropertyChanged(nameof(DeliveryTimeWindow));
                }
            }
        }

        private DateTimeWindow __DateTimeWindow;

        [JsonProperty(PropertyName="DateTimeWindow", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public DateTimeWindow DateTimeWindow
        {
            get => __DateTimeWindow;
            set
            {
                if (value != __DateTimeWindow)
                {
                    __DateTimeWindow = value;
                    RaisePropertyChanged(nameof(DateTimeWindow));
                }
            }
        }

        private CustomerPrice __Total;

        [JsonProperty(PropertyName="Total", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public CustomerPrice Total
        {
            get => __Total;
            set
            {
                if (value != __Total)
                {
                    __Total = value;
                    RaisePropertyChanged(nameof(Total));
                }
            }
        }

        private decimal __TotalIncTax;

        [JsonProperty(PropertyName="TotalIncTax", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public decimal TotalIncTax
        {
            get => __TotalIncTax;
            set
            {
                if (value != __TotalIncTax)
                {
                    __TotalIncTax = value;
                    RaisePropertyChanged(nameof(TotalIncTax));
                }
            }
        }

        private string __Notes;

        [JsonProperty(PropertyName="Notes", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public string Notes
        {
            get => __Notes;
            set
            {
                if (value != __Notes)
                {
                    __Notes = value;
                    RaisePropertyChanged(nameof(Notes));
                }
            }
        }

        private string __DiscountCode;

        [JsonProperty(PropertyName="DiscountCode", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public string DiscountCode
        {
            get => __DiscountCode;
            set
            {
                if (value != __DiscountCode)
                {
                    __DiscountCode = value;
                    RaisePropertyChanged(nameof(DiscountCode));
                }
            }
        }

        private bool __UsedNewCustomerDiscount;

        [JsonProperty(PropertyName="UsedNewCustomerDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedNewCustomerDiscount
        {
            get => __UsedNewCustomerDiscount;
            set
            {
                if (value != __UsedNewCustomerDiscount)
                {
                    __UsedNewCustomerDiscount = value;
                    RaisePropertyChanged(nameof(UsedNewCustomerDiscount));
                }
            }
        }

        private bool __UsedSupportDiscount;

        [JsonProperty(PropertyName="UsedSupportDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedSupportDiscount
        {
            get => __UsedSupportDiscount;
            set
            {
                if (value != __UsedSupportDiscount)
                {
                    __UsedSupportDiscount = value;
                    RaisePropertyChanged(nameof(UsedSupportDiscount));
                }
            }
        }

        private bool __UsedOrderDiscount;

        [JsonProperty(PropertyName="UsedOrderDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedOrderDiscount
        {
            get => __UsedOrderDiscount;
            set
            {
                if (value != __UsedOrderDiscount)
                {
                    __UsedOrderDiscount = value;
                    RaisePropertyChanged(nameof(UsedOrderDiscount));
                }
            }
        }

        private bool __UsedAccountDiscount;

        [JsonProperty(PropertyName="UsedAccountDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedAccountDiscount
        {
            get => __UsedAccountDiscount;
            set
            {
                if (value != __UsedAccountDiscount)
                {
                    __UsedAccountDiscount = value;
                    RaisePropertyChanged(nameof(UsedAccountDiscount));
                }
            }
        }

        private bool __UsedAccountReferralDiscount;

        [JsonProperty(PropertyName="UsedAccountReferralDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedAccountReferralDiscount
        {
            get => __UsedAccountReferralDiscount;
            set
            {
                if (value != __UsedAccountReferralDiscount)
                {
                    __UsedAccountReferralDiscount = value;
                    RaisePropertyChanged(nameof(UsedAccountReferralDiscount));
                }
            }
        }

        private bool __UsedReferralDiscount;

        [JsonProperty(PropertyName="UsedReferralDiscount", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.IgnoreAndPopulate, Order=0)]
        public bool UsedReferralDiscount
        {
            get => __UsedReferralDiscount;
            set
            {
                if (value != __UsedReferralDiscount)
                {
                    __UsedReferralDiscount = value;
                    RaisePropertyChanged(nameof(UsedReferralDiscount));
                }
            }
        }



        /// <summary>
        /// Hydrates the object from its <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Properties absent from the JSON are left untouched, not reset. Reloading into an
            // existing instance can therefore keep stale values for keys the new document omits.
            if (source != null)
            {
                this.__O = source;
            }

            // Loading with no source and no wrapped object still succeeds. It leaves every
            // property at its current value, but then fails at the "__T" check unless isDerived is
            // set.
            if (__O == null)
            {
                __O = new JObject();
            }

            
            {
                var __property = __O.Property("Id");

                if (__property != null)
                {
                    this.Id = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("AccountId");

                if (__property != null)
                {
                    this.AccountId = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UserId");

                if (__property != null)
                {
                    this.UserId = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("OrderStatus");

                if (__property != null)
                {
                    // Enum and object-valued properties go through the shared serializer so their
                    // settings match how __Save wrote them. Plain strings, decimals and bools use
                    // direct token casts instead.
                    this.OrderStatus = __property.Value.ToObject<OrderStatus>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("PickUpAddress");

                if (__property != null)
                {
                    this.PickUpAddress = __property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("DeliveryAddress");

                if (__property != null)
                {
                    this.DeliveryAddress = __property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("OrderProducts");

                if (__property != null)
                {
                    this.OrderProducts = __property.Value.ToObject<ObservableCollection<CustomerOrderProduct>>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("PaymentMethodId");

                if (__property != null)
                {
                    this.PaymentMethodId = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("PickUpTimeWindow");

                if (__property != null)
                {
                    this.PickUpTimeWindow = __property.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("DeliveryTimeWindow");

                if (__property != null)
                {
                    this.DeliveryTimeWindow = __property.Value.ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("DateTimeWindow");

                if (__property != null)
                {
                    this.DateTimeWindow = __property.Value.ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("Total");

                if (__property != null)
                {
                    this.Total = __property.Value.ToObject<CustomerPrice>(RoundtripDataHelper.Serializer);
                }
            }
            
            {
                var __property = __O.Property("TotalIncTax");

                if (__property != null)
                {
                    // A JSON null or a non-numeric token here makes the cast throw, which aborts
                    // the whole load. The same holds for the bool casts below.
                    this.TotalIncTax = (decimal)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("Notes");

                if (__property != null)
                {
                    this.Notes = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("DiscountCode");

                if (__property != null)
                {
                    this.DiscountCode = (string)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedNewCustomerDiscount");

                if (__property != null)
                {
                    this.UsedNewCustomerDiscount = (bool)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedSupportDiscount");

                if (__property != null)
                {
                    this.UsedSupportDiscount = (bool)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedOrderDiscount");

                if (__property != null)
                {
                    this.UsedOrderDiscount = (bool)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedAccountDiscount");

                if (__property != null)
                {
                    this.UsedAccountDiscount = (bool)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedAccountReferralDiscount");

                if (__property != null)
                {
                    this.UsedAccountReferralDiscount = (bool)__property.Value;
                }
            }
            
            {
                var __property = __O.Property("UsedReferralDiscount");

                if (__property != null)
                {
                    this.UsedReferralDiscount = (bool)__property.Value;
                }
            }

            // Note that only the model's base type sets the [__T] value from
            // the JSON and it should be the first property serialized.
            // That's because derived properties need to know the type
            // before they can be properly deserialized.

            if (!isDerived)
            {
                // Only the outermost type reads "__T" from the JSON. A derived type calls this
                // with isDerived set to true so the base does not overwrite the type it already
                // resolved.
                var __pType = __O.Property("__T");

                if (__pType == null)
                {
                    // A document without "__T" is rejected rather than defaulted. Because of this,
                    // CreateFrom on JSON that lacks the type name always throws, even when every
                    // other property is present.
                    throw new ArgumentNullException($"[CustomerOrder.__T] property is required when deserializing.");
                }

                // This replaces whatever the constructors assigned. An instance loaded from
                // another type's JSON therefore reports that type, and SameTypeAs and the query
                // filter will not treat it as this type.
                this.__T = (string)__pType.Value;
            }
        }

        /// <summary>
        /// Serializes the object into its <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Ensure that we have an [__O] instance.

            if (__O == null)
            {
                __O = new JObject();
            }

            
            // Null optional values remove their key instead of writing a JSON null. This keeps
            // "null" and "absent" the same on reload, and it is why __Load never casts a null
            // token for these keys.
            if (this.Id == null)
            {
                if (__O.Property("Id") != null)
                {
                    __O.Remove("Id");
                }
            }
            else
            {
                __O["Id"] = (string)this.Id;
            }
            
            // AccountId is written even when null, unlike the optional strings that are removed.
            // This keeps the key that the JSON contract marks as always required present in every
            // saved document.
            __O["AccountId"] = (string)this.AccountId;
            
            if (this.UserId == null)
            {
                if (__O.Property("UserId") != null)
                {
                    __O.Remove("UserId");
                }
            }
            else
            {
                __O["UserId"] = (string)this.UserId;
            }
            
            // OrderStatus is always written, so a saved document carries it even at its default of
            // Placed.
            __O["OrderStatus"] = RoundtripDataHelper.FromObject(this.OrderStatus, typeof(CustomerOrder), "OrderStatus");
            
            if (this.PickUpAddress == null)
            {
                if (__O.Property("PickUpAddress") != null)
                {
                    __O.Remove("PickUpAddress");
                }
            }
            else
            {
                __O["PickUpAddress"] = RoundtripDataHelper.FromObject(this.PickUpAddress, typeof(CustomerOrder), "PickUpAddress");
            }
            
            if (this.DeliveryAddress == null)
            {
                if (__O.Property("DeliveryAddress") != null)
                {
                    __O.Remove("DeliveryAddress");
                }
            }
            else
            {
                __O["DeliveryAddress"] = RoundtripDataHelper.FromObject(this.DeliveryAddress, typeof(CustomerOrder), "DeliveryAddress");
            }
            
            if (this.OrderProducts == null)
            {
                if (__O.Property("OrderProducts") != null)
                {
                    __O.Remove("OrderProducts");
                }
            }
            else
            {
                __O["OrderProducts"] = RoundtripDataHelper.FromObject(this.OrderProducts, typeof(CustomerOrder), "OrderProducts");
            }
            
            if (this.PaymentMethodId == null)
            {
                if (__O.Property("PaymentMethodId") != null)
                {
                    __O.Remove("PaymentMethodId");
                }
            }
            else
            {
                __O["PaymentMethodId"] = (string)this.PaymentMethodId;
            }
            
            if (this.PickUpTimeWindow == null)
            {
                if (__O.Property("PickUpTimeWindow") != null)
                {
                    __O.Remove("PickUpTimeWindow");
                }
            }
            else
            {
                __O["PickUpTimeWindow"] = RoundtripDataHelper.FromObject(this.PickUpTimeWindow, typeof(CustomerOrder), "PickUpTimeWindow");
            }
            
            if (this.DeliveryTimeWindow == null)
            {
                if (__O.Property("DeliveryTimeWindow") != null)
                {
                    __O.Remove("DeliveryTimeWindow");
                }
            }
            else
            {
                __O["DeliveryTimeWindow"] = RoundtripDataHelper.FromObject(this.DeliveryTimeWindow, typeof(CustomerOrder), "DeliveryTimeWindow");
            }
            
            if (this.DateTimeWindow == null)
            {
                if (__O.Property("DateTimeWindow") != null)
                {
                    __O.Remove("DateTimeWindow");
                }
            }
            else
            {
                __O["DateTimeWindow"] = RoundtripDataHelper.FromObject(this.DateTimeWindow, typeof(CustomerOrder), "DateTimeWindow");
            }
            
            if (this.Total == null)
            {
                if (__O.Property("Total") != null)
                {
                    __O.Remove("Total");
                }
            }
            else
            {
                __O["Total"] = RoundtripDataHelper.FromObject(this.Total, typeof(CustomerOrder), "Total");
            }
            
            // A zero total is stored as an absent key, not as 0. On load the missing key leaves
            // the field at its default of 0, so 0 round-trips, but the JSON never shows it.
            if (this.TotalIncTax == default(decimal))
            {
                if (__O.Property("TotalIncTax") != null)
                {
                    __O.Remove("TotalIncTax");
                }
            }
            else
            {
                __O["TotalIncTax"] = (decimal)this.TotalIncTax;
            }
            
            if (this.Notes == null)
            {
                if (__O.Property("Notes") != null)
                {
                    __O.Remove("Notes");
                }
            }
            else
            {
                __O["Notes"] = (string)this.Notes;
            }
            
            if (this.DiscountCode == null)
            {
                if (__O.Property("DiscountCode") != null)
                {
                    __O.Remove("DiscountCode");
                }
            }
            else
            {
                __O["DiscountCode"] = (string)this.DiscountCode;
            }
            
            // False flags are dropped from the JSON, and only true ones are stored. A saved order
            // with no discounts used has none of these keys, and loading it yields false for all
            // six.
            if (this.UsedNewCustomerDiscount == false)
            {
                if (__O.Property("UsedNewCustomerDiscount") != null)
                {
                    __O.Remove("UsedNewCustomerDiscount");
                }
            }
            else
            {
                __O["UsedNewCustomerDiscount"] = (bool)this.UsedNewCustomerDiscount;
            }
            
            if (this.UsedSupportDiscount == false)
            {
                if (__O.Property("UsedSupportDiscount") != null)
                {
                    __O.Remove("UsedSupportDiscount");
                }
            }
            else
            {
                __O["UsedSupportDiscount"] = (bool)this.UsedSupportDiscount;
            }
            
            if (this.UsedOrderDiscount == false)
            {
                if (__O.Property("UsedOrderDiscount") != null)
                {
                    __O.Remove("UsedOrderDiscount");
                }
            }
            else
            {
                __O["UsedOrderDiscount"] = (bool)this.UsedOrderDiscount;
            }
            
            if (this.UsedAccountDiscount == false)
            {
                if (__O.Property("UsedAccountDiscount") != null)
                {
                    __O.Remove("UsedAccountDiscount");
                }
            }
            else
            {
                __O["UsedAccountDiscount"] = (bool)this.UsedAccountDiscount;
            }
            
            if (this.UsedAccountReferralDiscount == false)
            {
                if (__O.Property("UsedAccountReferralDiscount") != null)
                {
                    __O.Remove("UsedAccountReferralDiscount");
                }
            }
            else
            {
                __O["UsedAccountReferralDiscount"] = (bool)this.UsedAccountReferralDiscount;
            }
            
            if (this.UsedReferralDiscount == false)
            {
                if (__O.Property("UsedReferralDiscount") != null)
                {
                    __O.Remove("UsedReferralDiscount");
                }
            }
            else
            {
                __O["UsedReferralDiscount"] = (bool)this.UsedReferralDiscount;
            }

            // Ensure that the [__T] value always gets persisted.

            __O["__T"] = PersistedType;

            // The same JObject is returned, not a copy. Callers that modify it change this model's
            // backing store until the next __Save overwrites the mapped keys. Any keys this class
            // does not map are preserved across saves.
            return __O;
        }

        /// <summary>
        /// Returns a <see cref="string"/> with the object serialized as JSON
        /// in compact form.
        /// </summary>
        /// <returns>The serialized object.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();

            // The properties are flushed into __O before serializing, so the text reflects the
            // current property values and also replaces the wrapped JSON's mapped keys.
            return RoundtripDataHelper.Serialize(__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="string"/> with the object serialized as JSON.
        /// </summary>
        /// <param name="indented">Optionally specifies indented formatting.</param>
        /// <returns>The serialized object.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Clones the model as a new <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A deep copy is returned so that edits by the caller cannot reach this model's
            // backing JObject. This differs from __Save, which hands back the live object.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the model as JSON and returns the UTF-8 encoded byte array.
        /// </summary>
        /// <returns>Returns the UTF8 encoded byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            // The output matches ToString() encoded as UTF-8, which is the same form the byte[]
            // CreateFrom overload reads.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Generates a deep-clone of the current instance.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerOrder DeepClone()
        {
            __Save();

            // Cloning goes through the JSON, so only what __Save writes survives. Event
            // subscribers and anything else held outside __O are not copied.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Creates a new instance of a type derived from <see cref="CustomerOrder" />
        /// from the instance's JSON.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally indicates that the new instance should wrap the
        /// <see cref="CustomerOrder" />'s <see cref="__O" />
        /// <see cref="JObject"/> rather than a deep clone of that object.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The new instance.</returns>
        /// <remarks>
        /// <note>
        /// This method is useful for situations where you may have multiple related data
        /// structures that you'd like to work with with the same <see cref="JObject"/>.
        /// This works because changes to the new instance's underlying <see cref="__O" />
        /// will also be visible to the instance being cloned.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerOrder, IRoundtripData
        {
            __Save();

            // With noClone set, both instances share one JObject. Each instance still caches its
            // own typed fields, so a change made through one is only visible to the other after a
            // __Save on one and a __Load on the other.
            return (T)RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Implements equality comparison based on the underlying <see cref="JObject" />.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var impl = obj as CustomerOrder;

            if (impl == null)
            {
                return false;
            }

            // Equality first flushes both instances' properties into their JObjects, so calling
            // Equals mutates the wrapped JSON of both sides. The comparison then covers every key,
            // including any that this class does not map.
            this.__Save();
            impl.__Save();

            return JToken.DeepEquals(this.__O, impl.__O);
        }

        /// <summary>
        /// Implements a simple hash code.
        /// </summary>
        /// <returns>The simple hash code.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // The hash uses only Id, so instances that are Equals always share a hash, because
            // equal JSON implies an equal Id. Every order without an Id hashes to 0.
            var code = 0;

            if (Id != null)
            {
                // Changing Id after the instance is placed in a hash-based collection moves it to
                // a different bucket, so the collection will no longer find it.
                code ^= Id.GetHashCode();
            }

            return code;
        }

        /// <summary>
        /// The type name for model.
        /// </summary>
        [JsonProperty(PropertyName="__T", Required=Newtonsoft.Json.Required.Default, DefaultValueHandling=DefaultValueHandling.Include, Order=0)]
        [DefaultValue(null)]
        public string __T
        {
            // We're going fetch [cachedT] from [__O] since there's a bootstrapping
            // issue during deserialization.  We serialize the type first but we need 
            // to know [__T] before we can construct the derived type.

            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // The type name is read lazily from the wrapped JSON and cached. Once a value is
                // found, later changes to "__T" inside __O are not seen until the setter
                // overwrites the cache.
                cachedT = (string)__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }
                else
                {
                    // Nothing is cached here, so a later call reads __O again. That lets a "__T"
                    // added after construction still be picked up.
                    return CustomerOrder.PersistedType;
                }
            }

            // Writing the cache directly means the value returned no longer depends on __O. __Save
            // still writes PersistedType into the JSON regardless of what is cached here.
            set => cachedT = value;
        }
        
        /// <summary>
        /// Returns the unique key for a <see cref="CustomerOrder" />
        /// from its <see cref="CustomerOrder" /> key properties.
        /// </summary>
        /// <returns>The persistence key.</returns>
        /// <exception cref="NotSupportedException">Thrown when the key property is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A key cannot be formed without Id, because Id is the only key property. Id is also
            // optional in the JSON, so an unsaved or freshly deserialized order may fail here.
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            // The key is the persisted type prefix followed by the Id, so the same Id under a
            // different type name yields a different key.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, new object[]{this.Id});
        }

        /// <summary>
        /// Serializes the object as JSON to a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The writer is disposed at the end of the block, which flushes the JSON into the
            // stream.
            using (var jsonStream = new JsonTextWriter(new StreamWriter(stream, new UTF8Encoding(false), 8192, leaveOpen: true)))
            {
                __O.WriteTo(jsonStream);
            }
        }

        /// <summary>
        /// Serializes the object as JSON to a <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        /// <returns>The tracking <see cref="Task" />.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Clearing the context keeps the write continuation off the UI thread.
            await SyncContext.ClearAsync;

            __Save();

            // The JSON is written unindented as UTF-8 without a byte-order mark. The caller's
            // stream is written at its current position and is not closed.
            var buffer = Encoding.UTF8.GetBytes(__O.ToString());

            await stream.WriteAsync(buffer);
        }

        /// <summary>
        /// Restricts Couchbase LINQ queries to documents of this type.
        /// </summary>
        private class CustomerOrderFilter : IDocumentFilter<CustomerOrder>
        {
            private static Expression<Func<CustomerOrder, bool>> whereExpression;

            static CustomerOrderFilter()
            {
                // The filter matches on the exact type name constant, so documents saved under a
                // derived type's name are excluded from CustomerOrder queries.
                whereExpression = p => p.__T == PersistedType;
            }

            public int Priority { get; set; }

            public IQueryable<CustomerOrder> ApplyFilter(IQueryable<CustomerOrder> source)
            {
                // Every LINQ query over this type is narrowed by the type name once
                // PersistableInitialize has registered this filter. Until then, queries are not
                // restricted to this type.
                return source.Where(whereExpression);
            }
        }
    }
}
