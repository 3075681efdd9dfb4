using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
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
    /// Token and Domain live both as fields and in the backing JObject __O. The fields hold the
    /// current values, and __O catches up only when __Save runs. Every member that serializes,
    /// clones or compares calls __Save first. Keys that a loaded JSON object holds beyond these two
    /// stay in __O and are carried through every save.
    /// </summary>
    public class OrderCompletionTask : NotifyPropertyChanged, IRoundtripData
    {
        //---------------------------------------------------------------------
        // Static members
       
        /// <summary>
        /// Verify that the project or application referenced the [Neon.Common] 
        /// package and called the <see cref="NeonHelper.PackageReferenceToNeonCommonIsRequired()"/>
        /// method at initialization.  This is required so that the compiler
        /// won't optimize away the Neon package references, which will then
        /// break the solution at runtime.  You may see this exception thrown
        /// if this step was missed.
        /// </summary>
        static OrderCompletionTask()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Parses an instance from a JSON string.
        /// </summary>
        /// <param name="jsonText">The JSON string.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderCompletionTask CreateFrom(string jsonText)
        {
            // An empty string is rejected with the same ArgumentNullException as null, so "" never
            // reaches the JSON parser.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            var value = new OrderCompletionTask(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderCompletionTask CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // No copy is taken: the caller's JObject becomes __O, and later __Save calls write
            // Token and Domain straight into it. Pass a clone if the source must stay untouched.
            var value = new OrderCompletionTask(jObject);

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a stream.
        /// </summary>
        /// <param name="stream">The stream</param>
        /// <param name="encoding">Optionally specifies the string encoding (defaults to UTF8).</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static OrderCompletionTask CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default is applied before the null check, so a null encoding always means UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderCompletionTask value;
           
            // leaveOpen keeps the caller's stream open after the reader is disposed, and the
            // caller still owns it. The encoding is used as given rather than detected from a byte
            // order mark.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The whole stream is read into one string. An empty stream gives "", which
                // CreateFrom(string) rejects with an ArgumentNullException naming jsonText.
                value = CreateFrom(reader.ReadToEnd());
            }

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from an array of bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        /// <remarks>
        /// This method converts the bytes into a string via <see cref="Encoding.UTF8"/> encoding
        /// and then invokes <see cref="CreateFrom(string)"/> to parse the instance fields.
        /// </remarks>
        [DebuggerStepThrough]
        public static OrderCompletionTask CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are always decoded as UTF-8. An empty array decodes to "" and is rejected
            // the same way as an empty string.
            var value = CreateFrom(Encoding.UTF8.GetString(bytes));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a stream asynchronously.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">Optionally specifies the string encoding (defaults to UTF8).</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The rest of the method runs without the caller's synchronization context. The result
            // is typed as object, so callers cast it to OrderCompletionTask.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderCompletionTask value;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                value = CreateFrom(await reader.ReadToEndAsync());
            }

            value.__Load();

            return value;
        }

        /// <summary>
        /// Parses an instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The REST response.</param>
        /// <returns>The parsed instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="response"/> is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the response does not include valid JSON.</exception>
        /// <remarks>
        /// <note>
        /// This method <b>DOES NOT</b> check the HTTP response status before parsing.
        /// Ensure that the response was successfull before calling this.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static OrderCompletionTask CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // A response whose JsonText is null or empty fails inside CreateFrom(string), with the
            // ArgumentNullException naming jsonText rather than response.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances to determine if their property values match.
        /// </summary>
        /// <param name="value1">The first instance or <c>null</c>.</param>
        /// <param name="value2">The second instance or <c>null</c>.</param>
        /// <returns><c>true</c> if the instances have the same property values.</returns>
        /// <remarks>
        /// <note>
        /// This method calls <see cref="__Save()"/> before making the comparision.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static bool operator ==(OrderCompletionTask value1, OrderCompletionTask value2)
        {
            // The casts to object make these plain reference null checks. Comparing the typed
            // values here would call this operator again and recurse.
            if ((object)value1 == null && (object)value2 == null)
            {
                return true;
            }
            else if ((object)value1 == null || (object)value2 == null)
            {
                return false;
            }

            // Equals saves both sides before comparing, so checking equality rewrites both backing
            // objects.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Compares two instances to determine if their property values differ.
        /// </summary>
        /// <param name="value1">The first instance or <c>null</c>.</param>
        /// <param name="value2">The second instance or <c>null</c>.</param>
        /// <returns><c>true</c> if the instances have differing property values.</returns>
        /// <remarks>
        /// <note>
        /// This method calls <see cref="__Save()"/> before making the comparision.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static bool operator !=(OrderCompletionTask value1, OrderCompletionTask value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        /// <remarks>
        /// The returned object may not have all values committed, 
        /// so you should call <see cref="__Save"/> first, if necessary.
        /// </remarks>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public OrderCompletionTask()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructor that initializes the instance from a <see cref="JObject"/>
        /// automatically generated by <see cref="RoundtripDataHelper.Deserialize{T}(string)"/> or other 
        /// similar static roundtrip helper methods.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> to be taken over by the instance.</param>
        [DebuggerStepThrough]
        protected OrderCompletionTask(JObject jObject)
        {
            this.__O = jObject;
        }

        private string __Token;
        /// <summary>
        /// __Load reads keys by hand and does not consult the Required setting. A missing Token key
        /// leaves Token as it was.
        /// </summary>
        [JsonProperty(PropertyName = "Token", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Token
        {
            get { return __Token; }
            set
            {
                // The string comparison is by content, so assigning an equal string raises no
                // PropertyChanged.
                if (value != __Token)
                {
                    __Token = value;
                    RaisePropertyChanged("Token");
                }
            }
        }

        private string __Domain;
        [JsonProperty(PropertyName = "Domain", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Domain
        {
            get { return __Domain; }
            set
            {
                if (value != __Domain)
                {
                    __Domain = value;
                    RaisePropertyChanged("Domain");
                }
            }
        }
 
        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Initializes the instance from a specific <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optionally specifies the source <see cref="JObject"/>.  This instance's <see cref="__O"/> property will be used if this is <c>null</c>.</param>
        /// <param name="isDerived">Indicates whether the call is for a derived type.</param>
        /// <exception cref="ArgumentNullException">Thrown if the parameter is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown if the input is not a valid JSON object.</exception>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source replaces __O by reference, not by copy.
            if (source != null)
            {
                __O = source;
            }

            // __O is a public settable property and may have been set to null, so an empty object
            // is put in its place.
            if (__O == null)
            {
                __O = new JObject();
            }

            // An absent key leaves the property unchanged, so loading into a used instance can
            // keep earlier values. A key holding JSON null sets the property to null.
            var __property = __O.Property("Token");
            if (__property != null)
            {
                Token = (string)__property.Value;
            }

            __property = __O.Property("Domain");
            if (__property != null)
            {
                Domain = (string)__property.Value;
            }
        }

        /// <summary>
        /// <b>INTERNAL USE ONLY:</b> Ensures that the underlying <see cref="JObject"/> is updated to match the current property values.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // Token and Domain are always written, as JSON null when unset, so both keys exist in
            // every saved object.
            __O["Token"] 
                = Token;
            __O["Domain"] 
                = Domain;

            return __O;
        }

        /// <summary>
        /// Formats the instance as a JSON object without indenting.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Formats the instance as a JSON object.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> for an indented formatting.</param>
        /// <returns>The formatted JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // Callers can edit the returned clone without affecting this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns a byte array by formatting the instance as a JSON object without
        /// any indentation and encoding that to a byte array using UTF-8 encoding.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of this instance as base data type.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public OrderCompletionTask DeepClone()
        {
            __Save();

            // CreateFrom(JObject) adopts the clone, so the copy shares no JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a deep clone of this instance as a derived data type.
        /// </summary>
        /// <param name="noClone">Optionally disable deep cloning (defaults to <c>false</c>).</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : OrderCompletionTask, IRoundtripData
        {
            __Save();

            // With noClone the derived instance adopts this same __O, so saves on either one write
            // into a single JObject.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Compares another object for equality.  This method works by comparing
        /// the property values of the two instances.
        /// </summary>
        /// <param name="obj">The other object being compared to this instance.</param>
        /// <returns><c>true</c> if the instance property values are equal.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            // obj is typed object here, so this is a reference comparison and not the overloaded
            // operator.
            if (this == obj)
            {
                return true;
            }

            var other = obj as OrderCompletionTask;

            // other is typed OrderCompletionTask, so the overloaded operator runs and handles
            // null.
            if (other == null)
            {
                return false;
            }

            __Save();
            other.__Save();

            // DeepEquals compares the whole JSON, including extra keys kept from a load. Two
            // instances with equal Token and Domain can therefore still be unequal.
            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// This throws a <see cref="InvalidOperationException"/> because
        /// the hash codes of new instances are intended to change across
        /// instance updates.
        /// </summary>
        /// <returns>Always generates an exception.</returns>
        /// <exception cref="InvalidOperationException">Cannot generate hash code.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Because this always throws, instances cannot be dictionary keys or HashSet members,
            // nor pass through hashing LINQ operators such as Distinct.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the JSON representation of the instance to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter closes the StreamWriter, which leaves the target
            // stream open, so the stream is still usable afterwards. The output is unindented.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the JSON representation of the instance to a stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JToken.ToString() indents by default, so this output is indented while WriteJsonTo's
            // is not. Here the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
