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
    /// The <see cref="SpecialInstructionOption"/> object is used to provide 
    /// options for a SpecialInstruction.  A Special Instruction is a possible 
    /// option provided to appropriately describe the instruction for a customer's
    /// special request. 
    /// </summary>
    public class SpecialInstructionOption : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// <b>For internal use only.</b> Ensures that the assembly
        /// <b>Neon.Common</b> is also referenced by the main project.
        /// This is required for some environments.
        /// </summary>
        static SpecialInstructionOption()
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
        public static SpecialInstructionOption CreateFrom(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new SpecialInstructionOption(RoundtripDataHelper.Deserialize<JObject>(jsonText));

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
        public static SpecialInstructionOption CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new SpecialInstructionOption(jObject);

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
        public static SpecialInstructionOption CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            SpecialInstructionOption instance;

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
        public static SpecialInstructionOption CreateFrom(byte[] bytes)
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

            SpecialInstructionOption instance;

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
        public static SpecialInstructionOption CreateFrom(JsonResponse response)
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
        public static bool operator ==(SpecialInstructionOption value1, SpecialInstructionOption value2)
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
        public static bool operator !=(SpecialInstructionOption value1, SpecialInstructionOption value2)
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
        public SpecialInstructionOption()
        {
            __O = new JObject();
        }

        /// <summary>
        /// Protected constructor to initialize from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The underlying <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected SpecialInstructionOption(JObject jObject)
        {
            __O = jObject;
        }

        /// <summary>
        /// Gets or sets name of a special instruction (example: Add Peanut).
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
        /// Gets or sets describing the special instruction option in detail.
        /// </summary>
        [JsonProperty(PropertyName = "Description", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public string Description
        {
            get { return __Description; }

            set
            {
                if (value != __Description)
                {
                    __Description = value;

                    RaisePropertyChanged();
                }
            }
        }

        private string __Description;

        /// <summary>
        /// Gets or sets a value indicating whether this option is in the default state when ordering.
        /// </summary>
        [JsonProperty(PropertyName = "IsDefault", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public bool IsDefault
        {
            get { return __IsDefault; }

            set
            {
                if (value != __IsDefault)
                {
                    __IsDefault = value;

                    RaisePropertyChanged();
                }
            }
        }

        private bool __IsDefault;

        /// <summary>
        /// Gets or sets a value indicating whether this option is in the selected state when ordering.
        /// </summary>
        [JsonProperty(PropertyName = "IsSelected", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public bool IsSelected
        {
            get { return __IsSelected; }

            set
            {
                if (value != __IsSelected)
                {
                    __IsSelected = value;

                    RaisePropertyChanged();
                }
            }
        }

        private bool __IsSelected;

        /// <summary>
        /// Gets or sets apply a list of prices of type &lt;Price&gt; to this special instruction option.
        /// </summary>
        [JsonProperty(PropertyName = "Prices", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default)]
        public ObservableCollection<Price> Prices
        {
            get { return __Prices; }

            set
            {
                if (value != __Prices)
                {
                    __Prices = value;

                    RaisePropertyChanged();
                }
            }
        }

        private ObservableCollection<Price> __Prices;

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

            p = __O.Property("Description");
            if (p != null)
            {
                Description = (string)p.Value;
            }

            p = __O.Property("IsDefault");
            if (p != null)
            {
                IsDefault = (bool)p.Value;
            }

            p = __O.Property("IsSelected");
            if (p != null)
            {
                IsSelected = (bool)p.Value;
            }

            p = __O.Property("Prices");
            if (p != null)
            {
                Prices = p.Value.ToObject<ObservableCollection<Price>>(RoundtripDataHelper.Serializer);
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

            if (Description == null)
            {
                if (__O.Property("Description") != null)
                {
                    __O.Remove("Description");
                }
            }
            else
            {
                __O["Description"] = Description;
            }

            if (!IsDefault)
            {
                if (__O.Property("IsDefault") != null)
                {
                    __O.Remove("IsDefault");
                }
            }
            else
            {
                __O["IsDefault"] = IsDefault;
            }

            if (!IsSelected)
            {
                if (__O.Property("IsSelected") != null)
                {
                    __O.Remove("IsSelected");
                }
            }
            else
            {
                __O["IsSelected"] = IsSelected;
            }

            if (Prices == null)
            {
                if (__O.Property("Prices") != null)
                {
                    __O.Remove("Prices");
                }
            }
            else
            {
                __O["Prices"] = RoundtripDataHelper.FromObject(Prices, typeof(SpecialInstructionOption), "Prices");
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
        public SpecialInstructionOption DeepClone()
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
            where T : SpecialInstructionOption, IRoundtripData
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

            var value = obj as SpecialInstructionOption;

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

            using (var writer = new JsonTextWriter(new StreamWriter(stream)) { CloseOutput = false })
            {
                __O.WriteTo(writer);
                writer.Flush();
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
