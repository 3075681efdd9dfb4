#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon.Abstractions;
using Neon.Common;
using Neon.Data;
using Neon.Diagnostics;
using Neon.IO;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Couchbase;
using Couchbase.Core;
using Couchbase.Linq.Filters;
using System.Linq;
using System.Linq.Expressions;

namespace Mivolin.App
{
    /// <summary>
    /// Maps a postal code to the service areas that cover it.
    /// </summary>
    public class PostalCodeToServiceArea : NotifyPropertyChanged, IRoundtripData, IPersistableType<PostalCodeToServiceArea>
    {
        /// <summary>
        /// A constant used to identify instances of this type in the datbase.
        /// </summary>
        public const string PersistedType = "p2s";
        private string __Id;
        private ObservableCollection<string> __ServiceAreas;
        private DateTime? __LastUpdated;

        static PostalCodeToServiceArea() { NeonHelper.PackageReferenceToNeonCommonIsRequired(); }

        /// <summary>
        /// This method is called by the <see cref="DataModel"/> constructor to perform whatever
        /// initializations may be required by persistable derived types.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Registers a filter so that LINQ queries over this type only match documents whose
            // "__T" equals PersistedType. Without it, a query could also return documents of other
            // types held in the same store.
            DocumentFilterManager.SetFilter<PostalCodeToServiceArea>(new PostalCodeToServiceAreaFilter());
        }


        //---------------------------------------------------------------------
        // Type casting helpers

        /// <summary>
        /// Creates an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">The source JSON.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new PostalCodeToServiceArea CreateFrom(string jsonText)
        {
            // An empty string is rejected just like null, and both throw ArgumentNullException.
            if (String.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The JSON must hold a "__T" property, because __Load below requires it. Text with Id
            // and ServiceAreas but no "__T" still throws.
            var value = new PostalCodeToServiceArea(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Creates an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param> 
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new PostalCodeToServiceArea CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var value = new PostalCodeToServiceArea(jObject);

            value.__Load();

            return value;
        }

        /// <summary>
        /// Creates an instance from serialized from data read from a stream.  This is typically used when
        /// reading from an HTTP response stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the character encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static PostalCodeToServiceArea CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default encoding is applied before the null check, so passing a null encoding is
            // never an error.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // leaveOpen keeps the caller's stream usable after reading. Byte order mark detection
            // is off, so the given encoding (or UTF-8) is always the one used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var value = CreateFrom(reader.ReadToEnd());

                value.__Load();

                return value;
            }
        }

        /// <summary>
        /// Creates an instance from UTF8-encoded JSON.
        /// </summary>
        /// <param name="bytes">The source bytes.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static new PostalCodeToServiceArea CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Bytes are always decoded as UTF-8. Unlike the stream overloads, this one takes no
            // encoding parameter.
            var value = CreateFrom(Encoding.UTF8.GetString(bytes));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Asynchronously creates an instance from serialized from data read from a stream.  This is typically 
        /// used when reading from an HTTP response stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies the character encoding (defaults to <see cref="Encoding.UTF8"/>).</param>
        [DebuggerStepThrough]
        public static new async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                var value = CreateFrom(await reader.ReadToEndAsync());

                value.__Load();

