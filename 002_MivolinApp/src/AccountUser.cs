using System;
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
    /// Account User
    /// </summary>
    public class AccountUser : NotifyPropertyChanged, IRoundtripData
    {
        // WARNING: Update each of the methods below when adding a new property.

        static AccountUser()
        {
            // A static constructor runs once, before the first instance is made or any static
            // member is used, so this call precedes every CreateFrom overload.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------------------------------
        // Static methods

        /// <summary>
        /// Constructs an instance by parsing the JSON text passed.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUser CreateFrom(string jsonText)
        {
            // Empty text is rejected the same way as null, with ArgumentNullException, and never
            // reaches the parser.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing store. __Load copies UserId and Role out of
            // it, and any other keys stay in __O.
            var instance = new AccountUser(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUser CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The instance keeps the caller's JObject rather than a copy, so a later __Save writes
            // UserId and Role into that object.
            var instance = new AccountUser(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by parsing the JSON from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional stream encoding. This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUser CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AccountUser instance;

            // With leaveOpen, the caller keeps ownership of the stream. Byte order marks don't
            // change the encoding: the one given, or UTF-8, is used.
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
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUser CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always read as UTF-8. An empty array becomes an empty string and throws
            // ArgumentNullException naming jsonText.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by asynchronously parsing the JSON from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional stream encoding. This defaults to <see cref="Encoding.UTF8"/>.</param>
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // After this await, the method doesn't resume on the caller's synchronization context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            AccountUser instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is typed as object, so callers must cast it to AccountUser.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance by parsing the JSON returned in a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The JSON response.</param>
        /// <returns>The <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public static AccountUser CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText throws ArgumentNullException in the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="value1">Value 1.</param>
        /// <param name="value2">Value 2.</param>
        /// <returns><c>true</c> when the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(AccountUser value1, AccountUser value2)
        {
            // ReferenceEquals avoids calling this operator again on its own operands.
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
                // Equals runs __Save on both sides, which rewrites each backing JObject.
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
        public static bool operator !=(AccountUser value1, AccountUser value2)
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
        public AccountUser()
        {
            // UserId starts as null and Role at the enum's default value. __Save writes both keys
            // even so.
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="jObject">The input <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected AccountUser(JObject jObject)
        {
            // Nothing is loaded here. The CreateFrom overloads call __Load right after.
            __O = jObject;
        }

        /// <summary>
        /// Email address for the user
        /// </summary>
        [JsonProperty(PropertyName = "UserId", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public string UserId
        {
            get { return this.__UserId; }
            set
            {
                // PropertyChanged fires only on a real change. Strings compare by content.
                if (value != this.__UserId)
                {
                    this.__UserId = value;
                    RaisePropertyChanged(nameof(this.UserId));
                }
            }
        }
        private string __UserId;

        /// <summary>
        /// User&#39;s role
        /// </summary>
        [JsonProperty(PropertyName = "Role", Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include, Order = 0)]
        public UserRole Role
        {
            get { return this.__Role; }
            set
            {
                if (value != this.__Role)
                {
                    this.__Role = value;
                    RaisePropertyChanged(nameof(this.Role));
                }
            }
        }
        private UserRole __Role;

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
            if (source != null)
            {
                // A source passed in replaces the backing object, and keys held only by the old
                // one are dropped.
                __O = source;
            }

            // __O can be null after the protected constructor or the setter was given null. An
            // empty object then loads nothing.
            if (__O == null)
            {
                __O = new JObject();
            }

            // A missing key leaves the property unchanged, so a reused instance keeps its earlier
            // value.
            var __jProp = __O.Property("UserId");

            if (__jProp != null)
            {
                // A JSON null gives a null UserId.
                this.UserId = (string)__jProp.Value;
            }

            __jProp = __O.Property("Role");

            if (__jProp != null)
            {
                // A value the shared serializer can't convert to UserRole makes __Load throw,
                // after UserId has already been set.
                this.Role = __jProp.Value.ToObject<UserRole>(RoundtripDataHelper.Serializer);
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
            // Only UserId and Role are overwritten, so unknown keys from the source JSON survive
            // into every output.
            if (__O == null)
            {
                __O = new JObject();
            }

            // Unlike the optional string keys in AccountUpdateArgs, UserId is never removed: a
            // null value is written as a JSON null.
            __O["UserId"] = this.UserId;
            // Role is always written, even at the enum's default value, in line with
            // Required.Always.
            __O["Role"] = RoundtripDataHelper.FromObject(this.Role, typeof(AccountUser), "Role");

            return __O;
        }

        /// <summary>
        /// Serializes the instance to a string via <see cref="__Save"/>.
        /// </summary>
        /// <returns>The serialized JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text match current property values, and it rewrites __O.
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

            // The clone lets callers edit the result without touching this instance's backing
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
        /// <returns>The cloned <see cref="AccountUser"/>.</returns>
        [DebuggerStepThrough]
        public AccountUser DeepClone()
        {
            __Save();

            // The clone starts from the saved JSON, so unknown keys in __O are carried along.
            return AccountUser.CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the current instance into a derived instance.
        /// </summary>
        /// <typeparam name="T">Specifies the derived class type.</typeparam>
        /// <param name="noClone">Optionally avoid the deep clone (defaults to <c>false</c>).</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : AccountUser, IRoundtripData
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
            // Equality is by saved JSON content, so differing unknown keys in __O make two
            // instances unequal.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as AccountUser;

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
            // Because this always throws, an instance can't be a Dictionary key or a HashSet
            // member.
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

            // Disposing the JsonTextWriter disposes the StreamWriter, which leaves the caller's
            // stream open. The output is compact text.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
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

            // JToken.ToString() produces indented JSON, unlike WriteJsonTo. The stream stays open
            // here.
            var bytes = Encoding.UTF8.GetBytes(__O.ToString());

            await stream.WriteAsync(bytes);
        }
    }
}
