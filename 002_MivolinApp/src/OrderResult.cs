using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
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
    /// The outcome of an order: a status and any workflow error. Unknown is the one status that
    /// is never written, and a null error removes its key.
    /// </summary>
    public class OrderResult : NotifyPropertyChanged, IRoundtripData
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
        static OrderResult()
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
        public static OrderResult CreateFrom(string jsonText)
        {
            // An empty string is rejected with an ArgumentNullException, just like null.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            var value = new OrderResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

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
        public static OrderResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is adopted without a copy, so later saves write into it.
            var value = new OrderResult(jObject);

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
        public static OrderResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderResult value;
           
            // The caller keeps the stream open and owns it. The encoding is used as given.
            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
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
        public static OrderResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The bytes are always decoded as UTF-8. An empty array is rejected.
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
            // The rest of the method runs without the caller's synchronization context. Callers
            // cast the object result to OrderResult.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            OrderResult value;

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
        public static OrderResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // A null or empty JsonText fails in CreateFrom(string), naming jsonText.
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
        public static bool operator ==(OrderResult value1, OrderResult value2)
        {
            // The object casts keep these null checks from calling this operator again.
            if ((object)value1 == null && (object)value2 == null)
            {
                return true;
            }
            else if ((object)value1 == null || (object)value2 == null)
            {
                return false;
            }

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
        public static bool operator !=(OrderResult value1, OrderResult value2)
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
        public OrderResult()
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
        protected OrderResult(JObject jObject)
        {
            this.__O = jObject;
        }

        private OrderStatus __Status;
        /// <summary>
        /// The JSON key is "OrderStatus" while the property is Status. __Load, __Save and the
        /// FromObject member argument each spell these names by hand, so a rename must update all
        /// of them.
        /// </summary>
        [JsonProperty(PropertyName = "OrderStatus", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public OrderStatus Status
        {
            get { return __Status; }
            set
            {
                // OrderStatus is compared by value, so assigning the current status raises no
                // PropertyChanged.
                if (value != __Status)
                {
                    __Status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }

        private Exception __WorkflowError;
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public Exception WorkflowError
        {
            get { return __WorkflowError; }
            set
            {
                // Exceptions are compared by reference here, so assigning a different exception
                // object always raises PropertyChanged.
                if (value != __WorkflowError)
                {
                    __WorkflowError = value;
                    RaisePropertyChanged("WorkflowError");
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
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            var __property = __O.Property("OrderStatus");
            if (__property != null)
            {
                // An absent key leaves Status at its prior value.
                Status = __property.Value.ToObject<OrderStatus>(RoundtripDataHelper.Serializer);
            }

            __property = __O.Property("WorkflowError");
            if (__property != null)
            {
                // Each load of a non-null error creates a new Exception object, so the setter sees
                // a change. A JSON null sets WorkflowError to null.
                WorkflowError = __property.Value.ToObject<Exception>(RoundtripDataHelper.Serializer);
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

            // Unknown is never written: the key is removed instead. A fresh instance loaded from
            // that JSON keeps default(OrderStatus), so reading back a saved Unknown result gives
            // default(OrderStatus).
            if (Status == OrderStatus.Unknown)
            {
                if (__O.Property("OrderStatus") != null)
                {
                    __O.Remove("OrderStatus");
                }
            }
            else
            {
                // The member name passed here is Status, not the JSON key OrderStatus.
                __O["OrderStatus"] = RoundtripDataHelper.FromObject(Status, typeof(OrderResult), "Status");
            }

            if (WorkflowError == null)
            {
                if (__O.Property("WorkflowError") != null)
                {
                    __O.Remove("WorkflowError");
                }
            }
            else
            {
                // The error is serialized again on each save, so Equals compares its current
                // serialized form.
                __O["WorkflowError"] = RoundtripDataHelper.FromObject(WorkflowError, typeof(OrderResult), "WorkflowError");
            }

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
        public OrderResult DeepClone()
        {
            __Save();

            // CreateFrom(JObject) adopts the clone, so the copy is independent.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a deep clone of this instance as a derived data type.
        /// </summary>
        /// <param name="noClone">Optionally disable deep cloning (defaults to <c>false</c>).</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : OrderResult, IRoundtripData
        {
            __Save();

            // With noClone the derived instance shares this __O.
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
            // This is a reference comparison because obj is typed object.
            if (this == obj)
            {
                return true;
            }

            var other = obj as OrderResult;

            if (other == null)
            {
                return false;
            }

            __Save();
            other.__Save();

            // Two results are equal only if their whole JSON matches, including the serialized
            // errors and any extra keys.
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
            // Because this always throws, instances cannot be hash keys or members of hashed sets.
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

            // Disposing the writer leaves the caller's stream open. The output is unindented.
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

            // JToken.ToString() indents, so this differs from WriteJsonTo. The stream is not
            // closed.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
