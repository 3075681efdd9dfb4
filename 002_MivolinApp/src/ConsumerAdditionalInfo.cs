using System;
using System.Diagnostics;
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
    public class ConsumerAdditionalInfo : NotifyPropertyChanged, IRoundtripData
    {
        static ConsumerAdditionalInfo()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Creates an instance of the data model from a JSON string.
        /// </summary>
        /// <param name="jsonText">A valid JSON string.</param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static ConsumerAdditionalInfo CreateFrom(string jsonText)
        {
            // An empty string also throws ArgumentNullException, not only null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var d = new ConsumerAdditionalInfo(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            d.__Load();
            return d;
        }

        /// <summary>
        /// Creates an instance of the data model from a <see cref="JObject"/> including all derived model attribute information.
        /// </summary>
        /// <param name="jObject">A <see cref="JObject"/> instance.</param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static ConsumerAdditionalInfo CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var d = new ConsumerAdditionalInfo(jObject);

            d.__Load();
            return d;
        }

        /// <summary>
        /// Creates an instance of the data model from a JSON text stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The text encoding to be used when decoding the bytes read from the stream,
        /// otherwise <see cref="Encoding.UTF8"/> will be assumed.
        /// </param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static ConsumerAdditionalInfo CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default encoding is chosen before the null check, but a null stream still throws
            // before any reading happens.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            ConsumerAdditionalInfo d;

            // leaveOpen keeps the stream open after reading, so the caller still owns it and must
            // dispose it. Byte-order-mark detection is off, which means the given or default
            // encoding decides how the bytes are decoded.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // Parsing goes through the string overload. An empty stream therefore throws
                // ArgumentNullException for jsonText.
                d = ConsumerAdditionalInfo.CreateFrom(reader.ReadToEnd());
            }

            d.__Load();
            return d;
        }

        /// <summary>
        /// Creates an instance of the data model from a JSON text byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.  Note that these bytes must be encoded using <see cref="Encoding.UTF8"/>.</param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static ConsumerAdditionalInfo CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, whatever their real encoding. An empty array
            // decodes to "" and throws in the string overload.
            var d = ConsumerAdditionalInfo.CreateFrom(Encoding.UTF8.GetString(bytes));

            d.__Load();
            return d;
        }

        /// <summary>
        /// Creates an instance of the data model from a JSON text stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">
        /// The text encoding to be used when decoding the bytes read from the stream,
        /// otherwise <see cref="Encoding.UTF8"/> will be assumed.
        /// </param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            ConsumerAdditionalInfo d;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The body is read asynchronously, but parsing and loading run synchronously once
                // the whole text is in memory.
                d = ConsumerAdditionalInfo.CreateFrom(await reader.ReadToEndAsync());
            }

            d.__Load();
            return d;
        }

        /// <summary>
        /// Creates an instance of the data model from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The input <see cref="JsonResponse"/>.</param>
        /// <returns>An instance of the data model.</returns>
        [DebuggerStepThrough]
        public static ConsumerAdditionalInfo CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response whose JsonText is null or empty throws ArgumentNullException naming
            // jsonText, not response.
            return ConsumerAdditionalInfo.CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Tests two data model instances for equality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(ConsumerAdditionalInfo value1, ConsumerAdditionalInfo value2)
        {
            // Each side is cast to object so the null checks do not call this operator again and
            // recurse. Two nulls are equal, and exactly one null is unequal.
            var value1IsNull = (object)value1 == null;
            var value2IsNull = (object)value2 == null;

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
        /// Tests two data model instances for inequality.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the values are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(ConsumerAdditionalInfo value1, ConsumerAdditionalInfo value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Constructs an instance of the data model.
        /// </summary>
        [DebuggerStepThrough]
        public ConsumerAdditionalInfo()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance of the data model when derived from another.
        /// </summary>
        /// <param name="jObject">The underlying <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected ConsumerAdditionalInfo(JObject jObject)
        {
            // The given JObject is kept as the backing store itself. Every CreateFrom(JObject)
            // caller therefore sees its object changed by later saves, ToString, Equals and
            // similar calls.
            this.__O = jObject;
        }

        /// <summary>
        /// <see cref="JObject"/> holding the underlying data model properties.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        private string __Id;

        [JsonProperty(PropertyName = "Id", Required = Required.AllowNull, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string Id
        {
            get { return __Id; }

            set
            {
                // A notification is raised only when the value actually changes. Assigning the
                // same string, even a different instance with equal text, raises nothing.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private AccountUser __User;

        [JsonProperty(PropertyName = "User", Required = Required.AllowNull, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public AccountUser User
        {
            get { return __User; }

            set
            {
                // For the object-typed properties, "changed" is decided by the property type's own
                // != operator.
                if (value != __User)
                {
                    __User = value;
                    RaisePropertyChanged(nameof(User));
                }
            }
        }

        private string __Name;

        [JsonProperty(PropertyName = "Name", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string Name
        {
            get { return __Name; }

            set
            {
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        private StreetAddress __Address;

        [JsonProperty(PropertyName = "Addresse", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public StreetAddress Address
        {
            get { return __Address; }

            set
            {
                if (value != __Address)
                {
                    __Address = value;
                    RaisePropertyChanged(nameof(Address));
                }
            }
        }

        private Phone __Phone;

        [JsonProperty(PropertyName = "Phone", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Phone Phone
        {
            get { return __Phone; }

            set
            {
                if (value != __Phone)
                {
                    __Phone = value;
                    RaisePropertyChanged(nameof(Phone));
                }
            }
        }

        private Email __Email;

        [JsonProperty(PropertyName = "Email", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Email Email
        {
            get { return __Email; }

            set
            {
                if (value != __Email)
                {
                    __Email = value;
                    RaisePropertyChanged(nameof(Email));
                }
            }
        }

        private DateTime __CreationDate;

        [JsonProperty(PropertyName = "SignupDate", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public DateTime CreationDate
        {
            get { return __CreationDate; }

            set
            {
                if (value != __CreationDate)
                {
                    __CreationDate = value;
                    RaisePropertyChanged(nameof(CreationDate));
                }
            }
        }

        private AccountStatus __Status;

        [JsonProperty(PropertyName = "Status", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public AccountStatus Status
        {
            get { return __Status; }

            set
            {
                if (value != __Status)
                {
                    __Status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        private decimal __TotalSpent;

        [JsonProperty(PropertyName = "TotalSpent", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public decimal TotalSpent
        {
            get { return __TotalSpent; }

            set
            {
                if (value != __TotalSpent)
                {
                    __TotalSpent = value;
                    RaisePropertyChanged(nameof(TotalSpent));
                }
            }
        }

        /// <summary>
        /// Called after the instance has been constructed from JSON text to load
        /// any non-JSON properties.
        /// </summary>
        /// <param name="source">The optional source <see cref="JObject"/>.</param>
        /// <param name="isDerived">
        /// Pass as <c>true</c> the data model was derived from this one
        /// and this model is completely loaded from the derived one
        /// (this is the default).
        /// </param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A non-null source replaces the backing object by reference and is not copied. Later
            // saves write into that same JObject.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Each property is assigned only when its key exists. A missing key leaves the current
            // value in place instead of resetting it, so calling this on a populated instance
            // keeps values for keys that are absent.
            var jProperty = this.__O.Property("Id");

            if (jProperty != null)
            {
                // Assignment goes through the setters, so loading raises PropertyChanged for every
                // value that differs from the current one.
                this.Id = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("User");

            if (jProperty != null)
            {
                this.User = jProperty.Value.ToObject<AccountUser>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Name");

            if (jProperty != null)
            {
                this.Name = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Addresse");

            if (jProperty != null)
            {
                this.Address = jProperty.Value.ToObject<StreetAddress>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Phone");

            if (jProperty != null)
            {
                this.Phone = jProperty.Value.ToObject<Phone>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Email");

            if (jProperty != null)
            {
                this.Email = jProperty.Value.ToObject<Email>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("SignupDate");

            if (jProperty != null)
            {
                this.CreationDate = jProperty.Value.ToObject<DateTime>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Status");

            if (jProperty != null)
            {
                this.Status = jProperty.Value.ToObject<AccountStatus>(RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("TotalSpent");

            if (jProperty != null)
            {
                this.TotalSpent = (decimal)jProperty.Value;
            }
        }

        /// <summary>
        /// Called before serializing the instance normally.  This saves any
        /// non-JSON properties in the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The underlying <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Only the keys handled below are set or removed; any other keys already in the
            // backing object are left as they are. That is how fields this class does not know
            // about survive a load and save.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id and User are always written, even when null, which matches their
            // AllowNull/Include attributes. The result then holds "Id": null rather than no Id
            // key.
            this.__O["Id"] = this.Id;
            this.__O["User"] = RoundtripDataHelper.FromObject(this.User, typeof(ConsumerAdditionalInfo), nameof(this.User));

            // The remaining properties follow IgnoreAndPopulate: a default value removes the key
            // instead of writing it. A null string is removed in the same way, and so on for each
            // property below.
            if (this.Name == null)
            {
                if (this.__O.Property("Name") != null)
                {
                    this.__O.Remove("Name");
                }
            }
            else
            {
                this.__O["Name"] = this.Name;
            }

            if (this.Address == null)
            {
                if (this.__O.Property("Addresse") != null)
                {
                    this.__O.Remove("Addresse");
                }
            }
            else
            {
                this.__O["Addresse"] = RoundtripDataHelper.FromObject(this.Address, typeof(ConsumerAdditionalInfo), nameof(this.Address));
            }

            if (this.Phone == null)
            {
                if (this.__O.Property("Phone") != null)
                {
                    this.__O.Remove("Phone");
                }
            }
            else
            {
                this.__O["Phone"] = RoundtripDataHelper.FromObject(this.Phone, typeof(ConsumerAdditionalInfo), nameof(this.Phone));
            }

            if (this.Email == null)
            {
                if (this.__O.Property("Email") != null)
                {
                    this.__O.Remove("Email");
                }
            }
            else
            {
                this.__O["Email"] = RoundtripDataHelper.FromObject(this.Email, typeof(ConsumerAdditionalInfo), nameof(this.Email));
            }

            // default(DateTime) counts as "not set". A CreationDate of 0001-01-01T00:00:00 is
            // therefore dropped and cannot be told apart from a missing SignupDate.
            if (this.CreationDate == default(DateTime))
            {
                if (this.__O.Property("SignupDate") != null)
                {
                    this.__O.Remove("SignupDate");
                }
            }
            else
            {
                this.__O["SignupDate"] = RoundtripDataHelper.FromObject(this.CreationDate, typeof(ConsumerAdditionalInfo), nameof(this.CreationDate));
            }

            // AccountStatus.Unknown is treated as the default and is never written.
            if (this.Status == AccountStatus.Unknown)
            {
                if (this.__O.Property("Status") != null)
                {
                    this.__O.Remove("Status");
                }
            }
            else
            {
                this.__O["Status"] = RoundtripDataHelper.FromObject(this.Status, typeof(ConsumerAdditionalInfo), nameof(this.Status));
            }

            // Zero and absent are the same after a save. For example, TotalSpent = 12.50m writes
            // "TotalSpent": 12.50, and setting it back to 0m removes the key.
            if (this.TotalSpent == 0m)
            {
                if (this.__O.Property("TotalSpent") != null)
                {
                    this.__O.Remove("TotalSpent");
                }
            }
            else
            {
                this.__O["TotalSpent"] = this.TotalSpent;
            }

            return this.__O;
        }

        /// <summary>
        /// Returns the instance as a JSON string.
        /// </summary>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect current property values, not just the JSON last
            // loaded.
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance as a JSON string.
        /// </summary>
        /// <param name="indented"><c>true</c> for indented JSON.</param>
        /// <returns>The JSON string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns underlying <see cref="JObject"/> with derived model information.
        /// </summary>
        /// <returns>The underlying <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // A deep copy is returned, so edits to the result do not reach this instance's backing
            // object.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as a JSON encoded UTF8 string bytes.
        /// </summary>
        /// <returns>The UTF8 encoded bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            // The text is encoded as UTF-8, which is what CreateFrom(byte[]) expects, so these
            // bytes load back unchanged.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Clones the instance just using the model data attributes while
        /// leaving out any non-JSON properties (e.g. any derived model information).
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public ConsumerAdditionalInfo DeepClone()
        {
            __Save();
            // The clone is built from a deep copy of the saved JObject. It gets its own backing
            // object, and unknown keys are carried over.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Clones the instance just using the model data attributes while
        /// leaving out any non-JSON properties (e.g. any derived model information)
        /// and then casting the result as an instance of the desired derived type.
        /// </summary>
        /// <typeparam name="T">The target derived data model type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifying <c>true</c> will return an instance derived from an
        /// unmodified underlying <see cref="JObject"/>.  You should specify this only
        /// for best performance when you are confident that you will not be accessing
        /// and/or modifying the instance properties.  The default is <c>false</c>
        /// which indicates that the <see cref="JObject"/> will be cloned before the
        /// derived instance is created.
        /// </param>
        /// <returns>The cloned and cast instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : ConsumerAdditionalInfo, IRoundtripData
        {
            __Save();
            // With noClone the new instance shares this backing JObject. Saving either instance
            // then changes what the other one loads and serializes.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var dataModel = obj as ConsumerAdditionalInfo;

            if (dataModel == null)
            {
                return false;
            }

            // Both instances are saved first, so the comparison sees current property values and
            // not stale JSON. Saving writes into each instance's backing object. The comparison
            // covers the whole JObject, so keys this class does not model also count: two
            // instances with equal properties but different extra keys are not equal.
            this.__Save();
            dataModel.__Save();

            return JToken.DeepEquals(this.__O, dataModel.__O);
        }

        /// <summary>
        /// Generates a good-enough hash code for the data model.
        /// Note that this will work only if at least one data model
        /// property is tagged with [<see cref="HashSourceAttribute"/>].
        /// </summary>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// This method synchronously writes the current model instance
        /// as JSON Unicode to the specified stream (including any derived model information).
        /// </summary>
        /// <param name="stream">The output stream</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            // Saving first makes the written JSON include current property values as well as any
            // unknown keys.
            __Save();

            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                this.__O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }

        /// <summary>
        /// This method asynchronously writes the current model instance
        /// as JSON Unicode to the specified stream (including any derived model information).
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <returns>The tracking <see cref="Task"/>.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JToken.ToString() produces indented JSON. The bytes written here therefore differ
            // from ToBytes, which uses Formatting.None, though both parse to the same data.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
