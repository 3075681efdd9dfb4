using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Couchbase.Linq;
using Couchbase.Linq.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// <para>
    /// <b>Type:</b> Consumer dynamic notification
    /// </para>
    /// <para>
    /// Product information for the "detail" page; shown when the user picks a given product.
    /// </para>
    /// </summary>
    public class Product : NotifyPropertyChanged, IRoundtripData, IPersistableType<Product>, IPersistableType
    {
        /// <summary>
        /// Static constructor that only ensures the common library dependency is referenced and
        /// loaded before any Product member is used.
        /// </summary>
        static Product() { NeonHelper.PackageReferenceToNeonCommonIsRequired(); }

        /// <summary>
        /// Persisted type value for Product data.
        /// </summary>
        public const string PersistedType = "p";

        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Initialize persistence for Product and its derived types.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Products are serialized with a "__T" property with value "p" that identifies itself
            // when interacting with persisted data.  We're going to add a database filter that 
            // will be added to all database LINQ queries involving Products (and their derived 
            // type), that will constraint the query to return only those documents where the 
            // "__T" property equals "p".  Note that we need to take this step because Couchbase 
            // may store multiple different data model types within the same database, where the
            // "__T" property denotes the actual type of the JSON document.  For this case, we
            // need to do this just to ensure that we don't try to deserialize any other types
            // stored within the database as Product types.

            DocumentFilterManager.SetFilter<Product>(new ProductFilter());
        }

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The instance's JSON serialization.</param>
        [DebuggerStepThrough]
        public static Product CreateFrom(string jsonText)
        {
            // Empty text is rejected the same way as null, with ArgumentNullException rather than
            // a parse error.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The text is parsed straight into a JObject without schema checks. __Load then
            // validates only "__T" and performs the per-field type casts.
            var product = new Product(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            product.__Load();

            return product;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The input object.</param>
        [DebuggerStepThrough]
        public static Product CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            var product = new Product(jObject);

            product.__Load();

            return product;
        }

        /// <summary>
        /// Creates an instance from JSON read from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The character encoding.</param>
        /// <remarks>
        /// <note>
        /// The stream <b>will not be closed</b> after reading is complete.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static Product CreateFrom(Stream stream, Encoding encoding = null)
        {
            // UTF-8 is the default, and byte-order-mark detection is off, so the given encoding is
            // always used even if the stream starts with a different BOM.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Product product;

            // leaveOpen keeps the caller's stream open after the reader is disposed. The caller
            // still owns it and must close it.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                product = Product.CreateFrom(reader.ReadToEnd());
            }

            product.__Load();

            return product;
        }

        /// <summary>
        /// Creates an instance from serialized binary.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        [DebuggerStepThrough]
        public static Product CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are decoded as UTF-8 only, so data produced by ToBytes round-trips and
            // other encodings must be converted first.
            var product = Product.CreateFrom(Encoding.UTF8.GetString(bytes));

            product.__Load();

            return product;
        }

        /// <summary>
        /// Creates an <see cref="Product" /> instance from JSON text read from a stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The character encoding.</param>
        /// <returns>The new instance.</returns>
        /// <remarks>
        /// <note>
        /// The stream <b>will not be closed</b> after reading is complete.
        /// </note>
        /// </remarks>
        /// <exception cref="FormatException">
        /// Thrown if the input text could not be parsed into valid <see cref="Product" /> JSON.
        /// </exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The continuation is moved off the caller's synchronization context before any stream
            // I/O.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Product product;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // Reading is asynchronous, but parsing and loading run synchronously on the
                // resulting text.
                product = Product.CreateFrom(await reader.ReadToEndAsync());
            }

            product.__Load();

            return product;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The HTTP response.</param>
        /// <exception cref="FormatException">
        /// Thrown if the input text could not be parsed into valid <see cref="Product" /> JSON.
        /// </exception>
        [DebuggerStepThrough]
        public static Product CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The raw JSON text of the response goes through the text overload, so empty text
            // throws ArgumentNullException.
            return Product.CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Used internally for type checking.
        /// </summary>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Only the type tag is compared, not the CLR type, so any instance carrying "p"
            // matches. That includes a derived type that has not replaced the tag.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a persistence key for a persistable type instance from a list of arguments.
        /// </summary>
        /// <param name="args">The key arguments.</param>
        /// <returns>The persistance key text.</returns>
        /// <exception cref="NotSupportedException">Thrown if <b>any parameter</b> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // All parts of the key are prefixed with the persisted type. Keys from different model
            // types therefore cannot collide, even when their Ids are equal.
            return RoundtripDataHelper.GetPersistedKey(Product.PersistedType, args);
        }

        /// <summary>
        /// Returns <c>true</c> if two instances are equal,
        /// using deep comparison of their serializations.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the object are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Product value1, Product value2)
        {
            var value1IsNull = ReferenceEquals(value1, null);
            var value2IsNull = ReferenceEquals(value2, null);

            // Two nulls are equal, and a null and a non-null value are unequal. Only when both are
            // present does the comparison fall through to the serialization comparison.
            if (value1IsNull == value2IsNull)
            {
                if (value1IsNull)
                {
                    return true;
                }

                // The comparison goes through Equals, so this operator calls __Save on both
                // operands as a side effect.
                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if two instances are not equal,
        /// using deep comparison of their serializations.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the object are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Product value1, Product value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Holds the instance's serialized data.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        [DebuggerStepThrough]
        public Product()
        {
            // A new instance is stamped with "p" and given an empty backing object, so __Save can
            // run immediately.
            this.__T = PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The instance content as a <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected Product(JObject jObject)
        {
            this.__T = PersistedType;
            // The given JObject is used directly, not copied. The caller must not keep modifying
            // it, and the factory methods follow with __Load.
            this.__O = jObject;
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Product identifier
        /// </para>
        /// </summary>
        
        private string __Id;

        /// <summary>
        /// Id is declared Required.Always and is always emitted. It is also the only input to
        /// GetKey.
        /// </summary>
        [JsonProperty(PropertyName = "Id", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include)]
        public string Id
        {
            get { return __Id; }
            set { if (value != __Id) { __Id = value; RaisePropertyChanged("Id"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Product name
        /// </para>
        /// </summary>
        private string __Name;

        [JsonProperty(PropertyName = "Name", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name
        {
            get { return __Name; }
            set { if (value != __Name) { __Name = value; RaisePropertyChanged("Name"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Image Path (Either URL or Datastore Resource ID)
        /// </para>
        /// </summary>
        private string __ImagePath;

        [JsonProperty(PropertyName = "ImagePath", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ImagePath
        {
            get { return __ImagePath; }
            set { if (value != __ImagePath) { __ImagePath = value; RaisePropertyChanged("ImagePath"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Image Path (Either URL or Datastore Resource ID)
        /// </para>
        /// </summary>
        private string __SelectionImage;

        [JsonProperty(PropertyName = "SelectionImage", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string SelectionImage
        {
            get { return __SelectionImage; }
            set { if (value != __SelectionImage) { __SelectionImage = value; RaisePropertyChanged("SelectionImage"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Image Path (Either URL or Datastore Resource ID)
        /// </para>
        /// </summary>
        private string __HeaderImage;

        [JsonProperty(PropertyName = "HeaderImage", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string HeaderImage
        {
            get { return __HeaderImage; }
            set { if (value != __HeaderImage) { __HeaderImage = value; RaisePropertyChanged("HeaderImage"); } }
        }


        // Properties for Image

        [DefaultValue(null)]
        [JsonProperty(Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore, PropertyName = "ImageSource")]
        public Xamarin.Forms.ImageSource ImageSource { get; set; }

        /// <summary>
        /// The 100-by-100 image size defaults are attribute values only. This class never assigns
        /// them, and __Save never writes these fields into __O.
        /// </summary>
        [DefaultValue(100d)]
        [JsonProperty(Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore, PropertyName = "ImageWidth")]
        public double ImageWidth { get; set; }

        [DefaultValue(100d)]
        [JsonProperty(Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore, PropertyName = "ImageHeight")]
        public double ImageHeight { get; set; }


        /// <summary>
        /// <para>
        /// <b>Type:</b> int
        /// </para>
        /// <para>
        /// Quantity
        /// </para>
        /// </summary>
        private int __Quantity;

        [JsonProperty(PropertyName = "Quantity", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int Quantity
        {
            get { return __Quantity; }
            set { if (value != __Quantity) { __Quantity = value; RaisePropertyChanged("Quantity"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of <see cref="Price">Price</see>
        /// </para>
        /// <para>
        /// Specifies the prices for this product.
        /// </para>
        /// </summary>
        private ObservableCollection<Price> __Prices;

        [JsonProperty(PropertyName = "Prices", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<Price> Prices
        {
            get { return __Prices; }
            set { if (value != __Prices) { __Prices = value; RaisePropertyChanged("Prices"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of <see cref="TimeWindow">TimeWindow</see>
        /// </para>
        /// <para>
        /// Product only available in this time-windows on start date for pick-ups.
        /// </para>
        /// </summary>
        private ObservableCollection<TimeWindow> __PickUpWindows;

        [JsonProperty(PropertyName = "PickUpWindows", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<TimeWindow> PickUpWindows
        {
            get { return __PickUpWindows; }
            set { if (value != __PickUpWindows) { __PickUpWindows = value; RaisePropertyChanged("PickUpWindows"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of <see cref="TimeWindow">TimeWindow</see>
        /// </para>
        /// <para>
        /// Product only available in this time-windows on start date for delivery.
        /// </para>
        /// </summary>
        private ObservableCollection<TimeWindow> __DeliveryWindows;

        [JsonProperty(PropertyName = "DeliveryWindows", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<TimeWindow> DeliveryWindows
        {
            get { return __DeliveryWindows; }
            set { if (value != __DeliveryWindows) { __DeliveryWindows = value; RaisePropertyChanged("DeliveryWindows"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> <see cref="DateTimeWindow">DateTimeWindow</see> instance
        /// </para>
        /// <para>
        /// Specifies the allowed window when to start the rental of a product.
        /// </para>
        /// </summary>
        private DateTimeWindow __DateTimeWindow;

        [JsonProperty(PropertyName = "DateTimeWindow", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public DateTimeWindow DateTimeWindow
        {
            get { return __DateTimeWindow; }
            set { if (value != __DateTimeWindow) { __DateTimeWindow = value; RaisePropertyChanged("DateTimeWindow"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Product details displayed to consumers
        /// </para>
        /// </summary>
        private string __Details;

        [JsonProperty(PropertyName = "Details", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Details
        {
            get { return __Details; }
            set { if (value != __Details) { __Details = value; RaisePropertyChanged("Details"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of arrays of string
        /// </para>
        /// <para>
        /// Details that are displayed as labels
        /// </para>
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> __Labels;

        [JsonProperty(PropertyName = "Labels", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<KeyValuePair<string, string>> Labels
        {
            get { return __Labels; }
            set { if (value != __Labels) { __Labels = value; RaisePropertyChanged("Labels"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of <see cref="SpecialInstruction">SpecialInstruction</see>
        /// </para>
        /// <para>
        /// Collection of the predefined and cloned (extra) special instructions shown with a product.
        /// </para>
        /// </summary>
        private ObservableCollection<SpecialInstruction> __SpecialInstructions;

        [JsonProperty(PropertyName = "SpecialInstructions", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<SpecialInstruction> SpecialInstructions
        {
            get { return __SpecialInstructions; }
            set { if (value != __SpecialInstructions) { __SpecialInstructions = value; RaisePropertyChanged("SpecialInstructions"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> array of <see cref="SpecialInstruction">SpecialInstruction</see>
        /// </para>
        /// <para>
        /// Collection of the custom extra special instructions shown with a product.
        /// </para>
        /// </summary>
        private ObservableCollection<SpecialInstruction> __ExtraSpecialInstructions;

        [JsonProperty(PropertyName = "ExtraSpecialInstructions", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ObservableCollection<SpecialInstruction> ExtraSpecialInstructions
        {
            get { return __ExtraSpecialInstructions; }
            set { if (value != __ExtraSpecialInstructions) { __ExtraSpecialInstructions = value; RaisePropertyChanged("ExtraSpecialInstructions"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> int
        /// </para>
        /// <para>
        /// Rank used for sorting
        /// </para>
        /// </summary>
        private int __Rank;

        [JsonProperty(PropertyName = "Rank", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int Rank
        {
            get { return __Rank; }
            set { if (value != __Rank) { __Rank = value; RaisePropertyChanged("Rank"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> int
        /// </para>
        /// <para>
        /// Max Quantity
        /// </para>
        /// </summary>
        private int __MaxQty;

        [JsonProperty(PropertyName = "MaxQty", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int MaxQty
        {
            get { return __MaxQty; }
            set { if (value != __MaxQty) { __MaxQty = value; RaisePropertyChanged("MaxQty"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Product min turnaround time between a rental period
        /// </para>
        /// </summary>
        private TimeSpan __MinTurnaroundTime;

        [JsonProperty(PropertyName = "MinTurnaroundTime", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TimeSpan MinTurnaroundTime
        {
            get { return __MinTurnaroundTime; }
            set { if (value != __MinTurnaroundTime) { __MinTurnaroundTime = value; RaisePropertyChanged("MinTurnaroundTime"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Product max turnaround time between a rental period
        /// </para>
        /// </summary>
        private TimeSpan __MaxTurnaroundTime;

        [JsonProperty(PropertyName = "MaxTurnaroundTime", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TimeSpan MaxTurnaroundTime
        {
            get { return __MaxTurnaroundTime; }
            set { if (value != __MaxTurnaroundTime) { __MaxTurnaroundTime = value; RaisePropertyChanged("MaxTurnaroundTime"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> <see cref="ShippingWeight">ShippingWeight</see> instance
        /// </para>
        /// <para>
        /// Product shipping weight
        /// </para>
        /// </summary>
        private ShippingWeight __ShippingWeight;

        [JsonProperty(PropertyName = "ShippingWeight", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ShippingWeight ShippingWeight
        {
            get { return __ShippingWeight; }
            set { if (value != __ShippingWeight) { __ShippingWeight = value; RaisePropertyChanged("ShippingWeight"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> boolean
        /// </para>
        /// <para>
        /// Is this item eligible for Postmates delivery
        /// </para>
        /// </summary>
        private bool __IsPostmatesDeliverable;

        /// <summary>
        /// Declared with Include so that false is written out, matching __Save, which always sets
        /// this key.
        /// </summary>
        [JsonProperty(PropertyName = "IsPostmatesDeliverable", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsPostmatesDeliverable
        {
            get { return __IsPostmatesDeliverable; }
            set { if (value != __IsPostmatesDeliverable) { __IsPostmatesDeliverable = value; RaisePropertyChanged("IsPostmatesDeliverable"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> string
        /// </para>
        /// <para>
        /// Name of item for Postmates delivery
        /// </para>
        /// </summary>
        private string __PostmatesName;

        [JsonProperty(PropertyName = "PostmatesName", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string PostmatesName
        {
            get { return __PostmatesName; }
            set { if (value != __PostmatesName) { __PostmatesName = value; RaisePropertyChanged("PostmatesName"); } }
        }

        /// <summary>
        /// <para>
        /// <b>Type:</b> <see cref="PostmatesItemSize">PostmatesItemSize</see> instance
        /// </para>
        /// <para>
        /// Specifies the size of product eligible for Postmates delivery
        /// </para>
        /// </summary>
        private PostmatesItemSize __PostmatesItemSize;

        [JsonProperty(PropertyName = "PostmatesItemSize", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public PostmatesItemSize PostmatesItemSize
        {
            get { return __PostmatesItemSize; }
            set { if (value != __PostmatesItemSize) { __PostmatesItemSize = value; RaisePropertyChanged("PostmatesItemSize"); } }
        }

        /// <summary>
        /// Loads the instance's data from a serialized <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived">
        /// Pass as <c>true</c> when we're loading from a derived type.
        /// Defaults to <c>false</c>.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Passing a source replaces the backing JObject. Properties that are absent from it
            // keep their current values instead of being reset, so loading into a reused instance
            // can leave stale values behind.
            if (source != null)
            {
                this.__O = source;
            }

            // A null __O is replaced with an empty object. In that case every property stays
            // unchanged, and the "__T" check below then throws.
            if (__O == null)
            {
                this.__O = new JObject();
            }

            JProperty property;

            // Each property is copied only if it is present. Explicit JSON null values still pass
            // this check and are assigned through the casts, which yield null for strings but
            // throw for the int and bool casts.
            property = __O.Property("Id");

            if (property != null)
            {
                this.Id = (string)property.Value;
            }

            property = __O.Property("Name");

            if (property != null)
            {
                this.Name = (string)property.Value;
            }

            property = __O.Property("ImagePath");

            if (property != null)
            {
                this.ImagePath = (string)property.Value;
            }

            property = __O.Property("SelectionImage");

            if (property != null)
            {
                this.SelectionImage = (string)property.Value;
            }

            property = __O.Property("HeaderImage");

            if (property != null)
            {
                this.HeaderImage = (string)property.Value;
            }

            property = __O.Property("Quantity");

            if (property != null)
            {
                // A missing Quantity stays at its current value, usually 0. That matches __Save,
                // which drops the property when it is 0.
                this.Quantity = (int)property.Value;
            }

            property = __O.Property("Prices");

            if (property != null)
            {
                // Nested objects and collections are rebuilt with the shared serializer, so they
                // are new instances that are not linked to the JSON held in __O.
                this.Prices = property.Value.ToObject<ObservableCollection<Price>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("PickUpWindows");

            if (property != null)
            {
                this.PickUpWindows = property.Value.ToObject<ObservableCollection<TimeWindow>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DeliveryWindows");

            if (property != null)
            {
                this.DeliveryWindows = property.Value.ToObject<ObservableCollection<TimeWindow>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("DateTimeWindow");

            if (property != null)
            {
                this.DateTimeWindow = property.Value.ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Details");

            if (property != null)
            {
                this.Details = (string)property.Value;
            }

            property = __O.Property("Labels");

            if (property != null)
            {
                this.Labels = property.Value.ToObject<ObservableCollection<KeyValuePair<string, string>>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("SpecialInstructions");

            if (property != null)
            {
                this.SpecialInstructions = property.Value.ToObject<ObservableCollection<SpecialInstruction>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("ExtraSpecialInstructions");

            if (property != null)
            {
                this.ExtraSpecialInstructions = property.Value.ToObject<ObservableCollection<SpecialInstruction>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Rank");

            if (property != null)
            {
                this.Rank = (int)property.Value;
            }

            property = __O.Property("MaxQty");

            if (property != null)
            {
                this.MaxQty = (int)property.Value;
            }

            property = __O.Property("MinTurnaroundTime");

            if (property != null)
            {
                // TimeSpan values go through the serializer, not a direct cast, so they must be in
                // the serializer's TimeSpan text form, for example "01:30:00" for one and a half
                // hours.
                this.MinTurnaroundTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("MaxTurnaroundTime");

            if (property != null)
            {
                this.MaxTurnaroundTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("ShippingWeight");

            if (property != null)
            {
                this.ShippingWeight = property.Value.ToObject<ShippingWeight>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("IsPostmatesDeliverable");

            if (property != null)
            {
                // This value must be a JSON boolean. __Save always writes it, so documents
                // produced here always contain it.
                this.IsPostmatesDeliverable = (bool)property.Value;
            }

            property = __O.Property("PostmatesName");

            if (property != null)
            {
                this.PostmatesName = (string)property.Value;
            }

            property = __O.Property("PostmatesItemSize");

            if (property != null)
            {
                this.PostmatesItemSize = property.Value.ToObject<PostmatesItemSize>(RoundtripDataHelper.Serializer);
            }

            // Only the most-derived type reads "__T". A subclass passes isDerived true when it
            // calls this method, so the base does not overwrite the type the subclass already set.
            if (!isDerived)
            {
                property = __O.Property("__T");

                // A document without "__T" is rejected here, even though every property above is
                // optional. The exception is ArgumentNullException, not a format error.
                if (property == null)
                {
                    throw new ArgumentNullException("[Product.__T] property is required when deserializing.");
                }

                // Loading replaces the type with the stored value. A document saved as a derived
                // type keeps that type after being read back through Product.
                this.__T = (string)property.Value;
            }
        }

        /// <summary>
        /// Returns the instance's serialized <see cref="JObject"/> after refreshing it from the current property values.
        /// with any changes made to the object properties.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // __O is reused rather than rebuilt. Properties this class does not know about survive
            // a load and save round trip, which keeps data written by newer or derived models.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Persist the properties with required values first
            // unconditionally to ensure that they exist in the
            // serialization in case they're not included below.

            this.__O["Id"] = this.Id;

            // Each optional property follows one rule: a null or default value removes the key,
            // and anything else overwrites it. Removing, rather than writing null, keeps the
            // output identical to what DefaultValueHandling.Ignore would produce.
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

            if (this.ImagePath == null)
            {
                if (this.__O.Property("ImagePath") != null)
                {
                    this.__O.Remove("ImagePath");
                }
            }
            else
            {
                this.__O["ImagePath"] = this.ImagePath;
            }

            if (this.SelectionImage == null)
            {
                if (this.__O.Property("SelectionImage") != null)
                {
                    this.__O.Remove("SelectionImage");
                }
            }
            else
            {
                this.__O["SelectionImage"] = this.SelectionImage;
            }

            if (this.HeaderImage == null)
            {
                if (this.__O.Property("HeaderImage") != null)
                {
                    this.__O.Remove("HeaderImage");
                }
            }
            else
            {
                this.__O["HeaderImage"] = this.HeaderImage;
            }

            // A value of 0 counts as unset and the key is removed. A real quantity of 0 therefore
            // reads back as missing, which is harmless because missing also loads as 0.
            if (this.Quantity == default(int))
            {
                if (this.__O.Property("Quantity") != null)
                {
                    this.__O.Remove("Quantity");
                }
            }
            else
            {
                this.__O["Quantity"] = this.Quantity;
            }

            if (this.Prices == null)
            {
                if (this.__O.Property("Prices") != null)
                {
                    this.__O.Remove("Prices");
                }
            }
            else
            {
                // Collections are converted through the helper with the owning type and property
                // name, so any per-property serialization settings apply. The resulting JToken
                // replaces the previous array completely, with no merge.
                this.__O["Prices"] = RoundtripDataHelper.FromObject(this.Prices, typeof(Product), nameof(Product.Prices));
            }

            if (this.PickUpWindows == null)
            {
                if (this.__O.Property("PickUpWindows") != null)
                {
                    this.__O.Remove("PickUpWindows");
                }
            }
            else
            {
                this.__O["PickUpWindows"] = RoundtripDataHelper.FromObject(this.PickUpWindows, typeof(Product), nameof(Product.PickUpWindows));
            }

            if (this.DeliveryWindows == null)
            {
                if (this.__O.Property("DeliveryWindows") != null)
                {
                    this.__O.Remove("DeliveryWindows");
                }
            }
            else
            {
                this.__O["DeliveryWindows"] = RoundtripDataHelper.FromObject(this.DeliveryWindows, typeof(Product), nameof(Product.DeliveryWindows));
            }

            if (this.DateTimeWindow == null)
            {
                if (this.__O.Property("DateTimeWindow") != null)
                {
                    this.__O.Remove("DateTimeWindow");
                }
            }
            else
            {
                this.__O["DateTimeWindow"] = RoundtripDataHelper.FromObject(this.DateTimeWindow, typeof(Product), nameof(Product.DateTimeWindow));
            }

            if (this.Details == null)
            {
                if (this.__O.Property("Details") != null)
                {
                    this.__O.Remove("Details");
                }
            }
            else
            {
                this.__O["Details"] = this.Details;
            }

            if (this.Labels == null)
            {
                if (this.__O.Property("Labels") != null)
                {
                    this.__O.Remove("Labels");
                }
            }
            else
            {
                this.__O["Labels"] = RoundtripDataHelper.FromObject(this.Labels, typeof(Product), nameof(Product.Labels));
            }

            if (this.SpecialInstructions == null)
            {
                if (this.__O.Property("SpecialInstructions") != null)
                {
                    this.__O.Remove("SpecialInstructions");
                }
            }
            else
            {
                this.__O["SpecialInstructions"] = RoundtripDataHelper.FromObject(this.SpecialInstructions, typeof(Product), nameof(Product.SpecialInstructions));
            }

            if (this.ExtraSpecialInstructions == null)
            {
                if (this.__O.Property("ExtraSpecialInstructions") != null)
                {
                    this.__O.Remove("ExtraSpecialInstructions");
                }
            }
            else
            {
                this.__O["ExtraSpecialInstructions"] = RoundtripDataHelper.FromObject(this.ExtraSpecialInstructions, typeof(Product), nameof(Product.ExtraSpecialInstructions));
            }

            if (this.Rank == default(int))
            {
                if (this.__O.Property("Rank") != null)
                {
                    this.__O.Remove("Rank");
                }
            }
            else
            {
                this.__O["Rank"] = this.Rank;
            }

            if (this.MaxQty == default(int))
            {
                if (this.__O.Property("MaxQty") != null)
                {
                    this.__O.Remove("MaxQty");
                }
            }
            else
            {
                this.__O["MaxQty"] = this.MaxQty;
            }

            // A zero TimeSpan counts as unset, so a turnaround of exactly zero is not stored and
            // reads back as zero anyway.
            if (this.MinTurnaroundTime == default(TimeSpan))
            {
                if (this.__O.Property("MinTurnaroundTime") != null)
                {
                    this.__O.Remove("MinTurnaroundTime");
                }
            }
            else
            {
                this.__O["MinTurnaroundTime"] = RoundtripDataHelper.FromObject(this.MinTurnaroundTime, typeof(Product), nameof(Product.MinTurnaroundTime));
            }

            if (this.MaxTurnaroundTime == default(TimeSpan))
            {
                if (this.__O.Property("MaxTurnaroundTime") != null)
                {
                    this.__O.Remove("MaxTurnaroundTime");
                }
            }
            else
            {
                this.__O["MaxTurnaroundTime"] = RoundtripDataHelper.FromObject(this.MaxTurnaroundTime, typeof(Product), nameof(Product.MaxTurnaroundTime));
            }

            if (this.ShippingWeight == null)
            {
                if (this.__O.Property("ShippingWeight") != null)
                {
                    this.__O.Remove("ShippingWeight");
                }
            }
            else
            {
                this.__O["ShippingWeight"] = RoundtripDataHelper.FromObject(this.ShippingWeight, typeof(Product), nameof(Product.ShippingWeight));
            }

            // This flag is always written, false included, to match its
            // DefaultValueHandling.Include declaration. The type stamp below is written the same
            // way.
            this.__O["IsPostmatesDeliverable"] = this.IsPostmatesDeliverable;

            if (this.PostmatesName == null)
            {
                if (this.__O.Property("PostmatesName") != null)
                {
                    this.__O.Remove("PostmatesName");
                }
            }
            else
            {
                this.__O["PostmatesName"] = this.PostmatesName;
            }

            // Compared with the type's default, so the zero or first value is treated as unset and
            // is omitted from the output.
            if (this.PostmatesItemSize == default(PostmatesItemSize))
            {
                if (this.__O.Property("PostmatesItemSize") != null)
                {
                    this.__O.Remove("PostmatesItemSize");
                }
            }
            else
            {
                this.__O["PostmatesItemSize"] = RoundtripDataHelper.FromObject(this.PostmatesItemSize, typeof(Product), nameof(Product.PostmatesItemSize));
            }

            // The stamp is written last and is always PersistedType, whatever __T currently
            // returns. This keeps saved documents visible to the query filter.
            this.__O["__T"] = PersistedType;

            // The returned object is the live backing JObject, not a copy. Callers that change it
            // change this instance's serialization.
            return this.__O;
        }

        /// <summary>
        /// Serializes the instance into compacted JSON text.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect current property values instead of the last
            // loaded JSON. The same applies to the other serializers below.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance into JSON text with optional pretty-printing.
        /// </summary>
        /// <param name="indented">Optionally specifies pretty printing with indentation.</param>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the instance into an equivalent <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // ToJObject returns a deep copy, unlike __Save, so callers can modify the result
            // without affecting this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance into binary bytes.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            // The bytes are UTF-8 text of the compact JSON, matching the byte[] overload of
            // CreateFrom.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of the instance.
        /// </summary>
        [DebuggerStepThrough]
        public Product DeepClone()
        {
            this.__Save();

            // The clone is built from a copied JObject, so unknown JSON properties carry over and
            // the two instances share no mutable state.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Attempts to cast the current instance <see cref="__O" /> into a specific 
        /// data model type by replacing the existing type property with the
        /// actual type.
        /// </summary>
        /// <typeparam name="T">The actual derived data type.</typeparam>
        /// <param name="noClone">
        /// <para>
        /// Optionally leaves the instance's <see cref="__O" /> untouched and uses
        /// them directly when creating the returned typed data item.
        /// </para>
        /// <note>
        /// This data item is subsequently unusable and must not be reused.
        /// </note>
        /// </param>
        /// <returns>An instance typed as <typeparamref name="T" /> with a copy of the existing values.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Product, IRoundtripData
        {
            this.__Save();

            // With noClone the new instance takes ownership of this __O. Saving either object
            // afterwards writes into the same JObject, which is why this instance must not be used
            // again.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines whether this instance and another specified instance are the same instance or
        /// have the same serialized values.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // The same reference is equal without serializing, which also avoids calling __Save
            // twice on one object.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var data = obj as Product;

            if (ReferenceEquals(data, null))
            {
                return false;
            }

            // Saving both sides first matters: without it, __O could still hold the values from
            // the last load, and edited properties would be ignored in the comparison.
            this.__Save();
            data.__Save();

            // Both sides were just refreshed by __Save, so this compares current property values
            // plus any extra JSON properties carried in __O. Two products with the same Id but
            // different unknown properties are therefore unequal.
            return JToken.DeepEquals(this.__O, data.__O);
        }

        /// <summary>
        /// Returns the instance hash code.
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Hashing always throws for this type, so a Product cannot be used as a key in a
            // dictionary or hash set. Equality still works because Equals compares serializations
            // and never calls this method.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Specifies the instance's persisted type.
        /// </summary>
        [JsonProperty(PropertyName = "__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue((string)null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // If no value was ever assigned, the type comes from the "__T" property in the
                // stored JSON, and that result is cached. Both constructors assign PersistedType,
                // so in practice this path only runs for a subclass that clears cachedT.
                cachedT = (string)__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                // A document with no "__T" reports itself as "p". This keeps SameTypeAs and the
                // query filter matching new, unsaved instances.
                return PersistedType;
            }

            set
            {
                // This only sets the cache and does not touch __O. __Save always rewrites "__T" to
                // PersistedType, so a value assigned here is not what gets persisted.
                cachedT = value;
            }
        }
        private string cachedT;

        /// <summary>
        /// Computes the data item's persistance key.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Thrown if any of the persistance key properties are <c>null</c> or
        /// made up of empty spaces.
        /// </exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Only null is checked here. Checks for empty or whitespace Ids are left to the key
            // helper. The key combines PersistedType with the Id, so it matches CreateKey(Id).
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(PersistedType, this.Id);
        }

        /// <summary>
        /// Writes the serialized instance JSON text to the output stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <remarks>
        /// <note>
        /// The stream <b>will not be closed</b> after writing is complete.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Unlike the async version, this writes through a JsonTextWriter over a StreamWriter
            // using that writer's default encoding.
            using (var textWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                this.__O.WriteTo(textWriter);
                textWriter.Flush();
            }
        }

        /// <summary>
        /// Asyncronously writes the serialized instance JSON text to the output stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <remarks>
        /// <note>
        /// The stream <b>will not be closed</b> after writing is complete.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // The continuation runs without the caller's synchronization context, so the save and
            // the write are not marshalled back to the UI thread.
            await SyncContext.ClearAsync;

            __Save();

            // This writes the JObject's default indented text as UTF-8, which differs in layout
            // from the compact form that ToString produces.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
        
        private class ProductFilter : IDocumentFilter<Product>
        {
            static Expression<Func<Product, bool>> whereExpression;

            static ProductFilter()
            {
                var parameter = Expression.Parameter(typeof(Product), "p");

                // The result is the expression p => p.__T == "p". It is built by hand so the LINQ
                // provider sees a plain member comparison it can translate into a document query
                // rather than a compiled delegate. It is built once in the static constructor and
                // shared by every query.
                whereExpression = Expression.Lambda<Func<Product, bool>>(
                    Expression.Equal(
                        Expression.PropertyOrField(parameter, "__T"),
                        Expression.Constant(PersistedType)), parameter);
            }

            /// <summary>
            /// Priority is left at its default of zero. How it orders this filter relative to
            /// others is decided by the filter manager.
            /// </summary>
            public int Priority { get; set; }

            public IQueryable<Product> ApplyFilter(IQueryable<Product> source)
            {
                // Every Product query is narrowed to documents whose "__T" equals PersistedType.
                // Without this, other model types stored in the same database would be
                // deserialized as products.
                return source.Where(whereExpression);
            }
        }
    }
}
