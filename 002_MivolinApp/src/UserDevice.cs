using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;
using System.IO;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Describes one of a user's devices.
    /// </summary>
    public class UserDevice : NotifyPropertyChanged, IRoundtripData
    {   
        //---------------------------------------------------------------------
        // Static members

        static UserDevice()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> instance from the JSON text passed.
        /// in the JSON.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>
        /// The parsed <see cref="UserDevice" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="jsonText" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new UserDevice CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The constructor only stores the parsed object. Properties keep their defaults until
            // __Load reads them.
            var userdevice = new UserDevice(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Unlike User, no __T tag is read or written. Any JSON object loads, and keys this
            // class doesn't map are kept.
            userdevice.__Load();
            return userdevice;
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> instance from a <see cref="JObject" />.
        /// in the JSON.
        /// </summary>
        /// <param name="jObject">The input JSON object.</param>
        /// <returns>
        /// The parsed <see cref="UserDevice" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="jObject" /> is <c>null</c>.</exception>
        /// <remarks>
        /// <note>
        /// Changes made to this <see cref="UserDevice" /> instance will also
        /// be reflected in the <paramref name="jObject"/> instance passed.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static new UserDevice CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // No copy is made: the caller's object is shared, and later saves write into it.
            var userdevice = new UserDevice(jObject);

            userdevice.__Load();
            return userdevice;
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> instance by loading it from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>
        /// The parsed <see cref="UserDevice" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new UserDevice CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            UserDevice userdevice;

            // leaveOpen is true, so the caller keeps the stream. An empty stream reaches the
            // string overload and throws ArgumentNullException.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                userdevice = CreateFrom(reader.ReadToEnd());
            }

            userdevice.__Load();
            return userdevice;
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> instance by loading it from a byte buffer.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>
        /// The parsed <see cref="UserDevice" />.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="bytes" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new UserDevice CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are always decoded as UTF-8. An empty array throws ArgumentNullException.
            var userdevice = CreateFrom(Encoding.UTF8.GetString(bytes));

            userdevice.__Load();
            return userdevice;
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> instance by loading it from a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional text encoding (defaults to <see cref="Encoding.UTF8" />).</param>
        /// <returns>
        /// The parsed <b>object</b> that will be a <see cref="UserDevice" />.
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

            UserDevice userdevice;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // Same rules as the synchronous overload. The result is typed as object, so
                // callers must cast it.
                userdevice = CreateFrom(await reader.ReadToEndAsync());
            }

            userdevice.__Load();
            return userdevice;
        }

        /// <summary>
        /// Creates a <see cref="UserDevice" /> value based on a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The <see cref="UserDevice" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static new UserDevice CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // An empty JsonText is rejected by the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <para>
        /// <b>WARNING:</b> <b>USING THIS OPERATOR TO COMPARE LARGE, NESTED DOCUMENTS CAN BE SLOW.</b>
        /// </para>
        /// <para>
        /// Compares two <see cref="UserDevice" /> instances for equality.  This is performed 
        /// by comparing the instances as serialized JSON objects.
        /// </para>
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><b>true</b> if the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(UserDevice value1, UserDevice value2)
        {
            var isNull1 = object.ReferenceEquals(value1, null);
            var isNull2 = object.ReferenceEquals(value2, null);

            // Two nulls are equal and exactly one null is unequal. Only two non-null values reach
            // Equals.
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
        /// Determines whether two <see cref="UserDevice" /> instances are not equal.  This is performed 
        /// by comparing the instances as serialized JSON objects.
        /// </para>
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><b>true</b> if the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(UserDevice value1, UserDevice value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Holds the JSON object underlying the <see cref="UserDevice" /> instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public UserDevice()
        {
            // No type tag is set, because UserDevice documents carry no __T.
            this.__O  = new JObject();
        }

        /// <summary>
        /// Constructor that supports "upcasting" an existing object to this type
        /// while sharing the same underlying data and object references. 
        /// </summary>
        /// <param name="jObject">The underlying JSON object.</param>
        /// <remarks>
        /// <note>
        /// Changes made to this <see cref="UserDevice" /> instance will also
        /// be reflected in the parent object instance.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        protected UserDevice(JObject jObject)
        {
            // The object is shared, not copied.
            this.__O  = jObject;
        }

        //---------------------------------------------------------------------
        // JSON property accessors

        private string __Id = null;

        /// <summary>
        /// <b>optional</b> 
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Id
        {
            get { return __Id; }
            // PropertyChanged is raised only when the value actually changes.
            set { if (value != __Id) { __Id = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Unknown is both the starting value and the value __Save omits, so a missing key loads
        /// back as Unknown.
        /// </summary>
        private UserDeviceTypes __Type = UserDeviceTypes.Unknown;

        /// <summary>
        /// <b>optional</b> Describes the type of device: like Android or iPad.
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public UserDeviceTypes Type
        {
            get { return __Type; }
            set { if (value != __Type) { __Type = value; RaisePropertyChanged(); } }
        }

        private UserDevicePlatform __Platform = UserDevicePlatform.Unknown;

        /// <summary>
        /// <b>optional</b> The operating system and version like Android 9.0 or iOS 16.2.
        /// </summary>
        [JsonProperty(PropertyName = "Platform", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public UserDevicePlatform Platform
        {
            get { return __Platform; }
            set { if (value != __Platform) { __Platform = value; RaisePropertyChanged(); } }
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
            // A non-null source replaces the underlying object, and later saves write into it.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A key missing from the document leaves the current property value as it is instead
            // of resetting it to its default.
            var jProperty = __O.Property("Id");

            if (jProperty != null)
            {
                this.Id = (string)jProperty.Value;
            }

            jProperty = __O.Property("Type");
            if (jProperty != null)
            {
                this.Type = jProperty.Value.ToObject<UserDeviceTypes>(RoundtripDataHelper.Serializer);
            }

            jProperty = __O.Property("Platform");
            if (jProperty != null)
            {
                this.Platform = jProperty.Value.ToObject<UserDevicePlatform>(RoundtripDataHelper.Serializer);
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
            // Only the three mapped keys are touched, so unmapped properties survive a load and
            // save.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Every property is optional. Values equal to their defaults (a null Id, or Unknown
            // for Type or Platform) are removed, so a fresh device saves with no properties at
            // all.
            if (this.Id == null)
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

            if (this.Type == UserDeviceTypes.Unknown)
            {
                if (__O.Property("Type") != null)
                {
                    __O.Remove("Type");
                }
            }
            else
            {
                this.__O["Type"] = RoundtripDataHelper.FromObject(this.Type, typeof(UserDevice), nameof(this.Type));
            }

            if (this.Platform == UserDevicePlatform.Unknown)
            {
                if (__O.Property("Platform") != null)
                {
                    __O.Remove("Platform");
                }
            }
            else
            {
                this.__O["Platform"] = RoundtripDataHelper.FromObject(this.Platform, typeof(UserDevice), nameof(this.Platform));
            }

            return __O;
        }

        /// <summary>
        /// serializes the value as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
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
        public UserDevice DeepClone()
        {
            this.__Save();

            // The reload needs no type tag, so any saved device can be cloned.
            return UserDevice.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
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
            where T : UserDevice, IRoundtripData
        {
            this.__Save();

            // With noClone the derived instance wraps this same object, and saves from either side
            // overwrite each other's values.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Compares two <see cref="UserDevice" /> instances for equality.  This is performed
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

            var other = obj as UserDevice;

            if (other == null)
            {
                return false;
            }

            // Persist any recent changes.

            this.__Save();
            // Both saves write into the underlying objects, so comparing updates any JObject
            // shared through CreateFrom(JObject) or ToDerived(true).
            other.__Save();

            // The whole document is compared, unmapped keys included. Key order doesn't matter.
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
            // This always throws, so instances can't be hashed. Using one as a Dictionary key, in
            // a HashSet, or with LINQ operators that hash elements, such as Distinct, throws
            // InvalidOperationException. Equals doesn't depend on it.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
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

            // Disposing the StreamWriter leaves the stream passed in open. The default encoding
            // is UTF-8 without a byte order mark.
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
            // JToken.ToString() produces indented JSON, unlike WriteJsonTo. The stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
