#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 0414

namespace Mivolin.App
{
    using System;
    using System.IO;
    using System.Text;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using Couchbase.Lite;
    using Couchbase.Linq.Filters;
    using Neon.Common;
    using Neon.Data;
    using Neon.Diagnostics;
    using Neon.IO;
    using Neon.Net;
    using Neon.Tasks;

    /// <summary>
    /// Persisted document model. Property values live in the backing fields, and __O is brought up
    /// to date only when __Save runs. Every output or compare method below calls __Save first so
    /// the JSON matches the current properties.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Image : NotifyPropertyChanged, IRoundtripData, IPersistableType<Image>
    {
        /// <summary>
        /// Runs once, before the first use of the type, so a mismatched Neon.Common package fails
        /// here and not later inside serialization.
        /// </summary>
        static Image()
        {
            //---------------------------------------------------------------------
            // Verify that the application is using a compatible version of the 
            // [Neon.Common] assembly.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// The type name persisted in the documents.
        /// </summary>
        public const string PersistedType = "i";

        /// <summary>
        /// Initializes the data model type registration and filtering.
        /// </summary>
        [DebuggerStepThrough]
        public static void PersistableInitialize()
        {
            // Register the filter for this type.

            DocumentFilterManager.SetFilter<Image>(new ImageFilter());
        }

        /// <summary>
        /// Creates an <see cref="Image" /> instance from a JSON text string.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The new <see cref="Image" />.</returns>
        /// <exception cref="ArgumentException">Thrown if the JSON text does not represent a valid JSON object or if the [JsonText] is <b>null</b> or empty.</exception>
        [DebuggerStepThrough]
        public static new Image CreateFrom(string jsonText)
        {
            // Both null and "" throw ArgumentNullException. It derives from ArgumentException, so
            // callers catching either one see it.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes this instance's backing document.
            var instance = new Image(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Without this the properties keep their constructor defaults, even though __O holds
            // the data.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Image" /> instance from an existing <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject" />.</param>
        /// <returns>The new <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="jObject" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static Image CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            // The caller's JObject is wrapped, not copied, so later __Save calls write straight
            // into it.
            var instance = new Image(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Image" /> instance by loading its from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <b>null</b> to default to UTF-8.</param>
        /// <returns>The <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new Image CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Image instance;

            // leaveOpen keeps the stream owned by the caller. Passing false turns off
            // byte-order-mark detection, so the given encoding is always used. The buffer is 8 *
            // 1024 = 8192.
            using (var reader = new StreamReader(stream, encoding, false, 8 * 1024, leaveOpen: true))
            {
                // CreateFrom(string) has already loaded the properties. The __Load below reads the
                // same document again and gives the same values.
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Image" /> instance by loading its from a byte array.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The new <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="bytes" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new Image CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Asynchronously creates an <see cref="Image" /> instance by loading its from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding or <b>null</b> to default to UTF-8.</param>
        /// <returns>The new <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream" /> is <b>null</b>.</exception>
        [DebuggerStepThrough]
        public static new async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Drops the caller's synchronization context so the continuation after the read does
            // not have to return to it, for example the UI thread.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Image instance;

            using (var reader = new StreamReader(stream, encoding, false, 8 * 1024, leaveOpen: true))
            {
                // The result is typed as object, so callers must cast it to Image.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Creates an <see cref="Image" /> instance, initialized from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The source response.</param>
        /// <returns>The new <see cref="Image" />.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the response is not valid.</exception>
        [DebuggerStepThrough]
        public static new Image CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A response with null or empty JsonText throws ArgumentNullException from
            // CreateFrom(string).
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Determines whether the instance type name matches that for this class.
        /// </summary>
        /// <param name="instance">The instance being tested or <b>null</b>.</param>
        /// <returns><b>true</b> if the instance type matches.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            // A null instance counts as "not an Image" and is not an error.
            if (instance == null)
            {
                return false;
            }

            // Only the type tag is compared, so any persistable whose __T is "i" matches, whatever
            // its CLR type.
            return instance.__T == PersistedType;
        }

        /// <summary>
        /// Creates a document key for an <see cref="Image" /> instance.
        /// </summary>
        /// <param name="args">Specifies the key property values.</param>
        /// <returns>The generated key.</returns>
        /// <remarks>
        /// <note>
        /// The values of the key properties must be passed as arguments to this
        /// method in the same order as the properties are defined.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // The key is built from the type tag plus the values, in the order given. GetKey
            // passes only Name, so a key made here with the same Name is the same as that
            // instance's key.
            return RoundtripDataHelper.GetPersistedKey(Image.PersistedType, args);
        }

        /// <summary>
        /// Determines whether two instances are equal.
        /// </summary>
        /// <param name="value1">The first value (or <b>null</b>).</param>
        /// <param name="value2">The second value (or <b>null</b>).</param>
        /// <returns><c>true</c> when the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator == (Image value1, Image value2)
        {
            // The casts to object make these plain reference checks. Comparing with == on Image
            // would call this operator again and never end.
            bool value1IsNull = (object)value1 == null;
            bool value2IsNull = (object)value2 == null;

            if (value1IsNull !=  value2IsNull)
            {
                return false;
            }
            else if (value1IsNull)
            {
                return true;
            }

            // Both sides are non-null here. The comparison goes through Equals, which compares the
            // saved JSON.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Determines whether two instances are unequal.
        /// </summary>
        /// <param name="value1">The first value (or <b>null</b>).</param>
        /// <param name="value2">The second value (or <b>null</b>).</param>
        /// <returns><c>true</c> when the values are unequal.</returns>
        [DebuggerStepThrough]
        public static bool operator != (Image value1, Image value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Starts as "" to match the [DefaultValue("")] on Name. __Save treats "" as "no name" and
        /// leaves it out of the document.
        /// </summary>
        private string __Name = ""; 

        //---------------------------------------------------------------------
        // Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public Image() : base()
        {
            // The tag is held in the cache only. It reaches __O when __Save writes it.
            __T         = Image.PersistedType;
            __O         = new JObject();
        }

        /// <summary>
        /// Constructs an instance around an existing document.
        /// </summary>
        /// <param name="jObject">The source document.</param>
        [DebuggerStepThrough]
        protected Image(JObject jObject) : base()
        {
            __T         = Image.PersistedType;
            // Wraps the document as is. The properties stay empty until __Load is called.
            __O         = jObject;
        }

        /// <summary>
        /// The <see cref="JObject" /> used to maintain the instance properties.
        /// </summary>
        [JsonIgnore]
        public JObject __O{ get; set; }

        //---------------------------------------------------------------------
        // Instance Members

        /// <summary>
        /// Gets or sets the Name property.
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        [DefaultValue("")]
        public string Name
        {
            get { return __Name; }

            set
            {
                // Strings compare by value, so setting an equal string raises no change event.
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private int __Size; 

        /// <summary>
        /// Gets or sets the Size property.
        /// </summary>
        [JsonProperty(PropertyName = "Size", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        public int Size
        {
            get { return __Size; }

            set
            {
                if (value != __Size)
                {
                    __Size = value;
                    RaisePropertyChanged("Size");
                }
            }
        }

        private string __EncodedImage; 

        /// <summary>
        /// Gets or sets the EncodedImage property.
        /// </summary>
        [JsonProperty(PropertyName = "EncodedImage", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string EncodedImage
        {
            get { return __EncodedImage; }

            set
            {
                if (value != __EncodedImage)
                {
                    __EncodedImage = value;
                    RaisePropertyChanged("EncodedImage");
                }
            }
        }

        private string __ETag; 

        /// <summary>
        /// Gets or sets the ETag property.
        /// </summary>
        [JsonProperty(PropertyName = "ETag", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public string ETag
        {
            get { return __ETag; }

            set
            {
                if (value != __ETag)
                {
                    __ETag = value;
                    RaisePropertyChanged("ETag");
                }
            }
        }

        private string __Format; 

        /// <summary>
        /// Gets or sets the Format property.
        /// </summary>
        [JsonProperty(PropertyName = "Format", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        public string Format
        {
            get { return __Format; }

            set
            {
                if (value != __Format)
                {
                    __Format = value;
                    RaisePropertyChanged("Format");
                }
            }
        }

        private DateTime? __LastModified; 

        /// <summary>
        /// Gets or sets the LastModified property.
        /// </summary>
        [JsonProperty(PropertyName = "LastModified", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        public DateTime? LastModified
        {
            get { return __LastModified; }

            set
            {
                if (value != __LastModified)
                {
                    __LastModified = value;
                    RaisePropertyChanged("LastModified");
                }
            }
        }

        /// <summary>
        /// Loads the instance properties from the underlying document.
        /// </summary>
        /// <param name="source">
        /// Optional source document.  This may be specified to initialize the 
        /// properties from a different document.  When this is omitted, the 
        /// properties will be initialized from the underlying document.
        /// </param>
        /// <param name="isDerived">Optionally specifies that the method is called from a subordinate constructor.</param>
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

            var property = __O.Property("Name");

            if (property != null)
            {
                // A JSON null here sets Name to null, not "". GetKey then throws.
                Name = (string)property.Value;
            }
            else
            {
                // Only Name is reset when its property is missing. The other properties keep their
                // current values, so __Load with a different source can leave values from before.
                Name = "";
            }

            property = __O.Property("Size");

            if (property != null)
            {
                // A JSON null or a non-number here makes the int cast throw.
                Size = (int)property.Value;
            }

            property = __O.Property("EncodedImage");

            if (property != null)
            {
                EncodedImage = (string)property.Value;
            }

            property = __O.Property("ETag");

            if (property != null)
            {
                ETag = (string)property.Value;
            }

            property = __O.Property("Format");

            if (property != null)
            {
                Format = (string)property.Value;
            }

            property = __O.Property("LastModified");

            if (property != null)
            {
                // Reads through the shared serializer so the date format matches the one __Save
                // wrote through RoundtripDataHelper.FromObject.
                LastModified = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            // A derived loader passes isDerived to skip the tag check, leaving it to the most
            // derived type.
            if (!isDerived)
            {
                // Ensure that [__T] has the correct value.

                property = __O.Property("__T");

                if (property == null)
                {
                    // A document without "__T" cannot be loaded. An Image made with the default
                    // constructor gets the tag only after __Save.
                    throw new ArgumentNullException("[Image.__T] property is required when deserializing.");
                }

                // Keeps the stored tag even when it is not "i", and SameTypeAs and the query
                // filter then see that value.
                __T = (string)property.Value; 
            }
        }

        /// <summary>
        /// Saves the instance properties to the underlying document.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // An empty Name is removed, not written as "". __Load turns a missing Name back into
            // "". A null Name fails this test and is written as a JSON null.
            if (this.Name == "")
            {
                if (__O.Property("Name") != null)
                {
                    __O.Remove("Name");
                }
            }
            else
            {
                __O["Name"] = this.Name;
            }

            // These properties are always written, and a null value becomes a JSON null.
            __O["Size"] = Size;

            __O["EncodedImage"] = EncodedImage;

            __O["ETag"] = ETag;

            __O["Format"] = Format;

            __O["LastModified"] = RoundtripDataHelper.FromObject(LastModified, typeof(Image), "LastModified");

            // IMPORTANT: This must be positioned AFTER all user-defined properties
            //            are persisted to the object.

            __O["__T"] = Image.PersistedType;

            // Returns the live backing object, not a copy, so changes to it reach this instance.
            return __O;
        }

        /// <summary>
        /// Returns the JSON text for the instance.
        /// </summary>
        /// <returns>The JSON text.</returns>
        /// <remarks>
        /// This method uses compact notation (without indentation) by default
        /// or you can optionally request indented text.
        /// </remarks>
        [DebuggerStepThrough]
        public override string ToString()
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(__O);
        }

        /// <summary>
        /// Returns the JSON text for the instance with optional indentation.
        /// </summary>
        /// <param name="indented">Pass as <b>true</b> to return indended text.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a copy of the underlying <see cref="__O" /> document.
        /// </summary>
        /// <returns>The JSON object.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // A clone, so edits to the result do not reach this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as a byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();

            // Encoding.UTF8.GetBytes never adds a byte-order mark.
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public Image DeepClone()
        {
            this.__Save();
            // The clone shares no JSON with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// <para>
        /// 'Casts' the current instance to an instance of a derived <see cref="IRoundtripData" />
        /// type where the <see cref="JObject" /> returned by <see cref="IRoundtripData.__O" />
        /// is a deep clone of the current instance as a JSON object.
        /// </para>
        /// <note>
        /// This method does not actually cast the current instance to the derived type.
        /// This simply builds and returns a new instance of the derived type with
        /// a deep clone of the instance's <see cref="JObject" />.
        /// </note>
        /// </summary>
        /// <typeparam name="T">The target derived type.</typeparam>
        /// <param name="noClone">
        /// Optionally specifies that the underlying JSON object will be used
        /// as is rather than being cloned.  This defaults to <b>false</b>.
        /// </param>
        /// <returns>The new instance of the derived type.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Image, IRoundtripData
        {
            this.__Save();
            // With noClone both instances wrap the same JObject, and each one's __Save overwrites
            // the other's values.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// See <see cref="object.Equals(object)" />.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var another = obj as Image;

            if (another == null)
            {
                return false;
            }

            // Comparing saves both sides first, so Equals rewrites each instance's __O.
            this.__Save();
            another.__Save();

            return JToken.DeepEquals(this.__O, another.__O);
        }

        /// <summary>
        /// See <see cref="object.GetHashCode()" />.
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Always throws, so Image cannot be a dictionary key or a HashSet member.
            throw new InvalidOperationException($"At least one data model property must be tagged by [{nameof(HashSourceAttribute)}].");
        }

        private string cachedT = null;

        /// <summary>
        /// See <see cref="IPersistableType.__T" />.
        /// </summary>
        [JsonProperty(PropertyName = "__T", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default, Order = 0)]
        [DefaultValue(null)]
        public string __T
        {
            get 
            {
                // Lookup order is the cached value, then the document's "__T", then the constant
                // "i".
                if (cachedT != null)
                {
                    return cachedT;
                }

                cachedT = (string)this.__O["__T"];

                if (cachedT != null)
                {
                    return cachedT;
                }

                return Image.PersistedType;
            }

            set 
            {
                // Sets the cache only. __O["__T"] changes when __Save runs, and __Save always
                // writes "i".
                cachedT = value;
             }
        }

        /// <summary>
        /// Returns the document key for this instance.
        /// </summary>
        /// <returns>The key string.</returns>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Only null is rejected. An empty Name, the default, still produces a key.
            if (Name == null)
            {
                throw new NotSupportedException("Persistence key property [Name] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(Image.PersistedType, Name);
        }

        /// <summary>
        /// Writes the model as JSON to an output stream using UTF-8 encoding.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the
            // caller's stream open. The writer uses UTF-8 without a byte-order mark.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Asynchronously writes the model as JSON to an output stream using UTF-8 encoding.
        /// </summary>
        /// <returns>The target stream.</returns>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            // JObject.ToString() produces indented JSON, so this output differs in layout from the
            // compact WriteJsonTo. The stream stays open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        /// <summary>
        /// Couchbase.Linq filter type for the <see cref="Image" /> data model type
        /// that ensures that only the documents with a matching type are returned.
        /// </summary>
        private class ImageFilter : IDocumentFilter<Image>
        {
            /// <summary>
            /// Initializes the type by compiling the filter LambdaExpression.
            /// </summary>
            static ImageFilter()
            {
                // In C# terms: p => p.__T == "i"

                var parameter = Expression.Parameter(typeof(Image), "p");

                // Built once when the type is first used, and handed to the LINQ provider as an
                // expression tree, not as compiled code. A query then returns only documents whose
                // __T equals "i".
                whereExpression =
                    Expression.Lambda<Func<Image, bool>>(
                        Expression.Equal(
                            Expression.PropertyOrField(parameter, "__T"),
                            Expression.Constant(Image.PersistedType)),
                            parameter);
            }

            /// <summary>
            /// Used for compiling the filter expression.
            /// </summary>
            private static Expression<Func<Image, bool>> whereExpression;

            /// <summary>
            /// Returns the filter priority.
            /// </summary>
            public int Priority { get; set; }

            /// <summary>
            /// Applies the <c>[__T]</c> value type check.
            /// </summary>
            /// <param name="source">The <see cref="IQueryable" /> source.</param>
            /// <returns>The filtered <see cref="IQueryable" />.</returns>
            public IQueryable<Image> ApplyFilter(IQueryable<Image> source)
            {
                // Every query over Image gets this tag check added, so other document types in the
                // same database are left out.
                return source.Where(whereExpression);
            }
        }
    }
}
