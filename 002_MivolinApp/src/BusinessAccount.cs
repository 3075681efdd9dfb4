using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Linq;
using Couchbase.Linq.Filters;
using Neon.Common;
using Neon.Cryptography;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Follows the same JSON-backed pattern as Bag, except that Id defaults to "" and the
    /// collections are serialized whole on every save.
    /// </summary>
    public class BusinessAccount : NotifyPropertyChanged, IRoundtripData, IPersistableType<BusinessAccount>
    {
        /// <summary>
        /// Specifies the value of the <see cref="IPersistableType.__T" /> property.
        /// </summary>
        public const string PersistedType = "ba";

        /// <summary>
        /// One-time static initializer for this class.
        /// </summary>
        static BusinessAccount()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <inheritdoc/>
        public static void PersistableInitialize()
        {
            // Registers BusinessAccountFilter so that queries for this type match only documents
            // whose __T equals PersistedType.
            DocumentFilterManager.SetFilter(new BusinessAccountFilter());
        }

        /// <summary>
        /// Creates an instance given its serialized JSON representation.
        /// </summary>
        /// <param name="jsonText">The serialized JSON representation.</param>
        /// <returns>The deserialized instance.</returns>
        /// <exception cref="ArgumentException">Thrown if the instance is not a match for this data model.</exception>
        public static BusinessAccount CreateFrom(string jsonText)
        {
            // Null and empty text both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new BusinessAccount(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // __Load here also requires the document to carry __T.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source object.</param>
        /// <returns>The deserialized instance.</returns>
        public static BusinessAccount CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new BusinessAccount(jObject);

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The deserialized instance.</returns>
        public static BusinessAccount CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            BusinessAccount instance;

            // leaveOpen leaves the stream with the caller. The given encoding, or UTF-8 if none is
            // given, is used without byte order mark detection.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // The instance was already loaded by CreateFrom(string); this repeats the load from
            // the same __O.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="byte" /> array holding UTF-8 encoded JSON text.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The deserialized instance.</returns>
        public static BusinessAccount CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// <b>(ASYNC)</b> Creates an instance from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The deserialized instance.</returns>
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Detaches from the caller's synchronization context before reading. The result is
            // typed object and must be cast to BusinessAccount.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            BusinessAccount instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The deserialized instance.</returns>
        public static BusinessAccount CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Checks whether the instance is the same type as this class.
        /// </summary>
        /// <param name="instance">Specifies the instance being tested.</param>
        /// <returns><c>true</c> if the instance is the same type as this class.</returns>
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Compares the stored tag, so a Bag document never matches here.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Combines the type name with provided key arguments to yield
        /// a persistance key to be used to persist the instance.
        /// </summary>
        /// <param name="args">The key arguments.</param>
        /// <returns>The key.</returns>
        public static string CreateKey(params object[] args)
        {
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Implements the equality operator returning true if the
        /// serialized instances are identical.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        public static bool operator ==(BusinessAccount value1, BusinessAccount value2)
        {
            // The object casts keep these null checks from re-entering this operator.
            var isNull  = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            if (isNull || isNull2)
            {
                return isNull && isNull2;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the equality operator returning true if the
        /// serialized instances are different.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are not equal.</returns>
        public static bool operator !=(BusinessAccount value1, BusinessAccount value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// The underlying JSON object for this instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Id starts as "" rather than null. This matches the DefaultValue on the property and the
        /// "" that __Load assigns when the key is missing.
        /// </summary>
        private string __Id = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        public BusinessAccount()
        {
            // Only caches the tag; __O gets its __T from __Save.
            this.__T   = PersistedType;
            this.__O   = new JObject();

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="jObject">The JSON representation.</param>
        protected BusinessAccount(JObject jObject)
        {
            this.__T   = PersistedType;
            this.__O   = jObject;

        }

        /// <summary>
        /// With IgnoreAndPopulate and a default of "", an empty Id is treated as absent: __Save
        /// removes the key and __Load restores "".
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        [DefaultValue("")]
        public string Id
        {
            get
            {


                return __Id;
            }
            set
            {
                // Strings compare by value, so the notification fires only on an actual change.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }


        

        /// <summary>
        /// Null until set or loaded. A document without Users loads with Users null.
        /// </summary>
        [JsonProperty(PropertyName = "Users", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public ObservableCollection<AccountUser> Users
        {
            get
            {


                return this.__Users;
            }
            set
            {
                // The setter compares references, so adding to or removing from the collection
                // raises no change for Users itself. __Save re-serializes the collection each
                // time, so such edits are still saved.
                if (value != this.__Users)
                {
                    this.__Users = value;
                    RaisePropertyChanged("Users");
                }
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<AccountUser> __Users;

        

        /// <summary>
        /// Addresses, Phones and Emails behave like Users: null until set or loaded, and omitted
        /// from the document while null.
        /// </summary>
        [JsonProperty(PropertyName = "Addresses", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<StreetAddress> Addresses
        {
            get
            {


                return this.__Addresses;
            }
            set
            {
                if (value != this.__Addresses)
                {
                    this.__Addresses = value;
                    RaisePropertyChanged("Addresses");
                }
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<StreetAddress> __Addresses;

        

        [JsonProperty(PropertyName = "Phones", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Phone> Phones
        {
            get
            {


                return this.__Phones;
            }
            set
            {
                if (value != this.__Phones)
                {
                    this.__Phones = value;
                    RaisePropertyChanged("Phones");
                }
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<Phone> __Phones;

        

        [JsonProperty(PropertyName = "Emails", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> Emails
        {
            get
            {


                return this.__Emails;
            }
            set
            {
                if (value != this.__Emails)
                {
                    this.__Emails = value;
                    RaisePropertyChanged("Emails");
                }
            }
        }
        private ObservableCollection<string> __Emails;

        

        /// <summary>
        /// Removed from the document when null, like the collections.
        /// </summary>
        [JsonProperty(PropertyName = "InternalPrivateNotes", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string InternalPrivateNotes
        {
            get
            {


                return this.__InternalPrivateNotes;
            }
            set
            {
                if (value != __InternalPrivateNotes)
                {
                    __InternalPrivateNotes = value;
                    RaisePropertyChanged("InternalPrivateNotes");
                }
            }
        }
        private string __InternalPrivateNotes;

        /// <summary>
        /// <para>
        /// For use by derived implementations to load an instance from a <see cref="JObject" />
        /// instance.  You can pass the source object or have <see cref="__Load" /> initialize 
        /// the local instance's <see cref="__O" /> property.
        /// </para>
        /// <para>
        /// Generally, a derived type implementation need only initialize their <see cref="__O" />
        /// property and set any special defaults before calling <see cref="__Load" /> to deserialize
        /// the JSON.
        /// </para>
        /// </summary>
        /// <param name="source">Optionally specifies the source JSON object or <c>null</c>.</param>
        /// <param name="isDerived">Optionally passed as <c>true</c> for derived class implementations.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A passed source replaces __O; otherwise the current __O is reused, or created if
            // missing.
            if (source != null)
            {
                __O = source;
            }
            else if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty property;

            property = __O.Property("Id");

            if (property != null)
            {
                // A JSON null gives Id null, not "". __Save then writes it back as null, since
                // only "" is dropped.
                this.Id = (string)property.Value;
            }
            else
            {
                // Unlike the other fields, a missing Id is reset rather than left as it was, so
                // every load settles Id.
                this.Id = "";
            }

            property = __O.Property("Users");

            // Missing collection keys leave the current collections in place. A present key always
            // replaces the collection with a new one deserialized through
            // RoundtripDataHelper.Serializer, so references handed out before the load no longer
            // track the instance.
            if (property != null)
            {
                this.Users = property.Value.ToObject<ObservableCollection<AccountUser>>(RoundtripDataHelper.Serializer);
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
                this.Emails = property.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("InternalPrivateNotes");

            if (property != null)
            {
                this.InternalPrivateNotes = (string)property.Value;
            }

            // Derived classes read __T themselves; here a document without it throws.
            if (!isDerived)
            {
                property = __O.Property("__T");

                if (property == null)
                {
                    throw new ArgumentNullException("[BusinessAccount.__T] property is required when deserializing.");
                }

                this.__T = (string)property.Value;
            }

        }

        /// <summary>
        /// Saves any changes back to the internal <see cref="JObject"/>.
        /// </summary>
        /// <returns>The internal <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Only "" is dropped; a null Id is written as a JSON null. For example, an Id of ""
            // saves with no Id key and reloads as "", while a null Id saves as "Id": null and
            // reloads as null.
            if (Id == "")
            {
                if (__O.Property("Id") != null)
                {
                    __O.Remove("Id");
                }
            }
            else
            {
                this.__O["Id"] = this.Id;
            }

            // Null collections are removed instead of stored as JSON null, so absent and null both
            // load as null.
            if (Users == null)
            {
                if (__O.Property("Users") != null)
                {
                    __O.Remove("Users");
                }
            }
            else
            {
                // The whole collection is re-serialized on every save, so in-place edits to its
                // items are picked up.
                this.__O["Users"] = RoundtripDataHelper.FromObject(this.Users, typeof(BusinessAccount), "Users");
            }

            if (Addresses == null)
            {
                if (__O.Property("Addresses") != null)
                {
                    __O.Remove("Addresses");
                }
            }
            else
            {
                this.__O["Addresses"] = RoundtripDataHelper.FromObject(this.Addresses, typeof(BusinessAccount), "Addresses");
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
                this.__O["Phones"] = RoundtripDataHelper.FromObject(this.Phones, typeof(BusinessAccount), "Phones");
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
                this.__O["Emails"] = RoundtripDataHelper.FromObject(this.Emails, typeof(BusinessAccount), "Emails");
            }

            if (InternalPrivateNotes == null)
            {
                if (__O.Property("InternalPrivateNotes") != null)
                {
                    __O.Remove("InternalPrivateNotes");
                }
            }
            else
            {
                this.__O["InternalPrivateNotes"] = this.InternalPrivateNotes;
            }


            // Always this class's tag, whatever __T holds.
            __O["__T"] = PersistedType;

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into its text encoded JSON form.
        /// </summary>
        /// <returns>The JSON text representation.</returns>
        public override string ToString()
        {
            // Saving first puts pending property changes into the text.
            __Save();

            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <inheritdoc/>
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        public JObject ToJObject()
        {
            __Save();

            // Returns a clone, so changing the result leaves this instance alone.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance into a UTF-8 encoded <see cref="byte"/> array.
        /// </summary>
        /// <returns>The <see cref="byte"/> array holding the UTF-8 encoded data.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Returns a deep copy of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public BusinessAccount DeepClone()
        {
            __Save();

            // Cloned so the copy and the original don't share __O or its collection tokens.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts a data model type instance into a derived type instance.
        /// </summary>
        /// <typeparam name="T">The target derived data model type.</typeparam>
        /// <param name="noClone">Optionally indicates that a deep clone should not be created before the conversion.</param>
        /// <returns>The new derived data model instance.</returns>
        /// <remarks>
        /// <note>
        /// This copies all properties from the original object to the new instance without applying 
        /// any of the special property value defaulting implemented by constructors and loaders.
        /// This means that the raw property values will be replicated as-is.
        /// </note>
        /// <note>
        /// This method will throw an exception if the target derived type declares
        /// a non-optional property that doesn't exist for the base instance.
        /// </note>
        /// </remarks> 
        public T ToDerived<T>(bool noClone = false)
            where T : BusinessAccount, IRoundtripData
        {
            __Save();

            // With noClone the derived instance is built on this instance's own __O, so edits
            // through either object reach the same JSON.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Tests the equality of the instance serializations.
        /// </summary>
        /// <param name="obj">Specifies the object being compared.</param>
        /// <returns><c>true</c> if the objects have the same JSON text serialization.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as BusinessAccount;

            if (other == null)
            {
                return false;
            }

            // Saving both sides writes into each __O. This is done so that unsaved changes,
            // including in-place collection edits, take part in the comparison.
            this.__Save();
            other.__Save();

            return JObject.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Returns the hash code for the instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // This always throws. A BusinessAccount cannot be a key in a Dictionary or HashSet,
            // nor be passed to anything that calls GetHashCode.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Returns the instance type name.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                // The constructors set the cache, so __O is read only after __T has been set to
                // null. If the stored tag is also missing, PersistedType is reported without being
                // cached.
                if (cachedT != null)
                {
                    return cachedT;
                }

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
        private string cachedT;

        /// <summary>
        /// Returns the string key used to persist the instance in the database.
        /// </summary>
        /// <returns>The key.</returns>
        public string GetKey()
        {
            // Id defaults to "", so it is null only when set or loaded that way. An Id of ""
            // passes and still produces a key.
            if (Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(PersistedType, Id);
        }

        /// <summary>
        /// Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">Specifies the target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter closes the StreamWriter, because CloseOutput defaults
            // to true, but the StreamWriter leaves the caller's stream open. The output is UTF-8
            // without a byte order mark.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// <b>(ASYNC)</b> Writes the instance as JSON to a stream.
        /// </summary>
        /// <param name="stream">Specifies the target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();
            // JObject.ToString() is indented, so this output differs in whitespace from
            // WriteJsonTo. Here the stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        /// <summary>
        /// Restricts queries to documents of this type.
        /// </summary>
        private class BusinessAccountFilter : IDocumentFilter<BusinessAccount>
        {
            private static Expression<Func<BusinessAccount, bool>> whereExpression;

            static BusinessAccountFilter()
            {
                // Built once and shared by all queries through this filter.
                whereExpression = p => p.__T == PersistedType;
            }

            /// <summary>
            /// Not set here, so it stays 0.
            /// </summary>
            public int Priority { get; set; }

            public IQueryable<BusinessAccount> ApplyFilter(IQueryable<BusinessAccount> source)
            {
                return source.Where(whereExpression);
            }
        }
    }
}
