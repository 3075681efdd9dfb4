using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Linq.Filters;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Serialization;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using Xamarin.Forms;
using Mivolin.Common;

namespace Mivolin.App
{
    /// <summary>
    /// <para>
    /// Describes the data associated with an issue <b>document</b>.
    /// </para>
    /// </summary>
    public class Issue : NotifyPropertyChanged, IRoundtripData, IPersistableType<Issue>
    {
        /// <summary>
        /// Persisted type code (used internally by Couchbase).
        /// </summary>
        public const string PersistedType = "is";

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Issue()
        {
            // Runs once, before any static or instance member of this type is first used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Performs one-time initialization.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Must run before Issue documents are queried. Afterwards every query over Issue is
            // limited to documents whose __T equals "is".
            DocumentFilterManager.SetFilter<Issue>(new IssueFilter());
        }

        /// <summary>
        /// Creates a <see cref="Issue" /> from a JSON text string.
        /// </summary>
        /// <param name="jsonText">The JSON text string being converted into a <see cref="Issue" /> instance.</param>
        /// <returns>The generated instance.</returns>
        [DebuggerStepThrough]
        public static Issue CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed object becomes the backing __O as is. __Load then requires a "__T" key in
            // it.
            var instance = new Issue(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="Issue" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject" /> being converted into a <see cref="Issue" /> instance.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="jObject" />is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Issue CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new Issue(jObject);

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="Issue" /> from a stream of UTF-8 text.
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
        public static Issue CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Issue instance;

            // leaveOpen keeps the caller's stream open. Byte-order marks never override the
            // encoding passed in.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="Issue" /> from a sequence of UTF-8 text encoded bytes.
        /// </summary>
        /// <param name="bytes">The input byte array.</param>
        /// <returns>The generated instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="bytes" /> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public static Issue CreateFrom(byte[] bytes)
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
        /// Asynchronously creates a <see cref="Issue" /> from a stream of UTF-8 text.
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
            // Awaited first, so the rest of the method runs once the synchronization context is
            // cleared.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Issue instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result is returned as object, so callers must cast it to Issue.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Creates a <see cref="Issue" /> from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The generated instance.</returns>
        [DebuggerStepThrough]
        public static Issue CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        //---------------------------------------------------------------------
        // Persistable Helpers

        /// <summary>
        /// Returns <c>true</c> if the instance is effectively the same type at the indicated 
        /// <see cref="IPersistableType" /> instance.
        /// </summary>
        /// <param name="instance">The <see cref="IPersistableType" /> instance.</param>
        /// <returns><c>true</c> if the instances are the same type.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            // A null instance is never the same type. Otherwise only the persisted type code is
            // compared, not the CLR type.
            if (instance == null)
            {
                return false;
            }

            return instance.__T == Issue.PersistedType;
        }

        /// <summary>
        /// Creates a document key.
        /// </summary>
        /// <param name="args">The key components.</param>
        /// <returns>The computed key string.</returns>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // The type code always comes first. For example, CreateKey("42") gives the same key as
            // GetKey on an issue whose Id is "42".
            return RoundtripDataHelper.GetPersistedKey(Issue.PersistedType, args);
        }

