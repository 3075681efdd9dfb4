using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Serialization;
using Neon.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// <para>
    /// Describes an installation create request.
    /// </para>
    /// </summary>
    public class InstallationTemplate : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Static constructor.
        /// </summary>
        static InstallationTemplate()
        {
            // Runs once, before any static or instance member of this type is first used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates a <see cref="InstallationTemplate" /> from a JSON text string.
        /// </summary>
        /// <param name="jsonText">The JSON text string being converted into a <see cref="InstallationTemplate" /> instance.</param>
        /// <returns>The generated instance.</returns>
        [DebuggerStepThrough]
        public static InstallationTemplate CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing __O as is; __Load then copies its known
            // properties into the typed fields, and fields whose keys are absent stay null.
            var instance = new InstallationTemplate(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="InstallationTemplate" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" /> being converted into a <see cref="InstallationTemplate" /> instance.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="jObject" />is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static InstallationTemplate CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new InstallationTemplate(jObject);

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="InstallationTemplate" /> from a stream of UTF-8 text.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the stream's text encoding.  This defaults to UTF-8.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="stream" /> is <c>null</c>.</exception>
        /// <remarks>
        /// <note>
        /// This method does not close or dispose <paramref name="stream" />.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static InstallationTemplate CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            InstallationTemplate instance;

            // leaveOpen keeps the caller's stream open after the reader is disposed. With
            // byte-order-mark detection off, the encoding passed in is always used, and a mark
            // cannot switch it to another one.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="InstallationTemplate" /> from a sequence of UTF-8 text encoded bytes.
        /// </summary>
        /// <param name="bytes">The input byte array.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="bytes" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static InstallationTemplate CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Asynchronously creates a <see cref="InstallationTemplate" /> from a stream of UTF-8 text.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the stream's text encoding.  This defaults to UTF-8.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="stream" /> is <c>null</c>.</exception>
        /// <remarks>
        /// <note>
        /// This method does not close or dispose <paramref name="stream" />.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaited first, so everything after it, including the null check, runs once the
            // synchronization context is cleared.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            InstallationTemplate instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is returned as object, so callers must cast it to
                // InstallationTemplate.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="InstallationTemplate" /> from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The generated instance.</returns>
        [DebuggerStepThrough]
        public static InstallationTemplate CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances for equality, using reference checks for <c>null</c>.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(InstallationTemplate value1, InstallationTemplate value2)
        {
            // Both null gives true, exactly one null gives false, and only two non-null instances
            // reach Equals and its JSON comparison.
            var value1IsNull = object.ReferenceEquals(value1, null);
            var value2IsNull = object.ReferenceEquals(value2, null);

            if (value1IsNull != value2IsNull)
            {
                return false;
            }

            if (value1IsNull)
            {
                return true;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Compares two instances for inequality.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator !=(InstallationTemplate value1, InstallationTemplate value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; } = new JObject();

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public InstallationTemplate()
        {
        }

        /// <summary>
        /// Protected constructor used for building derived instances.
        /// </summary>
        /// <param name="jObject">The backing <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected InstallationTemplate(JObject jObject)
        {
            // The given object is kept by reference, not copied, so later __Save calls write into
            // the caller's JObject.
            this.__O = jObject;
        }

        /// <summary>
        /// Gets or set the installation message body.
        /// </summary>
        [JsonProperty(PropertyName = "body", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Body
        {
            get { return this.__Body; }

            set
            {
                // The event fires only on a real change. Setting the same string again raises
                // nothing.
                if (value != this.__Body)
                {
                    this.__Body = value;
                    RaisePropertyChanged("Body");
                }
            }
        }
        private string __Body;

        /// <summary>
        /// <para>
        /// Gets or set the set of installation HTTP headers (tagged with 
        /// the <b>$_</b> prefix when sending messages.
        /// </para>
        /// <note>
        /// HTTP headers defined here are sent exactly as specified.
        /// </note>
        /// </summary>
        [JsonProperty(PropertyName = "headers", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public Dictionary<string, string> Headers
        {
            get { return this.__Headers; }

            set
            {
                // This compares references only. Adding or removing entries in the current
                // dictionary raises no Headers change and is only picked up by the next __Save.
                if (value != this.__Headers)
                {
                    this.__Headers = value;
                    RaisePropertyChanged("Headers");
                }
            }
        }
        private Dictionary<string, string> __Headers;

        /// <summary>
        /// <para>
        /// Gets or sets the installation expiry.  This can be left unset.
        /// </para>
        /// </summary>
        [JsonProperty(PropertyName = "expiry", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Expiry
        {
            get { return this.__Expiry; }

            set
            {
                if (value != this.__Expiry)
                {
                    this.__Expiry = value;
                    RaisePropertyChanged("Expiry");
                }
            }
        }
        private string __Expiry;

        /// <summary>
        /// <para>
        /// Gets or set the set of tags to be associated to the installation.
        /// </para>
        /// </summary>
        [JsonProperty(PropertyName = "tags", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public System.Collections.ObjectModel.ObservableCollection<string> Tags
        {
            get { return this.__Tags; }

            set
            {
                // Reference comparison again. Edits to the same collection raise its own
                // CollectionChanged, not a Tags property change.
                if (value != this.__Tags)
                {
                    this.__Tags = value;
                    RaisePropertyChanged("Tags");
                }
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<string> __Tags;

        /// <summary>
        /// Called by the machinery to deserialize the JSON encapsulated by
        /// this instance.
        /// </summary>
        /// <param name="source">An optional <see cref="JObject" /> used to replace the instance content.</param>
        /// <param name="isDerived">Indicates that this method is called by a derived implementation.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object. A null __O is replaced with an empty
            // one so the lookups below cannot throw.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty value;

            // A key missing from __O leaves the current field value as it was. Reloading from a
            // source without "body" therefore keeps the old Body.
            value = this.__O.Property("body");

            if (value != null)
            {
                // A JSON null gives null. An object or array value makes this cast throw.
                this.Body = (string)value.Value;
            }

            value = this.__O.Property("headers");

            if (value != null)
            {
                // Uses the shared serializer so headers are read with the same settings used when
                // writing them. A JSON null yields a null dictionary.
                this.Headers = value.Value.ToObject<Dictionary<string, string>>(RoundtripDataHelper.Serializer);
            }

            value = this.__O.Property("expiry");

            if (value != null)
            {
                this.Expiry = (string)value.Value;
            }

            value = this.__O.Property("tags");

            if (value != null)
            {
                this.Tags = value.Value.ToObject<System.Collections.ObjectModel.ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Called by the machinery to serialize the instance into the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The serialized <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Keys in __O other than the four below are never touched, so unknown fields read from
            // JSON survive a save.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A null property removes its key instead of writing JSON null. Omitted and null both
            // load back as null.
            if (this.Body == null)
            {
                if (this.__O.Property("body") != null)
                {
                    this.__O.Remove("body");
                }
            }
            else
            {
                this.__O["body"] = this.Body;
            }

            if (this.Headers == null)
            {
                if (this.__O.Property("headers") != null)
                {
                    this.__O.Remove("headers");
                }
            }
            else
            {
                // Rebuilt from the dictionary on every save, so in-place edits to Headers are
                // captured here.
                this.__O["headers"] = RoundtripDataHelper.FromObject(this.Headers, typeof(InstallationTemplate), "Headers");
            }

            if (this.Expiry == null)
            {
                if (this.__O.Property("expiry") != null)
                {
                    this.__O.Remove("expiry");
                }
            }
            else
            {
                this.__O["expiry"] = this.Expiry;
            }

            if (this.Tags == null)
            {
                if (this.__O.Property("tags") != null)
                {
                    this.__O.Remove("tags");
                }
            }
            else
            {
                this.__O["tags"] = RoundtripDataHelper.FromObject(this.Tags, typeof(InstallationTemplate), "Tags");
            }

            return this.__O;
        }

        /// <summary>
        /// Serializes an instance to a JSON string.
        /// </summary>
        /// <returns>The generated string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Properties are held apart from __O, so __O must be refreshed before it is
            // serialized.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes an instance to a JSON string with optional indenting.
        /// </summary>
        /// <param name="indented">Optionally specifies indented formatting.</param>
        /// <returns>The generated string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject" /> that represents this instance.
        /// </summary>
        /// <returns>The <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // The caller gets a copy, so editing it does not change this instance's backing
            // object.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Returns the byte serialized for instance.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The cloned <see cref="InstallationTemplate" />.</returns>
        [DebuggerStepThrough]
        public InstallationTemplate DeepClone()
        {
            this.__Save();

            // The clone is wrapped directly by CreateFrom(JObject). The two instances share no
            // JSON.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// <para>
        /// Converts an instance into one of its related non-amorphous derived 
        /// model instances.  This uses the <b>__T</b> property to determine the desired
        /// derived type.  An exception will be thrown if type couldn't be determined 
        /// from <b>__T</b> or if the specified type isn't a (possibly indirect) derived
        /// class.
        /// </para>
        /// <note>
        /// For performance reasons, you can specify <paramref name="noClone"/> which
        /// means that the original <b>__O</b> <see cref="JObject"/> will be passed to
        /// the derived class (avoiding a costly deep copy).  Your code must avoid modifying
        /// this instance after calling this method.
        /// </note>
        /// </summary>
        /// <typeparam name="T">The type being created.</typeparam>
        /// <param name="noClone">Optionally specifies that the original backing <b>__O</b> <see cref="JObject" /> property will be passed to the derived instance.</param>
        /// <returns>The requested derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : InstallationTemplate, IRoundtripData
        {
            this.__Save();

            // With noClone the derived instance and this one share __O, so a __Save on either one
            // overwrites what the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines whether two <see cref="InstallationTemplate" /> instances are equivalent.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the objects are equivalent.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as InstallationTemplate;

            if (object.ReferenceEquals(value, null))
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. This
            // writes into both backing objects as a side effect.
            this.__Save();

            value.__Save();

            // Compares the whole JSON, including unknown keys carried in __O, so two instances
            // with equal properties can still differ.
            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Returns the object hashcode.
        /// </summary>
        /// <returns>The hashcode.</returns>
        /// <remarks>
        /// <note>
        /// Roundtrip data instances are mutable and cannot be hashed using the default machinery.
        /// We're going to throw a <see cref="InvalidOperationException" /> if you actually try to use this.
        /// </note>
        /// </remarks>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so instances cannot be used as dictionary keys or in hash sets.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the instance as JSON to the indicated stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JSON writer flushes and closes its StreamWriter, which leaves the
            // stream open.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the instance as JSON to the indicated stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            // JObject.ToString emits indented JSON, unlike the compact output of WriteJsonTo. The
            // stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
