using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Neon.Common;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Data;
using Neon.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Describes the validation rules for user accounts.
    /// </summary>
    public class UserValidator : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Static constructor
        /// </summary>
        static UserValidator()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        ///-----------------------------------------------------------------
        /// This section includes the standard roundtrip data protocol code

        /// <summary>
        /// Creates an object from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jsonText"/> is <c>null</c>.</exception>
        public static UserValidator CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var item = new UserValidator(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            item.__Load();
            return item;
        }

        /// <summary>
        /// Creates an object from an instance of the <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The instance of <see cref="JObject"/>.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject"/> is <c>null</c>.</exception>
        public static UserValidator CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The instance adopts the caller's JObject without copying it, so every later __Save
            // writes property values back into the caller's object.
            var item = new UserValidator(jObject);

            item.__Load();
            return item;
        }

        /// <summary>
        /// Creates an object from a textual stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <c>null</c>.</exception>
        public static UserValidator CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the caller's stream usable after reading; with byte order mark
            // detection off, the given encoding is used as is.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var item = CreateFrom(reader.ReadToEnd());

                item.__Load();
                return item;
            }
        }

        /// <summary>
        /// Creates an object from a byte array.
        /// </summary>
        /// <param name="bytes">The UTF-8 encoded bytes.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="bytes"/> is <c>null</c>.</exception>
        public static UserValidator CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var item = CreateFrom(Encoding.UTF8.GetString(bytes));

            item.__Load();
            return item;
        }

        /// <summary>
        /// Creates an object from a textual stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <c>null</c>.</exception>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Drops the caller's synchronization context so the awaited read does not have to
            // resume on it.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var item = CreateFrom(await reader.ReadToEndAsync());

                item.__Load();
                return item;
            }
        }

        /// <summary>
        /// Creates an object from the JSON text returned by a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new object instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response"/> is <c>null</c>.</exception>
        public static UserValidator CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A null or empty JsonText throws ArgumentNullException from the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Checks objects for value equality.
        /// </summary>
        public static bool operator ==(UserValidator value1, UserValidator value2)
        {
            // Casting to object compares references; using == on the operands directly would call
            // this operator again and recurse.
            var isNull1  = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            if (isNull1 != isNull2)
            {
                return false;
            }

            if (isNull1)   
            {
                return true;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Checks objects for value inequality.
        /// </summary>
        public static bool operator !=(UserValidator value1, UserValidator value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the internal <see cref="JObject"/> that backs the instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Public constructor.
        /// </summary>
        public UserValidator()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor used by the various <b>CreateFrom()</b> methods.
        /// </summary>
        /// <param name="jObject">The instance of <see cref="JObject"/> backing the new object.</param>
        protected UserValidator(JObject jObject)
        {
            // Keeps the reference as given, so JSON fields this class does not know about stay in
            // it and survive every save.
            this.__O = jObject;
        }
        ///-----------------------------------------------------------------

        private Field                       __FirstName;
        private Field                       __LastName;
        private Field                       __Phone;

        /// <summary>
        /// Describes the validation rules for the user's first name.
        /// </summary>
        [JsonProperty(PropertyName = "FirstName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Field FirstName
        {
            get { return __FirstName; }
            set
            {
                // Skipping equal values keeps PropertyChanged from firing when nothing changed.
                if (value == __FirstName)
                {
                    return;
                }

                __FirstName = value;
                RaisePropertyChanged("FirstName");
            }
        }

        /// <summary>
        /// Describes the validation rules for the user's last name.
        /// </summary>
        [JsonProperty(PropertyName = "LastName", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Field LastName
        {
            get { return __LastName; }
            set
            {
                if (value == __LastName)
                {
                    return;
                }

                __LastName = value;
                RaisePropertyChanged("LastName");
            }
        }

        /// <summary>
        /// Describes the validation rules for the user's phone number.
        /// </summary>
        [JsonProperty(PropertyName = "Phone", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public Field Phone
        {
            get { return __Phone; }
            set
            {
                if (value == __Phone)
                {
                    return;
                }

                __Phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        /// <summary>
        /// Loads the instance properties from the instance's <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optionally specifies the source <see cref="JObject"/>.</param>
        /// <param name="isDerived">Optionally specifies the derived class asdding the load.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // A supplied source replaces the backing JObject rather than being merged into it.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            var jProperty = (JProperty)null;

            // A property missing from the JObject keeps its current value rather than being reset
            // to null, so loading a new source over a populated instance can mix old and new
            // values.
            if ((jProperty = this.__O.Property("FirstName")) != null)
            {
                this.FirstName = jProperty.Value.ToObject<Field>(RoundtripDataHelper.Serializer);
            }

            if ((jProperty = this.__O.Property("LastName")) != null)
            {
                this.LastName = jProperty.Value.ToObject<Field>(RoundtripDataHelper.Serializer);
            }

            if ((jProperty = this.__O.Property("Phone")) != null)
            {
                this.Phone = jProperty.Value.ToObject<Field>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Saves the instance properties to the backing <see cref="JObject"/>.
        /// </summary>
        /// <returns>Returns the updated <see cref="JObject"/>.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Removing the key rather than writing null keeps an unset first name out of the JSON
            // entirely; LastName below follows the same rule.
            if (this.FirstName == null)
            {
                if (this.__O.Property("FirstName") != null)
                {
                    this.__O.Remove("FirstName");
                }
            }
            else
            {
                this.__O["FirstName"] = RoundtripDataHelper.FromObject(this.FirstName, typeof(UserValidator), "FirstName");
            }

            if (this.LastName == null)
            {
                if (this.__O.Property("LastName") != null)
                {
                    this.__O.Remove("LastName");
                }
            }
            else
            {
                this.__O["LastName"] = RoundtripDataHelper.FromObject(this.LastName, typeof(UserValidator), "LastName");
            }

            // Phone is always written, even when null, while FirstName and LastName are removed
            // when null; this matches Phone being the only Required.Always property.
            this.__O["Phone"] = RoundtripDataHelper.FromObject(this.Phone, typeof(UserValidator), "Phone");

            return this.__O;
        }

        /// <summary>
        /// Returns the object serialized as JSON.
        /// </summary>
        /// <returns>The JSON text.</returns>
        public override string ToString()
        {
            // Saving first makes the JSON reflect property changes made since the last load; as a
            // side effect the backing JObject is updated.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Returns the object serialized as JSON.
        /// </summary>
        /// <param name="indented">Optionally pass <c>true</c> to return JSON with indentation and line breaks.</param>
        /// <returns>The JSON text.</returns>
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the object into an instance of <see cref="JObject"/>.
        /// </summary>
        /// <returns>The instance of <see cref="JObject"/> with the object's properties.</returns>
        public JObject ToJObject()
        {
            this.__Save();

            // Returns a copy, so edits to the result never reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the object as UTF-8 encoded bytes.
        /// </summary>
        /// <returns>The serialized bytes.</returns>
        public virtual byte[] ToBytes()
        {
            this.__Save();

            // Encoding.GetBytes emits no byte order mark, so the result can be passed straight
            // back to CreateFrom(byte[]).
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of the object.
        /// </summary>
        /// <returns>The clone.</returns>
        public UserValidator DeepClone()
        {
            this.__Save();

            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts a model object into a derived model object.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Pass <c>true</c> to reuse the underlying <see cref="JObject"/>.</param>
        /// <returns>The converted object.</returns>
        public T ToDerived<T>(bool noClone = false)
            where T : UserValidator, IRoundtripData
        {
            this.__Save();

            // With noClone the derived object shares this instance's JObject, so a save on either
            // one overwrites fields the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Checks the object for value equality by comparing the backing <see cref="JObject"/>s.
        /// </summary>
        /// <param name="obj">The other instance.</param>
        /// <returns><c>true</c> if the instance are equal.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is UserValidator other))
            {
                return false;
            }

            // Both sides are saved first so pending property changes reach their JObjects. The
            // comparison covers the whole JObject, unknown fields included, and it also updates
            // the other instance's JObject.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// You must override <see cref="GetHashCode"/> or data model as <b>[HashSourceAttribute]</b> to override <see cref="Equals(object)"/>.
        /// </summary>
        /// <returns>Returns the hash code.</returns>
        public override int GetHashCode()
        {
            // Always throws, so instances cannot serve as dictionary keys or HashSet members even
            // though Equals compares by value.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Serializes the object as JSON text directly to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also disposes the StreamWriter (Json.NET's default
            // settings), which leaves the target stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the object as JSON text directly to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();
            // JToken.ToString() produces indented JSON, so the layout differs from WriteJsonTo,
            // and here the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
