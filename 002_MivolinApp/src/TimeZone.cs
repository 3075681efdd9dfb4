using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Bindable time zone record backed by __O. __Load fills the properties from it and __Save
    /// writes them back, so edits reach __O only on save. Unmanaged keys in __O are carried through
    /// unchanged.
    /// </summary>
    public class TimeZone : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// This static constructor ensures that Neon.Common is referenced by the project.
        /// </summary>
        static TimeZone()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The initialized <see cref="TimeZone"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="jsonText"/> parameter is <c>null</c>.</exception>
        public static TimeZone CreateFrom(string jsonText)
        {
            // Empty text is rejected along with null, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new TimeZone(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            
            // Until this load runs, the fields hold their initial values, including the "False"
            // id.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source instance.</param>
        /// <returns>The newly constructed <see cref="TimeZone"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="jObject"/> parameter is <c>null</c>.</exception>
        public static TimeZone CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is wrapped, not copied, so this instance's saves change it.
            var instance = new TimeZone(jObject);
            
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from a JSON <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies stream text encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="stream"/> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeZone"/> instance.</returns>
        public static TimeZone CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // With leaveOpen true, the caller's stream stays open after reading. The given
            // encoding is used because byte-order-mark detection is off.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                // The instance is already loaded from this same __O. Loading again assigns equal
                // values, so no change events fire.
                instance.__Load();
                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from JSON UTF-8 encoded bytes.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="bytes"/> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeZone"/> instance.</returns>
        public static TimeZone CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from a JSON <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies stream text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="stream" /> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeZone" /> instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaiting this clears the caller's synchronization context before any reading, so
            // continuations skip the UI thread.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                var instance = CreateFrom(await reader.ReadToEndAsync());

                instance.__Load();
                // The return type is Task<object>, so callers cast the result to TimeZone.
                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="TimeZone"/> instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The newly constructed <see cref="TimeZone"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="response"/> parameter is <c>null</c>.</exception>
        /// <remarks>
        /// This is useful when you want to return <see cref="TimeZone"/> results
        /// immediately from a <see cref="Task"/> rather than returning the <see cref="JsonResponse"/>.
        /// </remarks>
        public static TimeZone CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <b>FOR FRAMEWORK USE ONLY:</b> This operator is implemented to support
        /// the <see cref="DataModelHelper"/> functionality.  
        /// </summary>
        public static bool operator ==(TimeZone  value1, TimeZone value2)
        {
            // Null equals only null. Two non-null values go to Equals, which compares saved JSON.
            bool isnull1 = ReferenceEquals(value1, null);
            bool isnull2 = ReferenceEquals(value2, null);

            if (isnull1 == isnull2)
            {
                if (isnull1)
                {
                    return true;
                }

                return value1.Equals(value2);
            }

            return false;
        }

        /// <summary>
        /// <b>FOR FRAMEWORK USE ONLY:</b> This operator is implemented to support
        /// the <see cref="DataModelHelper"/> functionality.  
        /// </summary>
        public static bool operator !=(TimeZone value1, TimeZone value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the <see cref="TimeZone"/>'s backing <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// TimeZoneId starts as the string "False", matching [DefaultValue("False")]. __Save drops
        /// the key for that value and __Load restores it when the key is absent, so an id that is
        /// literally "False" is stored as no key.
        /// </summary>
        private string __TimeZoneId = "False";

        /// <summary>
        /// Constructs an instance with default values for all settings.
        /// </summary>
        public TimeZone()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/> source.
        /// </summary>
        /// <param name="jObject">The source instance.</param>
        protected TimeZone(JObject jObject)
        {
            __O = jObject;
        }

        /// <summary>
        /// Gets/sets The offset for day-light saving time, if applicable, in seconds.
        /// </summary>
        [JsonProperty(PropertyName = "DstOffset", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public int DstOffset
        {
            get { return __DstOffset; }
            // Change events fire only when the value actually differs.
            set { if (value != __DstOffset) { __DstOffset = value;RaisePropertyChanged("DstOffset"); } }
        }
        private int __DstOffset;

        /// <summary>
        /// Gets/sets The offset from UTC (Coordinated Universal Time), in seconds, for a given location.
        /// </summary>
        [JsonProperty(PropertyName = "RawOffset", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public int RawOffset
        {
            get { return __RawOffset; }
            set { if (value != __RawOffset) { __RawOffset = value;RaisePropertyChanged("RawOffset"); } }
        }
        private int __RawOffset;

        /// <summary>
        /// Gets/sets the status of the time zone lookup.
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public string Status
        {
            get { return __Status; }
            set { if (value != __Status) { __Status = value;RaisePropertyChanged("Status"); } }
        }
        /// <summary>
        /// Status and TimeZoneName start as null, and null means no key on save.
        /// </summary>
        private string __Status;

        /// <summary>
        /// Gets/sets A string containing the ID of the time zone, such as America/Los_Angeles.
        /// </summary>
        [JsonProperty(PropertyName = "TimeZoneId", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0) ]
        [DefaultValue("False")]
        public string TimeZoneId
        {
            get { return __TimeZoneId; }
            set { if (value != __TimeZoneId) { __TimeZoneId = value;RaisePropertyChanged("TimeZoneId"); } }
        }

        /// <summary>
        /// Gets/sets the name of the time zone.
        /// </summary>
        [JsonProperty(PropertyName = "TimeZoneName", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public string TimeZoneName
        {
            get { return __TimeZoneName; }
            set { if (value != __TimeZoneName) { __TimeZoneName = value;RaisePropertyChanged("TimeZoneName"); } }
        }
        private string __TimeZoneName;

        /// <summary>
        /// Loads the properties managed by the instance from its underlying <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">
        /// Optionally specifies the source <see cref="JObject" /> that will become
        /// the <see cref="TimeZone"/>'s new internal <see cref="__O"/> property.
        /// </param>
        /// <param name="isDerived">Indicates whether this object is derived from another.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source replaces the backing object for all later loads and saves.
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // An absent DstOffset or RawOffset key leaves the current value in place rather than
            // resetting it to zero.
            var property = __O.Property("DstOffset");

            if (property != null)
            {
                // The offsets are whole seconds.
                DstOffset = (int)property.Value;
            }

            property = __O.Property("RawOffset");

            if (property != null)
            {
                RawOffset = (int)property.Value;
            }

            // An absent Status or TimeZoneName key also keeps the current value; only TimeZoneId
            // is reset when missing.
            property = __O.Property("Status");

            if (property != null)
            {
                Status = (string)property.Value;
            }

            property = __O.Property("TimeZoneId");

            if (property != null)
            {
                // A JSON null yields null here. Since null differs from "False", __Save writes it
                // back as a JSON null.
                TimeZoneId = (string)property.Value;
            }
            else
            {
                TimeZoneId = "False";
            }

            property = __O.Property("TimeZoneName");

            if (property != null)
            {
                TimeZoneName = (string)property.Value;
            }
        }

        /// <summary>
        /// Returns the <see cref="JObject"/> that corresponds to the current <see cref="TimeZone"/>'s property values,
        /// creating one if necessary.
        /// </summary>
        /// <returns>The instance's <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            // Only the five managed keys are touched below, and other keys in __O are kept.
            if (__O == null)
            {
                __O = new JObject();
            }

            // A zero offset removes its key. For example, a RawOffset of -28800 seconds (-8 hours)
            // is written, while a zone with RawOffset 0 and DstOffset 0 stores neither key. In a
            // fresh instance those read back as zero only because the fields start at zero.
            if (DstOffset == 0)
            {
                if (__O.Property("DstOffset") != null)
                {
                    __O.Remove("DstOffset");
                }
            }
            else
            {
                __O["DstOffset"] = DstOffset;
            }

            if (RawOffset == 0)
            {
                if (__O.Property("RawOffset") != null)
                {
                    __O.Remove("RawOffset");
                }
            }
            else
            {
                __O["RawOffset"] = RawOffset;
            }

            // Null removes the key, but an empty string is written.
            if (Status == null)
            {
                if (__O.Property("Status") != null)
                {
                    __O.Remove("Status");
                }
            }
            else
            {
                __O["Status"] = Status;
            }

            // This is an ordinal string comparison against the "False" sentinel, not a boolean
            // test.
            if (TimeZoneId == "False")
            {
                if (__O.Property("TimeZoneId") != null)
                {
                    __O.Remove("TimeZoneId");
                }
            }
            else
            {
                __O["TimeZoneId"] = TimeZoneId;
            }

            if (TimeZoneName == null)
            {
                if (__O.Property("TimeZoneName") != null)
                {
                    __O.Remove("TimeZoneName");
                }
            }
            else
            {
                __O["TimeZoneName"] = TimeZoneName;
            }

            return __O;
        }

        /// <summary>
        /// Serializes the <see cref="TimeZone"/> to a non-indented JSON string.
        /// </summary>
        /// <returns>The JSON string representation of the <see cref="TimeZone"/>.</returns>
        public override string ToString()
        {
            // Saving first makes the text match the current properties.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the <see cref="TimeZone"/> to a JSON string.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to return an indented string.</param>
        /// <returns>The JSON string representation of the <see cref="TimeZone"/>.</returns>
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject" /> holding a clone of the <see cref="TimeZone"/>'s current properties.
        /// </summary>
        /// <returns>The cloned <see cref="JObject" />.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The returned JObject is a separate copy; editing it does not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the <see cref="TimeZone" /> as a UTF-8 encoded JSON byte array.
        /// </summary>
        /// <returns>The encoded byte array.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of the instance.  Changing the properties of the
        /// returned instance will have no effect on the current instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public TimeZone DeepClone()
        {
            __Save();

            // The deep copy keeps the new instance from wrapping this instance's __O.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Creates a shallow clone of the instance that is cast as type <typeparamref name="T" />
        /// which must be be derived from <see cref="TimeZone"/>.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Optionally specifies that a shallow clone should be performed rather than a deep clone.</param>
        /// <returns>The cloned instance.</returns>
        /// <remarks>
        /// <note>
        /// The <paramref name="noClone"/> parameter makes it possible to upcast the instance
        /// and potentially be more efficient if you know that any changes to the properties
        /// in the derived instance won't be an issue.
        /// </note>
        /// </remarks>
        public T ToDerived<T>(bool noClone = false)
            where T : TimeZone, IRoundtripData
        {
            __Save();

            // With noClone, both instances share one __O, so a save on either rewrites the JSON
            // the other sees.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Tests whether the object passed is equal to the current instance.
        /// </summary>
        /// <param name="obj">The test object.</param>
        /// <returns><c>true</c> if the objects are the same.</returns>
        public override bool Equals(object obj)
        {
            // Identical references return true before any save.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as TimeZone;

            if (other == null)
            {
                return false;
            }

            // Both sides are saved so unsaved edits count. Extra unmanaged keys also count, so
            // equal properties with different extra keys compare unequal.
            __Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Returns the instance's hash code.
        /// </summary>
        /// <returns>At least one property must be hashable.</returns>
        public override int GetHashCode()
        {
            // Using an instance as a Dictionary key or HashSet member throws. Use Equals or == for
            // comparison.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the <see cref="TimeZone" /> as JSON to a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter closes the StreamWriter, which leaves the passed stream
            // open. The output is compact UTF-8 JSON.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the <see cref="TimeZone" /> as a JSON <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // The synchronization context is cleared before saving and writing.
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, unlike the compact output of WriteJsonTo.
            // This method does not close the stream.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
