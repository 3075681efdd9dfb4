using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Text;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Net;
using Neon.Tasks;

using Couchbase.Lite;
using Couchbase.Lite.Query;
using Couchbase.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Describes the results of a push notification registration.
    /// </summary>
    public class RegistrationResult : NotifyPropertyChanged, IRoundtripData
    {
        static RegistrationResult()
        {
            // Runs once, before the first use of any static or instance member of this type.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance by parsing a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jsonText" /> is <c>null</c> or empty.</exception>
        [DebuggerStepThrough]
        public static RegistrationResult CreateFrom(string jsonText)
        {
            // Empty text is rejected with the same exception as null, so it never reaches the
            // deserializer.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes the live backing document, and __Load then copies its
            // values into the typed fields.
            var instance = new RegistrationResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates an instance by reading a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="jObject" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static RegistrationResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is kept, not copied. Later __Save calls write into that same
            // object, and the caller's own edits to it show up on the next __Load.
            var instance = new RegistrationResult(jObject);
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Creates an instance by reading a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static RegistrationResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // A byte order mark does not switch the encoding, so the given encoding always
            // applies. The caller's stream stays open after the reader is disposed, and it is read
            // from its current position to its end.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var instance = CreateFrom(reader.ReadToEnd());
                instance.__Load(isDerived: false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by parsing a UTF-8 encoded byte array.
        /// </summary>
        /// <param name="bytes">The UTF-8 encoded bytes.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="bytes" /> is <c>null</c> or empty.</exception>
        [DebuggerStepThrough]
        public static RegistrationResult CreateFrom(byte[] bytes)
        {
            // Only null is checked here. An empty array decodes to an empty string, which
            // CreateFrom(string) rejects with ArgumentNullException.
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));
            instance.__Load(isDerived: false);
            return instance;
        }

        /// <summary>
        /// Asynchronously creates an instance by reading a stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">The optional stream encoding.  This defaults to <see cref="Encoding.UTF8" />.</param>
        /// <returns>A task with the new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stream" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continues without the caller's synchronization context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is typed as object, so callers must cast it to RegistrationResult.
                var instance = CreateFrom(await reader.ReadToEndAsync());
                instance.__Load(isDerived: false);
                return instance;
            }
        }

        /// <summary>
        /// Creates an instance by reading the <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The new instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="response" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static RegistrationResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // A null or empty JsonText is rejected by CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two objects for equality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator == (RegistrationResult value1, RegistrationResult value2)
        {
            // Casting to object compares references, so these checks do not re-enter this
            // operator.
            bool n1 = (object)value1 == null;
            bool n2 = (object)value2 == null;

            // Exactly one null side is unequal and two null sides are equal. Otherwise the JSON
            // comparison in Equals decides.
            if (n1 != n2)
            {
                return false;
            }
            else if (n1)
            {
                return true;
            }
            else
            {
                return value1.Equals(value2);
            }
        }
        
        /// <summary>
        /// Compares two objects for inequality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(RegistrationResult value1, RegistrationResult value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        private string __ApplicationPlatform;
        private string __PnsHandle;
        private string __RegistrationId;
        private string __Outcome;

        /// <summary>
        /// Describes the underlying <see cref="JObject" />.
        /// </summary>
		[JsonIgnoreAttribute]
		public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public RegistrationResult()
        {
            // An empty document lets __Save and the serializers run before anything is loaded.
            __O = new JObject();
        }

        /// <summary>
        /// Internal constructor used by the static <b>CreateFrom()</b> methods.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected RegistrationResult(JObject jObject)
        {
            // jObject may be null here. __Load and __Save replace a null __O with an empty
            // JObject.
            __O = jObject;
        }

        /// <summary>
        /// Property: <b>ApplicationPlatform</b>: 
        /// </summary>		
        [JsonProperty(PropertyName = "ApplicationPlatform", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string ApplicationPlatform
        {
            get { return this.__ApplicationPlatform; }
            set 
            {
                // String inequality compares by value, so assigning an equal string raises no
                // PropertyChanged.
                if (value != this.__ApplicationPlatform)
                {
                    this.__ApplicationPlatform = value;
                    RaisePropertyChanged("ApplicationPlatform");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>PnsHandle</b>: 
        /// </summary>		
        [JsonProperty(PropertyName = "PnsHandle", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string PnsHandle
        {
            get { return this.__PnsHandle; }
            set 
            {
                if (value != this.__PnsHandle)
                {
                    this.__PnsHandle = value;
                    RaisePropertyChanged("PnsHandle");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>RegistrationId</b>: 
        /// </summary>		
        [JsonProperty(PropertyName = "RegistrationId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string RegistrationId
        {
            get { return this.__RegistrationId; }
            set 
            {
                if (value != this.__RegistrationId)
                {
                    this.__RegistrationId = value;
                    RaisePropertyChanged("RegistrationId");
                }
            }
        }
        
        /// <summary>
        /// Property: <b>Outcome</b>: 
        /// </summary>		
        [JsonProperty(PropertyName = "Outcome", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string Outcome
        {
            get { return this.__Outcome; }
            set 
            {
                if (value != this.__Outcome)
                {
                    this.__Outcome = value;
                    RaisePropertyChanged("Outcome");
                }
            }
        }
        
        /// <summary>
        /// Used internally to populate an empty instance with a <see cref="JObject" />.
        /// </summary>
        /// <param name="source">An optional source <see cref="JObject" />. This defaults to the current <see cref="JObject" />.</param>
        /// <param name="isDerived">
        /// Pass as <c>true</c> when the data was created from a derived type when <see cref="__Load(JObject,bool)" /> is called.  This
        /// is used to remove the __T property from the <see cref="JObject" /> so this property won't confuse
        /// the serializer.  Set this to <c>false</c> for new base type instances.
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // A missing key leaves the current value alone. A JSON null sets null, a number or
            // boolean is converted to its text, and an object or array value throws
            // ArgumentException.
            jProperty = this.__O.Property("ApplicationPlatform");
            if (jProperty != null)
            {
                this.ApplicationPlatform = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("PnsHandle");
            if (jProperty != null)
            {
                this.PnsHandle = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("RegistrationId");
            if (jProperty != null)
            {
                this.RegistrationId = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Outcome");
            if (jProperty != null)
            {
                this.Outcome = (string)jProperty.Value;
            }
        }

        /// <summary>
        /// Called internally to persist an instance back to its underlying <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }
        
            // A null value removes the key instead of writing JSON null, so null properties are
            // absent from the output. Keys in __O that this type does not model are left untouched
            // and survive a load and save round trip.
            if (this.ApplicationPlatform == null)
            {
                if (this.__O.Property("ApplicationPlatform") != null)
                {
                    this.__O.Remove("ApplicationPlatform");
                }
            }
            else
            {
                this.__O["ApplicationPlatform"] = (string)this.ApplicationPlatform;
            }

            if (this.PnsHandle == null)
            {
                if (this.__O.Property("PnsHandle") != null)
                {
                    this.__O.Remove("PnsHandle");
                }
            }
            else
            {
                this.__O["PnsHandle"] = (string)this.PnsHandle;
            }

            if (this.RegistrationId == null)
            {
                if (this.__O.Property("RegistrationId") != null)
                {
                    this.__O.Remove("RegistrationId");
                }
            }
            else
            {
                this.__O["RegistrationId"] = (string)this.RegistrationId;
            }

            if (this.Outcome == null)
            {
                if (this.__O.Property("Outcome") != null)
                {
                    this.__O.Remove("Outcome");
                }
            }
            else
            {
                this.__O["Outcome"] = (string)this.Outcome;
            }
            
            // This is the live backing object, not a copy. Changing it alters this instance's
            // saved state.
            return this.__O;
        }

        /// <summary>
        /// Serializes the instance to a JSON formated string.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first writes pending property changes into __O, so ToString changes __O as a
            // side effect.
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a JSON formated string.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to indent the structure.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the <see cref="JObject"/> representation for this instance.
        /// </summary>
        /// <returns>A <see cref="JObject"/> object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // The clone keeps callers from changing this instance's backing document.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// UTF-8 encodes the JSON instance.
        /// </summary>
        /// <returns>The encoded bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of the instance.
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public RegistrationResult DeepClone()
        {
            this.__Save();
            // Cloning before CreateFrom means the new instance and this one share no JObject.
            return RegistrationResult.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Ceates a derived instance from this one.
        /// </summary>
        /// <typeparam name="T">The type of the target derived instance.</typeparam>
        /// <param name="noClone">Optional, performs a deep-clone by default.</param>
        /// <returns>The new derived instance.</returns>
        /// <remarks>
        /// Note that <paramref name="noClone" /> defaults to <c>false</c> so this
        /// method will perform a deep-clone of the underlying <see cref="JObject"/> and
        /// use its copy of the <see cref="JObject" /> when constructing the new derived instance.
        /// Pass <c>true</c> to disable the cloning and use the same <see cref="JObject"/> instance.
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : RegistrationResult, IRoundtripData
        {
            this.__Save();
            // With noClone the derived instance holds this same JObject, so a __Save on either one
            // overwrites keys the other wrote.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Standard equality comparer.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        /// <returns><c>true</c> when the objects are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as RegistrationResult;
            if ((object)value == null)
            {
                return false;
            }

            // Both sides are saved first so unsaved property changes are compared. Keys this type
            // does not model also count, and Equals writes into both backing objects.
            this.__Save();
            value.__Save();

            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Standard hash code helper.
        /// </summary>
        /// <returns>The hash code.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances cannot be used as Dictionary keys or HashSet
            // members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the document instance to a UTF-8 stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the caller's
            // stream open. The StreamWriter writes UTF-8 without a byte order mark.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Serializes the document instance to a UTF-8 stream asynchronously.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <returns>The tracking <see cref="Task" />.</returns>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();
            // JToken.ToString() gives indented JSON, unlike the unindented text of WriteJsonTo,
            // and this path leaves the stream open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
