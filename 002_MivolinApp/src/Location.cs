using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Describes the device location.
    /// </summary>
    public class Location : Neon.Data.NotifyPropertyChanged, Neon.Data.IRoundtripData
    {
        //---------------------------------------------------------------------
        // Deserialization

        /// <summary />
        static Location()
        {
            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="jsonText"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Location CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new System.ArgumentNullException(nameof(jsonText));
            }
            var instance = new Location(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            // With a null source, __Load keeps the JObject given to the constructor and copies its
            // values into the properties.
            instance.__Load(null, false);
            return instance;
        }

        /// <summary>
        /// Creates an instance from JSON stored in a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="jObject"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Location CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new System.ArgumentNullException(nameof(jObject));
            }
            var instance = new Location(jObject);
            instance.__Load(null, false);
            return instance;
        }

        /// <summary>
        /// Creates an instance from JSON stored in a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The input <see cref="Stream"/>.</param>
        /// <param name="encoding">
        /// Optionally specifies the <see cref="Encoding"/> used to convert the UTF-8 bytes the 
        /// <see cref="Stream"/> to a string.  This defaults to <see cref="Encoding.UTF8"/>.
        /// </param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="stream"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Location CreateFrom(Stream stream, Encoding encoding = null)
        {
            // Null falls back to UTF-8, so callers only need to pass an encoding for other text
            // formats.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new System.ArgumentNullException(nameof(stream));
            }
            else
            {
                Location instance;
                // Because leaveOpen is true, disposing the reader leaves the caller's stream open.
                // With BOM detection off, the given encoding is always used, even when the bytes
                // begin with a byte order mark.
                using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
                {
                    instance = CreateFrom(reader.ReadToEnd());
                }
                instance.__Load(null, false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance from UTF-8 encoded text passed as bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="bytes"/> are <c>null</c>.</exception>
        /// <exception cref="JsonReaderException">Thrown if the input text is not valid JSON.</exception>
        [DebuggerStepThrough]
        public static Location CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new System.ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. Use the Stream overload for any other
            // encoding.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));
            instance.__Load(null, false);
            return instance;
        }

        /// <summary>
        /// Asynchronously creates an instance from JSON stored in a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The input <see cref="Stream"/>.</param>
        /// <param name="encoding">
        /// Optionally specifies the <see cref="Encoding"/> used to convert the UTF-8 bytes the 
        /// <see cref="Stream"/> to a string.  This defaults to <see cref="Encoding.UTF8"/>.
        /// </param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="stream"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clearing the synchronization context means the awaits that follow do not resume on
            // the caller's context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new System.ArgumentNullException(nameof(stream));
            }
            else
            {
                Location instance;
                using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
                {
                    // The result is typed as object, so callers must cast it back to Location.
                    instance = CreateFrom(await reader.ReadToEndAsync());
                }
                instance.__Load(null, false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The <see cref="JsonResponse"/>.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="response"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Location CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new System.ArgumentNullException(nameof(response));
            }
            // This overload only checks for null. Parsing and the empty-text check are done by the
            // string overload.
            return CreateFrom(response.JsonText);
        }

        //---------------------------------------------------------------------
        // Framework

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(Location value1, Location value2)
        {
            // The casts to object make these null checks bypass this overloaded operator. Without
            // them, the checks would call this operator again without end.
            var value1IsNull = ((object)value1 == null);
            var value2IsNull = ((object)value2 == null);

            if (value1IsNull == value2IsNull)
            {
                // When both are null the result is true. When both are non-null, Equals decides.
                return value1IsNull ? true : value1.Equals(value2);
            }

            return false;
        }

        /// <summary>
        /// Compares two instances for inequality.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator !=(Location value1, Location value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the <see cref="JObject"/> managed by the instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an empty instance.
        /// </summary>
        [DebuggerStepThrough]
        public Location()
        {
            // A fresh empty JObject means a new instance saves to JSON holding only the values set
            // later.
            __O = new JObject();
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Constructs an instance using an already existing <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected Location(JObject jObject)
        {
            // The JObject is kept by reference and is not copied. Properties stay at their
            // defaults until __Load runs, which is why every factory calls __Load after
            // construction.
            __O = jObject;
        }

        /// <summary>
        /// The accuracy of the location (in meters).
        /// </summary>
        [JsonProperty(PropertyName = "Accuracy", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public double? Accuracy
        {
            get { return __Accuracy; }
            set 
            {
                if (value != __Accuracy)
                {
                    __Accuracy = value;
                    // The event is raised only when the value actually changes. Because __Load
                    // assigns through these setters, loading also raises it for every property
                    // that differs.
                    RaisePropertyChanged(nameof(Accuracy));
                }
            }
        }

        private double? __Accuracy;

        /// <summary>
        /// Your altitude as defined by the WGS 84 ellipsoid (in meters).
        /// </summary>
        [JsonProperty(PropertyName = "Altitude", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public double? Altitude
        {
            get { return __Altitude; }
            set 
            {
                if (value != __Altitude)
                {
                    __Altitude = value;
                    RaisePropertyChanged(nameof(Altitude));
                }
            }
        }

        private double? __Altitude;

        /// <summary>
        /// The instantaneous direction of movement (Bearing).
        /// </summary>
        [JsonProperty(PropertyName = "Course", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public double? Course
        {
            get { return __Course; }
            set 
            {
                if (value != __Course)
                {
                    __Course = value;
                    RaisePropertyChanged(nameof(Course));
                }
            }
        }

        private double? __Course;

        /// <summary>
        /// True if this location came from a mock provider.
        /// </summary>
        [JsonProperty(PropertyName = "IsFromMockProvider", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public bool IsFromMockProvider
        {
            get { return __IsFromMockProvider; }
            set 
            {
                if (value != __IsFromMockProvider)
                {
                    __IsFromMockProvider = value;
                    RaisePropertyChanged(nameof(IsFromMockProvider));
                }
            }
        }

        private bool __IsFromMockProvider;

        /// <summary>
        /// Latitude, in degrees.
        /// </summary>
        [JsonProperty(PropertyName = "Latitude", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public double Latitude
        {
            get { return __Latitude; }
            set 
            {
                if (value != __Latitude)
                {
                    __Latitude = value;
                    RaisePropertyChanged(nameof(Latitude));
                }
            }
        }

        private double __Latitude;

        /// <summary>
        /// Longitude, in degrees.
        /// </summary>
        [JsonProperty(PropertyName = "Longitude", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public double Longitude
        {
            get { return __Longitude; }
            set 
            {
                if (value != __Longitude)
                {
                    __Longitude = value;
                    RaisePropertyChanged(nameof(Longitude));
                }
            }
        }

        private double __Longitude;

        /// <summary>
        /// The speed if it is available, in meters/second over ground.
        /// </summary>
        [JsonProperty(PropertyName = "Speed", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public double? Speed
        {
            get { return __Speed; }
            set 
            {
                if (value != __Speed)
                {
                    __Speed = value;
                    RaisePropertyChanged(nameof(Speed));
                }
            }
        }

        private double? __Speed;

        /// <summary>
        /// UTC timestamp for this location.
        /// </summary>
        [JsonProperty(PropertyName = "Timestamp", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTimeOffset Timestamp
        {
            get { return __Timestamp; }
            set 
            {
                if (value != __Timestamp)
                {
                    __Timestamp = value;
                    RaisePropertyChanged(nameof(Timestamp));
                }
            }
        }

        private DateTimeOffset __Timestamp;

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Loads the properties from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The source <see cref="JObject"/> or <c>null</c>.</param>
        /// <param name="isDerived">
        /// Pass <c>true</c> when <see cref="__Load(JObject, bool)"/> is called by a derived type.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces __O by reference, so later __Save calls write into the
            // caller's JObject.
            if (source != null)
            {
                __O = source;
            }

            // This guards against __O having been set to null through its public setter.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Each property is assigned only when its key is present. If a key is missing, the
            // current value stays, so calling __Load again on a used instance can leave older
            // values in place.
            var prop = __O.Property("Accuracy");
            if (prop != null)
            {
                // Nullable values are read through ToObject, so a JSON null becomes null instead
                // of failing a cast.
                Accuracy = prop.Value.ToObject<double?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("Altitude");
            if (prop != null)
            {
                Altitude = prop.Value.ToObject<double?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("Course");
            if (prop != null)
            {
                Course = prop.Value.ToObject<double?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("IsFromMockProvider");
            if (prop != null)
            {
                IsFromMockProvider = (bool)prop.Value;
            }

            prop = __O.Property("Latitude");
            if (prop != null)
            {
                Latitude = (double)prop.Value;
            }

            prop = __O.Property("Longitude");
            if (prop != null)
            {
                Longitude = (double)prop.Value;
            }

            prop = __O.Property("Speed");
            if (prop != null)
            {
                Speed = prop.Value.ToObject<double?>(RoundtripDataHelper.Serializer);
            }

            prop = __O.Property("Timestamp");
            if (prop != null)
            {
                Timestamp = prop.Value.ToObject<DateTimeOffset>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Synchronizes the properties into the contained <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // The same guard protects against a null __O before any keys are written.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Only the known keys are touched here. Any other properties already in __O pass
            // through untouched, which lets unknown fields survive a load and save round trip.
            if (Accuracy == null)
            {
                // Remove any existing property when the value is [null].

                if (__O.Property("Accuracy") != null)
                {
                    __O.Remove("Accuracy");
                }
            }
            else
            {
                __O["Accuracy"] = RoundtripDataHelper.FromObject(Accuracy, typeof(Mivolin.App.Location), "Accuracy");
            }

            if (Altitude == null)
            {
                // Remove any existing property when the value is [null].

                if (__O.Property("Altitude") != null)
                {
                    __O.Remove("Altitude");
                }
            }
            else
            {
                __O["Altitude"] = RoundtripDataHelper.FromObject(Altitude, typeof(Mivolin.App.Location), "Altitude");
            }

            if (Course == null)
            {
                // Remove any existing property when the value is [null].

                if (__O.Property("Course") != null)
                {
                    __O.Remove("Course");
                }
            }
            else
            {
                __O["Course"] = RoundtripDataHelper.FromObject(Course, typeof(Mivolin.App.Location), "Course");
            }

            // False is written as an absent key and true as the literal. This means
            // {"IsFromMockProvider":true} and {} are the only two shapes this code produces.
            if (IsFromMockProvider == false)
            {
                // Remove any existing property when the value is the default.

                if (__O.Property("IsFromMockProvider") != null)
                {
                    __O.Remove("IsFromMockProvider");
                }
            }
            else
            {
                __O["IsFromMockProvider"] = IsFromMockProvider;
            }

            // A latitude of exactly 0 is dropped, the same as if it were never set. On reload the
            // key is absent, so __Latitude keeps its initial 0 and the value still round-trips.
            if (Latitude == 0)
            {
                // Remove any existing property when the value is the default.

                if (__O.Property("Latitude") != null)
                {
                    __O.Remove("Latitude");
                }
            }
            else
            {
                __O["Latitude"] = Latitude;
            }

            // The same rule holds for longitude: 0 is written as an absent key and read back as 0.
            if (Longitude == 0)
            {
                // Remove any existing property when the value is the default.

                if (__O.Property("Longitude") != null)
                {
                    __O.Remove("Longitude");
                }
            }
            else
            {
                __O["Longitude"] = Longitude;
            }

            if (Speed == null)
            {
                // Remove any existing property when the value is [null].

                if (__O.Property("Speed") != null)
                {
                    __O.Remove("Speed");
                }
            }
            else
            {
                __O["Speed"] = RoundtripDataHelper.FromObject(Speed, typeof(Mivolin.App.Location), "Speed");
            }

            // An unset Timestamp equals default(DateTimeOffset) and is left out of the JSON rather
            // than written as that minimum value.
            if (Timestamp == default(DateTimeOffset))
            {
                // Remove any existing property when the value is the default.

                if (__O.Property("Timestamp") != null)
                {
                    __O.Remove("Timestamp");
                }
            }
            else
            {
                __O["Timestamp"] = RoundtripDataHelper.FromObject(Timestamp, typeof(Mivolin.App.Location), "Timestamp");
            }

            return __O;
        }

        /// <summary>
        /// Synchronizes the model to the <see cref="JObject"/> and then returns the contained JSON
        /// data as raw (unindented) text.
        /// </summary>
        /// <returns>The JSON data as a string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first keeps the text in step with the current property values and not with
            // whatever was last loaded.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Synchronizes the model to the <see cref="JObject"/> and then returns the contained JSON
        /// data as text.
        /// </summary>
        /// <param name="indented">
        /// Pass <c>true</c> to return the JSON formatted with indenting implemented to
        /// to make it easier to read. Passing <c>false</c> will return unindented JSON
        /// that will usually be more efficient to transmit over networks and store.
        /// </param>
        /// <returns>The JSON data as a string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // Saving first puts pending property changes into the clone. The caller gets a
            // separate copy, so edits to it do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Synchronizes the model to the <see cref="JObject"/> and then returns the contained 
        /// JSON data formatted as bytes.
        /// </summary>
        /// <returns>The bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            // The bytes are the same unindented text that ToString() returns, encoded as UTF-8.
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone instance.
        /// </summary>
        /// <returns>The instance clone.</returns>
        [DebuggerStepThrough]
        public Location DeepClone()
        {
            __Save();
            // Cloning before CreateFrom means the new instance never shares its JObject with this
            // one.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts an instance of this model type into a derived model type.
        /// </summary>
        /// <typeparam name="T">The derived model type.</typeparam>
        /// <param name="noClone">Optionally pass <c>true</c> to disable the model type cloneing step.</param>
        /// <returns>The <typeparamref name="T"/> instance.</returns>
        /// <remarks>
        /// <para>
        /// The first thing this does is synchronize the data in the model to the underlying <see cref="JObject"/>
        /// by calling <see cref="__Save"/>.
        /// </para>
        /// <para>
        /// Next, a deep clone of the <see cref="__O"/> is made so the cast result will have its
        /// own <see cref="JObject"/> that changes in one won't have any effect on the other.
        /// Pass <paramref name="noClone"/>=<c>true</c> to disable this step.
        /// </para>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Location, Neon.Data.IRoundtripData
        {
            __Save();

            // With noClone set to true, both instances share one JObject. A save on either one
            // then overwrites the other's stored JSON.
            return RoundtripDataFactory.CreateFrom<T>(
                noClone ? 
                    __O : 
                    RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// <para>
        /// Standard equality member method.
        /// </para>
        /// <note>
        /// Both objects are first synchronized with the <see cref="JObject"/>.  This
        /// means that it's possible for two object with different properties to actually
        /// be equal.
        /// </note>
        /// </summary>
        /// <param name="obj">The object being comparted to this one.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as Location;
            if (other == null)
            {
                return false;
            }

            // Both sides are saved first so that unsaved property changes reach __O. Equals
            // therefore mutates the JSON of both instances as a side effect.
            __Save();
            other.__Save();

            // The comparison is of the synchronized JSON, not of the fields. Properties in __O
            // that have no matching C# property, kept from the loaded source, also count. Two
            // locations with equal coordinates can therefore differ if one was loaded from JSON
            // carrying an extra key.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Hash codes are not supported because no property of this model
        /// is tagged as a hash source.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown always.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances cannot be used as keys in a Dictionary or stored in
            // a HashSet.
            throw new System.InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the JSON text to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The writer is flushed before disposal, and disposing it leaves the given stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }

        /// <summary>
        /// Asynchronously writes the JSON text to a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();
            // JToken.ToString() yields indented JSON, so this output has different whitespace from
            // WriteJsonTo, which writes with the JsonTextWriter default of no indenting.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
