using Couchbase.Linq.Filters;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mivolin.App
{
    /// <summary>
    /// Defines the CustomerProduct type.
    /// </summary>
    public class CustomerProduct : NotifyPropertyChanged, IRoundtripData, IPersistableType<CustomerProduct>, IPersistableType
    {
        /// <summary>
        /// The type tag associated with instances of this type.
        /// </summary>
        public const string PersistedType = "p";

        // Cached type tag value.

        private string cachedT;

        // These hold the actual property values for which we're using explicit properties below
        // that implement change notification.  You can modify the other properties with impunity.

        private string                                        __Id;
        private string                                        __Name;
        private string                                        __ImagePath;
        private string                                        __SelectionImage;
        private string                                        __HeaderImage;
        private int                                           __Quantity;
        private bool                                          __IsSelected;
        private CustomerPrice                                 __Price;
        private CustomerPrice                                 __DiscountedPrice;
        private ObservableCollection<TimeWindow>              __PickUpWindows;
        private ObservableCollection<TimeWindow>              __DeliveryWindows;
        private DateTimeWindow                                __DateTimeWindow;
        private string                                        __Details;
        private ObservableCollection<KeyValuePair<string, string>> __Labels;
        private ObservableCollection<CustomerSpecialInstruction> __SpecialInstructions;
        private ObservableCollection<CustomerSpecialInstruction> __ExtraSpecialInstructions;
        private int __Rank;
        private int __MaxQty;
        private TimeSpan                                         __MinTurnaroundTime;
        private TimeSpan                                         __MaxTurnaroundTime;

        /// <summary>
        /// The backing image source type.
        /// </summary>
        [JsonProperty(PropertyName = "ImageSource", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public ImageSource ImageSource { get; set; }

        /// <summary>
        /// The backing image's default width.
        /// </summary>
        [JsonProperty(PropertyName = "ImageWidth", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(100d)]
        public double ImageWidth { get; set; }

        /// <summary>
        /// The backing image's default height.
        /// </summary>
        [JsonProperty(PropertyName = "ImageHeight", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(100d)]
        public double ImageHeight { get; set; }

        // Static constructor.

        static CustomerProduct()
        {
            // Forces a load-time reference to Neon.Common so the package dependency is kept
            // whenever this type is first touched.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// This method may be called by database connection initialization just to ensure that this assembly is referenced and loaded.
        /// </summary>
        public static void PersistableInitialize()
        {
            // Registers a filter so queries over this type only return documents whose type tag
            // matches, keeping other document kinds stored in the same database out of the
            // results.
            DocumentFilterManager.SetFilter(new CustomerProductFilter());
        }

        /// <summary>
        /// Applied by the document filter manager to every query of this type; the match is on the
        /// exact tag string, so documents saved under any other tag are excluded.
        /// </summary>
        private class CustomerProductFilter : IDocumentFilter<CustomerProduct>
        {
            // This expression will match model instances that have exactly "p" as the PersistedType.
            private static Expression<Func<CustomerProduct, bool>> whereExpression = p => p.__T == "p";

            /// <inheritdoc/>
            public int Priority { get; set; }

            /// <inheritdoc/>
            public IQueryable<CustomerProduct> ApplyFilter(IQueryable<CustomerProduct> source)
            {
                // The expression is built once and shared, so each query only adds the same
                // predicate rather than building a new one.
                return source.Where(whereExpression);
            }
        }

        //---------------------------------------------------------------------
        // Static methods

        /// <summary>
        /// Constructs an instance from RAW JSON text.
        /// </summary>
        /// <param name="jsonText">The raw JSON text.</param>
        /// <returns>The new instance.</returns>
        public static CustomerProduct CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, because there is no JSON to parse.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing store directly, so later saves write back into
            // this same tree and keep any unknown properties it held.
            var instance = new CustomerProduct(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Copies the values from the backing object into the typed properties; without this
            // step every property would keep its default value.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from an existing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The existing <see cref="JObject"/></param>
        /// <returns>The new instance.</returns>
        public static CustomerProduct CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new CustomerProduct(jObject);

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a stream containing JSON text.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the stream encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new instance.</returns>
        public static CustomerProduct CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default is applied before the null check, so a null stream still fails on the
            // stream argument and not the encoding.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerProduct instance;

            // The stream is left open so the caller keeps ownership of it, and byte-order-mark
            // detection is off so the encoding given here is the one used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // The nested call has already loaded the values, so this second load reads the same
            // backing object again and changes nothing.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from from a byte array encoded using UTF-8.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <returns>The new instance.</returns>
        public static CustomerProduct CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8 here; there is no encoding parameter as there is
            // for streams.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Asynchronously constructs an instance from a stream containing JSON text.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the stream encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Moves the continuation off the caller's synchronization context, so awaiting this
            // from the UI thread does not post the rest of the work back to it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerProduct instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // Only the reading is asynchronous; parsing the text and loading the properties
                // run synchronously afterwards.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The JSON response.</param>
        /// <returns>The new instance.</returns>
        public static CustomerProduct CreateFrom(JsonResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether an instance is another instance of the same type.
        /// </summary>
        /// <param name="instance">The instance being tested.</param>
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance is null)
            {
                return false;
            }

            // Compares tags only, so any instance stored with the tag "p" counts as this type,
            // whatever its runtime class.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a persisted key from an instance's key properties.
        /// </summary>
        /// <param name="args">The instance's persisted key properties.</param>
        public static string CreateKey(params object[] args)
        {
            // The key is built from this type's tag plus the key values, so the same Id under a
            // different type produces a different key.
            return RoundtripDataHelper.GetPersistedKey(CustomerProduct.PersistedType, args);
        }

        /// <summary>
        /// Equality test operator.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are equal.</returns>
        public static bool operator ==(CustomerProduct value1, CustomerProduct value2)
        {
            // The reference check avoids calling this operator again; two nulls are equal, and
            // null never equals an instance.
            if (object.ReferenceEquals(value1, null))
            {
                return object.ReferenceEquals(value2, null);
            }
            else
            {
                // Falls through to value equality, which saves both instances and compares their
                // JSON trees.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Inequality test operator.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are not equal.</returns>
        public static bool operator !=(CustomerProduct value1, CustomerProduct value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// The underlying <see cref="JObject"/> that actually holds the deserialized property values.
        /// </summary>
        /// <remarks>
        /// <note>
        /// All non-default properties defined on the type my not have corresponding deserialized  <see cref="JToken"/> values 
        /// within <see cref="__O"/> when it was loaded from JSON that didn't include non-default properties with their 
        /// default values.
        /// </note>
        /// <note>
        /// Your custom serialization and deserialization methods should be aware of this and must obtain the property
        /// values from <see cref="__O"/> themselves when necessary.
        /// </note>
        /// <note>
        /// Your custom <see cref="__Load(JObject, bool)"/> method can initialize the <b>JToken</b> such as replacing
        /// any <c>null</c> value with the property default value.  The base <see cref="__Load(JObject, bool)"/> 
        /// method doesn't do this to preserve the exact property states across serialization round trips.
        /// </note>
        /// <note>
        /// Avoid caching non-default property values in local variables because that could interfere with
        /// the explicit design goal of maintaining the property state across round trip serialization operations.
        /// </note>
        /// </remarks>
        [JsonIgnore]
        public JObject __O { get; set; }

        // Constructors.

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public CustomerProduct()
        {
            // The tag is set explicitly so a new instance reports "p" even before anything has
            // been saved into the backing object.
            __T = PersistedType;
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from an existing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        protected CustomerProduct(JObject jObject)
        {
            __T = PersistedType;
            // The given object is kept and not copied, so changes the caller makes to it later
            // show up in this instance on the next load.
            __O = jObject;
        }

        // Property definitions.

        /// <summary>
        /// The customer product id
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return __Id; }
            // Each setter raises a change notification only when the value actually changes; the
            // collection properties compare by reference, so changing items inside a collection
            // does not notify here.
            set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return __Name; }
            set { if (value != __Name) { __Name = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "ImagePath", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string ImagePath
        {
            get { return __ImagePath; }
            set { if (value != __ImagePath) { __ImagePath = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "SelectionImage", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string SelectionImage
        {
            get { return __SelectionImage; }
            set { if (value != __SelectionImage) { __SelectionImage = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "HeaderImage", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string HeaderImage
        {
            get { return __HeaderImage; }
            set { if (value != __HeaderImage) { __HeaderImage = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Quantity", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public int Quantity
        {
            get { return __Quantity; }
            set { if (value != __Quantity) { __Quantity = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "IsSelected", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public bool IsSelected
        {
            get { return __IsSelected; }
            set { if (value != __IsSelected) { __IsSelected = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Price", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public CustomerPrice Price
        {
            get { return __Price; }
            set { if (value != __Price) { __Price = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "DiscountedPrice", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public CustomerPrice DiscountedPrice
        {
            get { return __DiscountedPrice; }
            set { if (value != __DiscountedPrice) { __DiscountedPrice = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "PickUpWindows", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<TimeWindow> PickUpWindows
        {
            get { return __PickUpWindows; }
            set { if (value != __PickUpWindows) { __PickUpWindows = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "DeliveryWindows", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<TimeWindow> DeliveryWindows
        {
            get { return __DeliveryWindows; }
            set { if (value != __DeliveryWindows) { __DeliveryWindows = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "DateTimeWindow", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTimeWindow DateTimeWindow
        {
            get { return __DateTimeWindow; }
            set { if (value != __DateTimeWindow) { __DateTimeWindow = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Details", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Details
        {
            get { return __Details; }
            set { if (value != __Details) { __Details = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Labels", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<KeyValuePair<string, string>> Labels
        {
            get { return __Labels; }
            set { if (value != __Labels) { __Labels = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "SpecialInstructions", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<CustomerSpecialInstruction> SpecialInstructions
        {
            get { return __SpecialInstructions; }
            set { if (value != __SpecialInstructions) { __SpecialInstructions = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "ExtraSpecialInstructions", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<CustomerSpecialInstruction> ExtraSpecialInstructions
        {
            get { return __ExtraSpecialInstructions; }
            set { if (value != __ExtraSpecialInstructions) { __ExtraSpecialInstructions = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "Rank", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public int Rank
        {
            get { return __Rank; }
            set { if (value != __Rank) { __Rank = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "MaxQty", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public int MaxQty
        {
            get { return __MaxQty; }
            set { if (value != __MaxQty) { __MaxQty = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Always required and always written, because a zero TimeSpan is a real value and is never
        /// left out of the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "MinTurnaroundTime", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public TimeSpan MinTurnaroundTime
        {
            get { return __MinTurnaroundTime; }
            set { if (value != __MinTurnaroundTime) { __MinTurnaroundTime = value; RaisePropertyChanged(); } }
        }

        [JsonProperty(PropertyName = "MaxTurnaroundTime", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public TimeSpan MaxTurnaroundTime
        {
            get { return __MaxTurnaroundTime; }
            set { if (value != __MaxTurnaroundTime) { __MaxTurnaroundTime = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Instance deserialization and initialization.
        /// </summary>
        /// <param name="source">Optional source JSON object.</param>
        /// <param name="isDerived">Optionally indicates that the method is invoked by a derived class.</param>
        /// <remarks>
        /// <note>
        /// You'll need to override this method to initialize properties like dictionaries
        /// and lists that don't have constructors to do this while deserializing.
        /// </note>
        /// <note>
        /// You should override this method to initialize properties to default values when they
        /// weren't present in the original source during deserialization by testing for <c>null</c>
        /// values and setting them appropriately.
        /// </note>
        /// </remarks>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces the backing object; with no source the current one is
            // reused, and a missing one is created empty so the property lookups below cannot hit
            // null.
            if (source != null)
            {
                __O = source;
            }
            else if (__O == null)
            {
                __O = new JObject();
            }

            var property = __O.Property("Id");

            // A property that is absent leaves the current value unchanged; it does not reset it
            // to the default. A property that is present but null is cast to null, and for value
            // types such as Quantity that cast throws.
            if (property != null)
             Id = (string)property.Value;

            property = __O.Property("Name");

            if (property != null)
             Name = (string)property.Value;

            property = __O.Property("ImagePath");

            if (property != null)
             ImagePath = (string)property.Value;

            property = __O.Property("SelectionImage");

            if (property != null)
             SelectionImage = (string)property.Value;

            property = __O.Property("HeaderImage");

            if (property != null)
             HeaderImage = (string)property.Value;

            property = __O.Property("Quantity");

            if (property != null)
             Quantity = (int)property.Value;

            property = __O.Property("IsSelected");

            if (property != null)
             IsSelected = (bool)property.Value;

            property = __O.Property("Price");

            // Complex values go through the shared serializer so they are converted with the same
            // settings used when saving.
            if (property != null)
             Price = property.Value.ToObject<CustomerPrice>(RoundtripDataHelper.Serializer);

            property = __O.Property("DiscountedPrice");

            if (property != null)
             DiscountedPrice = property.Value.ToObject<CustomerPrice>(RoundtripDataHelper.Serializer);

            property = __O.Property("PickUpWindows");

            if (property != null)
             PickUpWindows = property.Value.ToObject<ObservableCollection<TimeWindow>>(RoundtripDataHelper.Serializer);

            property = __O.Property("DeliveryWindows");

            if (property != null)
             DeliveryWindows = property.Value.ToObject<ObservableCollection<TimeWindow>>(RoundtripDataHelper.Serializer);

            property = __O.Property("DateTimeWindow");

            if (property != null)
             DateTimeWindow = property.Value.ToObject<DateTimeWindow>(RoundtripDataHelper.Serializer);

            property = __O.Property("Details");

            if (property != null)
             Details = (string)property.Value;

            property = __O.Property("Labels");

            if (property != null)
             Labels = property.Value.ToObject<ObservableCollection<KeyValuePair<string, string>>>(RoundtripDataHelper.Serializer);

            property = __O.Property("SpecialInstructions");

            if (property != null)
             SpecialInstructions = property.Value.ToObject<ObservableCollection<CustomerSpecialInstruction>>(RoundtripDataHelper.Serializer);

            property = __O.Property("ExtraSpecialInstructions");

            if (property != null)
             ExtraSpecialInstructions = property.Value.ToObject<ObservableCollection<CustomerSpecialInstruction>>(RoundtripDataHelper.Serializer);

            property = __O.Property("Rank");

            if (property != null)
             Rank = (int)property.Value;

            property = __O.Property("MaxQty");

            if (property != null)
             MaxQty = (int)property.Value;

            property = __O.Property("MinTurnaroundTime");

            if (property != null)
             MinTurnaroundTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);

            property = __O.Property("MaxTurnaroundTime");

            if (property != null)
             MaxTurnaroundTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);

            // Only the most derived class reads the tag, so a derived load that calls this one
            // does not check it twice.
            if (!isDerived)
            {
                property = __O.Property("__T");
                if (property == null)
                {
                    // A document with no "__T" is rejected even when every other property is
                    // present, because the tag is what the query filter uses to pick out this
                    // type.
                    throw new ArgumentNullException("[CustomerProduct.__T] property is required when deserializing.");
                }

                // Stores the tag from the document, so an instance loaded from a document with a
                // different tag reports that tag, not "p".
                __T = (string)property.Value;
            }
        }

        /// <summary>
        /// Serializes the instance into the underlying <see cref="JObject"/>, also returning it.
        /// </summary>
        /// <returns>The updated <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            if (__O == null) { __O = new JObject(); }

            // Id is always written, even when null, because it is marked always required.
            __O["Id"] = Id;

            if (Name == null)
            {
                // Properties that hold their default are removed rather than written as null or
                // zero, so a value going back to the default also deletes any copy already in the
                // backing object.
                if (__O.Property("Name") != null) { __O.Remove("Name"); }
            }
            else
            {
                __O["Name"] = Name;
            }

            if (ImagePath == null)
            {
                if (__O.Property("ImagePath") != null) { __O.Remove("ImagePath"); }
            }
            else
            {
                __O["ImagePath"] = ImagePath;
            }

            if (SelectionImage == null)
            {
                if (__O.Property("SelectionImage") != null) { __O.Remove("SelectionImage"); }
            }
            else
            {
                __O["SelectionImage"] = SelectionImage;
            }

            if (HeaderImage == null)
            {
                if (__O.Property("HeaderImage") != null) { __O.Remove("HeaderImage"); }
            }
            else
            {
                __O["HeaderImage"] = HeaderImage;
            }

            // Zero counts as the default here, so a quantity of zero is never stored and reads
            // back as zero only because the field starts at zero.
            if (Quantity == 0)
            {
                if (__O.Property("Quantity") != null) { __O.Remove("Quantity"); }
            }
            else
            {
                __O["Quantity"] = Quantity;
            }

            if (!IsSelected)
            {
                if (__O.Property("IsSelected") != null) { __O.Remove("IsSelected"); }
            }
            else
            {
                __O["IsSelected"] = IsSelected;
            }

            if (Price == null)
            {
                if (__O.Property("Price") != null) { __O.Remove("Price"); }
            }
            else
            {
                // The owning type and property name go along with the value, which may let the
                // helper apply per-property conversion.
                __O["Price"] = RoundtripDataHelper.FromObject(Price, typeof(CustomerProduct), "Price");
            }

            if (DiscountedPrice == null)
            {
                if (__O.Property("DiscountedPrice") != null) { __O.Remove("DiscountedPrice"); }
            }
            else
            {
                __O["DiscountedPrice"] = RoundtripDataHelper.FromObject(DiscountedPrice, typeof(CustomerProduct), "DiscountedPrice");
            }

            if (PickUpWindows == null)
            {
                if (__O.Property("PickUpWindows") != null) { __O.Remove("PickUpWindows"); }
            }
            else
            {
                __O["PickUpWindows"] = RoundtripDataHelper.FromObject(PickUpWindows, typeof(CustomerProduct), "PickUpWindows");
            }

            if (DeliveryWindows == null)
            {
                if (__O.Property("DeliveryWindows") != null) { __O.Remove("DeliveryWindows"); }
            }
            else
            {
                __O["DeliveryWindows"] = RoundtripDataHelper.FromObject(DeliveryWindows, typeof(CustomerProduct), "DeliveryWindows");
            }

            if (DateTimeWindow == null)
            {
                if (__O.Property("DateTimeWindow") != null) { __O.Remove("DateTimeWindow"); }
            }
            else
            {
                __O["DateTimeWindow"] = RoundtripDataHelper.FromObject(DateTimeWindow, typeof(CustomerProduct), "DateTimeWindow");
            }

            if (Details == null)
            {
                if (__O.Property("Details") != null) { __O.Remove("Details"); }
            }
            else
            {
                __O["Details"] = Details;
            }

            if (Labels == null)
            {
                if (__O.Property("Labels") != null) { __O.Remove("Labels"); }
            }
            else
            {
                __O["Labels"] = RoundtripDataHelper.FromObject(Labels, typeof(CustomerProduct), "Labels");
            }

            if (SpecialInstructions == null)
            {
                if (__O.Property("SpecialInstructions") != null) { __O.Remove("SpecialInstructions"); }
            }
            else
            {
                __O["SpecialInstructions"] = RoundtripDataHelper.FromObject(SpecialInstructions, typeof(CustomerProduct), "SpecialInstructions");
            }

            if (ExtraSpecialInstructions == null)
            {
                if (__O.Property("ExtraSpecialInstructions") != null) { __O.Remove("ExtraSpecialInstructions"); }
            }
            else
            {
                __O["ExtraSpecialInstructions"] = RoundtripDataHelper.FromObject(ExtraSpecialInstructions, typeof(CustomerProduct), "ExtraSpecialInstructions");
            }

            if (Rank == 0)
            {
                if (__O.Property("Rank") != null) { __O.Remove("Rank"); }
            }
            else
            {
                __O["Rank"] = Rank;
            }

            if (MaxQty == 0)
            {
                if (__O.Property("MaxQty") != null) { __O.Remove("MaxQty"); }
            }
            else
            {
                __O["MaxQty"] = MaxQty;
            }

            // Both turnaround times are always written, so any saved document carries them for
            // later loads.
            __O["MinTurnaroundTime"] = RoundtripDataHelper.FromObject(MinTurnaroundTime, typeof(CustomerProduct), "MinTurnaroundTime");

            __O["MaxTurnaroundTime"] = RoundtripDataHelper.FromObject(MaxTurnaroundTime, typeof(CustomerProduct), "MaxTurnaroundTime");

            // The tag written is always this type's constant, even if the instance was loaded with
            // another tag.
            __O["__T"] = PersistedType;
            return __O;
        }

        /// <summary>
        /// Returns the object serialized into a JSON string.
        /// </summary>
        public override string ToString()
        {
            // Saves first, so the text reflects the current property values and not whatever was
            // last loaded.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Serializes a copy of a derived instance into a JSON string. The optionally
        /// specifies whether to return indented JSON.
        /// </summary>
        /// <param name="indented">Optionally specifies indented JSON.</param>
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone as a <see cref="JObject"/>.
        /// </summary>
        public JObject ToJObject()
        {
            __Save();
            // The clone is separate, so the caller can change it without changing this instance's
            // backing object.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance as a UT-8 encoded JSON string, returning it as a byte array.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public CustomerProduct DeepClone()
        {
            __Save();
            // Cloning through JSON means only the serialized properties carry over; the image
            // properties and size that are not in the backing object start over with their
            // defaults.
            return CustomerProduct.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a derived instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally skips making a copy before returning a derived instance.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The new instance.</returns>
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerProduct, IRoundtripData
        {
            __Save();
            // With noClone set, the derived instance shares this object's backing JSON, so a save
            // on either one overwrites data the other sees.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Verifies two instances for equalty.
        /// </summary>
        /// <param name="obj">The other instance.</param>
        public override bool Equals(object obj)
        {
            // This goes through the == operator, which in turn calls Equals again when obj is a
            // different CustomerProduct; only the same reference or a null returns early.
            if (this == obj) return true;

            var value = obj as CustomerProduct;

            if ((object)value == null)
            {
                return false;
            }

            // Both sides are saved before they are compared, so comparing instances changes both
            // backing objects as a side effect.
            __Save();
            value.__Save();
            return JToken.DeepEquals(__O, value.__O);
        }

        /// <summary>
        /// Returns the instance hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Always throws, so instances can't be used as keys in dictionaries or hash sets.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Returns the type tag
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                // A tag set explicitly or read once is cached, so later changes to "__T" in the
                // backing object are not seen.
                if (cachedT != null)
                {
                    return cachedT;
                }

                // When the backing object has no tag, null is not cached, so the next read looks
                // at the backing object again.
                cachedT = (string)__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                return PersistedType;
            }

            set
            {
                cachedT = value;
            }
        }

        /// <summary>
        /// Returns the document persistence key for this instance.
        /// </summary>
        public string GetKey()
        {
            if (Id == null)
            {
                // A null Id fails here rather than producing a key with no Id part.
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }
            return RoundtripDataHelper.GetPersistedKey(CustomerProduct.PersistedType, Id);
        }

        /// <summary>
        /// Writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The stream being written.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer leaves the caller's stream open, and the text is written in
            // StreamWriter's default encoding.
            using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The stream being written.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();
            // Writes the indented form of JObject.ToString, unlike the synchronous version, and
            // the stream stays open afterwards.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