                return value;
            }
        }

        /// <summary>
        /// Creates a typed object from a <see cref="JsonResponse"/> instance.
        /// </summary>
        /// <param name="response">The <see cref="JsonResponse"/>.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        public static PostalCodeToServiceArea CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty JsonText throws ArgumentNullException, as in the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the instance supplied is of the same persisted type as the
        /// this object.
        /// </summary>
        /// <param name="instance">The instance being evaluated.</param>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }
            else
            {
                // This compares the stored type marker, not the CLR type, so any instance whose
                // __T reads "p2s" matches.
                return instance.__T == PersistedType;
            }
        }

        /// <summary>
        /// Constructs a databalse key for an instance of this type.
        /// </summary>
        /// <param name="args">Any query parameters.</param>
        [DebuggerStepThrough]
        public static new string CreateKey(params object[] args)
        {
            // With the Id as the only argument, this yields the same key that GetKey builds for an
            // instance.
            return RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }

        /// <summary>
        /// Used to compare instances for equality.
        /// </summary>
        /// <param name="value1">Left comparison operand.</param>
        /// <param name="value2">Right comparison operand</param>
        /// <returns><c>true</c> when the values are the same.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(PostalCodeToServiceArea value1, PostalCodeToServiceArea value2)
        {
            // The casts to object make these plain reference checks. Using == on the typed
            // operands here would call this operator again and recurse.
            var isNull1 = (object)value1 == null;
            var isNull2 = (object)value2 == null;

            // Both null gives true and exactly one null gives false. Otherwise the result is the
            // content comparison done by Equals.
            if (isNull1 == isNull2)
            {
                return isNull1 || value1.Equals(value2);
            }

            return false;
        }

        /// <summary>
        /// Used to compare instances for inequality.
        /// </summary>
        /// <param name="value1">Left comparison operand.</param>
        /// <param name="value2">Right comparison operand</param>
        /// <returns><c>true</c> when the instances aren't the same.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(PostalCodeToServiceArea value1, PostalCodeToServiceArea value2)
        {
            return !(value1 == value2);
        }


        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// <para>
        /// The <see cref="JObject"/> holding the instance data.
        /// </para>
        /// <note type="warning">
        /// This <b>must</b> be saved to the JSON data properties prior to using it by any methods.
        /// This is typically done implicitly via property setters.
        /// </note>
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance holding a new empty <see cref="JObject"/>.
        /// </summary>
        [DebuggerStepThrough]
        public PostalCodeToServiceArea()
        {
            // It is fine to set __T before __O exists, because the setter only stores cachedT and
            // never reads __O.
            this.__T = PersistedType;
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The seed <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected PostalCodeToServiceArea(JObject jObject)
        {
            this.__T = PersistedType;
            // The JObject is kept by reference, not copied, so the caller and this instance share
            // it.
            this.__O = jObject;
        }

        /// <summary>
        /// Gets or sets the <c>id</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "Id", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Id
        {
            get => __Id;
            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same string
                // again raises no event.
                if (value != __Id)
                {
                    __Id = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>service areas</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "ServiceAreas", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> ServiceAreas
        {
            get => __ServiceAreas;
            set
            {
                // Only collection references are compared here. Adding or removing items in the
                // same collection raises nothing from this setter.
                if (value != __ServiceAreas)
                {
                    __ServiceAreas = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <c>last updated</c> property.
        /// </summary>
        [JsonProperty(PropertyName = "LastUpdated", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTime? LastUpdated
        {
            get => __LastUpdated;
            set
            {
                if (value != __LastUpdated)
                {
                    __LastUpdated = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        /// <summary>
        /// Called by any of the many methods to load any missing properties after 
        /// a new instance has been initialized from a <see cref="JObject"/>.  
        /// It will normally seed missing properties to their default values.
        /// This is normally invoked by the <see cref="RoundtripDataFactory.CreateFrom"/> method.
        /// </summary>
        /// <param name="source">Optionally specifies a <see cref="JObject"/> loading source or <c>null</c>.</param>
        /// <param name="isDerived">Pass as <c>true</c> for types derived from <see cref="PostalCodeToServiceArea"/>.</param>
        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces __O, and from then on the instance wraps that JObject.
            if (source != null)
            {
                this.__O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }
            JProperty p;

            // A property missing from the JSON leaves the current CLR value unchanged rather than
            // resetting it to null.
            p = __O.Property("Id");
            if (p != null)
            {
                this.Id = (string)p.Value;
            }

            p = __O.Property("ServiceAreas");
            if (p != null)
            {
                this.ServiceAreas = p.Value.ToObject<ObservableCollection<string>>(RoundtripDataHelper.Serializer);
            }

            p = __O.Property("LastUpdated");
            if (p != null)
            {
                this.LastUpdated = p.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            // Derived types pass isDerived and skip the "__T" requirement here.
            if (!isDerived)
            {
                p = __O.Property("__T");

                if (p == null)
                {
                    throw new ArgumentNullException("[PostalCodeToServiceArea.__T] property is required when deserializing.");
                }

                // After this, __T returns the marker stored in the JSON, even if it differs from
                // PersistedType.
                this.__T = (string)p.Value;
            }
        }

        /// <summary>
        /// Saves instance property values held as CLR types back into the related properties 
        /// of the underlying <see cref="JObject"/>.  This is normally invoked by the <see cref="DataModel.ToString()"/>,
        /// <see cref="DataModel.ToJObject"/>, <see cref="DataModel.ToBytes()"/>, <see cref="DataModel.WriteJsonTo(Stream)"/>,
        /// <see cref="DataModel.WriteJsonToAsync(Stream)"/>, and <see cref="DataModel.DeepClone"/> methods prior to saving the 
        /// underlying JSON data.
        /// </summary>
        /// <returns>The underlying <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // A null Id removes the key instead of writing JSON null. Loading such a document back
            // leaves Id null.
            if (this.Id == null)
            {
                if (__O.Property("Id") != null)
                {
                    __O.Remove("Id");
                }
            }
            else
            {
                __O["Id"] = (JToken)Id;
            }

            if (this.ServiceAreas == null)
            {
                if (__O.Property("ServiceAreas") != null)
                {
                    __O.Remove("ServiceAreas");
                }
            }
            else
            {
                __O["ServiceAreas"] = RoundtripDataHelper.FromObject(this.ServiceAreas, typeof(PostalCodeToServiceArea), "ServiceAreas");
            }

            if (this.LastUpdated == null)
            {
                if (__O.Property("LastUpdated") != null)
                {
                    __O.Remove("LastUpdated");
                }
            }
            else
            {
                __O["LastUpdated"] = RoundtripDataHelper.FromObject(this.LastUpdated, typeof(PostalCodeToServiceArea), "LastUpdated");
            }

            // PersistedType is always written here, whatever __T currently returns, so every saved
            // document carries "p2s" and matches the query filter.
            this.__O["__T"] = PersistedType;

            return this.__O;
        }

        /// <summary>
        /// Renders the instance as JSON text.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // __Save runs first so that property values set since the last load reach __O before
            // it is serialized.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Renders the instance as JSON text, optionally indented.
        /// </summary>
        /// <param name="indented">Pass as <c>true</c> to specify indented formatting.</param>
        [DebuggerStepThrough]
        public new string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the underlying <see cref="JObject"/> holding the instance data.
        /// </summary>
        [DebuggerStepThrough]
        public new JObject ToJObject()
        {
            this.__Save();

            // The result is a copy, so edits to it never reach this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as JSON encoded as UTF8 bytes.
        /// </summary>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Constructs a deep-clone of the instance returning a new instance that references a 
        /// copy of all of the source property values.
        /// </summary>
        [DebuggerStepThrough]
        public new PostalCodeToServiceArea DeepClone()
        {
            this.__Save();

            // The clone goes through CreateFrom and so passes the "__T" check. The __Save call
            // above guarantees that "__T" is present.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Constructs a new instance derived  from the current instance from a deep-clone of the actual instance.  This 
        /// method supports cross sharing properties by simply copying the underlying <see cref="JObject"/> data
        /// to the new instance and wrapping it in an new instance of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Pass as <c>true</c> to skip deep cloning.</param>
        [DebuggerStepThrough]
        public new T ToDerived<T>(bool noClone = false)
            where T : PostalCodeToServiceArea
        {
            this.__Save();

            // With noClone the new instance wraps this same JObject. Once saved, a change made
            // through either instance is visible to the other.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }


        //---------------------------------------------------------------------
        // Equality (and inequality) support.

        /// <summary>
        /// Used to compare instances for equality.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var value = obj as PostalCodeToServiceArea;

            if (value == null)
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values. As a side
            // effect, this writes into both backing JObjects.
            this.__Save();
            value.__Save();

            // The whole JSON is compared, including extra properties kept from the source JSON
            // that no CLR property maps. Two instances with equal Id, ServiceAreas and LastUpdated
            // can therefore still be unequal.
            return JToken.DeepEquals(this.__O, value.__O);
        }

        /// <summary>
        /// Prevents this type from inheriting the default <see cref="GetHashCode"/> 
        /// method which is inappropriate for this type.  This method may be overridden
        /// by <see cref="PostalCodeToServiceArea"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">At least one data model property must be tagged by <see cref="HashSourceAttribute"/>.</exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so instances cannot serve as Dictionary keys or HashSet members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }


        //---------------------------------------------------------------------
        // Undocumented [IPersistableType] fields and methods

        private string cachedT;

        /// <summary>
        /// Returns the non-<c>null</c> JSON <c>__T</c> property value.  This may be 
        /// assigned a non-<c>null</c> value to override the value returned by the property
        /// getter on a per instance basis.  
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Populate, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get
            {
                // cachedT stays null when the JObject has no "__T". Each read then checks the
                // JObject again before falling back to PersistedType.
                if (cachedT != null)
                {
                    return cachedT;
                }

                cachedT = (string)__O["__T"];

                return cachedT != null ? cachedT : PersistedType;
            }

            set
            {
                cachedT = value;
            }
        }

        /// <summary>
        /// Constructs the database document key for the current instance.
        /// </summary>
        /// <returns>The key string.</returns>
        /// <exception cref="NotSupportedException">Thrown when the instances key cannot be determined because <see cref="Id"/> is <c>null</c>.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Id is the only key input, so it must be set before the key can be built.
            if (Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(PersistedType, new object[1] { Id});
        }

        /// <summary>
        /// Serializes the instance to a stream.
        /// </summary>
        /// <param name="stream">The destination output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Flushing the writer pushes the buffered JSON text into the stream, which stays open.
            using (var writer = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                this.__O.WriteTo(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// Asynchronously serializes the instance to a stream.
        /// </summary>
        /// <param name="stream">The destination output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString() produces indented JSON. The output holds the same data as
            // WriteJsonTo but differs in whitespace.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
        
        private class PostalCodeToServiceAreaFilter : IDocumentFilter<PostalCodeToServiceArea>
        {
            private static Expression<Func<PostalCodeToServiceArea, bool>> whereExpression;

            static PostalCodeToServiceAreaFilter()
            {
                var p = Expression.Parameter(typeof(PostalCodeToServiceArea), "p");

                // The predicate is built once as an expression tree rather than a compiled
                // delegate, so the query provider can translate it. The member name "__T" must
                // match the property compared by the filter.
                whereExpression = Expression.Lambda<Func<PostalCodeToServiceArea, bool>>(Expression.Equal(Expression.PropertyOrField(p, "__T"), Expression.Constant(PostalCodeToServiceArea.PersistedType)), p);
            }

            public int Priority
            {
                get; set;
            }

            /// <summary>
            /// The implementation of the filter. The input is a flat server query, and the output is the updated query with the filter applied.
            /// This should typically add a 'Where' clause to the source query
            /// </summary>
            public IQueryable<PostalCodeToServiceArea> ApplyFilter(IQueryable<PostalCodeToServiceArea> source)
            {
                return source.Where(whereExpression);
            }
        }
    }
}

#pragma warning restore CS1591
