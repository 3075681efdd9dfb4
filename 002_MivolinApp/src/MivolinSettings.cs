using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Neon.Common;
using Neon.Data;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Data model for <b>Mivolin/Settings</b>.
    /// </summary>
    public class MivolinSettings : NotifyPropertyChanged, IRoundtripData, IPersistableType<MivolinSettings>
    {
        //---------------------------------------------------------------------
        // Static members
    
        static MivolinSettings()
        {
            // This ensures that the [Neon.Common] assembly is loaded and also
            // verifies that the application has a [Newtonsoft.Json] package
            // reference with the correct version.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        
        /// <summary>
        /// The persisted type identifier.
        /// </summary>
        public const string PersistedType = "ls";

        /// <summary>
        /// Initializes the persisted type global state by registering its document filter.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // This must run before querying MivolinSettings. Without the filter, Couchbase Linq
            // queries on this type are not restricted by __T.
            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter<MivolinSettings>(new MivolinSettingsFilter());
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> from the JSON encoded string passed.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        [DebuggerStepThrough]
        public static MivolinSettings CreateFrom(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new MivolinSettings(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> from the <see cref="JObject"/> passed.
        /// </summary>
        /// <param name="jObject">Identifies the source object.</param>
        [DebuggerStepThrough]
        public static MivolinSettings CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is kept without a copy, so saves on this instance write into
            // it.
            var instance = new MivolinSettings(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> from the JSON encoded text in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The encoding (or <c>null</c> to use UTF-8).
        /// </param>
        [DebuggerStepThrough]
        public static MivolinSettings CreateFrom(Stream stream, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The caller keeps ownership of the stream, and the encoding is not detected from a
            // byte order mark.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> from a byte array holding UTF-8 encoded JSON text.
        /// </summary>
        /// <param name="bytes">The bytes to be parsed.</param>
        [DebuggerStepThrough]
        public static MivolinSettings CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // An empty array becomes an empty string and is rejected with ArgumentNullException by
            // CreateFrom(string).
            var instance = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> from the JSON encoded text in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The encoding (or <c>null</c> to use UTF-8).
        /// </param>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, System.Text.Encoding encoding = null)
        {
            await SyncContext.ClearAsync;

            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="MivolinSettings"/> instance populated from a <see cref="JsonResponse"/> object.
        /// </summary>
        /// <param name="response">The source response.</param>
        [DebuggerStepThrough]
        public static MivolinSettings CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether an instance is this type.
        /// </summary>
        /// <param name="instance">Specifies the instance being tested.</param>
        /// <returns>
        /// <c>true</c> if the instance is of this type or <c>false</c> if not or 
        /// if <paramref name="instance"/> is <c>null</c>.
        /// </returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Only the tag "ls" matches; a null instance or any other tag gives false.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a persistence key for this type from the arguments passed.
        /// </summary>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // This uses the same tag as GetKey, so CreateKey(Id) yields the key that GetKey
            // returns for that Id.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Performs a smart comparison of two <see cref="MivolinSettings"/> instances.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>
        /// <c>true</c> when the objects are the same or both <c>null</c>, <c>false</c> otherwise.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator ==(MivolinSettings value1, MivolinSettings value2)
        {
            var null1 = (object)value1 == null;
            var null2 = (object)value2 == null;

            if (null1 == null2)
            {
                if (null1)
                {
                    return true;
                }

                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Performs a smart inquality comparision of two <see cref="MivolinSettings"/> instances.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>
        /// <c>true</c> when the objects are the different, <c>false</c> when they are the the same.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator !=(MivolinSettings value1, MivolinSettings value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Implementation

        /// <summary>
        /// Returns the underlying <see cref="JObject"/> instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public MivolinSettings() :
            base()
        {
            // Setting __T here fills the cache, so the getter's read from __O is reached only
            // after __T has been set to null.
            __T = PersistedType;
            __O = new JObject();
        }

        /// <summary>
        /// Constructor that initializes the model with a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/> instance.</param>
        [DebuggerStepThrough]
        protected MivolinSettings(JObject jObject)
            : base()
        {
            __T = PersistedType;
            __O = jObject;
        }
        
        /// <summary>
        /// The default id gives the settings one fixed key, "mivolin-settings", unless Id is
        /// changed. The DefaultValue attribute below must stay equal to it.
        /// </summary>
        private string __Id = "mivolin-settings";
        /// <summary>
        /// Gets or sets <b>Id</b>.
        /// </summary>
        [JsonProperty(PropertyName = "Id", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        [System.ComponentModel.DefaultValue("mivolin-settings")]
        public string Id
        {
            get { return __Id; }

            set
            {
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        private ObservableCollection<Holiday> __Holidays;
        /// <summary>
        /// Gets or sets <b>Holidays</b>.
        /// </summary>
        [JsonProperty(PropertyName = "Holidays", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public ObservableCollection<Holiday> Holidays
        {
            get { return __Holidays; }

            set
            {
                // Collections are compared by reference. Assigning the same collection raises
                // nothing, and adding or removing holidays in place raises no change here, though
                // __Save still writes the current contents.
                if (value != __Holidays)
                {
                    __Holidays = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Deserializes the data model properties from the internal <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The optional <see cref="JObject"/> to be loaded or <c>null</c> to use the current <see cref="__O"/> instance.</param>
        /// <param name="isDerived">Inidicates whether we're deserializing a derived instance.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            JProperty __property;

            // Without an Id key the default id stays in place. A JSON null becomes a null Id,
            // which GetKey then rejects.
            __property = __O.Property("Id");
            if (__property != null)
            {
                Id = (string)__property.Value;
            }

            __property = __O.Property("Holidays");
            if (__property != null) Holidays = __property.Value.ToObject<ObservableCollection<Holiday>>(RoundtripDataHelper.Serializer);

            // Derived types skip the tag check and keep the __T value set by the constructor.
            if (!isDerived)
            {
                __property = __O.Property("__T");
                if (__property == null)
                {
                    // A document without __T fails to load, so every stored settings document must
                    // carry its type tag.
                    throw new ArgumentNullException("[MivolinSettings.__T] property is required when deserializing.");
                }

                __T = (string)__property.Value;
            }
        }

        /// <summary>
        /// Called before data model properties are serialized to update the internal <see cref="JObject"/> 
        /// to reflect the instance's property values.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // Id is written on every save, even when null.
            __O["Id"] = Id;
            
            if (this.Holidays == null)
            {
                if (__O.Property("Holidays") != null)
                {
                    __O.Remove("Holidays");
                }
            }
            else
            {
                __O["Holidays"] = RoundtripDataHelper.FromObject(this.Holidays, typeof(MivolinSettings), "Holidays");
            }

            // "ls" is always written, whatever __T currently holds, so a different tag loaded from
            // a document is replaced on the next save.
            __O["__T"] = PersistedType;

            return __O;
        }
        
        /// <summary>
        /// Returns the JSON encoded text representing the instance.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O);
        }

        /// <summary>
        /// Returns the JSON encoded text representing the instance.
        /// </summary>
        /// <param name="indented">Passes a flag indicating whether the output should be indented.</param>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        /// <remarks>
        /// <note>
        /// This returns a deep clone of the underlying <see cref="JObject"/>.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Renders the instance to a UTF-8 encoded byte array.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return System.Text.Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        /// <summary>
        /// Performs a deep clone of the instance.
        /// </summary>
        [DebuggerStepThrough]
        public MivolinSettings DeepClone()
        {
            __Save();
            // Cloning first keeps the copy independent, because CreateFrom(JObject) keeps the
            // object it is given.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a derived instance that has its type.
        /// </summary>
        /// <typeparam name="T">The target type.</typeparam>
        /// <param name="noClone">
        /// Optionally passed as <c>true</c> to return an instance that is no
        /// longer attached to the current instance.  This may create unused
        /// objects but can enable some small performance improvements.
        /// </param>
        /// <returns>The derived instance.</returns>
        /// <exception cref="System.InvalidCastException">Thrown if the cast cannot be performed.</exception>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : MivolinSettings, IRoundtripData
        {
            __Save();
            // With noClone the derived instance is built from this same __O.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Determines whether this instance equals another instance.
        /// </summary>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as MivolinSettings;

            if (other == null)
            {
                // This could be an instance of a different type.

                return false;
            }

            __Save();
            other.__Save();

            // __T is part of the saved JSON, so two settings with equal Id and Holidays are still
            // equal, because both always save "ls".
            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Required by the compiler whenever Equals() is overridden.
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so settings instances cannot be used as keys in hashed
            // collections.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }
        
        string cachedT;

        /// <summary>
        /// Gets or sets <c>__T</c>.
        /// </summary>
        [JsonProperty("__T", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        [System.ComponentModel.DefaultValue(null)]
        public string __T
        {
            get
            {
                // The first read caches the tag, so later edits to __O["__T"] are not seen through
                // this property.
                if (cachedT != null)
                {
                    return cachedT;
                }

                cachedT = (string)__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                // The getter falls back to "ls" when neither the cache nor the JSON has a tag, so
                // it never returns null.
                return PersistedType;
            }

            set { cachedT = value; }
        }
        
        /// <summary>
        /// Returns the persistence key for this instance.
        /// </summary>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Id is the only part of the key besides the type tag, so no key is ever built without
            // it.
            if (Id == null)
            {
                throw new NotSupportedException($"Persistence key property [Id] cannot be NULL.");
            }
            return RoundtripDataHelper.GetPersistedKey(PersistedType, Id);
        }
        
        /// <summary>
        /// Restricts queries to documents of this persisted type.
        /// </summary>
        private class MivolinSettingsFilter : Couchbase.Linq.Filters.IDocumentFilter<MivolinSettings>
        {
            /// <summary>
            /// The predicate p.__T == "ls" is built once in the static constructor and shared by
            /// every filter instance. Couchbase Linq turns it into a condition on each document's
            /// __T field.
            /// </summary>
            private static System.Linq.Expressions.Expression<Func<MivolinSettings, bool>> whereExpression;

            static MivolinSettingsFilter()
            {
                var param = System.Linq.Expressions.Expression.Parameter(typeof(MivolinSettings), "p");

                whereExpression = System.Linq.Expressions.Expression.Lambda<Func<MivolinSettings, bool>>(
                        System.Linq.Expressions.Expression.Equal(
                            System.Linq.Expressions.Expression.PropertyOrField(param, "__T"),
                            System.Linq.Expressions.Expression.Constant(PersistedType)
                            ), param);
            }

            /// <inheritdoc/>
            public int Priority { get; set; }

            /// <inheritdoc/>
            public System.Linq.IQueryable<MivolinSettings> ApplyFilter(System.Linq.IQueryable<MivolinSettings> source)
            {
                return source.Where(whereExpression);
            }
        }

        /// <summary>
        /// Saves the data model object as a JSON encoded to the stream passed.
        /// </summary>
        /// <param name="stream"></param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(System.IO.Stream stream)
        {
            __Save();
            // Disposing the writer chain leaves the stream passed in open.
            using (var writer = new JsonTextWriter(new System.IO.StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Saves the data model object as a JSON encoded to the stream passed.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>The tracking <see cref="Task"/>.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(System.IO.Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();
            // The JSON is written indented, and the stream stays open.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
