using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using JsonObjectAttribute  = Newtonsoft.Json.JsonObjectAttribute;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Mivolin.App
{
    /// <summary>
    /// Account update args
    /// </summary>
    public class AccountUpdateArgs : NotifyPropertyChanged, IRoundtripData
    {
        // WARNING: Update each of the methods below when adding a new property.

        static AccountUpdateArgs()
        {
            // A static constructor runs once, before the first instance is made or any static
            // member is used, so this call comes ahead of every CreateFrom overload.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------------------------------
        // Static methods

        /// <summary>
        /// Constructs an instance by parsing the JSON text passed.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUpdateArgs CreateFrom(string jsonText)
        {
            // Empty text is rejected the same way as null, with ArgumentNullException, and never
            // reaches the parser.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing store itself. __Load copies its known keys
            // into the properties, and keys it doesn't know stay in __O untouched.
            var instance = new AccountUpdateArgs(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUpdateArgs CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The instance keeps the caller's JObject rather than a copy, so a later __Save here
            // writes into the object the caller passed in.
            var instance = new AccountUpdateArgs(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by parsing the JSON from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional stream encoding. This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUpdateArgs CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AccountUpdateArgs instance;

            // With leaveOpen, the caller still owns the stream, and it stays open after the read.
            // Byte order marks don't switch the encoding: the one given, or UTF-8, is used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by parsing the JSON from a byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUpdateArgs CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always read as UTF-8. An empty array decodes to an empty string, which the
            // string overload rejects with ArgumentNullException naming jsonText.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by asynchronously parsing the JSON from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional stream encoding. This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // After this await, the rest of the method doesn't resume on the caller's
            // synchronization context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AccountUpdateArgs instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is returned as object, so callers must cast it to AccountUpdateArgs.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by parsing the JSON returned in a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The JSON response.</param>
        /// <returns>The <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUpdateArgs CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText reaches the string overload and throws ArgumentNullException
            // there.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="value1">Value 1.</param>
        /// <param name="value2">Value 2.</param>
        /// <returns><c>true</c> when the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(AccountUpdateArgs value1, AccountUpdateArgs value2)
        {
            // ReferenceEquals is used because == on these operands would call this operator again
            // without end.
            var null1 = object.ReferenceEquals(value1, null);
            var null2 = object.ReferenceEquals(value2, null);

            if (null1 != null2)
            {
                return false;
            }
            else if (null1)
            {
                return true;
            }
            else
            {
                // Equals runs __Save on both sides, so a comparison writes current property values
                // into each backing JObject.
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="value1">Value 1.</param>
        /// <param name="value2">Value 2.</param>
        /// <returns><c>true</c> when the values are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(AccountUpdateArgs value1, AccountUpdateArgs value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members and methods

        /// <summary>
        /// Returns the data model's underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public AccountUpdateArgs()
        {
            // Properties keep their field defaults until set. AccountUpdateType starts at the
            // enum's default value, and __Save still writes it.
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="jObject">The input <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected AccountUpdateArgs(JObject jObject)
        {
            // Nothing is loaded here. Properties stay at their defaults until __Load runs, as the
            // CreateFrom overloads do next.
            __O = jObject;
        }

        /// <summary>
        /// Tagged used to indicate purpose for sending UpdateArgs
        /// </summary>
        [JsonProperty(PropertyName = "Type", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public AccountUpdateType AccountUpdateType
        {
            get { return this.__AccountUpdateType; }
            set
            {
                // PropertyChanged is raised only when the value differs, so assigning the current
                // value again notifies no one. Strings compare by content.
                if (value != this.__AccountUpdateType)
                {
                    this.__AccountUpdateType = value;
                    RaisePropertyChanged(nameof(this.AccountUpdateType));
                }
            }
        }
        private AccountUpdateType __AccountUpdateType;

        /// <summary>
        /// Account id that referred or nominated in some shape or form
        /// </summary>
        [JsonProperty(PropertyName = "ReferredAccountId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string ReferredAccountId
        {
            get { return this.__ReferredAccountId; }
            set
            {
                if (value != this.__ReferredAccountId)
                {
                    this.__ReferredAccountId = value;
                    RaisePropertyChanged(nameof(this.ReferredAccountId));
                }
            }
        }
        private string __ReferredAccountId;

        /// <summary>
        /// Discount code that has been applied
        /// </summary>
        [JsonProperty(PropertyName = "DiscountCodeId", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public string DiscountCodeId
        {
            get { return this.__DiscountCodeId; }
            set
            {
                if (value != this.__DiscountCodeId)
                {
                    this.__DiscountCodeId = value;
                    RaisePropertyChanged(nameof(this.DiscountCodeId));
                }
            }
        }
        private string __DiscountCodeId;

        /// <summary>
        /// Client device and platform
        /// </summary>
        [JsonProperty(PropertyName = "Client", Required = Required.Default, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = 0)]
        public Client Client
        {
            get { return this.__Client; }
            set
            {
                if (value != this.__Client)
                {
                    this.__Client = value;
                    RaisePropertyChanged(nameof(this.Client));
                }
            }
        }
        private Client __Client;

        /// <summary>
        /// Loads the data model from its underlying <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optionally specifies the source <see cref="JObject"/> (defaults to <c>null</c>).</param>
        /// <param name="isDerived">Optionally indicates that this instance is derived from another (defaults to <c>false</c>).</param>
        /// <remarks>
        /// <note>
        /// This method is generated for internal use only and is not intended to be called by regular code.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A source passed in replaces the backing object, and keys held only by the old one
            // are dropped.
            if (source != null)
            {
                __O = source;
            }

            // __O can be null when the protected constructor or the public setter was given null.
            // An empty object then loads nothing.
            if (__O == null)
            {
                __O = new JObject();
            }

            // The key is "Type", the JsonProperty name, not the C# property name. __Save writes
            // the same key, and both must stay in step.
            var __jProp = __O.Property("Type");

            // A missing key leaves the property as it was, so loading into a used instance doesn't
            // clear values absent from the JSON.
            if (__jProp != null)
            {
                // A value the shared serializer can't convert to AccountUpdateType makes __Load
                // throw before the later properties are read.
                this.AccountUpdateType = __jProp.Value.ToObject<AccountUpdateType>(RoundtripDataHelper.Serializer);
            }

            __jProp = __O.Property("ReferredAccountId");

            if (__jProp != null)
            {
                // A JSON null sets the property to null, the same result as a key that __Save
                // removed.
                this.ReferredAccountId = (string)__jProp.Value;
            }

            __jProp = __O.Property("DiscountCodeId");

            if (__jProp != null)
            {
                this.DiscountCodeId = (string)__jProp.Value;
            }

            __jProp = __O.Property("Client");

            if (__jProp != null)
            {
                this.Client = __jProp.Value.ToObject<Client>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Saves the data model back into its underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The updated <see cref="JObject"/>.</returns>
        /// <remarks>
        /// <note>
        /// This method is generated for internal use only and is not intended to be called by regular code.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Only known keys are overwritten or removed below, so unknown keys from the source
            // JSON survive into every output.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Type is written every time, even at the enum's default value, in line with
            // Required.Always on the property.
            __O["Type"] = RoundtripDataHelper.FromObject(this.AccountUpdateType, typeof(AccountUpdateArgs), "AccountUpdateType");

            // A null string removes the key instead of writing a JSON null. An empty string is not
            // null and is written as "".
            if (this.ReferredAccountId == null)
            {
                if (__O.Property("ReferredAccountId") != null)
                {
                    __O.Remove("ReferredAccountId");
                }
            }
            else
            {
                __O["ReferredAccountId"] = this.ReferredAccountId;
            }

            if (this.DiscountCodeId == null)
            {
                if (__O.Property("DiscountCodeId") != null)
                {
                    __O.Remove("DiscountCodeId");
                }
            }
            else
            {
                __O["DiscountCodeId"] = this.DiscountCodeId;
            }

            // Whatever default(Client) is, that value removes the key, so on reload it can't be
            // told apart from a request that never set Client.
            if (this.Client == default(Client))
            {
                if (__O.Property("Client") != null)
                {
                    __O.Remove("Client");
                }
            }
            else
            {
                __O["Client"] = RoundtripDataHelper.FromObject(this.Client, typeof(AccountUpdateArgs), "Client");
            }

            return __O;
        }

        /// <summary>
        /// Serializes the instance to a string via <see cref="__Save"/>.
        /// </summary>
        /// <returns>The serialized JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect current property values. It also rewrites __O.
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Serializes the instance to a JSON string, optionally indented for human reading.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> for human reading.</param>
        /// <returns>The serialized JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Serializes the data model into a new deep cloned <see cref="JObject"/>.
        /// </summary>
        /// <returns>The deep cloned <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // The clone lets callers edit the result without changing this instance's backing
            // object.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance into a UTF-8 encoded byte array.
        /// </summary>
        /// <returns>The serialized byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns>The cloned <see cref="AccountUpdateArgs"/>.</returns>
        [DebuggerStepThrough]
        public AccountUpdateArgs DeepClone()
        {
            __Save();

            // The clone starts from the saved JSON, so unknown keys carried in __O are copied as
            // well.
            return AccountUpdateArgs.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the current instance into a derived instance.
        /// </summary>
        /// <typeparam name="T">Specifies the derived class type.</typeparam>
        /// <param name="noClone">Optionally avoid the deep clone (defaults to <c>false</c>).</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : AccountUpdateArgs, IRoundtripData
        {
            __Save();

            // With noClone, the derived instance shares __O with this one, and a save through
            // either rewrites the same object.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// <para>
        /// Returns <c>true</c> when two instances are equal.
        /// </para>
        /// <note>
        /// This is also used by Neon unit tests.
        /// </note>
        /// </summary>
        /// <param name="obj">The other instance being compared.</param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // Equality is by saved JSON content. Two instances with the same property values but
            // different unknown keys in __O are unequal.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as AccountUpdateArgs;

            if (other == null)
            {
                return false;
            }

            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Returns a hashed value for the instance.
        /// </summary>
        /// <returns>The hashed value.</returns>
        /// <exception cref="InvalidOperationException">Thrown always since a better algorithm needs to be implemented.</exception>
        /// <remarks>
        /// <note>
        /// <para>
        /// The problem with using strings for hashing is that the overall hash result is likely to
        /// be extremely poor, especially for larger values.  This is because as the string as it
        /// may look like two instances are the same but they're probably very different when it
        /// comes to the values of the tagged properties.
        /// </para>
        /// <para>
        /// Rather than using a string, the [<b>HashSource</b>] attribute should be used to tag one
        /// or more properties to be used for generating a more stable hash.  Multiple properties
        /// can be tagged with this attribute, with the property order indicating how the hash is
        /// computed.  The algorithm should be limited to 32-bit integers.
        /// </para>
        /// <code>
        /// public string MyProperty1 { get; set; }
        /// 
        /// [HashSource(Order=1)]
        /// public int MyProperty2 { get; set; }
        /// 
        /// public bool MyProperty3 { get; set; }
        /// 
        /// [HashSource(Order=0)]
        /// public double MyProperty4 { get; set; }
        /// </code>
        /// <para>
        /// In this example, <b>MyProperty4</b> will be used first with the hashed result deferring
        /// to <b>MyProperty2</b>.  <b>MyProperty1</b> and <b>MyProperty3</b> are not taken into
        /// account.
        /// </para>
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Because this always throws, an instance can't serve as a Dictionary key or be stored
            // in a HashSet.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        /// <summary>
        /// Serializes the instance to a JSON stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // The JsonTextWriter is flushed and does not close its output, so the caller's stream
            // stays open, as it does for the reads. The output is compact text.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(jsonWriter);
                jsonWriter.Flush();
            }
        }

        /// <summary>
        /// Asynchronously serializes the instance to a JSON stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JToken.ToString() writes indented JSON, so this output differs in whitespace from
            // WriteJsonTo. The stream is left open here.
            var bytes = Encoding.UTF8.GetBytes(__O.ToString());

            await stream.WriteAsync(bytes);
        }
    }
}
