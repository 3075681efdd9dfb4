#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 0414

namespace Mivolin.App
{
    using System;
    using System.IO;
    using System.Text;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Neon.Common;
    using Neon.Data;
    using Neon.Diagnostics;
    using Neon.IO;
    using Neon.Net;
    using Neon.Tasks;

    /// <summary>
    /// Round-trip model with no type tag and no document key. Null properties, and a Platform at
    /// its default value, are left out of the JSON, and the JSON names are camel-case.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Installation : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once, before the first use of the type, so a mismatched Neon.Common package fails
        /// here and not during serialization.
        /// </summary>
        static Installation()
        {
            //---------------------------------------------------------------------
            // Verify that the application is using a compatible version of the 
            // [Neon.Common] assembly.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an <see cref="Installation" /> instance from a JSON text string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentException">Thrown if the JSON text does not represent a valid JSON object or if the [JsonText] is <b>null</b> or empty.</exception>
        [DebuggerStepThrough]
        public static new Installation CreateFrom(string jsonText)
        {
            // Both null and "" throw ArgumentNullException, a subtype of ArgumentException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes this instance's backing document, and __Load then fills
            // the properties from it.
            var instance = new Installation(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Installation" /> instance from an existing <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        /// <returns>The new <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static Installation CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is wrapped, not copied, so a later __Save writes into it.
            var instance = new Installation(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Installation" /> instance by loading its from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <b>null</b> to default to UTF-8.</param>
        /// <returns>The <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new Installation CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The encoding is resolved before the stream check. A null stream still throws.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Installation instance;

            // leaveOpen leaves the stream with the caller. With byte-order-mark detection off, the
            // given encoding is always used. The buffer is 8 * 1024 = 8192.
            using (var reader = new StreamReader(stream, encoding, false, 8 * 1024, leaveOpen: true))
            {
                // CreateFrom(string) has already loaded the properties. The __Load below reads the
                // same document again.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Installation" /> instance by loading its from a byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The new <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="bytes" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new Installation CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always read as UTF-8, whatever encoding produced them.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Asynchronously creates an <see cref="Installation" /> instance by loading its from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <b>null</b> to default to UTF-8.</param>
        /// <returns>The new <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Drops the caller's synchronization context so the continuation after the read can
            // run on any thread.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Installation instance;

            using (var reader = new StreamReader(stream, encoding, false, 8 * 1024, leaveOpen: true))
            {
                // The result is typed as object, so callers must cast it to Installation.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Installation" /> instance, initialized from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The new <see cref="Installation" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the response is not valid.</exception>
        [DebuggerStepThrough]
        public static new Installation CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Null or empty JsonText throws ArgumentNullException from CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        /// <param name="value1">The first value (or <b>null</b>).</param>
        /// <param name="value2">The second value (or <b>null</b>).</param>
        /// <returns><c>true</c> when the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator == (Installation value1, Installation value2)
        {
            // The casts to object make these reference checks. Using == on Installation here would
            // call this operator again.
            bool value1IsNull = (object)value1 == null;
            bool value2IsNull = (object)value2 == null;

            if (value1IsNull !=  value2IsNull)
            {
                return false;
            }
            else if (value1IsNull)
            {
                return true;
            }

            // Both sides are non-null here. Equality is by saved JSON content, not by reference.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Determines whether two instances are unequal.
        /// </summary>
        /// <param name="value1">The first value (or <b>null</b>).</param>
        /// <param name="value2">The second value (or <b>null</b>).</param>
        /// <returns><c>true</c> when the values are unequal.</returns>
        [DebuggerStepThrough]
        public static bool operator != (Installation value1, Installation value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public Installation() : base()
        {
            // Unlike Image, no type tag is kept, so nothing marks which model a stored document
            // belongs to.
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance around an existing document.
        /// </summary>
        /// <param name="jObject">The source document.</param>
        [DebuggerStepThrough]
        protected Installation(JObject jObject) : base()
        {
            // Wraps the document as is. The properties stay unset until __Load is called.
            __O = jObject;
        }

        /// <summary>
        /// The <see cref="JObject" /> used to maintain the instance properties.
        /// </summary>
        [JsonIgnore]
        public JObject __O{ get; set; }

        //---------------------------------------------------------------------
        // Instance Members

        private string __InstallationId; 

        /// <summary>
        /// Gets or sets the InstallationId property.
        /// </summary>
        [JsonProperty(PropertyName = "installationId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string InstallationId
        {
            get { return __InstallationId; }

            set
            {
                // Strings compare by value, so assigning an equal string raises no change event.
                if (value != __InstallationId)
                {
                    __InstallationId = value;
                    RaisePropertyChanged("InstallationId");
                }
            }
        }

        private string __PushChannel; 

        /// <summary>
        /// Gets or sets the PushChannel property.
        /// </summary>
        [JsonProperty(PropertyName = "pushChannel", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string PushChannel
        {
            get { return __PushChannel; }

            set
            {
                if (value != __PushChannel)
                {
                    __PushChannel = value;
                    RaisePropertyChanged("PushChannel");
                }
            }
        }

        private bool? __PushChannelExpired; 

        /// <summary>
        /// Gets or sets the PushChannelExpired property.
        /// </summary>
        [JsonProperty(PropertyName = "pushChannelExpired", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool? PushChannelExpired
        {
            get { return __PushChannelExpired; }

            set
            {
                if (value != __PushChannelExpired)
                {
                    __PushChannelExpired = value;
                    RaisePropertyChanged("PushChannelExpired");
                }
            }
        }

        private NotificationPlatform __Platform; 

        /// <summary>
        /// Gets or sets the Platform property.
        /// </summary>
        [JsonProperty(PropertyName = "platform", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public NotificationPlatform Platform
        {
            get { return __Platform; }

            set
            {
                // An enum compares by value, so only a different platform raises a change event.
                if (value != __Platform)
                {
                    __Platform = value;
                    RaisePropertyChanged("Platform");
                }
            }
        }

        private DateTime? __ExpirationTime; 

        /// <summary>
        /// Gets or sets the ExpirationTime property.
        /// </summary>
        [JsonProperty(PropertyName = "expirationTime", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? ExpirationTime
        {
            get { return __ExpirationTime; }

            set
            {
                if (value != __ExpirationTime)
                {
                    __ExpirationTime = value;
                    RaisePropertyChanged("ExpirationTime");
                }
            }
        }

        private ObservableCollection<string> __Tags; 

        /// <summary>
        /// Gets or sets the Tags property.
        /// </summary>
        [JsonProperty(PropertyName = "tags", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> Tags
        {
            get { return __Tags; }

            set
            {
                // Compared by reference only. Adding or removing tags does not raise a change
                // event for Tags, only the collection's own CollectionChanged.
                if (value != __Tags)
                {
                    __Tags = value;
                    RaisePropertyChanged("Tags");
                }
            }
        }

        private Dictionary<string, string> __PushVariables; 

        /// <summary>
        /// Gets or sets the PushVariables property.
        /// </summary>
        [JsonProperty(PropertyName = "pushVariables", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Dictionary<string, string> PushVariables
        {
            get { return __PushVariables; }

            set
            {
                // Compared by reference only. A dictionary raises no event when its entries
                // change, so edits inside it are noticed only by the next __Save.
                if (value != __PushVariables)
                {
                    __PushVariables = value;
                    RaisePropertyChanged("PushVariables");
                }
            }
        }

        private Dictionary<string, InstallationTemplate> __Templates; 

        /// <summary>
        /// Gets or sets the Templates property.
        /// </summary>
        [JsonProperty(PropertyName = "templates", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Dictionary<string, InstallationTemplate> Templates
        {
            get { return __Templates; }

            set
            {
                if (value != __Templates)
                {
                    __Templates = value;
                    RaisePropertyChanged("Templates");
                }
            }
        }

        private Dictionary<string, WnsSecondaryTile> __SecondaryTiles; 

        /// <summary>
        /// Gets or sets the SecondaryTiles property.
        /// </summary>
        [JsonProperty(PropertyName = "secondaryTiles", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Dictionary<string, WnsSecondaryTile> SecondaryTiles
        {
            get { return __SecondaryTiles; }

            set
            {
                if (value != __SecondaryTiles)
                {
                    __SecondaryTiles = value;
                    RaisePropertyChanged("SecondaryTiles");
                }
            }
        }

        /// <summary>
        /// Loads the instance properties from the underlying document.
        /// </summary>
        /// <param name="source">
        /// Optional source document.  This may be specified to initialize the 
        /// properties from a different document.  When this is omitted, the 
        /// properties will be initialized from the underlying document.
        /// </param>
        /// <param name="isDerived">Optionally specifies that the method is called from a subordinate constructor.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Passing a source makes it the new backing document, and later __Save calls write
            // into it.
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // A missing property leaves that property's current value in place, so loading a
            // second document can keep values from the first.
            var property = __O.Property("installationId");

            if (property != null)
            {
                InstallationId = (string)property.Value;
            }

            property = __O.Property("pushChannel");

            if (property != null)
            {
                PushChannel = (string)property.Value;
            }

            property = __O.Property("pushChannelExpired");

            if (property != null)
            {
                // Read as bool? so that a JSON null becomes null. A direct bool cast would throw
                // on it.
                PushChannelExpired = property.Value.ToObject<bool?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("platform");

            if (property != null)
            {
                // Read through the shared serializer so the enum text matches what __Save writes
                // through RoundtripDataHelper.FromObject.
                Platform = property.Value.ToObject<NotificationPlatform>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("expirationTime");

            if (property != null)
            {
                ExpirationTime = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("tags");

            if (property != null)
            {
                // Each load builds a new collection. Since the reference always changes, Tags
                // raises a change event even when the contents are the same.
                Tags = property.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("pushVariables");

            if (property != null)
            {
                // A new dictionary each load, so any reference to the old one no longer tracks
                // this instance.
                PushVariables = property.Value.ToObject<Dictionary<string, string>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("templates");

            if (property != null)
            {
                Templates = property.Value.ToObject<Dictionary<string, InstallationTemplate>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("secondaryTiles");

            if (property != null)
            {
                SecondaryTiles = property.Value.ToObject<Dictionary<string, WnsSecondaryTile>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Saves the instance properties to the underlying document.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // A null value removes the key instead of writing a JSON null, so null and missing
            // load back the same way.
            if (this.InstallationId == null)
            {
                if (__O.Property("installationId") != null)
                {
                    __O.Remove("installationId");
                }
            }
            else
            {
                __O["installationId"] = this.InstallationId;
            }

            if (this.PushChannel == null)
            {
                if (__O.Property("pushChannel") != null)
                {
                    __O.Remove("pushChannel");
                }
            }
            else
            {
                __O["pushChannel"] = this.PushChannel;
            }

            // An unset PushChannelExpired is removed. Both false and true are written.
            if (!this.PushChannelExpired.HasValue)
            {
                if (__O.Property("pushChannelExpired") != null)
                {
                    __O.Remove("pushChannelExpired");
                }
            }
            else
            {
                __O["pushChannelExpired"] = RoundtripDataHelper.FromObject(PushChannelExpired, typeof(Installation), "PushChannelExpired");
            }

            // The enum's default value is treated as unset and removed. On load a missing
            // "platform" leaves Platform as it is, which on a new instance is the default, so the
            // default round-trips as absence.
            if (this.Platform == default(NotificationPlatform))
            {
                if (__O.Property("platform") != null)
                {
                    __O.Remove("platform");
                }
            }
            else
            {
                __O["platform"] = RoundtripDataHelper.FromObject(Platform, typeof(Installation), "Platform");
            }

            // An unset ExpirationTime is removed. A set value goes through the shared serializer
            // so __Load can read it back.
            if (!this.ExpirationTime.HasValue)
            {
                if (__O.Property("expirationTime") != null)
                {
                    __O.Remove("expirationTime");
                }
            }
            else
            {
                __O["expirationTime"] = RoundtripDataHelper.FromObject(ExpirationTime, typeof(Installation), "ExpirationTime");
            }

            // A null collection removes "tags". An empty collection is still written, so empty and
            // null stay different after a round trip.
            if (this.Tags == null)
            {
                if (__O.Property("tags") != null)
                {
                    __O.Remove("tags");
                }
            }
            else
            {
                __O["tags"] = RoundtripDataHelper.FromObject(Tags, typeof(Installation), "Tags");
            }

            if (this.PushVariables == null)
            {
                if (__O.Property("pushVariables") != null)
                {
                    __O.Remove("pushVariables");
                }
            }
            else
            {
                __O["pushVariables"] = RoundtripDataHelper.FromObject(PushVariables, typeof(Installation), "PushVariables");
            }

            // The templates and secondary tiles follow the same rule: null removes the key, and an
            // empty dictionary is written as {}.
            if (this.Templates == null)
            {
                if (__O.Property("templates") != null)
                {
                    __O.Remove("templates");
                }
            }
            else
            {
                __O["templates"] = RoundtripDataHelper.FromObject(Templates, typeof(Installation), "Templates");
            }

            if (this.SecondaryTiles == null)
            {
                if (__O.Property("secondaryTiles") != null)
                {
                    __O.Remove("secondaryTiles");
                }
            }
            else
            {
                __O["secondaryTiles"] = RoundtripDataHelper.FromObject(SecondaryTiles, typeof(Installation), "SecondaryTiles");
            }

            // Returns the live backing object, not a copy.
            return __O;
        }

        /// <summary>
        /// Returns the JSON text for the instance.
        /// </summary>
        /// <returns>The JSON text.</returns>
        /// <remarks>
        /// This method uses compact notation (without indentation) by default
        /// or you can optionally request indented text.
        /// </remarks>
        [DebuggerStepThrough]
        public override string ToString()
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(__O);
        }

        /// <summary>
        /// Returns the JSON text for the instance with optional indentation.
        /// </summary>
        /// <param name="indented">Pass as <b>true</b> to return indended text.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the underlying <see cref="__O" /> document.
        /// </summary>
        /// <returns>The JSON object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // A clone, so edits to the result do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as a byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            // Encoding.UTF8.GetBytes never adds a byte-order mark.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public Installation DeepClone()
        {
            this.__Save();
            // The clone has its own JSON, so changes to either one do not reach the other.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// <para>
        /// 'Casts' the current instance to an instance of a derived <see cref="IRoundtripData" />
        /// type where the <see cref="JObject" /> returned by <see cref="IRoundtripData.__O" />
        /// is a deep clone of the current instance as a JSON object.
        /// </para>
        /// <note>
        /// This method does not actually cast the current instance to the derived type.
        /// This simply builds and returns a new instance of the derived type with
        /// a deep clone of the instance's <see cref="JObject" />.
        /// </note>
        /// </summary>
        /// <typeparam name="T">The target derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifies that the underlying JSON object will be used
        /// as is rather than being cloned.  This defaults to <b>false</b>.
        /// </param>
        /// <returns>The new instance of the derived type.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Installation, IRoundtripData
        {
            this.__Save();
            // With noClone both instances share one JObject, and each one's __Save overwrites the
            // other's keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// See <see cref="object.Equals(object)" />.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var another = obj as Installation;

            if (another == null)
            {
                return false;
            }

            // Both sides are saved first, so comparing also rewrites each instance's __O.
            this.__Save();
            another.__Save();

            return JToken.DeepEquals(this.__O, another.__O);
        }

        /// <summary>
        /// See <see cref="object.GetHashCode()" />.
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so an Installation cannot be a dictionary key or a set member.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Writes the model as JSON to an output stream using UTF-8 encoding.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also closes the StreamWriter but leaves the caller's
            // stream open. The output is UTF-8 with no byte-order mark.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the model as JSON to an output stream using UTF-8 encoding.
        /// </summary>
        /// <returns>The target stream.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            // JObject.ToString() gives indented JSON, unlike the compact WriteJsonTo, and the
            // stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
