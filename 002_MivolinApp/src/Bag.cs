using System;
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
    /// Each instance wraps a JSON object (__O) and mirrors its fields in typed properties. __Save
    /// pushes property values into __O and __Load pulls them back out, so __O lags behind property
    /// changes until __Save runs.
    /// </summary>
    public class Bag : NotifyPropertyChanged, IRoundtripData, IPersistableType<Bag>
    {
        /// <summary>
        /// Specifies the value of the <see cref="IPersistableType.__T" /> property.
        /// </summary>
        public const string PersistedType = "b";

        /// <summary>
        /// One-time static initializer for this class.
        /// </summary>
        static Bag()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <inheritdoc/>
        public static void PersistableInitialize()
        {
            // Registers BagFilter below so that LINQ queries over Bag documents match only those
            // whose __T equals PersistedType.
            DocumentFilterManager.SetFilter(new BagFilter());
        }

        /// <summary>
        /// Creates an instance given its serialized JSON representation.
        /// </summary>
        /// <param name="jsonText">The serialized JSON representation.</param>
        /// <returns>The deserialized instance.</returns>
        /// <exception cref="ArgumentException">Thrown if the instance is not a match for this data model.</exception>
        public static Bag CreateFrom(string jsonText)
        {
            // Both null and empty text are rejected with ArgumentNullException, which is still an
            // ArgumentException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new Bag(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // The constructor only attaches the object. The fields stay at their defaults until
            // __Load copies them out and requires __T.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source object.</param>
        /// <returns>The deserialized instance.</returns>
        public static Bag CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new Bag(jObject);

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies the text encoding.  This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The deserialized instance.</returns>
        public static Bag CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Bag instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed. The given
            // encoding is used as-is, because byte order marks are not used to pick one. The whole
            // stream is read before parsing.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom(string) has already loaded the instance. This call re-reads the same __O,
            // so the fields come out the same.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates an instance from a <see cref="byte" /> array holding UTF-8 encoded JSON text.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The deserialized instance.</returns>
        public static Bag CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, whatever encoding the text was written in.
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
            // Leaves the caller's synchronization context so the read and parse below don't resume
            // on it, for example on a UI thread. The result is typed object and must be cast to
            // Bag.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Bag instance;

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
        public static Bag CreateFrom(JsonResponse response)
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

            // For a loaded instance, __T holds the tag read from the document, so this tests the
            // stored type rather than the CLR type.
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
            // GetKey calls the same helper with PersistedType and the Id, so pass the Id here to
            // address a stored Bag.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Implements the equality operator returning true if the
        /// serialized instances are identical.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        public static bool operator ==(Bag value1, Bag value2)
        {
            // Casting to object compares references. Using == on Bag here would call this operator
            // again and recurse.
            var isNull  = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            if (isNull || isNull2)
            {
                // Two nulls are equal; null and non-null are not.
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
        public static bool operator !=(Bag value1, Bag value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        private string __Id;
        private string __AccountId;
        private string __PrettyId;
        /// <summary>
        /// Until set or loaded, this holds the BagType value whose number is zero.
        /// </summary>
        private BagType __Type;
        private string __LastUsed;

        /// <summary>
        /// The underlying JSON object for this instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Bag()
        {
            // The setter only caches the tag; __Save writes PersistedType into __O independently.
            this.__T   = PersistedType;
            this.__O   = new JObject();

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="jObject">The JSON representation.</param>
        protected Bag(JObject jObject)
        {
            this.__T   = PersistedType;
            this.__O   = jObject;

        }

        /// <summary>
        /// The JsonProperty settings shape Newtonsoft serialization of the object itself. __Load
        /// and __Save read and write __O by hand and do not consult them.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get
            {


                return this.__Id;
            }
            set
            {
                // Strings compare by value, so PropertyChanged fires only on an actual change.
                // Setting the same text again raises nothing.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }


        

        [JsonProperty(PropertyName = "AccountId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string AccountId
        {
            get
            {


                return this.__AccountId;
            }
            set
            {
                if (value != __AccountId)
                {
                    __AccountId = value;
                    RaisePropertyChanged("AccountId");
                }
            }
        }


        

        [JsonProperty(PropertyName = "PrettyId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string PrettyId
        {
            get
            {


                return this.__PrettyId;
            }
            set
            {
                if (value != __PrettyId)
                {
                    __PrettyId = value;
                    RaisePropertyChanged("PrettyId");
                }
            }
        }


        

        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public BagType Type
        {
            get
            {


                return this.__Type;
            }
            set
            {
                if (value != __Type)
                {
                    __Type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }


        

        /// <summary>
        /// Unlike the other fields, LastUsed is dropped from the document when null instead of
        /// being stored as a JSON null.
        /// </summary>
        [JsonProperty(PropertyName = "LastUsed", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string LastUsed
        {
            get
            {


                return this.__LastUsed;
            }
            set
            {
                if (value != __LastUsed)
                {
                    __LastUsed = value;
                    RaisePropertyChanged("LastUsed");
                }
            }
        }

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
            // A passed source replaces __O outright. Without one, the existing __O is kept, or an
            // empty one is made so the reads below never see null.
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

            // A missing key leaves the current value in place. Reloading over an already-populated
            // instance therefore keeps old values for any keys the document lacks.
            if (property != null)
            {
                // The explicit JToken cast turns a JSON null into a null string.
                this.Id = (string)property.Value;
            }


            property = __O.Property("AccountId");

            if (property != null)
            {
                this.AccountId = (string)property.Value;
            }


            property = __O.Property("PrettyId");

            if (property != null)
            {
                this.PrettyId = (string)property.Value;
            }


            property = __O.Property("Type");

            if (property != null)
            {
                // The enum is converted through RoundtripDataHelper.Serializer rather than a cast,
                // so its stored form follows that serializer's settings.
                this.Type = property.Value.ToObject<BagType>(RoundtripDataHelper.Serializer);
            }


            property = __O.Property("LastUsed");

            if (property != null)
            {
                this.LastUsed = (string)property.Value;
            }


            // Derived classes load __T themselves, so the check is skipped for them. For Bag
            // itself, a document without __T is rejected.
            if (!isDerived)
            {
                property = __O.Property("__T");

                if (property == null)
                {
                    throw new ArgumentNullException("[Bag.__T] property is required when deserializing.");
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

            // Null values are written as JSON nulls, so after a save Id, AccountId and PrettyId
            // are always present as keys.
            this.__O["Id"] = this.Id;

            this.__O["AccountId"] = this.AccountId;

            this.__O["PrettyId"] = this.PrettyId;

            this.__O["Type"] = RoundtripDataHelper.FromObject(this.Type, typeof(Bag), "Type");

            // Removing the key makes "absent" and "null" equivalent for LastUsed, matching its
            // IgnoreAndPopulate setting.
            if (LastUsed == null)
            {
                if (__O.Property("LastUsed") != null)
                {
                    __O.Remove("LastUsed");
                }
            }
            else
            {
                this.__O["LastUsed"] = this.LastUsed;
            }


            // The tag written is always PersistedType, even if __T was loaded as something else,
            // so a saved Bag always passes BagFilter.
            __O["__T"] = PersistedType;

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into its text encoded JSON form.
        /// </summary>
        /// <returns>The JSON text representation.</returns>
        public override string ToString()
        {
            // Saving first makes pending property changes part of the text.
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

            // Returns a clone, so edits to the result don't reach this instance's __O.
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
        public Bag DeepClone()
        {
            __Save();

            // Cloning keeps the new instance from sharing __O with this one.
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
            where T : Bag, IRoundtripData
        {
            __Save();

            // With noClone the new instance receives this instance's own __O, so later edits
            // through either object change the same JSON.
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

            var other = obj as Bag;

            if (other == null)
            {
                return false;
            }

            // Both sides are saved first so that unsaved property changes count. This writes into
            // each instance's __O, so comparing is not read-only.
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
            // Only Id is hashed. Equal instances have identical JSON and so the same Id, which
            // keeps this consistent with Equals. Bags that differ only in other fields share a
            // hash. Changing Id changes the hash, so change it only while the instance is outside
            // hash-based collections.
            var hash = 0;

            if (Id != null)
            {
                hash ^= Id.GetHashCode();
            }


            return hash;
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
                // The constructors set the tag, so the cache normally answers. __O is consulted
                // only after __T has been set to null.
                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                this.cachedT = (string)this.__O["__T"];

                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // With neither a cached nor a stored tag, PersistedType is reported but not
                // cached.
                return PersistedType;
            }

            set
            {
                this.cachedT = value;
            }
        }
        private string cachedT;

        /// <summary>
        /// Returns the string key used to persist the instance in the database.
        /// </summary>
        /// <returns>The key.</returns>
        public string GetKey()
        {
            // Only null is rejected; an empty Id still yields a key.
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

            // Disposing the JsonTextWriter also closes the StreamWriter, because Newtonsoft's
            // CloseOutput defaults to true, but the StreamWriter leaves the caller's stream open.
            // The text is written as UTF-8 without a byte order mark.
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
            // JObject.ToString() produces indented JSON, so this output can differ in whitespace
            // from WriteJsonTo and ToString(). Unlike WriteJsonTo, this leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        /// <summary>
        /// Restricts queries to documents of this type.
        /// </summary>
        private class BagFilter : IDocumentFilter<Bag>
        {
            private static Expression<Func<Bag, bool>> whereExpression;

            static BagFilter()
            {
                // Built once per type and shared by every filter instance and query.
                whereExpression = p => p.__T == PersistedType;
            }

            /// <summary>
            /// Never assigned here, so it stays 0.
            /// </summary>
            public int Priority { get; set; }

            public IQueryable<Bag> ApplyFilter(IQueryable<Bag> source)
            {
                return source.Where(whereExpression);
            }
        }
    }
}
