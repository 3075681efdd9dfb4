using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Neon.Common;
using Neon.Cryptography;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Neon.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace Mivolin.App
{
public class Order : NotifyPropertyChanged, IRoundtripData, IPersistableType<Order>
{
    //---------------------------------------------------------------------
    // Private Classes

    private class OrderFilter : Couchbase.Linq.Filters.IDocumentFilter<Order>
    {
        /// <summary>
        /// The predicate is built once per type and reused for every query this filter is applied
        /// to.
        /// </summary>
        private static Expression<Func<Order, bool>> whereExpression;

        static OrderFilter()
        {
            // The expression is built by hand because it accesses the __T member by name, keeping
            // the filter the same as the persisted metadata property.
            var p = Expression.Parameter(typeof(Order), "p");

            // Documents are always persisted with a custom "__T" metadata
            // property with a type code as the value.  This filter will 
            // recognize documents associated with this type.

            whereExpression = Expression.Lambda<Func<Order, bool>>(
                Expression.Equal(
                    Expression.PropertyOrField(p, "__T"),
                    Expression.Constant(PersistedType)),
                p);
        }

        public int Priority { get; set; }

        public IQueryable<Order> ApplyFilter(IQueryable<Order> source)
        {
            // Every query for orders is limited to documents whose type code matches, so documents
            // of other types in the same bucket are excluded.
            return source.Where(whereExpression);
        }
    }

    //---------------------------------------------------------------------
    // Private Members

    public const string PersistedType = "o";

    /// <summary>
    /// Null means the type code has not been read from the document yet.
    /// </summary>
    string cachedT = null;

    /// <summary>
    /// Cached backing field for Id.
    /// </summary>
    string __Id;

    /// <summary>
    /// Cached backing field for PrettyId.
    /// </summary>
    string __PrettyId;
    /// <summary>
    /// Cached backing field for AccountId.
    /// </summary>
    string __AccountId;
    /// <summary>
    /// Cached backing field for UserId.
    /// </summary>
    string __UserId;
    /// <summary>
    /// Cached backing field for PickUpAddress.
    /// </summary>
    StreetAddress __PickUpAddress;
    /// <summary>
    /// Cached backing field for DeliveryAddress.
    /// </summary>
    StreetAddress __DeliveryAddress;
    /// <summary>
    /// Cached backing field for OrderProducts.
    /// </summary>
    System.Collections.ObjectModel.ObservableCollection<OrderProduct> __OrderProducts;
    /// <summary>
    /// Cached backing field for OrderStatus.
    /// </summary>
    OrderStatus __OrderStatus = Mivolin.App.OrderStatus.Placed;
    /// <summary>
    /// Cached backing field for PostmatesDeliveryQuote.
    /// </summary>
    MivolinPostmatesDeliveryQuote __PostmatesDeliveryQuote;
    /// <summary>
    /// Cached backing field for PostmatesPickupQuote.
    /// </summary>
    MivolinPostmatesDeliveryQuote __PostmatesPickupQuote;
    /// <summary>
    /// Cached backing field for PaymentIntentId.
    /// </summary>
    string __PaymentIntentId;
    /// <summary>
    /// Cached backing field for PaymentMethodId.
    /// </summary>
    string __PaymentMethodId;
    /// <summary>
    /// Cached backing field for GeoFenceIds.
    /// </summary>
    System.Collections.ObjectModel.ObservableCollection<string> __GeoFenceIds;
    /// <summary>
    /// Cached backing field for WasherAddress.
    /// </summary>
    StreetAddress __WasherAddress;
    /// <summary>
    /// Cached backing field for WasherId.
    /// </summary>
    string __WasherId;
    /// <summary>
    /// Cached backing field for PickupDriverId.
    /// </summary>
    string __PickupDriverId;
    /// <summary>
    /// Cached backing field for DropoffDriverId.
    /// </summary>
    string __DropoffDriverId;
    /// <summary>
    /// Cached backing field for PickUpTimeWindow.
    /// </summary>
    TimeWindow __PickUpTimeWindow;
    /// <summary>
    /// Cached backing field for PickUpTimeWindowUTC.
    /// </summary>
    DateTimeWindow __PickUpTimeWindowUTC;
    /// <summary>
    /// Cached backing field for DeliveryTimeWindow.
    /// </summary>
    TimeWindow __DeliveryTimeWindow;
    /// <summary>
    /// Cached backing field for DeliveryTimeWindowUTC.
    /// </summary>
    DateTimeWindow __DeliveryTimeWindowUTC;

    /// <summary>
    /// Cached backing field for PlacedTimeUTC.
    /// </summary>
    DateTime __PlacedTimeUTC;
    /// <summary>
    /// Cached backing field for DateTimeWindow.
    /// </summary>
    DateTimeWindow __DateTimeWindow;

    /// <summary>
    /// Cached backing field for DateTimeWindowUTC.
    /// </summary>
    DateTimeWindow __DateTimeWindowUTC;

    /// <summary>
    /// Cached backing field for Total.
    /// </summary>
    Price __Total;
    /// <summary>
    /// Cached backing field for Notes.
    /// </summary>
    string __Notes;
    /// <summary>
    /// Cached backing field for OrderCompletionTask.
    /// </summary>
    OrderCompletionTask __OrderCompletionTask;

    /// <summary>
    /// Cached backing field for DiscountCode.
    /// </summary>
    string __DiscountCode;
    /// <summary>
    /// Cached backing field for UsedNewCustomerDiscount.
    /// </summary>
    bool __UsedNewCustomerDiscount;
    /// <summary>
    /// Cached backing field for UsedSupportDiscount.
    /// </summary>
    bool __UsedSupportDiscount;
    /// <summary>
    /// Cached backing field for UsedOrderDiscount.
    /// </summary>
    bool __UsedOrderDiscount;
    /// <summary>
    /// Cached backing field for UsedAccountDiscount.
    /// </summary>
    bool __UsedAccountDiscount;
    /// <summary>
    /// Cached backing field for UsedAccountReferralDiscount.
    /// </summary>
    bool __UsedAccountReferralDiscount;
    /// <summary>
    /// Cached backing field for UsedReferralDiscount.
    /// </summary>
    bool __UsedReferralDiscount;
    /// <summary>
    /// Cached backing field for WorkflowName.
    /// </summary>
    string __WorkflowName;
    /// <summary>
    /// Cached backing field for WorkflowStatus.
    /// </summary>
    WorkflowStatus __WorkflowStatus;
    /// <summary>
    /// Cached backing field for WorkflowVersion.
    /// </summary>
    string __WorkflowVersion;

    /// <summary>
    /// Returns the underlying <see cref="JObject"/>.
    /// </summary>
    [JsonIgnore]
    public JObject __O { get; set; }
    //---------------------------------------------------------------------
    // Static members

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    static Order()
    {
        // It seems like we're doing nothing here.  The purpose is to
        // trigger the [NeonHelper] static constructor which validates
        // that the project is referencing the [Neon.Common] NuGet
        // package, which is required by the NEON roundtrip type 
        // generator, otherwise it won't automaticaly reference the
        // [Neon.Common.dll] file.

        NeonHelper.PackageReferenceToNeonCommonIsRequired();
    }

    /// <summary>
    /// Initializes this type when it is persisted.
    /// </summary>
    public static void PersistableInitialize()
    {
        // Associate this type with documents that have a custom "__T"
        // metadate property with a type code.

        Couchbase.Linq.Filters.DocumentFilterManager.SetFilter(new OrderFilter());
    }

    /// <summary>
    /// Parses an <see cref="Order"/> from JSON text.
    /// </summary>
    /// <param name="jsonText">The JSON text.</param>
    /// <returns>The parsed <see cref="Order"/>.</returns>
    public static Order CreateFrom(string jsonText)
    {
        // An empty string is rejected the same way as null, with the same exception type.
        if (string.IsNullOrEmpty(jsonText))
        {
            throw new ArgumentNullException(nameof(jsonText));
        }

        var derived = new Order(RoundtripDataHelper.Deserialize<JObject>(jsonText));

        derived.__Load();

        return derived;
    }

    /// <summary>
    /// Parses an <see cref="Order"/> from JSON text.
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <returns>The parsed <see cref="Order"/>.</returns>
    public static Order CreateFrom(JObject jObject)
    {
        if (jObject == null)
        {
            throw new ArgumentNullException(nameof(jObject));
        }

        var derived = new Order(jObject);

        derived.__Load();

        return derived;
    }

    /// <summary>
    /// Parses an <see cref="Order"/> from a text stream.
    /// </summary>
    /// <param name="stream">Input stream to be persisted.</param>
    /// <param name="encoding">Optionally specifies the input encoding (UTF8 by default).</param>
    /// <returns>The deserialized <see cref="Order"/>.</returns>
    public static Order CreateFrom(Stream stream, Encoding encoding = null)
    {
        // The default encoding is chosen before the null check, so a null stream throws regardless
        // of the encoding argument.
        encoding = encoding ?? Encoding.UTF8;

        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        // The byte order mark is not detected, so the given or default UTF-8 encoding is used, and
        // the caller's stream stays open after reading.
        using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
        {
            // The string overload already loads the instance, so the __Load call that follows
            // reads the same document into the properties a second time.
            var derived = CreateFrom(reader.ReadToEnd());

            derived.__Load();

            return derived;
        }
    }

    /// <summary>
    /// Parses an <see cref="Order"/> from UTF-8 encoded bytes.
    /// </summary>
    /// <param name="bytes">The input bytes.</param>
    /// <returns>The deserialized <see cref="Order"/>.</returns>
    public static Order CreateFrom(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(nameof(bytes));
        }

        // The bytes are always decoded as UTF-8; bytes in another encoding must go through the
        // stream overload with an explicit encoding.
        var derived = CreateFrom(Encoding.UTF8.GetString(bytes));

        derived.__Load();

        return derived;
    }

    /// <summary>
    /// Asynchronously parses an <see cref="Order"/> from a text stream.
    /// </summary>
    /// <param name="stream">Input stream to be persisted.</param>
    /// <param name="encoding">Optionally specifies the input encoding (UTF8 by default).</param>
    /// <returns>The deserialized <see cref="Order"/>.</returns>
    public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
    {
        // This clears the synchronization context so the rest runs on the thread pool instead of
        // marshalling back to the caller's context.
        await SyncContext.ClearAsync;
        
        encoding = encoding ?? Encoding.UTF8;

        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
        {
            var derived = CreateFrom(await reader.ReadToEndAsync());

            derived.__Load();

            return derived;
        }
    }

    /// <summary>
    /// Method to deserialize a response bbody.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <returns>The deserialized <see cref="Order"/>.</returns>
    public static Order CreateFrom(JsonResponse response)
    {
        if (response == null)
        {
            throw new ArgumentNullException(nameof(response));
        }

        // Only the response's JSON text is used; the response itself is not otherwise checked.
        return CreateFrom(response.JsonText);
    }

    /// <summary>
    /// Determines whether the indicated object is a type type that can be persisted
    /// to the <b>Mivolin</b> database as an <see cref="Order"/>.
    /// </summary>
    /// <param name="instance">The object being checked.</param>
    /// <returns>
    /// <c>true</c> when <paramref name="instance" /> is an <see cref="Order" />
    /// or <c>false</c> otherwise.
    /// </returns>
    public static bool SameTypeAs(IPersistableType instance)
    {
        if (instance == null)
        {
            return false;
        }

        // The check is by type code only, so any persisted instance whose __T matches counts as an
        // order, whatever its CLR type.
        return instance.__T == PersistedType;
    }

    /// <summary>
    /// Generates the key used to persist an <see cref="Order" /> to the <b>Mivolin</b>
    /// database.
    /// </summary>
    /// <param name="args">Key tokens.</param>
    /// <returns>The composed key.</returns>
    public static string CreateKey(params object[] args)
    {
        // Keys are prefixed with the type code, so orders and other persisted types do not collide
        // even with the same tokens.
        return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
    }

    /// <summary>
    /// <see cref="Order"/> equality operator.
    /// </summary>
    /// <param name="value1">First value to be compared.</param>
    /// <param name="value2">Second value to be compared.</param>
    /// <returns><c>true</c> if the objects are equal, <c>false</c> if they are not.</returns>
    public static bool operator ==(Order value1, Order value2)
    {
        // Casting to object makes these checks by reference and avoids calling this operator again
        // recursively.
        bool isNull1 = (object)value1 == null;
        bool isNull2 = (object)value2 == null;

        if (isNull1 == isNull2)
        {
            if (isNull1)
            {
                return true;
            }

            // Both sides are non-null here, so the content comparison in Equals decides the
            // result.
            return value1.Equals(value2);
        }

        return false;
    }

    /// <summary>
    /// <see cref="Order"/> inequality operator.
    /// </summary>
    /// <param name="value1">First value to be compared.</param>
    /// <param name="value2">Second value to be compared.</param>
    /// <returns><c>true</c> if the objects are not equal, <c>false</c> if they are.</returns>
    public static bool operator !=(Order value1, Order value2)
    {
        return !(value1 == value2);
    }

    //---------------------------------------------------------------------
    // Instance members

    /// <summary>
    /// Default constructor.
    /// </summary>
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public Order()
    {
        __T        = PersistedType;
        // A new order starts with an empty document so that __Save and __T can use __O without a
        // null check.
        __O        = new JObject();
    }
    
    /// <summary>
    /// Constructs an instance from JSON.
    /// </summary>
    /// <param name="jObject">The JSON to use when populating the instance.</param>
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    protected Order(JObject jObject)
    {
        __T        = PersistedType;
        // The given JObject is used as is, not copied, so the instance and the caller share it.
        __O        = jObject;
    }

    [JsonProperty(PropertyName = "Id", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public string Id
    {
        get { return __Id; }

        set
        {
            // Setters raise a change notification only when the value actually changes, so loading
            // identical data raises no events.
            if (value != __Id)
            {
                __Id = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PrettyId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public string PrettyId
    {
        get { return __PrettyId; }

        set
        {
            if (value != __PrettyId)
            {
                __PrettyId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "AccountId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public string AccountId
    {
        get { return __AccountId; }

        set
        {
            if (value != __AccountId)
            {
                __AccountId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UserId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public string UserId
    {
        get { return __UserId; }

        set
        {
            if (value != __UserId)
            {
                __UserId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PickUpAddress", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public StreetAddress PickUpAddress
    {
        get { return __PickUpAddress; }

        set
        {
            if (value != __PickUpAddress)
            {
                __PickUpAddress = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DeliveryAddress", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public StreetAddress DeliveryAddress
    {
        get { return __DeliveryAddress; }

        set
        {
            if (value != __DeliveryAddress)
            {
                __DeliveryAddress = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "OrderProducts", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
    public System.Collections.ObjectModel.ObservableCollection<OrderProduct> OrderProducts
    {
        get { return __OrderProducts; }

        set
        {
            // Collections are compared by reference, so replacing one with an equal but different
            // instance still raises a change notification.
            if ((object)value != (object)__OrderProducts)
            {
                __OrderProducts = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "OrderStatus", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0), DefaultValue(Mivolin.App.OrderStatus.Placed)]
    public OrderStatus OrderStatus
    {
        get { return __OrderStatus; }

        set
        {
            if (value != __OrderStatus)
            {
                __OrderStatus = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PostmatesDeliveryQuote", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public MivolinPostmatesDeliveryQuote PostmatesDeliveryQuote
    {
        get { return __PostmatesDeliveryQuote; }

        set
        {
            if (value != __PostmatesDeliveryQuote)
            {
                __PostmatesDeliveryQuote = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PostmatesPickupQuote", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public MivolinPostmatesDeliveryQuote PostmatesPickupQuote
    {
        get { return __PostmatesPickupQuote; }

        set
        {
            if (value != __PostmatesPickupQuote)
            {
                __PostmatesPickupQuote = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PaymentIntentId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string PaymentIntentId
    {
        get { return __PaymentIntentId; }

        set
        {
            if (value != __PaymentIntentId)
            {
                __PaymentIntentId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PaymentMethodId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string PaymentMethodId
    {
        get { return __PaymentMethodId; }

        set
        {
            if (value != __PaymentMethodId)
            {
                __PaymentMethodId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "GeoFenceIds", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public System.Collections.ObjectModel.ObservableCollection<string> GeoFenceIds
    {
        get { return __GeoFenceIds; }

        set
        {
            if ((object)value != (object)__GeoFenceIds)
            {
                __GeoFenceIds = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "WasherAddress", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public StreetAddress WasherAddress
    {
        get { return __WasherAddress; }

        set
        {
            if (value != __WasherAddress)
            {
                __WasherAddress = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "WasherId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string WasherId
    {
        get { return __WasherId; }

        set
        {
            if (value != __WasherId)
            {
                __WasherId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PickupDriverId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string PickupDriverId
    {
        get { return __PickupDriverId; }

        set
        {
            if (value != __PickupDriverId)
            {
                __PickupDriverId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DropoffDriverId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string DropoffDriverId
    {
        get { return __DropoffDriverId; }

        set
        {
            if (value != __DropoffDriverId)
            {
                __DropoffDriverId = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PickUpTimeWindow", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public TimeWindow PickUpTimeWindow
    {
        get { return __PickUpTimeWindow; }

        set
        {
            if (value != __PickUpTimeWindow)
            {
                __PickUpTimeWindow = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PickUpTimeWindowUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public DateTimeWindow PickUpTimeWindowUTC
    {
        get { return __PickUpTimeWindowUTC; }

        set
        {
            if (value != __PickUpTimeWindowUTC)
            {
                __PickUpTimeWindowUTC = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DeliveryTimeWindow", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public TimeWindow DeliveryTimeWindow
    {
        get { return __DeliveryTimeWindow; }

        set
        {
            if (value != __DeliveryTimeWindow)
            {
                __DeliveryTimeWindow = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DeliveryTimeWindowUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public DateTimeWindow DeliveryTimeWindowUTC
    {
        get { return __DeliveryTimeWindowUTC; }

        set
        {
            if (value != __DeliveryTimeWindowUTC)
            {
                __DeliveryTimeWindowUTC = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "PlacedTimeUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public DateTime PlacedTimeUTC
    {
        get { return __PlacedTimeUTC; }

        set
        {
            if (value != __PlacedTimeUTC)
            {
                __PlacedTimeUTC = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DateTimeWindow", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public DateTimeWindow DateTimeWindow
    {
        get { return __DateTimeWindow; }

        set
        {
            if (value != __DateTimeWindow)
            {
                __DateTimeWindow = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DateTimeWindowUTC", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public DateTimeWindow DateTimeWindowUTC
    {
        get { return __DateTimeWindowUTC; }

        set
        {
            if (value != __DateTimeWindowUTC)
            {
                __DateTimeWindowUTC = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "Total", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public Price Total
    {
        get { return __Total; }

        set
        {
            if (value != __Total)
            {
                __Total = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "Notes", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string Notes
    {
        get { return __Notes; }

        set
        {
            if (value != __Notes)
            {
                __Notes = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "OrderCompletionTask", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public OrderCompletionTask OrderCompletionTask
    {
        get { return __OrderCompletionTask; }

        set
        {
            if (value != __OrderCompletionTask)
            {
                __OrderCompletionTask = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "DiscountCode", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string DiscountCode
    {
        get { return __DiscountCode; }

        set
        {
            if (value != __DiscountCode)
            {
                __DiscountCode = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedNewCustomerDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedNewCustomerDiscount
    {
        get { return __UsedNewCustomerDiscount; }

        set
        {
            if (value != __UsedNewCustomerDiscount)
            {
                __UsedNewCustomerDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedSupportDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedSupportDiscount
    {
        get { return __UsedSupportDiscount; }

        set
        {
            if (value != __UsedSupportDiscount)
            {
                __UsedSupportDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedOrderDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedOrderDiscount
    {
        get { return __UsedOrderDiscount; }

        set
        {
            if (value != __UsedOrderDiscount)
            {
                __UsedOrderDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedAccountDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedAccountDiscount
    {
        get { return __UsedAccountDiscount; }

        set
        {
            if (value != __UsedAccountDiscount)
            {
                __UsedAccountDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedAccountReferralDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedAccountReferralDiscount
    {
        get { return __UsedAccountReferralDiscount; }

        set
        {
            if (value != __UsedAccountReferralDiscount)
            {
                __UsedAccountReferralDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "UsedReferralDiscount", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public bool UsedReferralDiscount
    {
        get { return __UsedReferralDiscount; }

        set
        {
            if (value != __UsedReferralDiscount)
            {
                __UsedReferralDiscount = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "WorkflowName", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string WorkflowName
    {
        get { return __WorkflowName; }

        set
        {
            if (value != __WorkflowName)
            {
                __WorkflowName = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "WorkflowStatus", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public WorkflowStatus WorkflowStatus
    {
        get { return __WorkflowStatus; }

        set
        {
            if (value != __WorkflowStatus)
            {
                __WorkflowStatus = value;
                RaisePropertyChanged();
            }
        }
    }

    [JsonProperty(PropertyName = "WorkflowVersion", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
    public string WorkflowVersion
    {
        get { return __WorkflowVersion; }

        set
        {
            if (value != __WorkflowVersion)
            {
                __WorkflowVersion = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Implements the derived type deserialization logic.
    /// </summary>
    /// <param name="source">An optional source for the data.</param>
    /// <param name="isDerived">Optionally indicates that we're deserializing a type derived from this one.</param>
    public virtual void __Load(JObject source = null, bool isDerived = false)
    {
        // A supplied source replaces the current document; with no source the existing __O is
        // reloaded, and a null __O becomes an empty object.
        if (source != null)
        {
            __O = source;
        }

        if (__O == null)
        {
            __O = new JObject();
        }

        JProperty prop;

        // Each property is assigned only when its key is present, so keys missing from the JSON
        // leave the current values in place, such as the default OrderStatus of Placed.
        prop = __O.Property("Id");
        if (prop != null)
        {
            this.Id = (string)prop.Value;
        }

        prop = __O.Property("PrettyId");
        if (prop != null)
        {
            this.PrettyId = (string)prop.Value;
        }

        prop = __O.Property("AccountId");
        if (prop != null)
        {
            this.AccountId = (string)prop.Value;
        }

        prop = __O.Property("UserId");
        if (prop != null)
        {
            this.UserId = (string)prop.Value;
        }

        prop = __O.Property("PickUpAddress");
        if (prop != null)
        {
            PickUpAddress = ((JToken)prop.Value).ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DeliveryAddress");
        if (prop != null)
        {
            DeliveryAddress = ((JToken)prop.Value).ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("OrderProducts");
        if (prop != null)
        {
            // The collections are replaced with newly deserialized instances, so handlers attached
            // to the old collection's change events stop receiving updates.
            OrderProducts = ((JToken)prop.Value).ToObject<System.Collections.ObjectModel.ObservableCollection<OrderProduct>>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("OrderStatus");
        if (prop != null)
        {
            this.OrderStatus = ((JToken)prop.Value).ToObject<OrderStatus>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("PostmatesDeliveryQuote");
        if (prop != null)
        {
            PostmatesDeliveryQuote = ((JToken)prop.Value).ToObject<MivolinPostmatesDeliveryQuote>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("PostmatesPickupQuote");
        if (prop != null)
        {
            PostmatesPickupQuote = ((JToken)prop.Value).ToObject<MivolinPostmatesDeliveryQuote>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("PaymentIntentId");
        if (prop != null)
        {
            this.PaymentIntentId = (string)prop.Value;
        }

        prop = __O.Property("PaymentMethodId");
        if (prop != null)
        {
            this.PaymentMethodId = (string)prop.Value;
        }

        prop = __O.Property("GeoFenceIds");
        if (prop != null)
        {
            GeoFenceIds = ((JToken)prop.Value).ToObject<System.Collections.ObjectModel.ObservableCollection<string>>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("WasherAddress");
        if (prop != null)
        {
            WasherAddress = ((JToken)prop.Value).ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("WasherId");
        if (prop != null)
        {
            this.WasherId = (string)prop.Value;
        }

        prop = __O.Property("PickupDriverId");
        if (prop != null)
        {
            this.PickupDriverId = (string)prop.Value;
        }

        prop = __O.Property("DropoffDriverId");
        if (prop != null)
        {
            this.DropoffDriverId = (string)prop.Value;
        }

        prop = __O.Property("PickUpTimeWindow");
        if (prop != null)
        {
            PickUpTimeWindow = ((JToken)prop.Value).ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("PickUpTimeWindowUTC");
        if (prop != null)
        {
            PickUpTimeWindowUTC = ((JToken)prop.Value).ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DeliveryTimeWindow");
        if (prop != null)
        {
            DeliveryTimeWindow = ((JToken)prop.Value).ToObject<TimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DeliveryTimeWindowUTC");
        if (prop != null)
        {
            DeliveryTimeWindowUTC = ((JToken)prop.Value).ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("PlacedTimeUTC");
        if (prop != null)
        {
            // Loading a stored time relies on the shared serializer settings for how the kind and
            // offset come back.
            this.PlacedTimeUTC = ((JToken)prop.Value).ToObject<DateTime>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DateTimeWindow");
        if (prop != null)
        {
            DateTimeWindow = ((JToken)prop.Value).ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DateTimeWindowUTC");
        if (prop != null)
        {
            DateTimeWindowUTC = ((JToken)prop.Value).ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("Total");
        if (prop != null)
        {
            Total = ((JToken)prop.Value).ToObject<Price>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("Notes");
        if (prop != null)
        {
            this.Notes = (string)prop.Value;
        }

        prop = __O.Property("OrderCompletionTask");
        if (prop != null)
        {
            this.OrderCompletionTask = ((JToken)prop.Value).ToObject<OrderCompletionTask>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("DiscountCode");
        if (prop != null)
        {
            this.DiscountCode = (string)prop.Value;
        }

        prop = __O.Property("UsedNewCustomerDiscount");
        if (prop != null)
        {
            // This cast throws if the JSON value is null or not convertible to a boolean, even
            // though saving never writes a false or null flag.
            this.UsedNewCustomerDiscount = (bool)prop.Value;
        }

        prop = __O.Property("UsedSupportDiscount");
        if (prop != null)
        {
            this.UsedSupportDiscount = (bool)prop.Value;
        }

        prop = __O.Property("UsedOrderDiscount");
        if (prop != null)
        {
            this.UsedOrderDiscount = (bool)prop.Value;
        }

        prop = __O.Property("UsedAccountDiscount");
        if (prop != null)
        {
            this.UsedAccountDiscount = (bool)prop.Value;
        }

        prop = __O.Property("UsedAccountReferralDiscount");
        if (prop != null)
        {
            this.UsedAccountReferralDiscount = (bool)prop.Value;
        }

        prop = __O.Property("UsedReferralDiscount");
        if (prop != null)
        {
            this.UsedReferralDiscount = (bool)prop.Value;
        }

        prop = __O.Property("WorkflowName");
        if (prop != null)
        {
            this.WorkflowName = (string)prop.Value;
        }

        prop = __O.Property("WorkflowStatus");
        if (prop != null)
        {
            this.WorkflowStatus = ((JToken)prop.Value).ToObject<WorkflowStatus>(RoundtripDataHelper.Serializer);
        }

        prop = __O.Property("WorkflowVersion");
        if (prop != null)
        {
            this.WorkflowVersion = (string)prop.Value;
        }

        // Only the most derived type reads __T, so a derived loader passing isDerived = true keeps
        // its own type code instead of having this one overwrite it.
        if (!isDerived)
        {
            prop = __O.Property("__T");

            if (prop == null)
            {
                // A document without __T is rejected here, after every other property has already
                // been assigned, so a failed load leaves the instance partly populated.
                throw new ArgumentNullException("[Order.__T] property is required when deserializing.");
            }

            __T = (string)prop.Value;
        }
    }

    /// <summary>
    /// Serializes the type to JSON.
    /// </summary>
    /// <returns>The JSON bytes.</returns>
    public virtual JObject __Save()
    {
        if (__O == null)
        {
            __O = new JObject();
        }

        // Required properties are written even when null, so the keys are always present in the
        // saved document.
        __O["Id"] = Id;

        __O["PrettyId"] = PrettyId;

        __O["AccountId"] = AccountId;

        __O["UserId"] = UserId;

        __O["PickUpAddress"] = RoundtripDataHelper.FromObject(PickUpAddress, typeof(Order), "PickUpAddress");

        __O["DeliveryAddress"] = RoundtripDataHelper.FromObject(DeliveryAddress, typeof(Order), "DeliveryAddress");

        __O["OrderProducts"] = RoundtripDataHelper.FromObject(OrderProducts, typeof(Order), "OrderProducts");

        __O["OrderStatus"] = RoundtripDataHelper.FromObject(OrderStatus, typeof(Order), "OrderStatus");

        // Optional reference properties are removed from the document when null rather than
        // written as JSON null, so saving after clearing a value drops the stale key that loading
        // may have left in __O.
        if (PostmatesDeliveryQuote == null)
        {
            if (__O.Property("PostmatesDeliveryQuote") != null)
            {
                __O.Remove("PostmatesDeliveryQuote");
            }
        }
        else
        {
            __O["PostmatesDeliveryQuote"] = RoundtripDataHelper.FromObject(PostmatesDeliveryQuote, typeof(Order), "PostmatesDeliveryQuote");
        }

        if (PostmatesPickupQuote == null)
        {
            if (__O.Property("PostmatesPickupQuote") != null)
            {
                __O.Remove("PostmatesPickupQuote");
            }
        }
        else
        {
            __O["PostmatesPickupQuote"] = RoundtripDataHelper.FromObject(PostmatesPickupQuote, typeof(Order), "PostmatesPickupQuote");
        }

        if (PaymentIntentId == null)
        {
            if (__O.Property("PaymentIntentId") != null)
            {
                __O.Remove("PaymentIntentId");
            }
        }
        else
        {
            __O["PaymentIntentId"] = PaymentIntentId;
        }

        if (PaymentMethodId == null)
        {
            if (__O.Property("PaymentMethodId") != null)
            {
                __O.Remove("PaymentMethodId");
            }
        }
        else
        {
            __O["PaymentMethodId"] = PaymentMethodId;
        }

        if (GeoFenceIds == null)
        {
            if (__O.Property("GeoFenceIds") != null)
            {
                __O.Remove("GeoFenceIds");
            }
        }
        else
        {
            __O["GeoFenceIds"] = RoundtripDataHelper.FromObject(GeoFenceIds, typeof(Order), "GeoFenceIds");
        }

        if (WasherAddress == null)
        {
            if (__O.Property("WasherAddress") != null)
            {
                __O.Remove("WasherAddress");
            }
        }
        else
        {
            __O["WasherAddress"] = RoundtripDataHelper.FromObject(WasherAddress, typeof(Order), "WasherAddress");
        }

        if (WasherId == null)
        {
            if (__O.Property("WasherId") != null)
            {
                __O.Remove("WasherId");
            }
        }
        else
        {
            __O["WasherId"] = WasherId;
        }

        if (PickupDriverId == null)
        {
            if (__O.Property("PickupDriverId") != null)
            {
                __O.Remove("PickupDriverId");
            }
        }
        else
        {
            __O["PickupDriverId"] = PickupDriverId;
        }

        if (DropoffDriverId == null)
        {
            if (__O.Property("DropoffDriverId") != null)
            {
                __O.Remove("DropoffDriverId");
            }
        }
        else
        {
            __O["DropoffDriverId"] = DropoffDriverId;
        }

        if (PickUpTimeWindow == null)
        {
            if (__O.Property("PickUpTimeWindow") != null)
            {
                __O.Remove("PickUpTimeWindow");
            }
        }
        else
        {
            __O["PickUpTimeWindow"] = RoundtripDataHelper.FromObject(PickUpTimeWindow, typeof(Order), "PickUpTimeWindow");
        }

        if (PickUpTimeWindowUTC == null)
        {
            if (__O.Property("PickUpTimeWindowUTC") != null)
            {
                __O.Remove("PickUpTimeWindowUTC");
            }
        }
        else
        {
            __O["PickUpTimeWindowUTC"] = RoundtripDataHelper.FromObject(PickUpTimeWindowUTC, typeof(Order), "PickUpTimeWindowUTC");
        }

        if (DeliveryTimeWindow == null)
        {
            if (__O.Property("DeliveryTimeWindow") != null)
            {
                __O.Remove("DeliveryTimeWindow");
            }
        }
        else
        {
            __O["DeliveryTimeWindow"] = RoundtripDataHelper.FromObject(DeliveryTimeWindow, typeof(Order), "DeliveryTimeWindow");
        }

        if (DeliveryTimeWindowUTC == null)
        {
            if (__O.Property("DeliveryTimeWindowUTC") != null)
            {
                __O.Remove("DeliveryTimeWindowUTC");
            }
        }
        else
        {
            __O["DeliveryTimeWindowUTC"] = RoundtripDataHelper.FromObject(DeliveryTimeWindowUTC, typeof(Order), "DeliveryTimeWindowUTC");
        }

        // An unset DateTime (the default value) counts as missing and is removed, so an order
        // placed at exactly that instant cannot be stored.
        if (PlacedTimeUTC == default(DateTime))
        {
            if (__O.Property("PlacedTimeUTC") != null)
            {
                __O.Remove("PlacedTimeUTC");
            }
        }
        else
        {
            __O["PlacedTimeUTC"] = RoundtripDataHelper.FromObject(PlacedTimeUTC, typeof(Order), "PlacedTimeUTC");
        }

        if (DateTimeWindow == null)
        {
            if (__O.Property("DateTimeWindow") != null)
            {
                __O.Remove("DateTimeWindow");
            }
        }
        else
        {
            __O["DateTimeWindow"] = RoundtripDataHelper.FromObject(DateTimeWindow, typeof(Order), "DateTimeWindow");
        }

        if (DateTimeWindowUTC == null)
        {
            if (__O.Property("DateTimeWindowUTC") != null)
            {
                __O.Remove("DateTimeWindowUTC");
            }
        }
        else
        {
            __O["DateTimeWindowUTC"] = RoundtripDataHelper.FromObject(DateTimeWindowUTC, typeof(Order), "DateTimeWindowUTC");
        }

        if (Total == null)
        {
            if (__O.Property("Total") != null)
            {
                __O.Remove("Total");
            }
        }
        else
        {
            __O["Total"] = RoundtripDataHelper.FromObject(Total, typeof(Order), "Total");
        }

        if (Notes == null)
        {
            if (__O.Property("Notes") != null)
            {
                __O.Remove("Notes");
            }
        }
        else
        {
            __O["Notes"] = Notes;
        }

        if (OrderCompletionTask == null)
        {
            if (__O.Property("OrderCompletionTask") != null)
            {
                __O.Remove("OrderCompletionTask");
            }
        }
        else
        {
            __O["OrderCompletionTask"] = RoundtripDataHelper.FromObject(OrderCompletionTask, typeof(Order), "OrderCompletionTask");
        }

        if (DiscountCode == null)
        {
            if (__O.Property("DiscountCode") != null)
            {
                __O.Remove("DiscountCode");
            }
        }
        else
        {
            __O["DiscountCode"] = DiscountCode;
        }

        // False discount flags are removed rather than stored, so a missing key and false mean the
        // same thing on load.
        if (UsedNewCustomerDiscount == false)
        {
            if (__O.Property("UsedNewCustomerDiscount") != null)
            {
                __O.Remove("UsedNewCustomerDiscount");
            }
        }
        else
        {
            __O["UsedNewCustomerDiscount"] = UsedNewCustomerDiscount;
        }

        if (UsedSupportDiscount == false)
        {
            if (__O.Property("UsedSupportDiscount") != null)
            {
                __O.Remove("UsedSupportDiscount");
            }
        }
        else
        {
            __O["UsedSupportDiscount"] = UsedSupportDiscount;
        }

        if (UsedOrderDiscount == false)
        {
            if (__O.Property("UsedOrderDiscount") != null)
            {
                __O.Remove("UsedOrderDiscount");
            }
        }
        else
        {
            __O["UsedOrderDiscount"] = UsedOrderDiscount;
        }

        if (UsedAccountDiscount == false)
        {
            if (__O.Property("UsedAccountDiscount") != null)
            {
                __O.Remove("UsedAccountDiscount");
            }
        }
        else
        {
            __O["UsedAccountDiscount"] = UsedAccountDiscount;
        }

        if (UsedAccountReferralDiscount == false)
        {
            if (__O.Property("UsedAccountReferralDiscount") != null)
            {
                __O.Remove("UsedAccountReferralDiscount");
            }
        }
        else
        {
            __O["UsedAccountReferralDiscount"] = UsedAccountReferralDiscount;
        }

        if (UsedReferralDiscount == false)
        {
            if (__O.Property("UsedReferralDiscount") != null)
            {
                __O.Remove("UsedReferralDiscount");
            }
        }
        else
        {
            __O["UsedReferralDiscount"] = UsedReferralDiscount;
        }

        if (WorkflowName == null)
        {
            if (__O.Property("WorkflowName") != null)
            {
                __O.Remove("WorkflowName");
            }
        }
        else
        {
            __O["WorkflowName"] = WorkflowName;
        }

        // A WorkflowStatus whose underlying value is zero is treated as unset and removed, so
        // whichever enum member has value zero is never written out.
        if ((int)WorkflowStatus == 0)
        {
            if (__O.Property("WorkflowStatus") != null)
            {
                __O.Remove("WorkflowStatus");
            }
        }
        else
        {
            __O["WorkflowStatus"] = RoundtripDataHelper.FromObject(WorkflowStatus, typeof(Order), "WorkflowStatus");
        }

        if (WorkflowVersion == null)
        {
            if (__O.Property("WorkflowVersion") != null)
            {
                __O.Remove("WorkflowVersion");
            }
        }
        else
        {
            __O["WorkflowVersion"] = WorkflowVersion;
        }

        // The type code is always written last, so the persisted document carries this type's code
        // even if __T was set to something else on the instance.
        __O["__T"] = PersistedType;

        return __O;
    }

    /// <summary>
    /// Returns a string formatted JSON object as text.
    /// </summary>
    /// <returns>The text.</returns>
    public override string ToString()
    {
        // ToString saves first, so it has the side effect of rewriting __O from the current
        // properties.
        __Save();
        return RoundtripDataHelper.Serialize(__O, Formatting.None);
    }

    /// <summary>
    /// Returns a string formatted JSON object as text.
    /// </summary>
    /// <param name="indented">Indicates whethe the text should be indented or not.</param>
    /// <returns>The text.</returns>
    public string ToString(bool indented)
    {
        __Save();
        return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
    }

    /// <summary>
    /// Returns a deep clone of the underlying <see cref="JObject"/>.
    /// </summary>
    /// <returns>The cloned <see cref="JObject"/>.</returns>
    public JObject ToJObject()
    {
        __Save();
        // The returned JObject is a copy, so changes to it do not reach this instance.
        return RoundtripDataHelper.DeepClone(__O);
    }

    /// <summary>
    /// Serializes the type to a UTF-8 encoded bytes.
    /// </summary>
    /// <returns>The serialized bytes.</returns>
    public virtual byte[] ToBytes()
    {
        __Save();
        return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
    }

    /// <summary>
    /// Returns a deep clone of the instance.
    /// </summary>
    /// <returns>The clone.</returns>
    public Order DeepClone()
    {
        __Save();
        // The clone is rebuilt from a deep copy of the saved document, so it shares no JSON or
        // collection instances with this order.
        return Order.CreateFrom(RoundtripDataHelper.DeepClone(__O));
    }

    /// <summary>
    /// Returns a deep copy of the instance cast to a derived type.
    /// </summary>
    /// <typeparam name="T">Specifies the derived type.</typeparam>
    /// <param name="noClone">
    /// Optionally don't clone the underlying <see cref="JObject"/> when
    /// the derived type supports that constructor flavor.
    /// </param>
    /// <returns>The derived instance.</returns>
    public T ToDerived<T>(bool noClone = false)
        where T : Order, IRoundtripData
    {
        __Save();
        // With noClone the derived instance shares this instance's JObject, so later saves from
        // either one write into the same document.
        return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
    }

    /// <summary>
    /// Tests the equality of the instance with another object by converting both
    /// instances to [JObject] and then comparing them.
    /// </summary>
    /// <param name="obj">The object being compared to this instance.</param>
    /// <returns><c>true</c> when the objects are equal.</returns>
    public override bool Equals(object obj)
    {
        // This compares through the Order operator, which for a non-order obj compares by
        // reference; a non-null non-order then fails the cast below.
        if (this == obj)
        {
            return true;
        }

        var other = obj as Order;

        if (other == null)
        {
            return false;
        }

        // Both sides must be saved first so that __O reflects the current property values rather
        // than whatever was last loaded or saved.
        __Save();
        other.__Save();

        // Equality is by full document content, so unknown fields kept in __O from the loaded JSON
        // also count; two orders with the same properties but different extra fields are not
        // equal.
        return JToken.DeepEquals(__O, other.__O);
    }

    /// <summary>
    /// Returns a hash code for the instance.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // The hash uses only Id while Equals compares the whole document, so equal orders always
        // share a hash but orders with the same Id and different content collide; an order with a
        // null Id hashes to zero.
        int hash = 0;

        if (Id != null)
        {
            hash ^= Id.GetHashCode();
        }

        return hash;
    }
    
    /// <summary>
    /// Implements the custom [__T] metadata property.
    /// </summary>
    [JsonProperty(PropertyName = "__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include, Order = 0), DefaultValue(null)]
    public string __T
    {
        get
        {
            if (cachedT != null)
            {
                return cachedT;
            }

            // The type code is read from the underlying JSON once and then cached; a later change
            // to __O["__T"] is not seen until the setter resets the cache.
            cachedT = (string)__O["__T"];

            if (cachedT != null)
            {
                return cachedT;
            }

            // When neither the cache nor the JSON holds a type code, the persisted type code is
            // reported, so __T is never null for a read.
            return PersistedType;
        }

        set
        {
            cachedT = value;
        }
    }

    /// <summary>
    /// <para>
    /// Retrieves persistence key associated with this instance.
    /// </para>
    /// <note>
    /// This implementation assumes that derived types will persist
    /// their data as whole documents rather than individual subdocuments
    /// or fields.
    /// </note>
    /// </summary>
    /// <returns>The persistence key.</returns>
    /// <exception cref="NotSupportedException">Thrown if <see cref="Id"/> is <c>null</c>.</exception>
    public string GetKey()
    {
        // A key cannot be formed without an Id, so an order has to get its Id before it can be
        // persisted.
        if (Id == null)
        {
            throw new NotSupportedException($"Persistence key property [Id] cannot be NULL.");
        }

        return RoundtripDataHelper.GetPersistedKey(PersistedType, Id);
    }

    /// <summary>
    /// <para>
    /// Writes the type to an output stream as UTF-8 encoded JSON text.
    /// </para>
    /// <note>
    /// This implementation assumes that derived types will persist
    /// their data as whole documents rather than individual subdocuments
    /// or fields.
    /// </note>
    /// </summary>
    /// <param name="stream">The target stream.</param>
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Leaving the docwriter open intentionally")]
    [SuppressMessage("Style", "IDE0067:Dispose objects before losing scope", Justification = "Leaving the docwriter open intentionally")]
    public virtual void WriteJsonTo(Stream stream)
    {
        __Save();
        // The writer is flushed but not closed, so the target stream stays open like the streams
        // read by CreateFrom.
        using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
        {
            __O.WriteTo(jsonWriter);
            jsonWriter.Flush();
        }
    }

    /// <summary>
    /// <para>
    /// Asynchronously writes the type to an output stream as UTF-8 encoded JSON text.
    /// </para>
    /// <note>
    /// This implementation assumes that derived types will persist
    /// their data as whole documents rather than individual subdocuments
    /// or fields.
    /// </note>
    /// </summary>
    /// <param name="stream">The target stream.</param>
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Leaving the docwriter open intentionally")]
    [SuppressMessage("Style", "IDE0067:Dispose objects before losing scope", Justification = "Leaving the docwriter open intentionally")]
    public virtual async Task WriteJsonToAsync(Stream stream)
    {
        // Continuations run off the caller's synchronization context, so awaiting this from a UI
        // thread does not deadlock when the caller blocks.
        await SyncContext.ClearAsync;
        __Save();
        // The whole document is turned into one UTF-8 buffer before writing, so large orders are
        // held in memory in full.
        await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
    }
}
}
