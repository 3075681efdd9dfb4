using System;
using System.IO;
using System.Threading.Tasks;
using System.Text;
using Mivolin.App;
using Neon;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Neon.Retry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// <para>
    /// Person contact information.
    /// </para>
    /// <note>
    /// Phone ownership is tracked through the <see cref="VerificationCode"/>,
    /// <see cref="IsVerified"/> and <see cref="VerificationTimeUtc"/> properties.
    /// </note>
    /// </summary>
    public class Phone : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Runs once per app domain, before the first factory method or constructor of this type
        /// executes.
        /// </summary>
        static Phone()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Constructs an instance from a JSON encoded string.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        /// <returns>The parsed instance.</returns>
        public static Phone CreateFrom(string jsonText)
        {
            // An empty string is rejected here as well as null, and both cases raise
            // ArgumentNullException.
            Covenant.Requires<ArgumentNullException>(!string.IsNullOrEmpty(jsonText), nameof(jsonText));

            // The parsed JObject becomes the backing store. Keys this class does not model stay in
            // it and are written back by __Save, so unknown fields survive a round trip.
            var instance = new Phone(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The parsed instance.</returns>
        public static Phone CreateFrom(JObject jObject)
        {
            Covenant.Requires<ArgumentNullException>(jObject != null, nameof(jObject));

            var instance = new Phone(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optional stream encoding (UTF-8 by default).</param>
        /// <returns>The parsed instance.</returns>
        public static Phone CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            Phone instance;

            // leaveOpen keeps the caller's stream usable after reading. Byte order mark detection
            // is off, so the given encoding is always the one used to decode.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = Phone.CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON byte array.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The parsed instance.</returns>
        public static Phone CreateFrom(byte[] bytes)
        {
            Covenant.Requires<ArgumentNullException>(bytes != null, nameof(bytes));

            var instance = Phone.CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance from a UTF-8 encoded JSON stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        /// <param name="encoding">Optional stream encoding (UTF-8 by default).</param>
        /// <returns>The parsed instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continuations after this point do not resume on the caller's synchronization
            // context. The result is typed as object, so callers must cast it to Phone.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            Covenant.Requires<ArgumentNullException>(stream != null, nameof(stream));

            Phone instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                instance = Phone.CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();
            return instance;
        }

        /// <summary>
        /// Constructs an instance with a REST response information.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The parsed instance.</returns>
        public static Phone CreateFrom(JsonResponse response)
        {
            Covenant.Requires<ArgumentNullException>(response != null, nameof(response));

            // A response whose JsonText is null or empty fails the argument check in
            // CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Used by <see cref="RoundtripDataFactory"/> to create
        /// an appropriate derived type instance. Applications will never need to use this.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        protected Phone(JObject jObject)
        {
            // This keeps the caller's JObject itself, not a copy, so every later __Save writes
            // property values into that same object.
            this.__O = jObject;
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="value1">The first instance (or <c>null</c>).</param>
        /// <param name="value2">The second instance (or <c>null</c>).</param>
        /// <returns><c>true</c> if the intances are equal.</returns>
        public static bool operator ==(Phone value1, Phone value2)
        {
            // Two nulls are equal and exactly one null is unequal. Otherwise the JSON comparison
            // in Equals decides.
            if (ReferenceEquals(value1, null) && ReferenceEquals(value2, null))
            {
                return true;
            }

            if (ReferenceEquals(value1, null) || ReferenceEquals(value2, null))
            {
                return false;
            }

            return value1.Equals(value2);
        }

        /// <summary>
        /// Non-equality operator.
        /// </summary>
        /// <param name="value1">The first instance (or <c>null</c>).</param>
        /// <param name="value2">The second instance (or <c>null</c>).</param>
        /// <returns><c>true</c> if the intances are not equal.</returns>
        public static bool operator !=(Phone value1, Phone value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The underlying JSON encoded text.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance with an empty internal JSON type instance.
        /// </summary>
        public Phone()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Indicates the number use.
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public PhoneType Type
        {
            get { return __Type; }

            set
            {
                // The change event fires only when the value actually differs, so setting the same
                // value twice notifies once.
                if (value != __Type)
                {
                    __Type = value;
                    RaisePropertyChanged();
                }
            }
        }
        private PhoneType __Type;

        /// <summary>
        /// The calling code associated with the <see cref="Number"/> (does not include the preceding "+").
        /// </summary>
        [JsonProperty(PropertyName = "CallingCode", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CallingCode
        {
            get { return __CallingCode; }

            set
            {
                if (value != __CallingCode)
                {
                    __CallingCode = value;
                    RaisePropertyChanged();
                }
            }
        }
        private string __CallingCode;

        /// <summary>
        /// E.164 formatted phone number excluing the "+" and the country callitg prefix.
        /// </summary>
        [JsonProperty(PropertyName = "Number", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Number
        {
            get { return __Number; }

            set
            {
                if (value != __Number)
                {
                    __Number = value;
                    RaisePropertyChanged();
                }
            }
        }
        private string __Number;

        /// <summary>
        /// Verification code sent to this phone number.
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
                    RaisePropertyChanged();
                }
            }
        }
        private VerificationCode __VerificationCode;

        /// <summary>
        /// Indicates whether this phone number has been verified.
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
                    RaisePropertyChanged();
                }
            }
        }
        private bool __IsVerified;

        /// <summary>
        /// The UTC time of the last successful phone verification.
        /// </summary>
        [JsonProperty(PropertyName = "VerificationTimeUtc", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public DateTime? VerificationTimeUtc
        {
            get { return __VerificationTimeUtc; }

            set
            {
                // Nullable comparison treats null and any time as different, and two nulls as
                // equal, so clearing an already null time raises nothing.
                if (value != __VerificationTimeUtc)
                {
                    __VerificationTimeUtc = value;
                    RaisePropertyChanged();
                }
            }
        }
        private DateTime? __VerificationTimeUtc;

        /// <summary>
        /// Optional phone number name.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get { return __Name; }

            set
            {
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged();
                }
            }
        }
        private string __Name;

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Loads the instance from the indicated source.
        /// </summary>
        /// <param name="source">The optional source object.</param>
        /// <param name="isDerived">
        /// Optionally indicates that this call represents a derived call happening 
        /// within derived base class constructors (or from a <see cref="RoundtripDataFactory"/> instance).
        /// </param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // A new source replaces the backing object, but properties whose keys are missing
                // from it keep their current values. For example, an instance with IsVerified true
                // that loads a source lacking that key stays verified.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // A key absent from the JSON leaves its property untouched.
            var jType = this.__O.Property("Type");

            if (jType != null)
            {
                Type = jType.Value.ToObject<PhoneType>(RoundtripDataHelper.Serializer);
            }

            var jCallingCode = this.__O.Property("CallingCode");

            if (jCallingCode != null)
            {
                CallingCode = (string)jCallingCode.Value;
            }

            var jNumber = this.__O.Property("Number");

            if (jNumber != null)
            {
                Number = (string)jNumber.Value;
            }

            var jVerificationCode = this.__O.Property("VerificationCode");

            if (jVerificationCode != null)
            {
                VerificationCode = jVerificationCode.Value.ToObject<Mivolin.App.VerificationCode>(RoundtripDataHelper.Serializer);
            }

            var jIsVerified = this.__O.Property("IsVerified");

            if (jIsVerified != null)
            {
                // Unlike the string properties, a JSON null here makes the cast throw instead of
                // yielding a default value.
                IsVerified = (bool)jIsVerified.Value;
            }

            var jVerificationTimeUtc = this.__O.Property("VerificationTimeUtc");

            if (jVerificationTimeUtc != null)
            {
                // A JSON null clears the time to null.
                VerificationTimeUtc = jVerificationTimeUtc.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            var jName = this.__O.Property("Name");

            if (jName != null)
            {
                Name = (string)jName.Value;
            }
        }

        /// <summary>
        /// <b>FOR INTERNAL USE ONLY:</b> Ensures that the internal type instance is initialized and then synchronizes
        /// the property values with the backing primitive type properties.
        /// </summary>
        /// <returns>The backing primitive type properties.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // The default PhoneType is never written, so a default Type and a missing key
            // serialize the same. A later load then leaves Type unchanged instead of setting it
            // back to the default.
            if (Type != default(PhoneType))
            {
                this.__O["Type"] = RoundtripDataHelper.FromObject(Type, typeof(Phone), nameof(Type));
            }
            else
            {
                if (this.__O.Property("Type") != null)
                {
                    this.__O.Remove("Type");
                }
            }

            // A null string removes its key instead of writing JSON null. Only the modeled keys
            // are touched, so unknown fields from the source remain.
            if (CallingCode != null)
            {
                this.__O["CallingCode"] = CallingCode;
            }
            else
            {
                if (this.__O.Property("CallingCode") != null)
                {
                    this.__O.Remove("CallingCode");
                }
            }

            if (Number != null)
            {
                this.__O["Number"] = Number;
            }
            else
            {
                if (this.__O.Property("Number") != null)
                {
                    this.__O.Remove("Number");
                }
            }

            if (VerificationCode != null)
            {
                this.__O["VerificationCode"] = RoundtripDataHelper.FromObject(VerificationCode, typeof(Phone), nameof(VerificationCode));
            }
            else
            {
                if (this.__O.Property("VerificationCode") != null)
                {
                    this.__O.Remove("VerificationCode");
                }
            }

            // False is treated like absence: loading {"IsVerified":false} and saving again
            // produces {}. Readers of the JSON must therefore take a missing key to mean not
            // verified.
            if (IsVerified)
            {
                this.__O["IsVerified"] = IsVerified;
            }
            else
            {
                if (this.__O.Property("IsVerified") != null)
                {
                    this.__O.Remove("IsVerified");
                }
            }

            if (VerificationTimeUtc != null)
            {
                this.__O["VerificationTimeUtc"] = RoundtripDataHelper.FromObject(VerificationTimeUtc, typeof(Phone), nameof(VerificationTimeUtc));
            }
            else
            {
                if (this.__O.Property("VerificationTimeUtc") != null)
                {
                    this.__O.Remove("VerificationTimeUtc");
                }
            }

            if (Name != null)
            {
                this.__O["Name"] = Name;
            }
            else
            {
                if (this.__O.Property("Name") != null)
                {
                    this.__O.Remove("Name");
                }
            }

            return this.__O;
        }

        /// <summary>
        /// Returns a JSON text representation of the instance.
        /// </summary>
        /// <returns>The JSON text.</returns>
        public override string ToString() 
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns a JSON text represenation of the instance, optionally indicating whether
        /// the text should be indented.
        /// </summary>
        /// <param name="indented">Indicates whether the text should be indented.</param>
        /// <returns>The JSON text.</returns>
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The clone.</returns>
        public JObject ToJObject()
        {
            __Save();
            // The clone means edits to the returned object cannot reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as an UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the the current instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public Phone DeepClone()
        {
            __Save();
            // The copy gets its own JObject, so changing either instance never affects the other.
            return Phone.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns the current instance cast as an instance of a class derived from <see cref="Phone"/> or
        /// from <see cref="RoundtripDataFactory"/>.
        /// </summary>
        /// <typeparam name="T">The derived type to return.</typeparam>
        /// <param name="noClone">
        /// Optionally indicates that the derived instance will return the existing <see cref="Phone"/> instance JSON
        /// rather than a clone.  This defaults to <c>false</c>.
        /// </param>
        /// <returns>The requested derived type instance.</returns>
        /// <remarks>
        /// <note>
        /// <paramref name="noClone"/> should be used with great care, if at all since this allows the
        /// caller to make subsequent changes to the existing instance.
        /// </note>
        /// </remarks>
        public T ToDerived<T>(bool noClone = false)
            where T : Phone, IRoundtripData
        {
            __Save();
            // With noClone the two instances share one JObject, and a __Save from either one
            // overwrites keys the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a value indicating whether two instances are equal by comparing their
        /// underlying JSON.
        /// </summary>
        /// <param name="obj">The instance we're comparing against.</param>
        /// <returns><c>true</c> if the instances are equal.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is Phone other))
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. This
            // mutates both backing objects, and unknown keys from the source JSON count toward
            // equality. A derived instance can equal a base instance when their JSON matches.
            __Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Returns a hash code for the instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // This always throws, so instances cannot be used as keys in a Dictionary, a HashSet
            // or anything else that hashes them.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Writes the instance as JSON text to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
            // caller's stream open. The output is compact JSON written as UTF-8.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the instance as JSON to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JObject.ToString() produces indented JSON, unlike the compact text from WriteJsonTo,
            // and the caller's stream is left open here.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
