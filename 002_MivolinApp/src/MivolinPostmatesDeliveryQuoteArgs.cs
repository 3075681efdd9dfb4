using System;
using System.Diagnostics;
using System.IO;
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
    /// Data model for <b>MivolinPostmatesDeliveryQuoteArgs</b>.
    /// </summary>
    public class MivolinPostmatesDeliveryQuoteArgs : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members
    
        static MivolinPostmatesDeliveryQuoteArgs()
        {
            // This ensures that the [Neon.Common] assembly is loaded and also
            // verifies that the application has a [Newtonsoft.Json] package
            // reference with the correct version.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> from the JSON encoded string passed.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuoteArgs CreateFrom(string jsonText)
        {
            // An empty string is rejected along with null, so an empty stream or an empty byte
            // array also ends here with ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // Keys in the text that this class does not model stay in the parsed JObject and are
            // written back out unchanged by __Save.
            var instance = new MivolinPostmatesDeliveryQuoteArgs(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> from the <see cref="JObject"/> passed.
        /// </summary>
        /// <param name="jObject">Identifies the source object.</param>
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuoteArgs CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject becomes the backing store as is, without a copy, so later
            // __Save calls on this instance write into that same object.
            var instance = new MivolinPostmatesDeliveryQuoteArgs(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> from the JSON encoded text in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The encoding (or <c>null</c> to use UTF-8).
        /// </param>
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuoteArgs CreateFrom(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the stream open for the caller, who still owns and disposes it.
            // Encoding is not detected from a byte order mark, so text that is not UTF-8 needs its
            // encoding passed in.
            using (var reader = new System.IO.StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> from a byte array holding UTF-8 encoded JSON text.
        /// </summary>
        /// <param name="bytes">The bytes to be parsed.</param>
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuoteArgs CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> from the JSON encoded text in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The encoding (or <c>null</c> to use UTF-8).
        /// </param>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            // This is awaited first so the rest does not resume on the caller's synchronization
            // context. The result is typed as object, so callers must cast it.
            await SyncContext.ClearAsync;

            encoding = encoding ?? System.Text.Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The stream stays open here as in the synchronous overload, and the caller keeps
            // ownership of it.
            using (var reader = new System.IO.StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load();

                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="MivolinPostmatesDeliveryQuoteArgs"/> instance populated from a <see cref="JsonResponse"/> object.
        /// </summary>
        /// <param name="response">The source response.</param>
        [DebuggerStepThrough]
        public static MivolinPostmatesDeliveryQuoteArgs CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Performs a smart comparison of two <see cref="MivolinPostmatesDeliveryQuoteArgs"/> instances.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>
        /// <c>true</c> when the objects are the same or both <c>null</c>, <c>false</c> otherwise.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator ==(MivolinPostmatesDeliveryQuoteArgs value1, MivolinPostmatesDeliveryQuoteArgs value2)
        {
            // Casting to object compares references only; comparing the typed values with == here
            // would call this operator again and recurse without end.
            var null1 = (object)value1 == null;
            var null2 = (object)value2 == null;

            if (null1 == null2)
            {
                if (null1)
                {
                    return true;
                }

                // Both values are non-null, so equality falls to Equals, which compares the saved
                // JSON.
                return value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Performs a smart inquality comparision of two <see cref="MivolinPostmatesDeliveryQuoteArgs"/> instances.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>
        /// <c>true</c> when the objects are the different, <c>false</c> when they are the the same.
        /// </returns>
        [DebuggerStepThrough]
        public static bool operator !=(MivolinPostmatesDeliveryQuoteArgs value1, MivolinPostmatesDeliveryQuoteArgs value2)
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
        public MivolinPostmatesDeliveryQuoteArgs()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Constructor that initializes the model with a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/> instance.</param>
        [DebuggerStepThrough]
        protected MivolinPostmatesDeliveryQuoteArgs(JObject jObject)
        {
            __O = jObject;
        }
        
        /// <summary>
        /// Gets or sets <b>PickupAddress</b>.
        /// </summary>
        [JsonProperty(PropertyName = "PickupAddress", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public StreetAddress PickupAddress
        {
            get { return __PickupAddress; }

            set
            {
                // The event is raised only on an actual change, so assigning the same value again
                // raises nothing.
                if (value != __PickupAddress)
                {
                    __PickupAddress = value;
                    RaisePropertyChanged();
                }
            }
        }
        private StreetAddress __PickupAddress;
        
        /// <summary>
        /// Gets or sets <b>DropoffAddress</b>.
        /// </summary>
        [JsonProperty(PropertyName = "DropoffAddress", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public StreetAddress DropoffAddress
        {
            get { return __DropoffAddress; }

            set
            {
                if (value != __DropoffAddress)
                {
                    __DropoffAddress = value;
                    RaisePropertyChanged();
                }
            }
        }
        private StreetAddress __DropoffAddress;
        
        /// <summary>
        /// Gets or sets <b>PickupReadyAt</b>.
        /// </summary>
        [JsonProperty(PropertyName = "PickupReadyAt", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime? PickupReadyAt
        {
            get { return __PickupReadyAt; }

            set
            {
                // A null and a set value compare unequal. Two set values compare by ticks alone,
                // so changing only DateTimeKind raises no notification.
                if (value != __PickupReadyAt)
                {
                    __PickupReadyAt = value;
                    RaisePropertyChanged();
                }
            }
        }
        private DateTime? __PickupReadyAt;
        
        /// <summary>
        /// Gets or sets <b>PickupDeadline</b>.
        /// </summary>
        [JsonProperty(PropertyName = "PickupDeadline", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime? PickupDeadline
        {
            get { return __PickupDeadline; }

            set
            {
                if (value != __PickupDeadline)
                {
                    __PickupDeadline = value;
                    RaisePropertyChanged();
                }
            }
        }
        private DateTime? __PickupDeadline;
        
        /// <summary>
        /// Gets or sets <b>DropoffDeadline</b>.
        /// </summary>
        [JsonProperty(PropertyName = "DropoffDeadline", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime? DropoffDeadline
        {
            get { return __DropoffDeadline; }

            set
            {
                if (value != __DropoffDeadline)
                {
                    __DropoffDeadline = value;
                    RaisePropertyChanged();
                }
            }
        }
        private DateTime? __DropoffDeadline;
        
        /// <summary>
        /// Gets or sets <b>DropoffReadyAt</b>.
        /// </summary>
        [JsonProperty(PropertyName = "DropoffReadyAt", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime? DropoffReadyAt
        {
            get { return __DropoffReadyAt; }

            set
            {
                if (value != __DropoffReadyAt)
                {
                    __DropoffReadyAt = value;
                    RaisePropertyChanged();
                }
            }
        }
        private DateTime? __DropoffReadyAt;

        /// <summary>
        /// Deserializes the data model properties from the internal <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The optional <see cref="JObject"/> to be loaded or <c>null</c> to use the current <see cref="__O"/> instance.</param>
        /// <param name="isDerived">Inidicates whether we're deserializing a derived instance.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A source passed in replaces the backing object, and later saves write into it.
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            JProperty __property;

            // A property missing from the JSON leaves the current value untouched rather than
            // resetting it. Loading into an instance that already holds values can therefore keep
            // old ones.
            __property = __O.Property("PickupAddress");
            if (__property != null) PickupAddress = __property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);

            __property = __O.Property("DropoffAddress");
            if (__property != null) DropoffAddress = __property.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);

            __property = __O.Property("PickupReadyAt");
            if (__property != null) PickupReadyAt = __property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            __property = __O.Property("PickupDeadline");
            if (__property != null) PickupDeadline = __property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            __property = __O.Property("DropoffDeadline");
            if (__property != null) DropoffDeadline = __property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);

            __property = __O.Property("DropoffReadyAt");
            if (__property != null) DropoffReadyAt = __property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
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
            
            // The two addresses are written on every save, unlike the optional times below, which
            // are dropped when null.
            __O["PickupAddress"] = RoundtripDataHelper.FromObject(this.PickupAddress, typeof(MivolinPostmatesDeliveryQuoteArgs), "PickupAddress");
            
            __O["DropoffAddress"] = RoundtripDataHelper.FromObject(this.DropoffAddress, typeof(MivolinPostmatesDeliveryQuoteArgs), "DropoffAddress");
            
            // A null time removes the key instead of writing a JSON null, so an unset time window
            // is absent from the output.
            if (!this.PickupReadyAt.HasValue)
            {
                if (__O.Property("PickupReadyAt") != null)
                {
                    __O.Remove("PickupReadyAt");
                }
            }
            else
            {
                __O["PickupReadyAt"] = RoundtripDataHelper.FromObject(this.PickupReadyAt, typeof(MivolinPostmatesDeliveryQuoteArgs), "PickupReadyAt");
            }
            
            if (!this.PickupDeadline.HasValue)
            {
                if (__O.Property("PickupDeadline") != null)
                {
                    __O.Remove("PickupDeadline");
                }
            }
            else
            {
                __O["PickupDeadline"] = RoundtripDataHelper.FromObject(this.PickupDeadline, typeof(MivolinPostmatesDeliveryQuoteArgs), "PickupDeadline");
            }
            
            if (!this.DropoffDeadline.HasValue)
            {
                if (__O.Property("DropoffDeadline") != null)
                {
                    __O.Remove("DropoffDeadline");
                }
            }
            else
            {
                __O["DropoffDeadline"] = RoundtripDataHelper.FromObject(this.DropoffDeadline, typeof(MivolinPostmatesDeliveryQuoteArgs), "DropoffDeadline");
            }
            
            if (!this.DropoffReadyAt.HasValue)
            {
                if (__O.Property("DropoffReadyAt") != null)
                {
                    __O.Remove("DropoffReadyAt");
                }
            }
            else
            {
                __O["DropoffReadyAt"] = RoundtripDataHelper.FromObject(this.DropoffReadyAt, typeof(MivolinPostmatesDeliveryQuoteArgs), "DropoffReadyAt");
            }

            return __O;
        }
        
        /// <summary>
        /// Returns the JSON encoded text representing the instance.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Every member that reads __O runs __Save first, so the output always reflects the
            // current property values.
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
            // A clone is returned, so edits the caller makes to it never reach this instance.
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
        public MivolinPostmatesDeliveryQuoteArgs DeepClone()
        {
            __Save();
            // Cloning first keeps the copy independent, because CreateFrom(JObject) keeps whatever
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
            where T : MivolinPostmatesDeliveryQuoteArgs, IRoundtripData
        {
            __Save();
            // With noClone the clone is skipped, and the derived instance is built from this same
            // __O.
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

            var other = obj as MivolinPostmatesDeliveryQuoteArgs;

            if (other == null)
            {
                // This could be an instance of a different type.

                return false;
            }

            // Both sides are saved first so the comparison sees current property values. Keys kept
            // in __O that this class does not model also count toward equality, and both backing
            // objects are updated as a side effect.
            __Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Required by the compiler whenever Equals() is overridden.
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances cannot be used as keys in hashed collections such
            // as Dictionary or HashSet.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Saves the data model object as a JSON encoded to the stream passed.
        /// </summary>
        /// <param name="stream"></param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(System.IO.Stream stream)
        {
            __Save();
            // Disposing the JsonTextWriter closes the StreamWriter, which leaves the stream passed
            // in open, so the caller can still write to that stream afterwards. StreamWriter's
            // default encoding here is UTF-8 without a byte order mark.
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
            // JObject.ToString() produces indented JSON, so this output differs in whitespace from
            // ToBytes. The stream is left open here.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