        /// <summary>
        /// Compares two instances for equality, using reference checks for <c>null</c>.
        /// </summary>
        [DebuggerStepThrough]
        public static bool operator ==(Issue value1, Issue value2)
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
        public static bool operator !=(Issue value1, Issue value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// This document filter ensures that instances of this type receive only
        /// documents created by Couchbase Lite from the corresponding C# type.
        /// </summary>
        private class IssueFilter : IDocumentFilter<Issue>
        {
            /// <summary>
            /// The filter Linq expression.
            /// </summary>
            private static Expression<Func<Issue, bool>>  whereExpression;

            /// <summary>
            /// The static constructor.
            /// </summary>
            static IssueFilter()
            {
                // The expression is built once per process and refers to "__T" by name. Renaming
                // that property makes this static constructor throw the first time the filter is
                // used.
                var pVar     = Expression.Parameter(typeof(Issue), "p");
                var _Tmember = Expression.PropertyOrField(pVar, "__T");

                // Equivalent to p => p.__T == "is".
                whereExpression = Expression.Lambda<Func<Issue, bool>>(Expression.Equal(_Tmember, Expression.Constant(Issue.PersistedType)), pVar);
            }

            /// <inheritdoc/>
            public int Priority { get; set; }

            /// <inheritdoc/>
            public IQueryable<Issue> ApplyFilter(IQueryable<Issue> source)
            {
                // The filter only narrows the source and never reorders it.
                return source.Where(whereExpression);
            }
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
        public Issue()
        {
            // New instances carry the type code from the start, so they pass the document filter
            // before any load.
            this.__T = Issue.PersistedType;
        }

        /// <summary>
        /// Protected constructor used for building derived instances.
        /// </summary>
        /// <param name="jObject">The backing <see cref="JObject" />.</param>
        [DebuggerStepThrough]
        protected Issue(JObject jObject)
        {
            // The code is set before __O is assigned. A non-derived __Load later replaces it with
            // the document's own "__T" value.
            this.__T = Issue.PersistedType;
            this.__O = jObject;
        }

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Id
        {
            get { return this.__Id; }

            set
            {
                if (value != this.__Id)
                {
                    this.__Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string __Id;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "OrderId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string OrderId
        {
            get { return this.__OrderId; }

            set
            {
                if (value != this.__OrderId)
                {
                    this.__OrderId = value;
                    RaisePropertyChanged("OrderId");
                }
            }
        }
        private string __OrderId;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "UserId", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string UserId
        {
            get { return this.__UserId; }

            set
            {
                if (value != this.__UserId)
                {
                    this.__UserId = value;
                    RaisePropertyChanged("UserId");
                }
            }
        }
        private string __UserId;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "Title", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Title
        {
            get { return this.__Title; }

            set
            {
                if (value != this.__Title)
                {
                    this.__Title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }
        private string __Title;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string Description
        {
            get { return this.__Description; }

            set
            {
                if (value != this.__Description)
                {
                    this.__Description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }
        private string __Description;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "IssueLocation", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public Location IssueLocation
        {
            get { return this.__IssueLocation; }

            set
            {
                if (value != this.__IssueLocation)
                {
                    this.__IssueLocation = value;
                    RaisePropertyChanged("IssueLocation");
                }
            }
        }
        private Location __IssueLocation;

        /// <inheritdoc/>
        [JsonProperty(PropertyName = "Timestamp", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTimeOffset Timestamp
        {
            get { return this.__Timestamp; }

            set
            {
                if (value != this.__Timestamp)
                {
                    this.__Timestamp = value;
                    RaisePropertyChanged("Timestamp");
                }
            }
        }
        private DateTimeOffset __Timestamp;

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

            // A key missing from __O leaves the current field value as it was, even for properties
            // marked Required.Always.
            value = this.__O.Property("Id");

            if (value != null)
            {
                // A JSON null gives null. An object or array value makes this cast throw.
                this.Id = (string)value.Value;
            }

            value = this.__O.Property("OrderId");

            if (value != null)
            {
                this.OrderId = (string)value.Value;
            }

            value = this.__O.Property("UserId");

            if (value != null)
            {
                this.UserId = (string)value.Value;
            }

            value = this.__O.Property("Title");

            if (value != null)
            {
                this.Title = (string)value.Value;
            }

            value = this.__O.Property("Description");

            if (value != null)
            {
                this.Description = (string)value.Value;
            }

            value = this.__O.Property("IssueLocation");

            if (value != null)
            {
                // Read with the shared serializer so Location uses the same settings as when it is
                // written.
                this.IssueLocation = value.Value.ToObject<Location>(RoundtripDataHelper.Serializer);
            }

            value = this.__O.Property("Timestamp");

            if (value != null)
            {
                // A JSON null here makes ToObject throw, because DateTimeOffset is a value type.
                this.Timestamp = value.Value.ToObject<DateTimeOffset>(RoundtripDataHelper.Serializer);
            }
            // Only the most-derived loader reads the type code. A derived class passes isDerived
            // true here and handles "__T" itself.
            if (!isDerived)
            {
                value = this.__O.Property("__T");

                if (value == null)
                {
                    // Every non-derived load fails when the document has no "__T" key.
                    throw new ArgumentNullException($"[{nameof(Issue)}.__T] property is required when deserializing.");
                }

                this.__T = (string)value.Value;
            }
        }

        /// <summary>
        /// Called by the machinery to serialize the instance into the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The serialized <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // Keys in __O not handled below are never touched, so unknown fields survive a save.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Required fields are always written, even as JSON null. Optional fields below are
            // removed instead when unset.
            this.__O["Id"] = this.Id;
            this.__O["OrderId"] = this.OrderId;
            this.__O["UserId"] = this.UserId;
            this.__O["Title"] = this.Title;
            this.__O["Description"] = this.Description;

            // A null location removes the key, so omitted and null both load back as null.
            if (this.IssueLocation == null)
            {
                if (this.__O.Property("IssueLocation") != null)
                {
                    this.__O.Remove("IssueLocation");
                }
            }
            else
            {
                this.__O["IssueLocation"] = RoundtripDataHelper.FromObject(this.IssueLocation, typeof(Issue), "IssueLocation");
            }

            // The default value (MinValue with zero offset) counts as unset and is dropped. A
            // timestamp equal to it cannot round-trip.
            if (this.Timestamp == default(DateTimeOffset))
            {
                if (this.__O.Property("Timestamp") != null)
                {
                    this.__O.Remove("Timestamp");
                }
            }
            else
            {
                this.__O["Timestamp"] = RoundtripDataHelper.FromObject(this.Timestamp, typeof(Issue), "Timestamp");
            }
            // Always written as Issue's own code, whatever value the __T property currently holds.
            this.__O["__T"] = Issue.PersistedType;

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
        /// <returns>The cloned <see cref="Issue" />.</returns>
        [DebuggerStepThrough]
        public Issue DeepClone()
        {
            this.__Save();

            // The clone must still hold "__T" for CreateFrom to load it. __Save has just written
            // it.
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
            where T : Issue, IRoundtripData
        {
            this.__Save();

            // With noClone the derived instance and this one share __O, so a __Save on either one
            // overwrites what the other reads.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines whether two <see cref="Issue" /> instances are equivalent.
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

            var value = obj as Issue;

            if (object.ReferenceEquals(value, null))
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current values. This writes into
            // both backing objects as a side effect.
            this.__Save();

            value.__Save();

            // Compares the whole JSON, including __T and any unknown keys, not just the typed
            // properties.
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

        /// <inheritdoc/>
        private string cachedT;
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                // Both constructors set the cache, so the __O lookup below only runs after __T has
                // been set to null.
                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // Once read from __O, the value is cached. Later edits to __O["__T"] are not seen
                // here.
                this.cachedT = (string)this.__O["__T"];

                if (this.cachedT != null)
                {
                    return this.cachedT;
                }

                // With no cached or stored code, the getter still reports Issue's own code and
                // never returns null.
                return Issue.PersistedType;
            }

            set 
            { 
                this.cachedT = value;
            }
        }

        /// <summary>
        /// <para>
        /// Computes the unique document key for the instance.  This calls
        /// <see cref="CreateKey(object[])" /> passing <see cref="PersistedType" /> as the first
        /// argument and then the persisted keys constituent property values/
        /// </para>
        /// </summary>
        /// <returns>The document key.</returns>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // A null Id throws NotSupportedException. An empty Id is not rejected here.
            if (this.Id == null)
            {
                throw new NotSupportedException($"Persistence key property [{nameof(Issue.Id)}] cannot be NULL.");
            }

            // The key depends only on Id, so changing Id makes the instance map to a different
            // document.
            return RoundtripDataHelper.GetPersistedKey(Issue.PersistedType, this.Id);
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
