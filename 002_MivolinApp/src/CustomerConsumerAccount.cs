namespace Mivolin.App
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using Neon.Data;
    using Neon.Net;
    using Neon.Tasks;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Persisted consumer account data model.
    /// </summary>
    public class CustomerConsumerAccount : NotifyPropertyChanged, IRoundtripData, IPersistableType<CustomerConsumerAccount>
    {
        /// <summary>
        /// Special type name indicating an persisted instance of <see cref="CustomerConsumerAccount" />.
        /// </summary>
        public const string PersistedType = "ca";

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CustomerConsumerAccount()
        {
            // This call only ties the assembly to Neon.Common, so that the reference is kept and
            // loaded before any instance is used.
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Forces the runtime to initialize the known persistable types.
        /// </summary>
        public static void PersistableInitialize()
        {
            // This is used to trigger the CustomerConsumerAccount filter so 
            // that only documents of this type will be queried on.

            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter<CustomerConsumerAccount>(new CustomerConsumerAccountFilter());
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount"/> instance by deserializing a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The <see cref="CustomerConsumerAccount" /> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if required properties are not present in the JSON data.</exception>
        public static CustomerConsumerAccount CreateFrom(string jsonText)
        {
            // An empty string is rejected the same way as null, since it holds no JSON object.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new CustomerConsumerAccount(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount"/> instance by converting a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" />.</param>
        /// <returns>The new <see cref="CustomerConsumerAccount" /> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if a required property value is missing or NULL.</exception>
        /// <exception cref="InvalidCastException">Thrown if the JSON value was invalid.</exception>
        public static CustomerConsumerAccount CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new CustomerConsumerAccount(jObject);
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount" />instance by parsing JSON text from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <b>UTF-8</b>).</param>
        /// <returns>
        /// The new <see cref="CustomerConsumerAccount" /> instance.
        /// </returns>
        public static CustomerConsumerAccount CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The encoding default is applied before the null check, so a null stream still
            // throws. Passing null for encoding means UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerConsumerAccount instance;

            // leaveOpen keeps the caller's stream open. The caller still owns the stream and must
            // dispose it.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom(string) has already loaded the instance, so this loads it a second time
            // from the same __O. The result is the same, only the cost is repeated.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount"/> by parsing
        /// the data encoded in a UTF-8 bytes.
        /// </summary>
        /// <param name="bytes">The UTF-8 bytes.</param>
        /// <returns>The <see cref="CustomerConsumerAccount" />.</returns>
        public static CustomerConsumerAccount CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are decoded strictly as UTF-8, with no check for a byte-order mark. A
            // leading BOM stays in the text given to the parser.
            var instance = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount"/> instance by parsing JSON text from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <b>UTF-8</b>).</param>
        /// <returns>
        /// The new <see cref="CustomerConsumerAccount" /> instance.
        /// </returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The continuations of this method do not resume on the caller's synchronization
            // context, so it does not block a UI thread that waits on it.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerConsumerAccount instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The read is async, but parsing runs synchronously after the whole stream has
                // been read into memory.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Generates a <see cref="CustomerConsumerAccount"/> instance by parsing the result of a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The <see cref="JsonResponse" />.</param>
        /// <returns>The new <see cref="CustomerConsumerAccount" /> instance.</returns>
        public static CustomerConsumerAccount CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }


            // A null JsonText goes on to CreateFrom(string) and throws ArgumentNullException
            // there.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether a persisted instance has type <see cref="CustomerConsumerAccount" />.
        /// </summary>
        /// <param name="instance">The <see cref="IPersistableType" />.</param>
        /// <returns><c>true</c> if the instance has the correct type.</returns>
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Only the type code is compared, so an instance of any type carrying the code "ca"
            // matches.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a persistence key for a <see cref="CustomerConsumerAccount" /> based on a set of
        /// values the correspond to the key properties for this type.
        /// </summary>
        /// <param name="args">The key property values.</param>
        /// <returns>The persistence key.</returns>
        /// <exception cref="ArgumentNullException">Thrown when one of the key property values is NULL.</exception>
        public static string CreateKey(params object[] args)
        {
            // The key is built from the type code plus the given values. GetKey uses the same
            // scheme with Id alone, so CreateKey(id) gives the same key as an instance with that
            // Id.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }


        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns></returns>
        public static bool operator ==(CustomerConsumerAccount value1, CustomerConsumerAccount value2)
        {
            // The cast to object avoids calling this operator recursively when checking for null.
            var isNull1 = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            if (isNull1 == isNull2)
            {
                if (isNull1)
                {
                    return true;
                }

                // Comparison goes through Equals, which saves both instances first, so even ==
                // writes pending member values into __O.
                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns></returns>
        public static bool operator !=(CustomerConsumerAccount value1, CustomerConsumerAccount value2)
        {
            return !(value1 == value2);
        }

        // Instance Members

        /// <summary>
        /// Returns the underlying JSON <see cref="JObject"/> that implements the instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs a read/write instance.
        /// </summary>
        public CustomerConsumerAccount()
        {
            // New instances start with an empty JSON object and the type code cached. The code is
            // written to JSON only when __Save runs.
            this.__T = PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Internally used constructor.
        /// </summary>
        /// <param name="jObject">The deserialized JSON value.</param>
        protected CustomerConsumerAccount(JObject jObject)
        {
            this.__T = PersistedType;
            // The passed JObject is kept, not copied, so changes made through __Save show up in
            // the caller's object.
            this.__O = jObject;
        }

        /// <summary>
        /// Gets or sets the <c>Id</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.AllowNull, Order = 0)]
        public string Id
        {
            get { return this.__Id; }

            set
            {
                if (value != this.__Id)
                {
                    this.__Id = value;
                    this.RaisePropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Users</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Users", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.AllowNull, Order = 0)]
        public ObservableCollection<AccountUser> Users
        {
            get { return this.__Users; }

            set
            {
                if (value != this.__Users)
                {
                    this.__Users = value;
                    this.RaisePropertyChanged(nameof(Users));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Name</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return this.__Name; }

            set
            {
                if (value != this.__Name)
                {
                    this.__Name = value;
                    this.RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Addresses</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Addresses", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<StreetAddress> Addresses
        {
            get { return this.__Addresses; }

            set
            {
                if (value != this.__Addresses)
                {
                    this.__Addresses = value;
                    this.RaisePropertyChanged(nameof(Addresses));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Phones</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Phones", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Phone> Phones
        {
            get { return this.__Phones; }

            set
            {
                if (value != this.__Phones)
                {
                    this.__Phones = value;
                    this.RaisePropertyChanged(nameof(Phones));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Emails</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Emails", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Email> Emails
        {
            get { return this.__Emails; }

            set
            {
                if (value != this.__Emails)
                {
                    this.__Emails = value;
                    this.RaisePropertyChanged(nameof(Emails));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>SignupDate</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "SignupDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime CreationDate
        {
            get { return this.__CreationDate; }

            set
            {
                if (value != this.__CreationDate)
                {
                    this.__CreationDate = value;
                    this.RaisePropertyChanged(nameof(CreationDate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>InternalPrivateNotes</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "InternalPrivateNotes", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string InternalPrivateNotes
        {
            get { return this.__InternalPrivateNotes; }

            set
            {
                if (value != this.__InternalPrivateNotes)
                {
                    this.__InternalPrivateNotes = value;
                    this.RaisePropertyChanged(nameof(InternalPrivateNotes));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Status</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public AccountStatus Status
        {
            get { return this.__Status; }

            set
            {
                if (value != this.__Status)
                {
                    this.__Status = value;
                    this.RaisePropertyChanged(nameof(Status));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>StripeCustomerId</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "StripeCustomerId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string StripeCustomerId
        {
            get { return this.__StripeCustomerId; }

            set
            {
                if (value != this.__StripeCustomerId)
                {
                    this.__StripeCustomerId = value;
                    this.RaisePropertyChanged(nameof(StripeCustomerId));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>AbridgedPaymentCards</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "AbridgedPaymentCards", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> AbridgedPaymentCards
        {
            get { return this.__AbridgedPaymentCards; }

            set
            {
                if (value != this.__AbridgedPaymentCards)
                {
                    this.__AbridgedPaymentCards = value;
                    this.RaisePropertyChanged(nameof(AbridgedPaymentCards));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>NewUserDiscount</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "NewUserDiscount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DiscountCode NewUserDiscount
        {
            get { return this.__NewUserDiscount; }

            set
            {
                if (value != this.__NewUserDiscount)
                {
                    this.__NewUserDiscount = value;
                    this.RaisePropertyChanged(nameof(NewUserDiscount));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>SupportDiscount</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "SupportDiscount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DiscountCode SupportDiscount
        {
            get { return this.__SupportDiscount; }

            set
            {
                if (value != this.__SupportDiscount)
                {
                    this.__SupportDiscount = value;
                    this.RaisePropertyChanged(nameof(SupportDiscount));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>ReferralDiscounts</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "ReferralDiscounts", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<DiscountCode> ReferralDiscounts
        {
            get { return this.__ReferralDiscounts; }

            set
            {
                if (value != this.__ReferralDiscounts)
                {
                    this.__ReferralDiscounts = value;
                    this.RaisePropertyChanged(nameof(ReferralDiscounts));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>ReferralDiscount</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "ReferralDiscount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string ReferralDiscount
        {
            get { return this.__ReferralDiscount; }

            set
            {
                if (value != this.__ReferralDiscount)
                {
                    this.__ReferralDiscount = value;
                    this.RaisePropertyChanged(nameof(ReferralDiscount));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>DiscountCode</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "DiscountCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string DiscountCode
        {
            get { return this.__DiscountCode; }

            set
            {
                if (value != this.__DiscountCode)
                {
                    this.__DiscountCode = value;
                    this.RaisePropertyChanged(nameof(DiscountCode));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>CurrentDiscountCode</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "CurrentDiscountCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DiscountCode CurrentDiscountCode
        {
            get { return this.__CurrentDiscountCode; }

            set
            {
                if (value != this.__CurrentDiscountCode)
                {
                    this.__CurrentDiscountCode = value;
                    this.RaisePropertyChanged(nameof(CurrentDiscountCode));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>DiscountHistory</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "DiscountHistory", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<ConsumerDiscountHistory> DiscountHistory
        {
            get { return this.__DiscountHistory; }

            set
            {
                if (value != this.__DiscountHistory)
                {
                    this.__DiscountHistory = value;
                    this.RaisePropertyChanged(nameof(DiscountHistory));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>TagColor</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "TagColor", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string TagColor
        {
            get { return this.__TagColor; }

            set
            {
                if (value != this.__TagColor)
                {
                    this.__TagColor = value;
                    this.RaisePropertyChanged(nameof(TagColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>Referrer</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Referrer", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Referrer
        {
            get { return this.__Referrer; }

            set
            {
                if (value != this.__Referrer)
                {
                    this.__Referrer = value;
                    this.RaisePropertyChanged(nameof(Referrer));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>ReferralCount</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "ReferralCount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public int ReferralCount
        {
            get { return this.__ReferralCount; }

            set
            {
                if (value != this.__ReferralCount)
                {
                    this.__ReferralCount = value;
                    this.RaisePropertyChanged(nameof(ReferralCount));
                }
            }
        }

        /// <summary>
        /// Extracts property values from the underlying <see cref="JObject" /> to local
        /// properties suport for faster performance when interrogating implementation instances.
        /// </summary>
        /// <param name="source">Optionally specifies the source JSON.</param>
        /// <param name="isDerived">Optionally specifies that this is being called while importing a derived type.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces __O completely. Members whose keys are missing from the new
            // source keep their current values and are not reset.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Deserialize the properties

            JProperty property;

            property = __O.Property("Id");
            // Missing keys are skipped and leave the member as it is. A key present with JSON null
            // sets reference members to null.
            if (property != null)
            {
                this.Id = (string)property.Value;
            }
            property = __O.Property("Users");
            if (property != null)
            {
                this.Users = property.Value.ToObject<ObservableCollection<AccountUser>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("Name");
            if (property != null)
            {
                this.Name = (string)property.Value;
            }
            property = __O.Property("Addresses");
            if (property != null)
            {
                this.Addresses = property.Value.ToObject<ObservableCollection<StreetAddress>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("Phones");
            if (property != null)
            {
                this.Phones = property.Value.ToObject<ObservableCollection<Phone>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("Emails");
            if (property != null)
            {
                this.Emails = property.Value.ToObject<ObservableCollection<Email>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("SignupDate");
            if (property != null)
            {
                // "SignupDate" goes through the shared serializer, so the date format and kind
                // follow its settings.
                this.CreationDate = property.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("InternalPrivateNotes");
            if (property != null)
            {
                this.InternalPrivateNotes = (string)property.Value;
            }
            property = __O.Property("Status");
            if (property != null)
            {
                this.Status = property.Value.ToObject<AccountStatus>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("StripeCustomerId");
            if (property != null)
            {
                this.StripeCustomerId = (string)property.Value;
            }
            property = __O.Property("AbridgedPaymentCards");
            if (property != null)
            {
                this.AbridgedPaymentCards = property.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("NewUserDiscount");
            if (property != null)
            {
                this.NewUserDiscount = property.Value.ToObject<DiscountCode>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("SupportDiscount");
            if (property != null)
            {
                this.SupportDiscount = property.Value.ToObject<DiscountCode>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("ReferralDiscounts");
            if (property != null)
            {
                this.ReferralDiscounts = property.Value.ToObject<ObservableCollection<DiscountCode>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("ReferralDiscount");
            if (property != null)
            {
                this.ReferralDiscount = (string)property.Value;
            }
            property = __O.Property("DiscountCode");
            if (property != null)
            {
                this.DiscountCode = (string)property.Value;
            }
            property = __O.Property("CurrentDiscountCode");
            if (property != null)
            {
                this.CurrentDiscountCode = property.Value.ToObject<DiscountCode>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("DiscountHistory");
            if (property != null)
            {
                this.DiscountHistory = property.Value.ToObject<ObservableCollection<ConsumerDiscountHistory>>(RoundtripDataHelper.Serializer);
            }
            property = __O.Property("TagColor");
            if (property != null)
            {
                this.TagColor = (string)property.Value;
            }
            property = __O.Property("Referrer");
            if (property != null)
            {
                this.Referrer = (string)property.Value;
            }
            property = __O.Property("ReferralCount");
            if (property != null)
            {
                // A non-integer or null "ReferralCount" makes this explicit cast throw. Values
                // outside the int range make it throw as well.
                this.ReferralCount = (int)property.Value;
            }

            // Derived types pass isDerived so that the type code is not forced here. A non-derived
            // load with no "__T" key throws, even after all members are filled.
            if (!isDerived)
            {
                property = __O.Property("__T");
                if (property == null)
                {
                    // ArgumentNullException is used here for a missing JSON key, not for a null
                    // argument.
                    throw new ArgumentNullException("[CustomerConsumerAccount.__T] property is required when deserializing.");
                }
                this.__T = (string)property.Value;
            }
        }

        /// <summary>
        /// Synchronizes the local implementation members with the underlying JSON 
        /// properties.  You'll need to call this method before modifying properties of the
        /// the underlying JSON object via the  <see cref="IRoundtripData.__O" /> property.
        /// </summary>
        /// <returns>
        /// The underlying <see cref="JObject" />.
        /// </returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            var propertyName = "Id";

            // Id and Users are always written, even when null, so both keys exist as JSON null.
            // The other members are removed when unset.
            __O[propertyName] = this.Id;

            propertyName = "Users";

            // Users is written even when null, unlike the optional collections below, which are
            // removed when null.
            __O[propertyName] = RoundtripDataHelper.FromObject(this.Users, typeof(CustomerConsumerAccount), "Users");

            propertyName = "Name";

            // A null member removes its key instead of writing JSON null, so the document only
            // holds values that are set.
            if (this.Name == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.Name;
            }

            propertyName = "Addresses";

            if (this.Addresses == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.Addresses, typeof(CustomerConsumerAccount), "Addresses");
            }

            propertyName = "Phones";

            if (this.Phones == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.Phones, typeof(CustomerConsumerAccount), "Phones");
            }

            propertyName = "Emails";

            if (this.Emails == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.Emails, typeof(CustomerConsumerAccount), "Emails");
            }

            propertyName = "SignupDate";

            // A DateTime left at its default value (DateTime.MinValue) is treated as unset and
            // removes "SignupDate". A signup date equal to the minimum can therefore never be
            // stored.
            if (this.CreationDate == default(DateTime))
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                // The member is named CreationDate but its JSON key is "SignupDate". Only the JSON
                // key matters for stored documents.
                __O[propertyName] = RoundtripDataHelper.FromObject(this.CreationDate, typeof(CustomerConsumerAccount), "CreationDate");
            }

            propertyName = "InternalPrivateNotes";

            if (this.InternalPrivateNotes == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.InternalPrivateNotes;
            }

            propertyName = "Status";

            // A Status of zero counts as unset and drops the key. When the JSON is loaded, the
            // missing key leaves Status at its default of zero, so the value still round-trips.
            if (this.Status == 0)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.Status, typeof(CustomerConsumerAccount), "Status");
            }

            propertyName = "StripeCustomerId";

            if (this.StripeCustomerId == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.StripeCustomerId;
            }

            propertyName = "AbridgedPaymentCards";

            if (this.AbridgedPaymentCards == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.AbridgedPaymentCards, typeof(CustomerConsumerAccount), "AbridgedPaymentCards");
            }

            propertyName = "NewUserDiscount";

            if (this.NewUserDiscount == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.NewUserDiscount, typeof(CustomerConsumerAccount), "NewUserDiscount");
            }

            propertyName = "SupportDiscount";

            if (this.SupportDiscount == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.SupportDiscount, typeof(CustomerConsumerAccount), "SupportDiscount");
            }

            propertyName = "ReferralDiscounts";

            if (this.ReferralDiscounts == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.ReferralDiscounts, typeof(CustomerConsumerAccount), "ReferralDiscounts");
            }

            propertyName = "ReferralDiscount";

            if (this.ReferralDiscount == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.ReferralDiscount;
            }

            propertyName = "DiscountCode";

            if (this.DiscountCode == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.DiscountCode;
            }

            propertyName = "CurrentDiscountCode";

            if (this.CurrentDiscountCode == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.CurrentDiscountCode, typeof(CustomerConsumerAccount), "CurrentDiscountCode");
            }

            propertyName = "DiscountHistory";

            if (this.DiscountHistory == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = RoundtripDataHelper.FromObject(this.DiscountHistory, typeof(CustomerConsumerAccount), "DiscountHistory");
            }

            propertyName = "TagColor";

            if (this.TagColor == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.TagColor;
            }

            propertyName = "Referrer";

            if (this.Referrer == null)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.Referrer;
            }

            propertyName = "ReferralCount";

            // A ReferralCount of zero drops the key, and a later load leaves the field at zero, so
            // zero still round-trips.
            if (this.ReferralCount == 0)
            {
                if (__O.Property(propertyName) != null)
                {
                    __O.Remove(propertyName);
                }
            }
            else
            {
                __O[propertyName] = this.ReferralCount;
            }

            // Save the message type property.

            __O["__T"] = CustomerConsumerAccount.PersistedType;

            return __O;
        }

        private string cachedT;

        /// <summary>
        /// Converts the instance into a JSON string.
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Serialization always goes through __Save, so the output reflects current member
            // values, not stale JSON.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Converts the instance into a JSON string with optional formatting.
        /// </summary>
        /// <param name="indented">If <c>true</c> the the JSON is indented with carriage returns.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Converts an instance to a <see cref="JObject" />.
        /// </summary>
        /// <returns>
        /// The <see cref="JObject" /> representation.
        /// </returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // A deep clone is returned, so the caller can edit the result without changing this
            // instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts an instance to a UTF-8 encoded <see cref="byte" /> array.
        /// </summary>
        /// <returns>
        /// The UTF-8 encoded <see cref="byte" /> array.
        /// </returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return System.Text.Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Ensures that the implementation also exists as a separate deep clone,
        /// so that changes to this object won't impact the original.
        /// </summary>
        [DebuggerStepThrough]
        public CustomerConsumerAccount DeepClone()
        {
            this.__Save();
            // The clone is built from a copy of the saved JSON, so later edits to either instance
            // do not affect the other.
            return CustomerConsumerAccount.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance to derived implementation instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Optionally specifies that the derived instance will share the 
        /// underlying JSON source with this instance rather than receiving a deep copy.</param>
        /// <returns>The new typed instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerConsumerAccount, IRoundtripData
        {
            this.__Save();
            // With noClone the derived instance shares __O, so its saves and this instance's saves
            // write into the same object.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Computes comparison equality against another instance.
        /// </summary>
        /// <param name="obj">The other instance.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var target = obj as CustomerConsumerAccount;

            if (target == null)
            {
                return false;
            }

            // Ensure that the implementation objects are synchronized and then
            // simply delegate the comparison to the underlying JToken implementation.

            this.__Save();
            target.__Save();

            // Equality compares the saved JSON trees, so any property present in __O but not
            // mapped to a member also counts. Two accounts with the same members but different
            // extra JSON are unequal.
            return JToken.DeepEquals(this.__O, target.__O);
        }

        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Hashing always throws, so instances cannot be used as keys in a Dictionary or
            // members of a HashSet. Equality is by JSON content, which is mutable, and no property
            // supplies a hash.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Returns the raw JSON type identifier for the instance, or the default
        /// type identifier for the class is no identifier is present.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // The type code is read from the JSON once and cached; later edits to __O["__T"]
                // are not seen until the setter replaces the cache. When the JSON has no "__T",
                // the getter falls back to PersistedType but leaves the cache null, so the JSON is
                // checked again on the next read.
                cachedT = (string)this.__O[nameof(__T)];

                if (cachedT != null)
                {
                    return cachedT;
                }

                return CustomerConsumerAccount.PersistedType;
            }

            set
            {
                // Setting only replaces the cached value and does not touch __O. __Save always
                // writes PersistedType to "__T", whatever this property holds.
                this.cachedT = value;
            }
        }

        //---------------------------------------------------------------------
        // IPersistableType implementation

        /// <summary>
        /// Returns the document key for a persisted instance.
        /// </summary>
        /// <returns>The document key.</returns>
        /// <exception cref="NotSupportedException">
        /// Thrown when the <c>Id</c> key property is NULL.
        /// </exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A persisted key needs Id. A new account with no Id cannot be stored until an Id is
            // assigned.
            if (Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }
            return RoundtripDataHelper.GetPersistedKey(PersistedType, new[] { Id });
        }

        /// <summary>
        /// Saves the JSON data to the specified stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the writer leaves the given stream open, like the CreateFrom readers.
            // StreamWriter here uses its own default encoding.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Saves the JSON data to the specified stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            // The whole document is serialized to a string and encoded as UTF-8 in memory before
            // writing. The stream is not flushed or closed here.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        //---------------------------------------------------------------------
        // Generated Properties

        private string __Id;
        private ObservableCollection<AccountUser> __Users;
        private string __Name;
        private ObservableCollection<StreetAddress> __Addresses;
        private ObservableCollection<Phone> __Phones;
        private ObservableCollection<Email> __Emails;
        private DateTime __CreationDate;
        private string __InternalPrivateNotes;
        private AccountStatus __Status;
        private string __StripeCustomerId;
        private ObservableCollection<string> __AbridgedPaymentCards;
        private DiscountCode __NewUserDiscount;
        private DiscountCode __SupportDiscount;
        private ObservableCollection<DiscountCode> __ReferralDiscounts;
        private string __ReferralDiscount;
        private string __DiscountCode;
        private DiscountCode __CurrentDiscountCode;
        private ObservableCollection<ConsumerDiscountHistory> __DiscountHistory;
        private string __TagColor;
        private string __Referrer;
        private int __ReferralCount;

        // This is used to trigger the CustomerConsumerAccount filter so 
        // that only documents of this type will be queried on.

        private class CustomerConsumerAccountFilter : Couchbase.Linq.Filters.IDocumentFilter<CustomerConsumerAccount>
        {
            private static System.Linq.Expressions.Expression<Func<CustomerConsumerAccount, bool>> whereExpression;

            static CustomerConsumerAccountFilter()
            {
                // The filter compares the __T member with the constant "ca". Couchbase.Linq
                // applies it to every query on this type, so other documents in the bucket are
                // left out.
                var p2 = System.Linq.Expressions.Expression.Parameter(typeof(CustomerConsumerAccount), "p");

                whereExpression = System.Linq.Expressions.Expression.Lambda<Func<CustomerConsumerAccount, bool>>
                (
                  System.Linq.Expressions.Expression.Equal(System.Linq.Expressions.Expression.PropertyOrField(p2, "__T"), System.Linq.Expressions.Expression.Constant(PersistedType)),
                  new System.Linq.Expressions.ParameterExpression[] { p2 }
                );
            }

            public int Priority { get; set; }

            public System.Linq.IQueryable<CustomerConsumerAccount> ApplyFilter(System.Linq.IQueryable<CustomerConsumerAccount> source)
            {
                // The expression is built once in the static constructor and shared by all
                // queries.
                return source.Where(whereExpression);
            }
        }
    }
}
