using Neon.Common;
using Neon.Data;
using Neon.Net;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Bson;

namespace Mivolin.App
{
    /// <summary>
    /// Describes an e-mail address.
    /// </summary>
    public class Email : NotifyPropertyChanged, IRoundtripData
    {
        static Email()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------
        // Static members

        /// <summary>
        /// Loads a <see cref="Email" /> by deserializing JSON text.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static Email CreateFrom(string jsonText)
        {
            // Null and empty text are both rejected with the same exception before any parsing, so
            // a blank payload never produces an empty Email.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes the backing store itself. Keys not modelled here stay in
            // it and are written back by later saves.
            var dynamicObject = new Email(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Copies the known keys into the typed properties. Without this step all six
            // properties would stay at their field defaults.
            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="Email" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static Email CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            var dynamicObject = new Email(jObject);

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="Email" /> by deserializing JSON text from the stream passed.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding to use (defaults to <see cref="UTF8Encoding" />).</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static Email CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding falls back to UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Email dynamicObject;

            // Byte order mark detection is off, so the given encoding is always used. leaveOpen
            // keeps the caller's stream open after the reader is disposed.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                dynamicObject = Email.CreateFrom(reader.ReadToEnd());
            }

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="Email" /> by parsing UTF-8 encoded JSON.
        /// </summary>
        /// <param name="bytes">The input JSON bytes.</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static Email CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            var dynamicObject = Email.CreateFrom(Encoding.UTF8.GetString(bytes));

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Asynchronously loads a <see cref="Email" /> by deserializing JSON text from the stream passed.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding to use (defaults to <see cref="UTF8Encoding" />).</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continues without the caller's synchronization context, so the read continuation is
            // not marshalled back to it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Email dynamicObject;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                dynamicObject = Email.CreateFrom(await reader.ReadToEndAsync());
            }

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="Email" /> from the <see cref="JsonResponse" /> passed.
        /// </summary>
        /// <param name="response">The input response.</param>
        /// <returns>The loaded <see cref="Email" />.</returns>
        [DebuggerStepThrough]
        public static Email CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Goes through the string overload, so an empty response body is rejected the same way
            // as empty text.
            return Email.CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements a shallow equality test for two <see cref="Email" /> objects.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>The comparison result.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Email value1, Email value2)
        {
            // Casting to object makes these plain reference null checks. Comparing typed values
            // with == here would call this operator again.
            var value1IsNull = ((object)value1) == null;
            var value2IsNull = ((object)value2) == null;

            if (value1IsNull != value2IsNull)
            {
                return false;
            }
            else if (value1IsNull)
            {
                return true;
            }

            // Both sides are non-null, so the result comes from Equals, which compares saved JSON
            // content.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements a shallow inequality test for two <see cref="Email" /> objects.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>The comparison result.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Email value1, Email value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        [DebuggerStepThrough]
        public Email()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Special constructor used when deserializing instances.
        /// </summary>
        [DebuggerStepThrough]
        protected Email(JObject jObject)
        {
            // The instance holds the caller's JObject by reference. Edits made through either the
            // caller or this instance show up in the other.
            this.__O = jObject;
        }

        //---------------------------------------------
        // Public properties

        private string __Address;

        /// <summary>
        /// Identifies the e-mail address.  This may be <c>null</c>.
        /// </summary>
        [JsonProperty(PropertyName = "Address", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Address
        {
            get { return __Address; }

            set
            {
                // PropertyChanged is raised only when the value really changes, so a reload that
                // assigns the same values fires no events.
                if (value != __Address)
                {
                    __Address = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }

        private VerificationCode __VerificationCode;

        /// <summary>
        /// Describes the e-mail verification code that was sent to the user.
        /// </summary>
        [JsonProperty(PropertyName = "VerificationCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public VerificationCode VerificationCode
        {
            get { return __VerificationCode; }

            set
            {
                if (value != __VerificationCode)
                {
                    __VerificationCode = value;
                    this.RaisePropertyChanged("VerificationCode");
                }
            }
        }

        private bool __IsVerified;

        /// <summary>
        /// Identifies whether the e-mail address has been verified by the user.
        /// </summary>
        [JsonProperty(PropertyName = "IsVerified", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool IsVerified
        {
            get { return __IsVerified; }

            set
            {
                if (value != __IsVerified)
                {
                    __IsVerified = value;
                    this.RaisePropertyChanged("IsVerified");
                }
            }
        }

        private DateTime? __VerificationTimeUtc;

        /// <summary>
        /// Optionally identifies the UTC date and time when the e-mail was verified by the user.
        /// This will be <c>null</c> when the user has not verified the e-mail.
        /// </summary>
        [JsonProperty(PropertyName = "VerificationTimeUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? VerificationTimeUtc
        {
            get { return __VerificationTimeUtc; }

            set
            {
                if (value != __VerificationTimeUtc)
                {
                    __VerificationTimeUtc = value;
                    this.RaisePropertyChanged("VerificationTimeUtc");
                }
            }
        }

        private bool? __Default;

        /// <summary>
        /// Optionally identifies the default e-mail to use when sending communications 
        /// to multiple e-mail addresses.
        /// </summary>
        [JsonProperty(PropertyName = "Default", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool? Default
        {
            get { return __Default; }

            set
            {
                if (value != __Default)
                {
                    __Default = value;
                    this.RaisePropertyChanged("Default");
                }
            }
        }

        private bool? __MarketingOptOut;

        /// <summary>
        /// Optionally identifies the whether the user has opted out to 
        /// receive marketing email messages.
        /// </summary>
        [JsonProperty(PropertyName = "MarketingOptOut", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool? MarketingOptOut
        {
            get { return __MarketingOptOut; }

            set
            {
                if (value != __MarketingOptOut)
                {
                    __MarketingOptOut = value;
                    this.RaisePropertyChanged("MarketingOptOut");
                }
            }
        }


        /// <summary>
        /// Loads the for this instance from the specified <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="isDerived">Optionally indicates that the type being loaded was derived from this type.</param>

        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A passed source replaces the backing object. With none, the current backing object
            // is read again.
            if (source != null)
            {
                this.__O = source;
            }
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // Each missing key leaves its property as it was rather than resetting it. Reloading
            // into a used instance can therefore keep old values.
            jProperty = this.__O.Property("Address");

            if (jProperty != null)
            {
                this.Address = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("VerificationCode");

            if (jProperty != null)
            {
                // The nested object is read with the shared RoundtripDataHelper serializer, so its
                // settings match those used when saving.
                this.VerificationCode = jProperty.Value.ToObject<VerificationCode>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("IsVerified");

            if (jProperty != null)
            {
                this.IsVerified = (bool)jProperty.Value;
            }

            jProperty = this.__O.Property("VerificationTimeUtc");

            if (jProperty != null)
            {
                // Read as a nullable value, so a JSON null gives a null time.
                this.VerificationTimeUtc = jProperty.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Default");

            if (jProperty != null)
            {
                // Read as a nullable value. A JSON null gives null, while an explicit false stays
                // false.
                this.Default = jProperty.Value.ToObject<bool?>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("MarketingOptOut");

            if (jProperty != null)
            {
                this.MarketingOptOut = jProperty.Value.ToObject<bool?>(RoundtripDataHelper.Serializer);
            }
        }


        /// <summary>
        /// Saves the current instance state and returns the associated <see cref="JObject" />.
        /// </summary>
        /// <returns>The associated <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // __O has a public setter, so it may have been set to null. A fresh object is created
            // rather than failing.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Writes into the existing object rather than building a new one, so unmodelled keys
            // survive a load and save round trip.
            if (this.Address == null)
            {
                if (this.__O.Property("Address") != null)
                {
                    this.__O.Remove("Address");
                }
            }
            else
            {
                this.__O["Address"] = this.Address;
            }

            if (this.VerificationCode == null)
            {
                if (this.__O.Property("VerificationCode") != null)
                {
                    this.__O.Remove("VerificationCode");
                }
            }
            else
            {
                // The nested object is turned into a JToken by the helper, which is given the
                // owning type and property name for the conversion.
                this.__O["VerificationCode"] = RoundtripDataHelper.FromObject(this.VerificationCode, typeof(Email), "VerificationCode");
            }

            // Only true is stored. False removes the key, so false and an absent key are saved the
            // same way.
            if (this.IsVerified == false)
            {
                if (this.__O.Property("IsVerified") != null)
                {
                    this.__O.Remove("IsVerified");
                }
            }
            else
            {
                this.__O["IsVerified"] = this.IsVerified;
            }

            // Nothing here ties this value to IsVerified. Each is saved on its own, so any
            // combination of the two is written as it stands.
            if (this.VerificationTimeUtc == null)
            {
                if (this.__O.Property("VerificationTimeUtc") != null)
                {
                    this.__O.Remove("VerificationTimeUtc");
                }
            }
            else
            {
                this.__O["VerificationTimeUtc"] = RoundtripDataHelper.FromObject(this.VerificationTimeUtc, typeof(Email), "VerificationTimeUtc");
            }

            // Only null removes the key, because this is nullable. Default = false saves as
            // "Default":false, whereas IsVerified = false saves no key at all.
            if (this.Default == null)
            {
                if (this.__O.Property("Default") != null)
                {
                    this.__O.Remove("Default");
                }
            }
            else
            {
                this.__O["Default"] = RoundtripDataHelper.FromObject(this.Default, typeof(Email), "Default");
            }

            // Same rule as Default: null removes the key, while true and false are both written,
            // so an explicit choice stays distinct from no choice.
            if (this.MarketingOptOut == null)
            {
                if (this.__O.Property("MarketingOptOut") != null)
                {
                    this.__O.Remove("MarketingOptOut");
                }
            }
            else
            {
                this.__O["MarketingOptOut"] = RoundtripDataHelper.FromObject(this.MarketingOptOut, typeof(Email), "MarketingOptOut");
            }

            return this.__O;
        }

        /// <summary>
        /// Serializes the object back into JSON text.
        /// </summary>
        /// <returns>The serialized text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Output methods call __Save first, so even ToString rewrites the backing object from
            // the current property values.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Serializes the object back into JSON text, optionally indented.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to be indacted.</param>
        /// <returns>The serialized text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// <para>
        /// Returns a deep clone of the associated <see cref="JObject" />.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </summary>
        /// <returns>A deep clone of the associated <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // A clone is returned, so callers can edit the result without changing this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as JSON and writes it to a byte array as UTF-8 encoded bytes.
        /// </summary>
        /// <returns>The UTF-8 encoded bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// <para>
        /// Returns a deep-clone of the instance.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </summary>
        /// <returns>T he cloned instance.</returns>
        [DebuggerStepThrough]
        public Email DeepClone()
        {
            this.__Save();
            // Saving first puts pending property edits into the JSON being copied. The clone
            // shares no JObject with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance to a dervied type instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Optionally prevents the returned value from being cloned (see remarks).</param>
        /// <returns>The derived type instance.</returns>
        /// <remarks>
        /// <para>
        /// This method updates the internal <see cref="JObject" /> with the current 
        /// instance state and then passes the <see cref="JObject" /> off to the 
        /// derived type's constructor.  The constructor will typically just save the
        /// reference to the internal <see cref="JObject" />, but this can have 
        /// unintented consequences because the instance will continue using the 
        /// same underlying <see cref="JObject" />.
        /// </para>
        /// <para>
        /// You can pass <c>noClone=true</c> to have the method dereference the current
        /// underlying <see cref="JObject" /> and hand it off to the derived instance but
        /// you need to be sure that's what you really wanted to do.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false) where T : Email, IRoundtripData
        {
            this.__Save();
            // With noClone, this instance and the derived one share a single JObject, so a save
            // from either overwrites the other's keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            if (!(obj is Email other))
            {
                return false;
            }

            // Both sides are saved before comparing, so Equals rewrites both backing objects.
            // Unmodelled keys take part in the comparison, and a stored false Default differs from
            // an absent one.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Saves the current instance state and then writes the underlying <see cref="JObject" />
        /// as JSON to the stream passed.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing this writer also closes the StreamWriter, which leaves the passed stream
            // open, like the loaders.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// <para>
        /// Asynchronously saves the current instance state and then writes the underlying 
        /// <see cref="JObject" /> as JSON to the stream passed.
        /// </para>
        /// <note>
        /// This method writes UTF-8 JSON text because it's then simpler to implement asynchronously.
        /// </note>
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Continues without the caller's synchronization context, as the loaders do.
            await SyncContext.ClearAsync;

            this.__Save();

            // JToken.ToString() produces indented JSON. This output parses the same as WriteJsonTo
            // and ToBytes but differs in whitespace.
            var jsonText = this.__O.ToString();

            await stream.WriteAsync(Encoding.UTF8.GetBytes(jsonText));
        }
    }
}
