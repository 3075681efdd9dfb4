using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.IO;
using Couchbase.Linq.Filters;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Persisted user document.
    /// </summary>
    public class User : NotifyPropertyChanged, IRoundtripData, IPersistableType<User>
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// The persisted document type identifier.
        /// </summary>
        public const string PersistedType = "u";

        /// <summary>
        /// Query filter that restricts Couchbase.Linq queries over User to documents whose __T
        /// equals PersistedType, so other document types in the same database don't come back as
        /// users.
        /// </summary>
        private class UserFilter : IDocumentFilter<User>
        {
            /// <summary>
            /// Built once by the static constructor and shared by every filter instance.
            /// </summary>
            static Expression<Func<User, bool>> whereExpression;
            
            static UserFilter()
            {
                // [p => p.__T == "u"]
            
                var parameter = Expression.Parameter(typeof(User), "p");
                // The member is resolved by name at run time. Renaming __T makes this throw, which
                // surfaces as a TypeInitializationException the first time UserFilter is used.
                var typeProperty = Expression.PropertyOrField(parameter, "__T");
                var typeConstant = Expression.Constant(User.PersistedType);
                var equalExpr = Expression.Equal(typeProperty, typeConstant);
                whereExpression = Expression.Lambda<Func<User, bool>>(equalExpr, parameter);
            }
        
            /// <inheritdoc/>        
            public int Priority { get; set; }
            
            /// <inheritdoc/>
            public IQueryable<User> ApplyFilter(IQueryable<User> source)
            {
                return source.Where(whereExpression);
            }
        }

        static User()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        
        /// <summary>
        /// Called by the by the static constructor for <see cref="PersistableTypeRegistry{TPersisted}"/>
        /// to perform any required persistable type initialization.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Registers the type filter so that queries over User only match documents tagged with
            // PersistedType.
            DocumentFilterManager.SetFilter(new UserFilter());
        }

        /// <summary>
        /// Creates a <see cref="User" /> instance from the JSON text passed.
        /// in the JSON.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>
        /// The parsed <see cref="User" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="jsonText" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new User CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The constructor only stores the parsed object. Properties keep their defaults until
            // __Load reads them.
            var user = new User(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // __Load throws ArgumentNullException when the document has no __T property.
            user.__Load();
            return user;
        }

        /// <summary>
        /// Creates a <see cref="User" /> instance from a <see cref="JObject" />.
        /// in the JSON.
        /// </summary>
        /// <param name="jObject">The input JSON object.</param>
        /// <returns>
        /// The parsed <see cref="User" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="jObject" /> is <c>null</c>.</exception>
        /// <remarks>
        /// <note>
        /// Changes made to this <see cref="User" /> instance will also
        /// be reflected in the <paramref name="jObject"/> instance passed.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static new User CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // No copy is made: the instance and the caller's object share state, and every later
            // __Save writes into the caller's object.
            var user = new User(jObject);

            user.__Load();
            return user;
        }

        /// <summary>
        /// Creates a <see cref="User" /> instance by loading it from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>
        /// The parsed <see cref="User" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new User CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            User user;

            // leaveOpen is true, so disposing the reader leaves the stream open and still owned by
            // the caller. Byte order mark detection is off, so the given encoding decides how the
            // text is read.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // Delegates to the string overload, so an empty stream throws
                // ArgumentNullException.
                user = CreateFrom(reader.ReadToEnd());
            }

            user.__Load();
            return user;
        }

        /// <summary>
        /// Creates a <see cref="User" /> instance by loading it from a byte buffer.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>
        /// The parsed <see cref="User" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="bytes" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new User CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are always decoded as UTF-8. An empty array becomes an empty string and
            // throws ArgumentNullException.
            var user = CreateFrom(Encoding.UTF8.GetString(bytes));

            user.__Load();
            return user;
        }

        /// <summary>
        /// Creates a <see cref="User" /> instance by loading it from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>
        /// The parsed <b>object</b> that will be a <see cref="User" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public new static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            User user;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // Same leaveOpen and empty-input rules as the synchronous overload. The result is
                // typed as object, so callers must cast it to User.
                user = CreateFrom(await reader.ReadToEndAsync());
            }

            user.__Load();
            return user;
        }

        /// <summary>
        /// Creates a <see cref="User" /> value based on a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The <see cref="User" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new User CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // An empty JsonText is rejected by the string overload, and the exception names
            // "jsonText".
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <b>true</b> if a <see cref="User" /> instance is considered to be the same
        /// autogenerated type instalce by comparing the object's <b>__T</b> property.
        /// </summary>
        /// <param name="instance">The tested instance.</param>
        /// <returns>
        /// <b>true</b> if the instance <b>__T</b> property has
        /// <see cref="User.PersistedType" />, <b>false</b> otherwise or when
        /// <paramref name="instance" /> is <c>null</c>.
        /// </returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Only the type tag is compared, so any IPersistableType whose __T is "u" matches,
            // whatever its CLR type.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a persisted type document key for a document with the specified key property values.
        /// </summary>
        /// <param name="args">The key property values.</param>
        /// <returns>The key string for the instance.</returns>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // The key is built from the type tag and the given values. CreateKey(id) matches
            // GetKey() for a user with that Id, since both pass "u" and the Id.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// <para>
        /// <b>WARNING:</b> <b>USING THIS OPERATOR TO COMPARE LARGE, NESTED DOCUMENTS CAN BE SLOW.</b>
        /// </para>
        /// <para>
        /// Compares two <see cref="User" /> instances for equality.  This is performed 
        /// by comparing the instances as serialized JSON objects.
        /// </para>
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><b>true</b> if the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(User value1, User value2)
        {
            var isNull1 = object.ReferenceEquals(value1, null);
            var isNull2 = object.ReferenceEquals(value2, null);

            // Two nulls are equal and exactly one null is unequal. Only two non-null values reach
            // Equals and its two saves.
            if (isNull1 == isNull2)
            {
                return isNull1 ? true : value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// <para>
        /// <b>WARNING:</b> <b>USING THIS OPERATOR TO COMPARE LARGE, NESTED DOCUMENTS CAN BE SLOW.</b>
        /// </para>
        /// <para>
        /// Determines whether two <see cref="User" /> instances are not equal.  This is performed 
        /// by comparing the instances as serialized JSON objects.
        /// </para>
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><b>true</b> if the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(User value1, User value2)
        {
            // Negates ==, so it has the same cost and the same save side effects.
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Holds the JSON object underlying the <see cref="User" /> instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public User()
        {
            // Setting __T fills the cache, so the getter returns "u" without reading the empty
            // object.
            this.__T  = PersistedType;
            this.__O  = new JObject();
        }

        /// <summary>
        /// Constructor that supports "upcasting" an existing object to this type
        /// while sharing the same underlying data and object references. 
        /// </summary>
        /// <param name="jObject">The underlying JSON object.</param>
        /// <remarks>
        /// <note>
        /// Changes made to this <see cref="User" /> instance will also
        /// be reflected in the parent object instance.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        protected User(JObject jObject)
        {
            // This tag is replaced by the document's own __T when __Load runs.
            this.__T   = PersistedType;
            this.__O  = jObject;
        }

        //---------------------------------------------------------------------
        // JSON property accessors

        private string __Id;

        /// <summary>
        /// <b>required</b> <b>persisted key</b> Document type persistence key property.  This is invariantly defined by concatenating 
        /// <b>"u"</b> with these: Id
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return __Id; }
            // Setters raise PropertyChanged only when the value actually changes. Strings compare
            // by value.
            set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
        }

        private string __FirstName = null;

        /// <summary>
        /// <b>optional</b> 
        /// </summary>
        [JsonProperty(PropertyName = "FirstName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string FirstName
        {
            get { return __FirstName; }
            set { if (value != __FirstName) { __FirstName = value; RaisePropertyChanged(); } }
        }

        private string __LastName = null;

        /// <summary>
        /// <b>optional</b> 
        /// </summary>
        [JsonProperty(PropertyName = "LastName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string LastName
        {
            get { return __LastName; }
            set { if (value != __LastName) { __LastName = value; RaisePropertyChanged(); } }
        }

        private Phone __Phone;

        /// <summary>
        /// <b>required</b> The user's phone number.
        /// </summary>
        [JsonProperty(PropertyName = "Phone", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public Phone Phone
        {
            get { return __Phone; }
            set { if (value != __Phone) { __Phone = value; RaisePropertyChanged(); } }
        }

        private Email __Email;

        /// <summary>
        /// <b>optional</b> The user's email address.
        /// </summary>
        [JsonProperty(PropertyName = "Email", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Email Email
        {
            get { return __Email; }
            set { if (value != __Email) { __Email = value; RaisePropertyChanged(); } }
        }

        private ObservableCollection<StreetAddress> __Addresses = null;

        /// <summary>
        /// <b>optional</b> The user's street addresses.
        /// </summary>
        [JsonProperty(PropertyName = "Addresses", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<StreetAddress> Addresses
        {
            get { return __Addresses; }
            // Collections compare by reference, so assigning the same collection raises nothing.
            // Adding or removing items notifies only through the collection, never through this
            // property.
            set { if (value != __Addresses) { __Addresses = value; RaisePropertyChanged(); } }
        }

        private ObservableCollection<UserDevice> __Devices = null;

        /// <summary>
        /// <b>optional</b> A record of the user's devices.
        /// </summary>
        [JsonProperty(PropertyName = "Devices", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<UserDevice> Devices
        {
            get { return __Devices; }
            set { if (value != __Devices) { __Devices = value; RaisePropertyChanged(); } }
        }

        private ObservableCollection<string> __InstallationIds = null;

        /// <summary>
        /// <b>optional</b> User installation ID's.
        /// </summary>
        [JsonProperty(PropertyName = "InstallationIds", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> InstallationIds
        {
            get { return __InstallationIds; }
            set { if (value != __InstallationIds) { __InstallationIds = value; RaisePropertyChanged(); } }
        }

        private DateTime __LastActive = DateTime.MinValue;

        /// <summary>
        /// <b>optional</b> The last time the user was active on the platform.
        /// </summary>
        [JsonProperty(PropertyName = "LastActive", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime LastActive
        {
            get { return __LastActive; }
            set { if (value != __LastActive) { __LastActive = value; RaisePropertyChanged(); } }
        }

        private DateTime __SignupDate = DateTime.MinValue;

        /// <summary>
        /// <b>optional</b> Time when the user signed up.  The value of <c>DateTime.MinValue</c> indicates that this is unknown.
        /// </summary>
        [JsonProperty(PropertyName = "SignupDate", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime SignupDate
        {
            get { return __SignupDate; }
            set { if (value != __SignupDate) { __SignupDate = value; RaisePropertyChanged(); } }
        }

        private UserRole __UserRole = UserRole.Unknown;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "UserRole", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public UserRole UserRole
        {
            get { return __UserRole; }
            set { if (value != __UserRole) { __UserRole = value; RaisePropertyChanged(); } }
        }

        private SMSVerification __SMSVerification = null;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "SMSVerification", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public SMSVerification SMSVerification
        {
            get { return __SMSVerification; }
            set { if (value != __SMSVerification) { __SMSVerification = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Extracts the member property values from the underlying <c>JObject</c> instance
        /// or from an optional source object.  
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived">
        /// Optionally indicates that a derived type is inheriting this method and
        /// that it shouldn't check the <b>__T</b> property for the derived type.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the underlying object, and every later __Save writes into
            // that object.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A key missing from the document leaves the current property value as it is rather
            // than resetting it to its default. Loading into an instance that already holds values
            // therefore keeps any value the document doesn't mention.
            var jProperty = __O.Property("Id");

            if (jProperty != null)
            {
                this.Id = (string)jProperty.Value;
            }

            jProperty = __O.Property("FirstName");
            if (jProperty != null)
            {
                this.FirstName = (string)jProperty.Value;
            }

            jProperty = __O.Property("LastName");
            if (jProperty != null)
            {
                this.LastName = (string)jProperty.Value;
            }

            jProperty = __O.Property("Phone");
            if (jProperty != null)
            {
                this.Phone = jProperty.Value.ToObject<Phone>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("Email");
            if (jProperty != null)
            {
                this.Email = jProperty.Value.ToObject<Email>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("Addresses");
            if (jProperty != null)
            {
                this.Addresses = jProperty.Value.ToObject<ObservableCollection<StreetAddress>>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("Devices");
            if (jProperty != null)
            {
                this.Devices = jProperty.Value.ToObject<ObservableCollection<UserDevice>>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("InstallationIds");
            if (jProperty != null)
            {
                this.InstallationIds = jProperty.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("LastActive");
            if (jProperty != null)
            {
                this.LastActive = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("SignupDate");
            if (jProperty != null)
            {
                this.SignupDate = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("UserRole");
            if (jProperty != null)
            {
                this.UserRole = jProperty.Value.ToObject<UserRole>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("SMSVerification");
            if (jProperty != null)
            {
                this.SMSVerification = jProperty.Value.ToObject<SMSVerification>(RoundtripDataHelper.Serializer);
            }

            if (!isDerived)
            {
                jProperty = __O.Property("__T");
                if (jProperty == null)
                {
                    // This check runs only after every mapped property has been read, so a
                    // document without __T throws after this instance has already taken the new
                    // values. Derived types pass isDerived to skip it.
                    throw new ArgumentNullException("[User.__T] property is required when deserializing.");
                }

                // The tag is stored as found and never compared with PersistedType, so a document
                // tagged for another type loads without error. The next __Save overwrites the tag
                // in the document with "u".
                this.__T = (string)jProperty.Value;
            }
        }

        /// <summary>
        /// Write the current instance back to the underlying <c>JObject</c> instance (letting 
        /// it reflect the changes made to other property values after the instance was constructed.
        /// This is normally only called before the instance is serialized back to a JSON string, 
        /// byte buffer or stream.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // This method only touches the keys it maps, so unmapped properties in the underlying
            // object survive a load and save unchanged.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id is required and written even when it is null, which stores a JSON null. Optional
            // values below are removed when they equal their defaults, so the document carries
            // only values that were set.
            this.__O["Id"] = this.Id;

            if (this.FirstName == null)
            {
                if (__O.Property("FirstName") != null)
                {
                    __O.Remove("FirstName");
                }
            }
            else
            {
                this.__O["FirstName"] = this.FirstName;
            }

            if (this.LastName == null)
            {
                if (__O.Property("LastName") != null)
                {
                    __O.Remove("LastName");
                }
            }
            else
            {
                this.__O["LastName"] = this.LastName;
            }

            // Phone is required and is always written, with no null check.
            this.__O["Phone"] = RoundtripDataHelper.FromObject(this.Phone, typeof(User), nameof(this.Phone));

            if (this.Email == null)
            {
                if (__O.Property("Email") != null)
                {
                    __O.Remove("Email");
                }
            }
            else
            {
                this.__O["Email"] = RoundtripDataHelper.FromObject(this.Email, typeof(User), nameof(this.Email));
            }

            if (this.Addresses == null)
            {
                if (__O.Property("Addresses") != null)
                {
                    __O.Remove("Addresses");
                }
            }
            else
            {
                this.__O["Addresses"] = RoundtripDataHelper.FromObject(this.Addresses, typeof(User), nameof(this.Addresses));
            }

            if (this.Devices == null)
            {
                if (__O.Property("Devices") != null)
                {
                    __O.Remove("Devices");
                }
            }
            else
            {
                this.__O["Devices"] = RoundtripDataHelper.FromObject(this.Devices, typeof(User), nameof(this.Devices));
            }

            if (this.InstallationIds == null)
            {
                if (__O.Property("InstallationIds") != null)
                {
                    __O.Remove("InstallationIds");
                }
            }
            else
            {
                this.__O["InstallationIds"] = RoundtripDataHelper.FromObject(this.InstallationIds, typeof(User), nameof(this.InstallationIds));
            }

            // DateTime.MinValue equals default(DateTime), so the "unknown" value is left out of
            // the document rather than stored. It reads back as MinValue because the field starts
            // there.
            if (this.LastActive == default(DateTime))
            {
                if (__O.Property("LastActive") != null)
                {
                    __O.Remove("LastActive");
                }
            }
            else
            {
                this.__O["LastActive"] = RoundtripDataHelper.FromObject(this.LastActive, typeof(User), nameof(this.LastActive));
            }

            if (this.SignupDate == default(DateTime))
            {
                if (__O.Property("SignupDate") != null)
                {
                    __O.Remove("SignupDate");
                }
            }
            else
            {
                this.__O["SignupDate"] = RoundtripDataHelper.FromObject(this.SignupDate, typeof(User), nameof(this.SignupDate));
            }

            // UserRole.Unknown is both the field's starting value and the omitted value, so a
            // missing key and the default role load the same.
            if (this.UserRole == UserRole.Unknown)
            {
                if (__O.Property("UserRole") != null)
                {
                    __O.Remove("UserRole");
                }
            }
            else
            {
                this.__O["UserRole"] = RoundtripDataHelper.FromObject(this.UserRole, typeof(User), nameof(this.UserRole));
            }

            if (this.SMSVerification == null)
            {
                if (__O.Property("SMSVerification") != null)
                {
                    __O.Remove("SMSVerification");
                }
            }
            else
            {
                this.__O["SMSVerification"] = RoundtripDataHelper.FromObject(this.SMSVerification, typeof(User), nameof(this.SMSVerification));
            }

            // We need to ensure that this is always stored:

            this.__O["__T"] = PersistedType;

            return __O;
        }

        /// <summary>
        /// serializes the value as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text match the current properties. It also writes those
            // values into the underlying object.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes this model as JSON text given the indentation option.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> for indented output.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Serializes this model to a <c>JObject</c>.
        /// </summary>
        /// <returns>The JSON text.</returns>
        /// <remarks>
        /// This method clones the underlying <c>JObject</c> so changes made to the
        /// returned instance will not by reflected by this model and vice versa.
        /// </remarks>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // The clone is taken after saving, so it holds the current values, and later edits on
            // either side stay separate.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the value as a byte buffer.
        /// </summary>
        /// <returns>The UTF-8 encoded buffer.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the current model instance.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public User DeepClone()
        {
            this.__Save();

            // The clone still carries __T because __Save just wrote it. The __Load inside
            // CreateFrom requires that tag.
            return User.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// <para>
        /// Casts the current instance from this base class type to a derived type.
        /// </para>
        /// <note>
        /// Changes to the parent instance will also be reflected in the cast instance and vice versa.
        /// </note>
        /// </summary>
        /// <typeparam name="T">The base type.</typeparam>
        /// <param name="noClone">
        /// Optionally indicates that the current instance will be cast without cloning
        /// the underlying JSON object representation.  This defaults to <c>false</c>
        /// which means the JSON object will be cloned before being cast.  Passing <c>true</c>
        /// will improve performance due to not cloning but means that changes to the original
        /// and cast instance will be reflected in both versions.
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <remarks>
        /// <note>
        /// The current instance will be updated with the latest property values before being cast.
        /// </note>
        /// <note>
        /// This method clones the underlying <c>JObject</c> so changes made to the
        /// parent or derived instances will not by reflected between each other.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : User, IRoundtripData
        {
            this.__Save();

            // With noClone the derived instance wraps this same object, so saves from either side
            // overwrite each other's values.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares two <see cref="User" /> instances for equality.  This is performed
        /// by comparing the objects as serialized JSON objects.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>
        /// <b>true</b> if the objects are equal.
        /// </returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // Comparing an instance with itself returns true without saving either side.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // A derived instance also passes this cast, so it can equal a User when their
            // documents match.
            var other = obj as User;

            if (other == null)
            {
                return false;
            }

            // Persist any recent changes.

            this.__Save();
            // Both saves write into the underlying objects. Comparing therefore updates any
            // JObject shared through CreateFrom(JObject) or ToDerived(true).
            other.__Save();

            // The whole document is compared, including __T and unmapped properties, so two users
            // with identical mapped values can still differ. Key order does not affect the result.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Only Id feeds the hash. That stays consistent with Equals, because documents that
            // compare equal carry the same saved Id. A null Id hashes to 0, and 0 ^ h is h, so a
            // set Id hashes to its own string hash. Changing Id changes the hash, so don't change
            // it while the instance sits in a hash-based collection.
            var tHash = 0;

            if (Id != null)
            {
                tHash = tHash ^ Id.GetHashCode();
            }

            return tHash;
        }

        // Strong-typed persisted document type access.

        private string cachedT;

        /// <summary>
        /// Required document type property.  This is always set to the string <b>"u"</b>.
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

                // Both constructors set the cache, so this read and the "u" fallback run only
                // after __T was set to null.
                cachedT = (string)__O["__T"];
                if (cachedT != null)
                {
                    return cachedT;
                }

                return "u";
            }

            set
            {
                // Only the cache changes. __Save always writes PersistedType, so a value set here
                // is never persisted, though SameTypeAs sees it in memory.
                this.cachedT = value;
            }
        }

        /// <summary>
        /// Returns the persistence type document type key for this instance.
        /// </summary>
        /// <returns>The instance key.</returns>
        /// <exception cref="NotSupportedException">Thrown when the model does not support persistence.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A key needs an Id. A user whose Id was never set or loaded can't be keyed.
            if (__Id == null)
            {
                throw new NotSupportedException($"Persistence key property [{nameof(Id)}] cannot be NULL.");
            }

            // This literal must stay equal to PersistedType, or GetKey and CreateKey(id) would
            // produce different keys for the same Id.
            return RoundtripDataHelper.GetPersistedKey("u", __Id);
        }

        /// <summary>
        /// Serializes the value as JSON UTF-8 encoded byte sequence and writes the
        /// it to a stream.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the StreamWriter leaves the stream passed in open, so the caller can
            // use it afterward. StreamWriter's default encoding is UTF-8 without a byte order
            // mark.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the value as JSON UTF-8 encoded byte sequence and writes the
        /// it to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        /// <returns>The tracking <see cref="Task"/>.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // From here on, continuations don't return to the caller's synchronization context.
            await SyncContext.ClearAsync;

            this.__Save();
            // JToken.ToString() produces indented JSON, so these bytes differ in whitespace from
            // WriteJsonTo. The stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
