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
    /// Bindable record whose stored state lives in __O. __Load copies values out of it and __Save
    /// copies them back, so a property change shows up in __O only after the next __Save. Keys this
    /// class does not manage stay in __O and survive a round trip.
    /// </summary>
    public class TimeWindow : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members

        /// <summary>
        /// This static constructor ensures that Neon.Common is referenced by the project.
        /// </summary>
        static TimeWindow()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a new <see cref="TimeWindow"/> instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The initialized <see cref="TimeWindow"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="jsonText"/> parameter is <c>null</c>.</exception>
        public static TimeWindow CreateFrom(string jsonText)
        {
            // An empty string is rejected too, and it raises ArgumentNullException rather than a
            // parse error.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new TimeWindow(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            
            // Fields keep their initial values until this load copies values out of the JObject.
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="TimeWindow"/> instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source instance.</param>
        /// <returns>The newly constructed <see cref="TimeWindow"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="jObject"/> parameter is <c>null</c>.</exception>
        public static TimeWindow CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The instance keeps the caller's JObject itself, not a copy, so later __Save calls on
            // this instance write into the caller's object.
            var instance = new TimeWindow(jObject);
            
            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Creates a new <see cref="TimeWindow"/> instance from a JSON <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies stream text encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="stream"/> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeWindow"/> instance.</returns>
        public static TimeWindow CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen is true, so disposing the reader leaves the caller's stream open and the
            // caller still owns it. Byte-order-mark detection is off, so the given encoding is
            // used as is.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                var instance = CreateFrom(reader.ReadToEnd());

                // CreateFrom has already loaded this __O. Reading it again yields equal values, so
                // the setters raise no change events.
                instance.__Load();
                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="TimeWindow"/> instance from JSON UTF-8 encoded bytes.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="bytes"/> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeWindow"/> instance.</returns>
        public static TimeWindow CreateFrom(byte[] bytes)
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
        /// Creates a new <see cref="TimeWindow"/> instance from a JSON <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optionally specifies stream text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="stream" /> parameter is <c>null</c>.</exception>
        /// <returns>The initialized <see cref="TimeWindow" /> instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaiting this drops the caller's synchronization context, so the read below does not
            // resume on the UI thread.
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
                // The result is typed object through Task<object>, so callers cast it to
                // TimeWindow.
                return instance;
            }
        }

        /// <summary>
        /// Creates a new <see cref="TimeWindow"/> instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The newly constructed <see cref="TimeWindow"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed <paramref name="response"/> parameter is <c>null</c>.</exception>
        /// <remarks>
        /// This is useful when you want to return <see cref="TimeWindow"/> results
        /// immediately from a <see cref="Task"/> rather than returning the <see cref="JsonResponse"/>.
        /// </remarks>
        public static TimeWindow CreateFrom(JsonResponse response)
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
        public static bool operator ==(TimeWindow  value1, TimeWindow value2)
        {
            // Two nulls are equal and a single null is unequal. Otherwise Equals decides, and it
            // saves both instances before comparing their JSON.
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
        public static bool operator !=(TimeWindow value1, TimeWindow value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the <see cref="TimeWindow"/>'s backing <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Empty strings here match [DefaultValue("")] and the String.Empty checks in __Load and
        /// __Save, so an unset description or id writes no key.
        /// </summary>
        private string __Description = String.Empty;
        private string __Id = String.Empty;

        /// <summary>
        /// Constructs an instance with default values for all settings.
        /// </summary>
        public TimeWindow()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/> source.
        /// </summary>
        /// <param name="jObject">The source instance.</param>
        protected TimeWindow(JObject jObject)
        {
            __O = jObject;
        }

        /// <summary>
        /// Gets/sets the window's starting time of day.
        /// </summary>
        [JsonProperty(PropertyName = "StartTime", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public TimeSpan StartTime
        {
            get { return __StartTime; }
            // Setters raise PropertyChanged only when the value differs, so loading identical data
            // is silent.
            set { if (value != __StartTime) { __StartTime = value;RaisePropertyChanged("StartTime"); } }
        }
        private TimeSpan __StartTime;

        /// <summary>
        /// Gets/sets the window's ending time of day.
        /// </summary>
        [JsonProperty(PropertyName = "EndTime", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public TimeSpan EndTime
        {
            get { return __EndTime; }
            set { if (value != __EndTime) { __EndTime = value;RaisePropertyChanged("EndTime"); } }
        }
        private TimeSpan __EndTime;

        /// <summary>
        /// Gets/sets the window's optional description.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0) ]
        [DefaultValue("")]
        public string Description
        {
            get { return __Description; }
            set { if (value != __Description) { __Description = value;RaisePropertyChanged("Description"); } }
        }

        /// <summary>
        /// Gets/sets the window's ID.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0) ]
        [DefaultValue("")]
        public string Id
        {
            get { return __Id; }
            set { if (value != __Id) { __Id = value;RaisePropertyChanged("Id"); } }
        }

        /// <summary>
        /// Gets/sets a value indicating whether this is the default time window.
        /// </summary>
        [JsonProperty(PropertyName = "IsDefault", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public bool IsDefault
        {
            get { return __IsDefault; }
            set { if (value != __IsDefault) { __IsDefault = value;RaisePropertyChanged("IsDefault"); } }
        }
        private bool __IsDefault;

        /// <summary>
        /// Gets/sets a value indicating whether this time window is selected.
        /// </summary>
        [JsonProperty(PropertyName = "IsSelected", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order =  0)]
        public bool IsSelected
        {
            get { return __IsSelected; }
            set { if (value != __IsSelected) { __IsSelected = value;RaisePropertyChanged("IsSelected"); } }
        }
        private bool __IsSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TimeWindow"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        [JsonIgnore()]
        public bool IsVisible
        {
            // __Load never reads IsVisible and __Save never writes it. It never reaches JSON,
            // plays no part in Equals, and a DeepClone copy starts at false.
            get { return this.__IsVisible; }
            set { if (value != __IsVisible) { __IsVisible = value; RaisePropertyChanged("IsVisible"); } }
        }
        private bool __IsVisible;

        /// <summary>
        /// Loads the properties managed by the instance from its underlying <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">
        /// Optionally specifies the source <see cref="JObject" /> that will become
        /// the <see cref="TimeWindow"/>'s new internal <see cref="__O"/> property.
        /// </param>
        /// <param name="isDerived">Indicates whether this object is derived from another.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A passed source becomes the backing object, and later saves write into it.
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            // When the StartTime, EndTime, IsDefault or IsSelected keys are absent, the current
            // values stay as they are, while Description and Id reset to empty. Loading a sparse
            // object into a used instance can therefore keep earlier times and flags.
            var property = __O.Property("StartTime");

            if (property != null)
            {
                // This reads with the same serializer that __Save uses through FromObject. Change
                // the two together, or times will stop round-tripping.
                StartTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("EndTime");

            if (property != null)
            {
                EndTime = property.Value.ToObject<TimeSpan>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("Description");

            if (property != null)
            {
                // A JSON null gives null here, not String.Empty. Because null differs from
                // String.Empty, __Save then writes it back as a JSON null.
                Description = (string)property.Value;
            }
            else
            {
                Description = String.Empty;
            }

            property = __O.Property("Id");

            if (property != null)
            {
                Id = (string)property.Value;
            }
            else
            {
                Id = String.Empty;
            }

            property = __O.Property("IsDefault");

            if (property != null)
            {
                IsDefault = (bool)property.Value;
            }

            property = __O.Property("IsSelected");

            if (property != null)
            {
                IsSelected = (bool)property.Value;
            }
        }

        /// <summary>
        /// Returns the <see cref="JObject"/> that corresponds to the current <see cref="TimeWindow"/>'s property values,
        /// creating one if necessary.
        /// </summary>
        /// <returns>The instance's <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            // Only the managed keys below are written or removed, and every other key in __O is
            // kept.
            if (__O == null)
            {
                __O = new JObject();
            }

            // A default value removes the key rather than writing it, matching
            // DefaultValueHandling.Ignore. For example, a StartTime of 00:00:00 equals
            // default(TimeSpan), so a window starting at midnight is stored with no StartTime key.
            // In a fresh instance it reads back as zero only because the field starts at zero.
            if (StartTime == default(TimeSpan))
            {
                if (__O.Property("StartTime") != null)
                {
                    __O.Remove("StartTime");
                }
            }
            else
            {
                __O["StartTime"] = RoundtripDataHelper.FromObject(StartTime, typeof(TimeWindow), "StartTime");
            }

            if (EndTime == default(TimeSpan))
            {
                if (__O.Property("EndTime") != null)
                {
                    __O.Remove("EndTime");
                }
            }
            else
            {
                __O["EndTime"] = RoundtripDataHelper.FromObject(EndTime, typeof(TimeWindow), "EndTime");
            }

            if (Description == String.Empty)
            {
                if (__O.Property("Description") != null)
                {
                    __O.Remove("Description");
                }
            }
            else
            {
                __O["Description"] = Description;
            }

            if (Id == String.Empty)
            {
                if (__O.Property("Id") != null)
                {
                    __O.Remove("Id");
                }
            }
            else
            {
                __O["Id"] = Id;
            }

            // A false flag removes the key; only true is written.
            if (IsDefault == false)
            {
                if (__O.Property("IsDefault") != null)
                {
                    __O.Remove("IsDefault");
                }
            }
            else
            {
                __O["IsDefault"] = IsDefault;
            }

            if (IsSelected == false)
            {
                if (__O.Property("IsSelected") != null)
                {
                    __O.Remove("IsSelected");
                }
            }
            else
            {
                __O["IsSelected"] = IsSelected;
            }

            return __O;
        }

        /// <summary>
        /// Serializes the <see cref="TimeWindow"/> to a non-indented JSON string.
        /// </summary>
        /// <returns>The JSON string representation of the <see cref="TimeWindow"/>.</returns>
        public override string ToString()
        {
            // Saving first makes the text reflect the current property values rather than the last
            // saved state.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the <see cref="TimeWindow"/> to a JSON string.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to return an indented string.</param>
        /// <returns>The JSON string representation of the <see cref="TimeWindow"/>.</returns>
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject" /> holding a clone of the <see cref="TimeWindow"/>'s current properties.
        /// </summary>
        /// <returns>The cloned <see cref="JObject" />.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The clone is detached, so editing it leaves this instance's __O unchanged.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the <see cref="TimeWindow" /> as a UTF-8 encoded JSON byte array.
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
        public TimeWindow DeepClone()
        {
            __Save();

            // Cloning before CreateFrom keeps the copy from sharing __O, since CreateFrom(JObject)
            // wraps its argument directly.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Creates a shallow clone of the instance that is cast as type <typeparamref name="T" />
        /// which must be be derived from <see cref="TimeWindow"/>.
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
            where T : TimeWindow, IRoundtripData
        {
            __Save();

            // With noClone, the derived instance wraps this same __O, so a save on either one
            // changes the JSON the other holds.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Tests whether the object passed is equal to the current instance.
        /// </summary>
        /// <param name="obj">The test object.</param>
        /// <returns><c>true</c> if the objects are the same.</returns>
        public override bool Equals(object obj)
        {
            // The same reference returns true before any save runs.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as TimeWindow;

            if (other == null)
            {
                return false;
            }

            // Saving both sides makes unsaved property edits count. Unmanaged keys in either __O
            // also take part, so two windows with equal properties but different extra keys are
            // unequal.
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
            // Any hash-based use, such as a Dictionary key or HashSet member, throws here. Compare
            // with Equals or == instead.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the <see cref="TimeWindow" /> as JSON to a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter disposes the StreamWriter, which leaves the passed
            // stream open. Output is compact JSON in UTF-8 without a byte-order mark.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the <see cref="TimeWindow" /> as a JSON <see cref="Stream" /> asynchronously.
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Dropping the synchronization context keeps the write below off the UI thread.
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() indents its output, so this writes indented JSON where
            // WriteJsonTo writes compact JSON. The stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
