using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Tasks;
using Couchbase;
using Couchbase.Lite;
using Couchbase.Linq.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Mivolin.App
{
    /// <summary>
    /// A Couchbase.Lite persistable roundtrip model type.  See the remarks.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The following type, properties, and methods are defined to facilitate persisting this type 
    /// to a Couchbase.Lite database:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// <see cref="PersistedType" /> is a <see cref="string" /> 
    /// constant used to set the <b>__T</b> JSON property indicating the object
    /// type.  This is set to <b>wa</b> which you can use as the 
    /// <b>__T</b> value when persisting instances to a Couchbase.Lite database.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="__T" /> is a <see cref="string" /> property whose value
    /// will be set when creating a new instance.  This value will be automatically
    /// serialized as <b>__T</b> 
    /// and will be set to <see cref="PersistedType" />.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="GetKey()" /> returns the Couchbase.Lite key for this instance. Persisted type
    /// keys are formatted like <b>wa|ARG1|ARG2|...</b>...
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="CreateKey(object[])" /> static method does the same thing as <see cref="GetKey()" />
    /// for a string key prefix and arguments.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="PersistableInitialize" /> is a static method that is intended to be called before creating
    /// the database.  This registers the document filter for this persisted type.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    public class WasherAccount : NotifyPropertyChanged, IRoundtripData, IPersistableType<WasherAccount>
    {
        /// <summary>
        /// Implements a document filter function that filters documents to only match type "wa".
        /// </summary>
        private class WasherAccountFilter : IDocumentFilter<WasherAccount>
        {
            /// <summary>
            /// Built once as an expression tree rather than a compiled delegate, so the
            /// Couchbase.Linq query provider can translate the type test into the query instead of
            /// running it in memory.
            /// </summary>
            private static Expression<Func<WasherAccount, bool>> whereExpression;

            static WasherAccountFilter()
        {
            var __argP = Expression.Parameter(typeof(WasherAccount), "p");
            // Equivalent to p => p.__T == "wa". The member is looked up by the string "__T" when
            // the type initializes, so renaming that property makes Expression.PropertyOrField
            // throw and the filter type fails to initialize.
            whereExpression = Expression.Lambda<Func<WasherAccount, bool>>(Expression.Equal(Expression.PropertyOrField(__argP, "__T"), Expression.Constant(PersistedType)), __argP);
        }
            public int Priority { get; set; }

            public IQueryable<WasherAccount> ApplyFilter(IQueryable<WasherAccount> source)
            {
            // Queries over WasherAccount that go through the registered filter get this clause
            // appended, so documents of other types in the same database are excluded.
            return source.Where(whereExpression);
            }
        }

        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// Holds the persistable type name string for this class: <b>"wa"</b>.
        /// </summary>
        public const string PersistedType = "wa";

        /// <summary>
        /// Explicitly initializes Couchbase.Lite mapping function when required for persistence.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Must run before any WasherAccount query. Until the filter is registered, queries are
            // not narrowed to "wa" documents.
            DocumentFilterManager.SetFilter<WasherAccount>(new WasherAccountFilter());
        }

        /// <summary>
        /// Creates an instance of <see cref="WasherAccount" /> from the passed JSON text.
        /// </summary>
        /// <param name="jsonText">The source JSON text.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static WasherAccount CreateFrom(string jsonText)
        {
            // Empty text is rejected with ArgumentNullException as well as null. Whitespace is
            // passed on to the deserializer.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // __Load below requires a "__T" property, so JSON without it is rejected even when
            // every modelled field is present.
            var instance = new WasherAccount(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="WasherAccount" /> from the passed <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source JSON object.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static WasherAccount CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The passed JObject is adopted, not copied. Later __Save calls write into the
            // caller's object.
            var instance = new WasherAccount(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="WasherAccount" /> from a <see cref="Stream" /> containing
        /// the serialized JSON text.
        /// </summary>
        /// <param name="stream">The source <see cref="Stream" />.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static WasherAccount CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            WasherAccount instance;

            // leaveOpen leaves the stream with the caller. With byte-order-mark detection off, the
            // given encoding is always used, and a mark in the data cannot switch it to another
            // encoding.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="WasherAccount" /> from a UTF-8 encoded byte array containing
        /// the serialized JSON text.
        /// </summary>
        /// <param name="bytes">The serialized data.</param>
        /// <returns>The newly created instance.</returns>
        [DebuggerStepThrough]
        public static WasherAccount CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clears the caller's synchronization context, so the awaited read does not resume on
            // it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            WasherAccount instance;

            // Same reader settings as the synchronous overload: the given encoding is used and the
            // stream stays open.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an instance of <see cref="WasherAccount" /> from the response from a 
        /// RESTful API call for one.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static WasherAccount CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Verifies that a <see cref="IPersistableType" /> instance is of this type.
        /// </summary>
        /// <param name="instance">The instance to check.</param>
        /// <returns>
        /// <c>true</c> if the instance is of this type, <c>false</c> if it is <c>null</c> or there is a type mismatch.
        /// </returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Compares the instance's type marker. After loading, that marker is the "__T" read
            // from the document, which need not be PersistedType.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a Couchbase.Lite document ID by combining the persisted type prefix 
        /// with any additional arguments passed as strings.
        /// </summary>
        /// <param name="args">The additional arguments.</param>
        /// <returns>The persisted  document key string.</returns>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Returns <c>true</c> when the two instances are equal.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns><c>true</c> when they are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(WasherAccount value1, WasherAccount value2)
        {
            var class1IsNull = object.ReferenceEquals(value1, null);
            var class2IsNull = object.ReferenceEquals(value2, null);

            // Exactly one null side means unequal, and two nulls mean equal. Equals runs only when
            // both sides are non-null, so == never throws on null.
            if (class1IsNull != class2IsNull)
            {
                return false;
            }

            if (class1IsNull)
            {
                return true;  // Both are null.
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Returns <c>true</c> when the two instances are different.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns><c>true</c> when they are different.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(WasherAccount value1, WasherAccount value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

#pragma warning disable 0108
        /// <summary>
        /// Provides the underlying <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }
#pragma warning restore 0108

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        [DebuggerStepThrough]
        public WasherAccount()
        {
            // Seeds cachedT, so the __T getter returns PersistedType without consulting __O until
            // __T is assigned.
            __T = PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JSON source object.</param>
        [DebuggerStepThrough]
        protected WasherAccount(JObject jObject)
        {
            __T = PersistedType;
            // Only shares the passed JObject and loads nothing; callers follow with __Load, as
            // every CreateFrom overload does.
            this.__O = jObject;
        }

        /// <summary>
        /// <para>
        /// Account ID (email address).
        /// </para>
        /// <note>
        /// <b>IMPORTANT:</b> This property is REQUIRED.
        /// </note>
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return __Id; }
            // Only a real change raises PropertyChanged. An equal string is silent because string
            // comparison is by value.
            set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// The account name.
        /// </summary>
        [JsonProperty(PropertyName = "AccountName", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string AccountName
        {
            get { return __AccountName; }
            set { if (value != __AccountName) { __AccountName = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// The users associated to this account.
        /// </summary>
        [JsonProperty(PropertyName = "Users", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public ObservableCollection<AccountUser> Users
        {
            get { return __Users; }
            // Collections compare by reference, so replacing a collection raises PropertyChanged
            // but adding or removing items does not. Item changes surface only through the
            // collection's own CollectionChanged.
            set { if (value != __Users) { __Users = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// One or mome associated addresses. This list MUST contain at least one address when represenet a Laundromat, but can be empty when represenet an Employee
        /// </summary>
        [JsonProperty(PropertyName = "Addresses", DefaultValueHandling = DefaultValueHandling.Ignore | DefaultValueHandling.Populate, Required = Required.Default, Order = 0)]
        public ObservableCollection<StreetAddress> Addresses
        {
            get { return __Addresses; }
            set { if (value != __Addresses) { __Addresses = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// One or more associated phone numbers. This list MUST contain at least one phone number when represenet a Laundromat, but can be empty when represenet an Employee 
        /// </summary>
        [JsonProperty(PropertyName = "Phones", DefaultValueHandling = DefaultValueHandling.Ignore | DefaultValueHandling.Populate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Phone> Phones
        {
            get { return __Phones; }
            set { if (value != __Phones) { __Phones = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// The one or more associated email addresses. You will ussually want to have at least one email address for every instance of a Laundromat 
        /// </summary>
        [JsonProperty(PropertyName = "Emails", DefaultValueHandling = DefaultValueHandling.Ignore | DefaultValueHandling.Populate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Email> Emails
        {
            get { return __Emails; }
            set { if (value != __Emails) { __Emails = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Date and time when account was created.
        /// </summary>
        [JsonProperty(PropertyName = "SignupDate", DefaultValueHandling = DefaultValueHandling.Ignore | DefaultValueHandling.Populate, Required = Required.Default, Order = 0)]
        public DateTime CreationDate
        {
            get { return __CreationDate; }
            // DateTime equality compares ticks and ignores Kind, so changing only the Kind raises
            // nothing.
            set { if (value != __CreationDate) { __CreationDate = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Loads the instance from <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived"><c>true</c> when an instance of a derived class is being loaded.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces __O wholesale. A null source reloads from the current
            // __O.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Load the properties.

            var __jToken = __O.Property("Id");

            // Each property is applied only when its key exists. A missing key leaves the current
            // value as it was, while a key holding JSON null sets it to null.
            if (__jToken != null)
            {
                Id = (string)__jToken.Value;
            }

            __jToken = __O.Property("AccountName");

            if (__jToken != null)
            {
                AccountName = (string)__jToken.Value;
            }

            __jToken = __O.Property("Users");

            if (__jToken != null)
            {
                Users = __jToken.Value.ToObject<ObservableCollection<AccountUser>>(RoundtripDataHelper.Serializer);
            }

            __jToken = __O.Property("Addresses");

            if (__jToken != null)
            {
                Addresses = __jToken.Value.ToObject<ObservableCollection<StreetAddress>>(RoundtripDataHelper.Serializer);
            }

            __jToken = __O.Property("Phones");

            if (__jToken != null)
            {
                Phones = __jToken.Value.ToObject<ObservableCollection<Phone>>(RoundtripDataHelper.Serializer);
            }

            __jToken = __O.Property("Emails");

            if (__jToken != null)
            {
                Emails = __jToken.Value.ToObject<ObservableCollection<Email>>(RoundtripDataHelper.Serializer);
            }

            __jToken = __O.Property("SignupDate");

            if (__jToken != null)
            {
                // The JSON key "SignupDate" backs CreationDate, and __Save uses the same key. Both
                // places must change together, or stored dates stop loading.
                CreationDate = __jToken.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            // A derived class passes isDerived true and handles "__T" itself. This check only runs
            // when the instance is loaded as a plain WasherAccount.
            if (!isDerived)
            {
                __jToken = __O.Property("__T");

                if (__jToken == null)
                {
                    throw new ArgumentNullException("[WasherAccount.__T] property is required when deserializing.");
                }
                else
                {
                    // Overwrites the PersistedType seeded by the constructor, so __T reports
                    // whatever the document stored.
                    __T = (string)__jToken.Value;
                }
            }
        }

        /// <summary>
        /// Saves the instance to <see cref="JObject" />.
        /// </summary>
        /// <returns>The <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // __Save writes into the existing __O and overwrites only modelled keys. Other keys
            // from the loaded source stay in place and are serialized again, which lets unmodelled
            // fields round-trip.
            __O["Id"] = Id;
            __O["AccountName"] = AccountName;
            __O["Users"] =RoundtripDataHelper.FromObject(Users, typeof(WasherAccount), "Users");

            // A null collection removes the key instead of writing JSON null. On reload the key is
            // absent, so the property keeps its prior value.
            if (Addresses == null)
            {
                if (__O.Property("Addresses") != null)
                {
                    __O.Remove("Addresses");
                }
            }
            else
            {
                __O["Addresses"] =RoundtripDataHelper.FromObject(Addresses, typeof(WasherAccount), "Addresses");
            }

            if (Phones == null)
            {
                if (__O.Property("Phones") != null)
                {
                    __O.Remove("Phones");
                }
            }
            else
            {
                __O["Phones"] =RoundtripDataHelper.FromObject(Phones, typeof(WasherAccount), "Phones");
            }

            if (Emails == null)
            {
                if (__O.Property("Emails") != null)
                {
                    __O.Remove("Emails");
                }
            }
            else
            {
                __O["Emails"] =RoundtripDataHelper.FromObject(Emails, typeof(WasherAccount), "Emails");
            }

            // default(DateTime), 0001-01-01 00:00:00, counts as unset and drops "SignupDate", so a
            // CreationDate of exactly that value is not stored.
            if (CreationDate == default(DateTime))
            {
                if (__O.Property("SignupDate") != null)
                {
                    __O.Remove("SignupDate");
                }
            }
            else
            {
                __O["SignupDate"] =RoundtripDataHelper.FromObject(CreationDate, typeof(WasherAccount), "CreationDate");
            }

            // The stored marker is always PersistedType, even when __T reports a different value
            // read from the document.
            __O["__T"] = PersistedType;

            return __O;
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        [DebuggerStepThrough]
        static WasherAccount()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Serializes to a JSON string.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes to a JSON string optionally indenting the text.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to indent.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the underlying data as as a standalone <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // Returns a clone, so the caller can change the result without touching this
            // instance's __O.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the data to a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the data.
        /// </summary>
        [DebuggerStepThrough]
        public WasherAccount DeepClone()
        {
            this.__Save();

            return WasherAccount.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance into a derived type.
        /// </summary>
        /// <typeparam name="T">The target type that must be a subclass of the current type.</typeparam>
        /// <param name="noClone">
        /// Pass <c>false</c> (the default) to build the result from a clone of the data, <c>true</c> to build it
        /// on the existing underlying <see cref="JObject" />.  This is useful when
        /// loading data and casting the result to strong derived type.
        /// </param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : WasherAccount, IRoundtripData
        {
            this.__Save();

            // With noClone true both instances share one JObject. A __Save on either one
            // overwrites keys the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares an object to the current instance to determine whether they are equal.
        /// </summary>
        /// <param name="obj">The object being evaluated.</param>
        /// <returns><c>true</c> when they are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var @this = obj as WasherAccount;

            if (@this == null)
            {
                return false;
            }

            // Both sides are saved first, which rewrites their __O. The whole JSON is then
            // compared, including unmodelled extra keys, so two instances with the same modelled
            // values but different extra keys are unequal.
            this.__Save();
            @this.__Save();

            return JToken.DeepEquals(this.__O, @this.__O);
        }

        /// <summary>
        /// Hashing is not supported because no data model property is tagged as a hash source.
        /// </summary>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Because hashing throws, instances cannot be used as Dictionary keys or HashSet
            // members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Persisted JSON object type value.
        /// This property must always return <see cref="PersistedType" />.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(default(string))]
        public string __T
        {
            get
            {
                if (cachedT != null)
                {
                    return cachedT;
                }

                // Reached only after __T has been assigned null. The document's "__T" is then
                // used, with a fallback to PersistedType when it is missing.
                cachedT = (string)__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }
                else
                {
                    return PersistedType;
                }
            }

            set { cachedT = value; }
        }

        private string cachedT;
        private string __Id;
        private string __AccountName;
        private ObservableCollection<AccountUser> __Users;
        private ObservableCollection<StreetAddress> __Addresses;
        private ObservableCollection<Phone> __Phones;
        private ObservableCollection<Email> __Emails;
        private DateTime __CreationDate;

        /// <summary>
        /// Documents are indexed by prepending the <see cref="PersistedType" /> with a pipe character 
        /// and then append the document's ID.  This method will return that.
        /// </summary>
        /// <returns>The key.</returns>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Only a null Id is rejected here; an empty Id still produces a key.
            if (Id == null) 
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }
            return RoundtripDataHelper.GetPersistedKey(PersistedType, Id);
        }

        /// <summary>
        /// Saves the data as JSON text to the output stream, leaving the stream open when done.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The StreamWriter wraps the passed stream, and disposing the JsonTextWriter leaves
            // it open, so the stream can be used afterwards. StreamWriter's default encoding is
            // UTF-8 without a byte-order mark.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the data as UTF-8 encoded JSON text to the output stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Clears the caller's synchronization context before the write.
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented text, so this output differs in whitespace from
            // ToString() and ToBytes(). Unlike WriteJsonTo, the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
