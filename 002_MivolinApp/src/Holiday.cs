using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Unlike the other models, __Save writes all three keys every time, whatever their values.
    /// </summary>
    public class Holiday : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Fields cache the properties, while __O holds the stored JSON. Changes reach __O only
        /// through __Save.
        /// </summary>
        private string __Name;
        private DateTime __Date;
        private HolidayType __HolidayType;

        static Holiday()
        {
            // Calling into Neon.Common here means that assembly must be loadable before first use
            // of this type.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Loads an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">JSON text.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Holiday CreateFrom(string jsonText)
        {
            // Empty text throws ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // Keys outside this model stay in the backing JSON and are written back by __Save.
            var instance = new Holiday(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Holiday CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject becomes the backing object itself, so saving this instance
            // writes into it.
            var instance = new Holiday(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Holiday CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Holiday instance;

            // The stream is left open for the caller. A byte order mark does not override the
            // given encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            // The string overload already loaded the properties, so this pass only repeats the
            // same values.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text encoded as UTF-8 bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Holiday CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // An empty array decodes to empty text and throws ArgumentNullException.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The read that follows does not resume on the caller's synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Holiday instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // The instance is returned as object, so callers cast it to Holiday.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Returns an instance from a <see cref="JsonResponse"/> or throws an exception
        /// if the result is not JSON.
        /// </summary>
        /// <param name="response">The response message.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Holiday CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Tests for equality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Holiday value1, Holiday value2)
        {
            // Two nulls are equal and one null is not. Otherwise the saved JSON of both instances
            // is compared.
            bool left  = value1 is null;
            bool right = value2 is null;

            if (left == right)
            {
                if (left)
                {
                    return true;
                }
                else
                {
                    return value1.Equals(value2);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tests for inequality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are not equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Holiday value1, Holiday value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Holds the raw JSON.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set;  }

		/// <summary>
		/// Default constructor.
		/// </summary>
		[DebuggerStepThrough]
		public Holiday()
        {
            // Until loaded or set, Name is null, Date is default(DateTime) and the kind is its
            // enum default.
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected Holiday(JObject jObject)
        {
            // A null here becomes an empty object on the next __Load or __Save.
            __O = jObject;
        }

        /// <summary>
        /// Name of the holiday.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Name
        {
            get
            {
                return __Name;
            }

            set
            {
                // Only a changed name is stored and announced.
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Date of the holiday.
        /// </summary>
        [JsonProperty(PropertyName = "Date", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public DateTime Date
        {
            get
            {
                return __Date;
            }

            set
            {
                // DateTime equality compares ticks only and ignores Kind. A value that differs
                // only in Kind is therefore neither stored nor announced.
                if (value != __Date)
                {
                    __Date = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Enum type of the holiday.
        /// </summary>
        [JsonProperty(PropertyName = "HolidayType", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public HolidayType HolidayType
        {
            get
            {
                return __HolidayType;
            }

            set
            {
                // PropertyChanged fires only when the kind actually changes.
                if (value != __HolidayType)
                {
                    __HolidayType = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Generated to load JSON object properties into instance properies.
        /// </summary>
        /// <param name="source">Optionally overrides the current backing JSON.</param>
        /// <param name="isDerived">Pass this as <c>true</c> for derived types.</param>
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
            
            // Required.Always in the attributes is not checked here. A missing key simply leaves
            // that property at its current value.
            var _value = __O.Property("Name");
            
            if (_value != null)
            {
                // An object or array under this key makes the string cast throw.
                Name = (string)_value.Value;
            }
            
            _value = __O.Property("Date");
            
            if (_value != null)
            {
                // Read with RoundtripDataHelper's serializer, the counterpart of the FromObject
                // call in __Save.
                Date = _value.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }
            
            _value = __O.Property("HolidayType");
            
            if (_value != null)
            {
                // The this qualifier makes the property the target rather than the enum type of
                // the same name.
                this.HolidayType = _value.Value.ToObject<HolidayType>(RoundtripDataHelper.Serializer);
            }
            
        }

        /// <summary>
        /// Generated to save instance properies to JSON object properties.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }
            
            // The key is written even when Name is null, so saved JSON always holds all three
            // keys.
            __O["Name"] = Name;
            // Date and kind go through RoundtripDataHelper.FromObject, the write side of the
            // ToObject calls in __Load.
            __O["Date"] = RoundtripDataHelper.FromObject(Date, typeof(Holiday), "Date");
            __O["HolidayType"] = RoundtripDataHelper.FromObject(this.HolidayType, typeof(Holiday), "HolidayType");
            
            // Returns the live backing object, not a copy.
            return __O;
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <param name="indented">Optionally indent the output.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the instance's backing <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A clone, so edits to the result do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance as UTF-8 encoded JSON text.
        /// </summary>
        /// <returns>The JSON text bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public Holiday DeepClone()
        {
            __Save();

            // Cloning the saved JSON keeps the new instance independent.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a new derived model instance for this model instance.
        /// </summary>
        /// <typeparam name="T">The derived model type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to return a new instance that
        /// references this instance's backing <see cref="JObject"/> without cloning.
        /// This is a bit lighter weight but keep in mind that any changes
        /// to the fields of the two instances will also be reflected in
        /// the other.
        /// </param>
        /// <returns>The derived model instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Holiday, IRoundtripData
        {
            __Save();

            // With noClone, both instances share one backing object, and the last to save sets the
            // shared keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Determines whether two model instances are equivalent.
        /// </summary>
        /// <param name="obj">The instance being compared.</param>
        /// <returns><c>true</c> when the two instances are equivalent.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var model = obj as Holiday;

            if (model == null)
            {
                return false;
            }

            // Saving both sides writes all three keys into each, and also changes the other
            // instance's backing object.
            __Save();
            model.__Save();

            // Equal holidays must match on name, date and kind, and on any extra keys.
            return JToken.DeepEquals(__O, model.__O);
        }

        /// <summary>
        /// Returns a hashcode for the instance.
        /// </summary>
        /// <returns>The hashcode.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so a Holiday cannot be a dictionary key or a hash set member.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer leaves the stream open. The output is compact UTF-8.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString indents, so this output differs in layout from WriteJsonTo. The
            // stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
