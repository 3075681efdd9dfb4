//-----------------------------------------------------------------------------
// NOTE: This is generated code.  Any modifications will be replaced on rebuild.
//-----------------------------------------------------------------------------
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;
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
    /// The <see cref="SpecialInstruction"/> object models the special instructions 
    /// added by a customer.  This class is able to contain either text or options
    /// chosen by the customer and its purpose is to describe the instructions so
    /// that the service provider can understand.
    /// </summary>
    public class SpecialInstruction : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// <b>For internal use only.</b> Ensures that the assembly
        /// <b>Neon.Common</b> is also referenced by the main project.
        /// This is required for some environments.
        /// </summary>
        static SpecialInstruction()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Constructs an instance by deserializing JSON text into a <see cref="JObject"/>
        /// instance and then calling <see cref="__Load(JObject, bool)"/> to
        /// populate the properties.
        /// </summary>
        /// <param name="jsonText">The input text.</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public static SpecialInstruction CreateFrom(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new SpecialInstruction(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/> instance holding
        /// the JSON representation of the data type and then calling
        /// <see cref="__Load(JObject, bool)"/> to populate the properties.
        /// </summary>
        /// <param name="jObject">The input <see cref="JObject"/>.</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public static SpecialInstruction CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new SpecialInstruction(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from a <see cref="Stream"/> containing the
        /// encoded JSON text.
        /// </summary>
        /// <param name="stream">The input <see cref="Stream"/>.</param>
        /// <param name="encoding">Text encoding to be used (UTF-8 is the default).</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public static SpecialInstruction CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            SpecialInstruction instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from UTF-8 encoded JSON text bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public static SpecialInstruction CreateFrom(byte[] bytes)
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
        /// Asynchronously constructs an instance from a <see cref="Stream"/> containing
        /// the encoded JSON text.
        /// </summary>
        /// <param name="stream">The input <see cref="Stream"/>.</param>
        /// <param name="encoding">Text encoding to be used (UTF-8 is the default).</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            SpecialInstruction instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Constructs an instance from the JSON text of a <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The input <see cref="JsonResponse"/>.</param>
        /// <returns>The loaded instance</returns>
        [DebuggerStepThrough]
        public static SpecialInstruction CreateFrom(JsonResponse response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns><c>true</c> if the values are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(SpecialInstruction value1, SpecialInstruction value2)
        {
            // http://stackoverflow.com/questions/81997/c-sharp-class-overloading-how-to-compare-to-null

            bool value1IsNull = ((object)value1 == null);
            bool value2IsNull = ((object)value2 == null);

            if (value1IsNull == value2IsNull)
            {
                return value1IsNull || value1.Equals(value2);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns><c>true</c> the values are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(SpecialInstruction value1, SpecialInstruction value2)
        {
            return (!(value1 == value2));
        }

        /// <summary>
        /// The underlying <see cref="JObject"/> that implements this instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        [DebuggerStepThrough]
        public SpecialInstruction()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Protected constructor to initialize from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The underlying <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected SpecialInstruction(JObject jObject)
        {
            __O = jObject;
        }

        /// <summary>
        /// Gets or sets the instruction key that indentifies the custom
        /// instruction (example: Peanut).
        /// </summary>
        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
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
        /// Gets or sets the type of instruction (example: Option).
        /// </summary>
        [JsonProperty(PropertyName = "Type", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always)]
        public SpecialInstructionTypes Type
        {
            get { return __Type; }

            set
            {
                if (value != __Type)
                {
                    __Type = value;

                    RaisePropertyChanged();
                }
            }
        }

        private SpecialInstructionTypes __Type;

        /// <summary>
        /// Gets or sets possible options of type &lt;SpecialInstructionOption&gt; for selecting the creation of this special instruction: Name and Description.
        /// </summary>
        [JsonProperty(PropertyName = "Options", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public ObservableCollection<SpecialInstructionOption> Options
        {
            get { return __Options; }

            set
            {
                if (value != __Options)
                {
                    __Options = value;

                    RaisePropertyChanged();
                }
            }
        }

        private ObservableCollection<SpecialInstructionOption> __Options;

        /// <summary>
        /// Loads property fields from the underlying <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">
        /// The <see cref="JObject"/> source or <c>null</c> for the current underlying <see cref="JObject"/>.
        /// </param>
        /// <param name="isDerived">Optionally specify that this is a derived type.</param>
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

            JProperty p;


            p = __O.Property("Name");
            if (p != null)
            {
                Name = (string)p.Value;
            }

            p = __O.Property("Type");
            if (p != null)
            {
                Type = p.Value.ToObject<SpecialInstructionTypes>(RoundtripDataHelper.Serializer);
            }

            p = __O.Property("Options");
            if (p != null)
            {
                Options = p.Value.ToObject<ObservableCollection<SpecialInstructionOption>>(RoundtripDataHelper.Serializer);
            }
        }

        /// <summary>
        /// Saves property fields into the underlying <see cref="JObject"/>.
        /// </summary>
        /// <returns>The updated <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            if (Name == null)
            {
                if (__O.Property("Name") != null)
                {
                    __O.Remove("Name");
                }
            }
            else
            {
                __O["Name"] = Name;
            }

            __O["Type"] = RoundtripDataHelper.FromObject(Type, typeof(SpecialInstruction), "Type");

            if (Options == null)
            {
                if (__O.Property("Options") != null)
                {
                    __O.Remove("Options");
                }
            }
            else
            {
                __O["Options"] = RoundtripDataHelper.FromObject(Options, typeof(SpecialInstruction), "Options");
            }

            return __O;
        }

        /// <summary>
        /// Returns the contents of the underlying <see cref="JObject"/> as non-indented JSON text.
        /// </summary>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Serializes IRoundtripData into JSON text.
        /// </summary>
        /// <param name="indented">
        /// If true, the text will be indented with newlines, otherwise
        /// the text will be serialized onto a single line and smaller.
        /// </param>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a <see cref="JObject"/> that represents this instance.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        /// <remarks>
        /// The object returned is a new clone of this instance.
        /// </remarks>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Converts the instance into the UTF-8 encoded JSON text.
        /// </summary>
        /// <returns>The JSON text bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        [DebuggerStepThrough]
        public SpecialInstruction DeepClone()
        {
            __Save();
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance to another derived data type, optionally
        /// replacing the underlying <see cref="JObject"/> with a deep copy.
        /// </summary>
        /// <typeparam name="T">The target derived type.</typeparam>
        /// <param name="noClone">Pass <c>true</c> to skip the deep copy.</param>
        /// <returns>The derived instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : SpecialInstruction, IRoundtripData
        {
            __Save();
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Tests another object for reference or value equality.
        /// </summary>
        /// <param name="obj">The comparison object.</param>
        /// <returns><c>true</c> if the objects are the same or have the same value.</returns>
        /// <remarks>
        /// <para>
        /// This method compares the JSON representations of two objects
        /// to determine equality.
        /// </para>
        /// </remarks>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var value = obj as SpecialInstruction;

            if (value == null)
            {
                return false;
            }

            __Save();
            value.__Save();

            return JToken.DeepEquals(__O, value.__O);
        }

        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        /// <returns>The hash code.</returns>
        /// <exception cref="InvalidOperationException">
        /// Always thrown because no property of this type is tagged as a hash source.
        /// </exception>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the underlying <see cref="JObject"/> to a <see cref="Stream"/> as JSON.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            using (var writer = new JsonTextWriter(new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Asynchronously writes the underlying <see cref="JObject"/> to a 
        /// <see cref="Stream"/> in UTF-8 encoded JSON.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            var jsonBytes = Encoding.UTF8.GetBytes(__O.ToString());
            await stream.WriteAsync(jsonBytes);
        }
    }
}
