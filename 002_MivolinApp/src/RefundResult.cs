using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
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
    /// <summary>
    /// The result of a <b>Mivolin.DemoOrderRefund</b> flow.
    /// </summary>
    public class RefundResult : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// State lives in __O. Status and WorkflowError are typed copies that __Load fills and
        /// __Save writes back, so keys this class does not model are kept across a round trip. This
        /// static constructor runs once, before the type is first used.
        /// </summary>
        static RefundResult()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Create a new instance from JSON encoded text.
        /// </summary>
        /// <param name="jsonText">The JSON encoded text.</param>
        [DebuggerStepThrough]
        public static RefundResult CreateFrom(string jsonText)
        {
            // Null and empty text are both rejected with ArgumentNullException naming jsonText.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object is kept as __O itself, and __Load copies Status and WorkflowError
            // out of it.
            var instance = new RefundResult(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from an existing <see cref="Newtonsoft.Json.Linq.JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="Newtonsoft.Json.Linq.JObject"/> instance.</param>
        /// <remarks>
        /// <note>
        /// The class constructs its properties over the top of the original <paramref name="jObject"/> passed
        /// without cloning it.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static RefundResult CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's object is wrapped, not copied. Edits on either side are shared, and
            // __Save writes into it.
            var instance = new RefundResult(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a stream containing JSON encoded bytes.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        [DebuggerStepThrough]
        public static RefundResult CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            RefundResult instance;

            // leaveOpen is true, so the caller's stream is not closed when the reader is disposed.
            // The given encoding is applied as is rather than detected from a byte order mark.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from buffer containing JSON encoded bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        [DebuggerStepThrough]
        public static RefundResult CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8. Use the stream overload for any other
            // encoding.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a stream containing JSON encoded bytes asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            RefundResult instance;

            // As in the synchronous overload, the caller's stream stays open after reading.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Create a new instance from a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        [DebuggerStepThrough]
        public static RefundResult CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Null or empty JsonText surfaces as an ArgumentNullException naming jsonText.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances for equality.
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> if the objects are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(RefundResult value1, RefundResult value2)
        {
            // The object casts compare references and keep this operator from calling itself.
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
        /// Compares two instances for inequality.
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> if the objects are <b>not</b> equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(RefundResult value1, RefundResult value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject"/>.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public RefundResult()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Protected constructor for derived classes.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> being wrapped.</param>
        /// <remarks>
        /// Any properties already present in the JObject will be retained as
        /// well as deserialized out to the associated property.
        /// </remarks>
        [DebuggerStepThrough]
        protected RefundResult(JObject jObject)
        {
            // No copy is made. A null jObject is replaced by a new JObject on the first __Load or
            // __Save.
            this.__O = jObject;
        }

        private string __Status;

        /// <summary>
        /// The workflow status results.
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Status
        {
            get => __Status;
            // PropertyChanged is raised only when the assigned value differs from the current one.
            set { if (value != __Status) { __Status = value; RaisePropertyChanged(nameof(Status)); } }
        }

        private ExceptionResult __WorkflowError;

        /// <summary>
        /// Returned by the API endpoint when the workflow fails with an exception.
        /// </summary>
        [JsonProperty(PropertyName = "WorkflowError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ExceptionResult WorkflowError
        {
            get => __WorkflowError;
            set { if (value != __WorkflowError) { __WorkflowError = value; RaisePropertyChanged(nameof(WorkflowError)); } }
        }

        /// <summary>
        /// Loads the the properties from an underlying <see cref="JObject"/> or from a specfied <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">Optional source <see cref="JObject" />.</param>
        /// <param name="isDerived">Optionally indicates that this data model is a base for a derived class.</param>
        /// <remarks>
        /// <para>
        /// This presumes that any existing instance properties will be initialized
        /// to their default values when appropriate and then overwritten when
        /// the JSON data being deserialized includes a property value.  This
        /// works well when this method is called by the class constructors.
        /// </para>
        /// <para>
        /// You can also use this method with a different JSON object to force
        /// an instance to be updated or use <see cref="CreateFrom(string)" />
        /// to create a new instance.
        /// </para>
        /// </remarks>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                // The new source is adopted without copying and becomes the object that later
                // saves write into.
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Only keys present in __O are applied. When reloading from a different object that
            // lacks a key, the previous Status or WorkflowError is kept.
            var __jProperty = __O.Property("Status");
            if (__jProperty != null)
            {
                // The explicit string cast yields null for a JSON null and throws when the value
                // is an object or array.
                this.Status = (string)__jProperty.Value;
            }

            __jProperty = __O.Property("WorkflowError");
            if (__jProperty != null)
            {
                // Each load builds a new ExceptionResult, so a previously read instance is
                // replaced, not updated in place.
                this.WorkflowError = __jProperty.Value.ToObject<ExceptionResult>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Persists the class properties to the underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Null members are removed rather than written as null. A result with neither Status
            // nor WorkflowError saves as an empty object, or as just its unmodeled keys.
            if (Status == null)
            {
                if (this.__O.Property("Status") != null)
                {
                    this.__O.Remove("Status");
                }
            }
            else
            {
                this.__O["Status"] = Status;
            }

            if (WorkflowError == null)
            {
                if (this.__O.Property("WorkflowError") != null)
                {
                    this.__O.Remove("WorkflowError");
                }
            }
            else
            {
                this.__O["WorkflowError"] = RoundtripDataHelper.FromObject(WorkflowError, typeof(RefundResult), nameof(WorkflowError));
            }

            return this.__O;
        }

        /// <summary>
        /// Converts the instance into it's JSON representation.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the JSON reflect property changes made since the last load.
            __Save();
            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Converts the instance into it's JSON representation, optionally formatting it as well.
        /// </summary>
        /// <param name="indented">Optionally specifies indented formating.</param>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the underlying <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            // The deep clone keeps edits to the returned object from reaching this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the instance into it's JSON encoded UTF-8 byte buffer.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Returns a deep clone of the current instance.
        /// </summary>
        [DebuggerStepThrough]
        public RefundResult DeepClone()
        {
            __Save();
            // The single clone made here is what separates the copy, because CreateFrom(JObject)
            // wraps without copying.
            return RefundResult.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Creates an instance of a derived class from the current instance.
        /// </summary>
        /// <typeparam name="T">Specifies the derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally passed as <c>true</c> to keep the new instance from
        /// deeply cloning the underlying JSON data.
        /// </param>
        /// <remarks>
        /// <note>
        /// This method presumes that the derived type has a public parameterless constructor.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : RefundResult, IRoundtripData
        {
            __Save();
            // With noClone both instances share one JObject, so saving either one changes the data
            // the other holds.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Used for value comparisons.
        /// </summary>
        /// <param name="obj">The object being compared.</param>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is RefundResult other))
            {
                return false;
            }

            // Both instances are saved before comparing, which writes into each __O. Unmodeled
            // keys take part in the comparison too.
            __Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Hash codes are not supported because no property is tagged as a hash source.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when the data model doesn't have any hash source properties.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Using an instance as a Dictionary key or HashSet member throws here.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        #region IRoundtripData

        /// <summary>
        /// Synchronously writes the current instance to a stream as UTF8 encoded text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the StreamWriter leaves stream open. The JSON is written without
            // indentation.
            using (var textWriter = new StreamWriter(stream, leaveOpen: true))
            using (var jsonWriter = new JsonTextWriter(textWriter))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the current instance to a stream as UTF8 encoded text.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;
            __Save();

            // JToken.ToString() produces indented JSON, so the bytes differ in whitespace from
            // WriteJsonTo. The stream is not closed.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }

        #endregion
    }
}
