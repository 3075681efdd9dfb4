using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Data;
using Neon.Tasks;
using Neon.Common;
using Neon.Net;
using Mivolin.Common;

namespace Mivolin.App
{
    /// <summary>
    /// Represents a street address in the United States.
    /// </summary>
    public partial class StreetAddress : NotifyPropertyChanged, IRoundtripData
    {
        static StreetAddress()
        {
            //---------------------------------------------------------
            // This may look useless but it actually ensures that our
            // reference to the Neon.Common assembly doesn't get trimmed
            // by the .NET linker in release builds.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
            
            //---------------------------------------------------------
        }

        /// <summary>
        /// Loads an <see cref="StreetAddress" /> from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The instance created.</returns>
        [DebuggerStepThrough]
        
        public static StreetAddress CreateFrom(string jsonText)
        {
            // An empty string is rejected like null, with ArgumentNullException. Whitespace passes
            // through to the deserializer.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new StreetAddress(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="StreetAddress" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JObject.</param>
        /// <returns>The instance created.</returns>
        [DebuggerStepThrough]
        
        public static StreetAddress CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new StreetAddress(jObject);
            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="StreetAddress" /> from a stream using the optional specified text encoding (defaults to UTF-8).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional <see cref="Encoding" />.</param>
        /// <returns>The instance deserialized.</returns>
        [DebuggerStepThrough]
        
        public static StreetAddress CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            StreetAddress instance;

            // leaveOpen keeps the caller's stream open after reading, and the caller still owns
            // and disposes it. Reading starts at the stream's current position and runs to its
            // end, using the given encoding rather than one picked from a byte order mark.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
                instance.__Load(isDerived: false);
            }

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="StreetAddress" /> from a byte array assuming UTF-8 encoding.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <returns>The instance deserialized.</returns>
        [DebuggerStepThrough]
         
        public static StreetAddress CreateFrom(byte[] bytes) 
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
        /// Loads an <see cref="StreetAddress" /> from a stream using the optional specified text encoding (defaults to UTF-8).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional <see cref="Encoding" />.</param>
        /// <returns>
        /// The tracking <see cref="Task" />.
        /// The instance deserialized is available via the task's <see cref="Task{TResult}.Result" /> property.
        /// </returns>
        [DebuggerStepThrough]
        
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // We're going to synchronize the context by default to allow sequential
            // event handling.  This is a little slower, but easier to deal with.

            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            StreetAddress instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result comes back typed as object through Task<object>, so callers cast it
                // to StreetAddress.
                instance = CreateFrom(await reader.ReadToEndAsync());
                instance.__Load(isDerived: false);
            }

            return instance;
        }

        /// <summary>
        /// Creates a new instance from an <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        
        public static StreetAddress CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Compares two instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(StreetAddress value1, StreetAddress value2)
        {
            // Null cases are settled here, so Equals is only ever called on a non-null left
            // operand.
            var isNull1 = ReferenceEquals(value1, null);
            var isNull2 = ReferenceEquals(value2, null);

            if (isNull1 != isNull2)
            {
                return false;   // One is NULL, the other isn't
            }
            else if (isNull1)
            {
                return true;    // Both are NULL
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Compares two instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(StreetAddress value1, StreetAddress value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The <see cref="StreetAddress" /> JSON object.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs a <see cref="StreetAddress" />.
        /// </summary>
        [DebuggerStepThrough]
        public StreetAddress()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs a <see cref="StreetAddress" />.
        /// </summary>
        /// <param name="jObject">The <see cref="StreetAddress" /> JSON object.</param>
        [DebuggerStepThrough]
        protected StreetAddress(JObject jObject)
        {
            // Keeps the caller's JObject by reference, so later __Save calls write into that same
            // object.
            this.__O = jObject;
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="StreetAddress1", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public string StreetAddress1 
        {
            get { return __StreetAddress1; }

            set 
            {
                // Setters raise PropertyChanged only when the value actually changes, and strings
                // are compared by content.
                if (value != __StreetAddress1)
                {
                    __StreetAddress1 = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="StreetAddress2", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string StreetAddress2 
        {
            get { return __StreetAddress2; }

            set 
            {
                if (value != __StreetAddress2)
                {
                    __StreetAddress2 = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="City", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public string City 
        {
            get { return __City; }

            set 
            {
                if (value != __City)
                {
                    __City = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="State", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public UsStates State 
        {
            get { return __State; }

            set 
            {
                if (value != __State)
                {
                    __State = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="ZipCode", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string ZipCode 
        {
            get { return __ZipCode; }

            set 
            {
                if (value != __ZipCode)
                {
                    __ZipCode = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Country", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public Country Country 
        {
            get { return __Country; }

            set 
            {
                if (value != __Country)
                {
                    __Country = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="AccessCode", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string AccessCode 
        {
            get { return __AccessCode; }

            set 
            {
                if (value != __AccessCode)
                {
                    __AccessCode = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="FallbackDeliveryInstruction", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public FallbackDeliveryInstruction FallbackDeliveryInstruction 
        {
            get { return __FallbackDeliveryInstruction; }

            set 
            {
                if (value != __FallbackDeliveryInstruction)
                {
                    __FallbackDeliveryInstruction = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="DeliveryInstructions", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string DeliveryInstructions 
        {
            get { return __DeliveryInstructions; }

            set 
            {
                if (value != __DeliveryInstructions)
                {
                    __DeliveryInstructions = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="PickupInstructions", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string PickupInstructions 
        {
            get { return __PickupInstructions; }

            set 
            {
                if (value != __PickupInstructions)
                {
                    __PickupInstructions = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Latitude", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public double Latitude 
        {
            get { return __Latitude; }

            set 
            {
                if (value != __Latitude)
                {
                    __Latitude = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Longitude", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public double Longitude 
        {
            get { return __Longitude; }

            set 
            {
                if (value != __Longitude)
                {
                    __Longitude = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Name", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public string Name 
        {
            get { return __Name; }

            set 
            {
                if (value != __Name)
                {
                    __Name = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Default", DefaultValueHandling=DefaultValueHandling.Ignore, Required=Required.Default, Order=0)]
        public bool Default 
        {
            get { return __Default; }

            set 
            {
                if (value != __Default)
                {
                    __Default = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        private string __StreetAddress1;
        private string __StreetAddress2;
        private string __City;
        private UsStates __State;
        private string __ZipCode;
        private Country __Country;
        private string __AccessCode;
        private FallbackDeliveryInstruction __FallbackDeliveryInstruction;
        private string __DeliveryInstructions;
        private string __PickupInstructions;
        private double __Latitude;
        private double __Longitude;
        private string __Name;
        private bool __Default;

        /// <summary>
        /// Populates the <see cref="StreetAddress" /> properties from the underlying <see cref="JObject" />.
        /// </summary>
        /// <param name="source">Optionally specifies a source <see cref="JObject" />.</param>
        /// <param name="isDerived">Indicates whether the deriving class is invoking this method.</param>
        [DebuggerStepThrough]
        
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A given source replaces __O by reference. Keys not mapped to properties stay in it
            // and are written back by __Save, because __Save updates the same object instead of
            // building a new one.
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Only keys present in __O are copied. A missing key leaves the property at its
            // current value, so loading into a used instance does not reset absent fields. Each
            // assignment goes through the setter and raises PropertyChanged only for values that
            // differ.
            var __PROP_StreetAddress1 = this.__O.Property("StreetAddress1");
            if (__PROP_StreetAddress1 != null)
            {
                this.StreetAddress1 = (string)__PROP_StreetAddress1.Value;
            }

            var __PROP_StreetAddress2 = this.__O.Property("StreetAddress2");
            if (__PROP_StreetAddress2 != null)
            {
                this.StreetAddress2 = (string)__PROP_StreetAddress2.Value;
            }

            var __PROP_City = this.__O.Property("City");
            if (__PROP_City != null)
            {
                this.City = (string)__PROP_City.Value;
            }

            var __PROP_State = this.__O.Property("State");
            if (__PROP_State != null)
            {
                // State and Country are read through RoundtripDataHelper.Serializer here and
                // written through RoundtripDataHelper.FromObject in __Save, so both directions
                // must agree on the enum representation.
                this.State = __PROP_State.Value.ToObject<UsStates>(RoundtripDataHelper.Serializer);
            }

            var __PROP_ZipCode = this.__O.Property("ZipCode");
            if (__PROP_ZipCode != null)
            {
                // A non-string JSON value is converted to text. For example, a ZipCode stored as
                // the number 12345 loads as "12345".
                this.ZipCode = (string)__PROP_ZipCode.Value;
            }

            var __PROP_Country = this.__O.Property("Country");
            if (__PROP_Country != null)
            {
                this.Country = __PROP_Country.Value.ToObject<Country>(RoundtripDataHelper.Serializer);
            }

            var __PROP_AccessCode = this.__O.Property("AccessCode");
            if (__PROP_AccessCode != null)
            {
                this.AccessCode = (string)__PROP_AccessCode.Value;
            }

            var __PROP_FallbackDeliveryInstruction = this.__O.Property("FallbackDeliveryInstruction");
            if (__PROP_FallbackDeliveryInstruction != null)
            {
                this.FallbackDeliveryInstruction = __PROP_FallbackDeliveryInstruction.Value.ToObject<FallbackDeliveryInstruction>(RoundtripDataHelper.Serializer);
            }

            var __PROP_DeliveryInstructions = this.__O.Property("DeliveryInstructions");
            if (__PROP_DeliveryInstructions != null)
            {
                this.DeliveryInstructions = (string)__PROP_DeliveryInstructions.Value;
            }

            var __PROP_PickupInstructions = this.__O.Property("PickupInstructions");
            if (__PROP_PickupInstructions != null)
            {
                this.PickupInstructions = (string)__PROP_PickupInstructions.Value;
            }

            var __PROP_Latitude = this.__O.Property("Latitude");
            if (__PROP_Latitude != null)
            {
                // A JSON null or a non-numeric string here cannot convert to double and throws.
                // The same holds for "Default" and bool.
                this.Latitude = (double)__PROP_Latitude.Value;
            }

            var __PROP_Longitude = this.__O.Property("Longitude");
            if (__PROP_Longitude != null)
            {
                this.Longitude = (double)__PROP_Longitude.Value;
            }

            var __PROP_Name = this.__O.Property("Name");
            if (__PROP_Name != null)
            {
                this.Name = (string)__PROP_Name.Value;
            }

            var __PROP_Default = this.__O.Property("Default");
            if (__PROP_Default != null)
            {
                this.Default = (bool)__PROP_Default.Value;
            }
        }

        /// <summary>
        /// Overridable method called by the framework to flush in-memory property changes
        /// to the underlying <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // StreetAddress1, City, State and Country are always written, even when null. The
            // other fields are dropped from the JSON when null or at their default, so a JSON null
            // never appears for them. For example, Latitude 0.0 removes "Latitude" and Default
            // false removes "Default".
            this.__O[@"StreetAddress1"] = this.StreetAddress1;

            if (StreetAddress2 == null)
            {
                if (this.__O.Property(@"StreetAddress2") != null)
                {
                    this.__O.Remove(@"StreetAddress2");
                }
            }
            else
            {
                this.__O[@"StreetAddress2"] = this.StreetAddress2;
            }

            this.__O[@"City"] = this.City;

            this.__O[@"State"] = RoundtripDataHelper.FromObject(this.State, typeof(StreetAddress), "State");

            if (ZipCode == null)
            {
                if (this.__O.Property(@"ZipCode") != null)
                {
                    this.__O.Remove(@"ZipCode");
                }
            }
            else
            {
                this.__O[@"ZipCode"] = this.ZipCode;
            }

            this.__O[@"Country"] = RoundtripDataHelper.FromObject(this.Country, typeof(StreetAddress), "Country");

            if (AccessCode == null)
            {
                if (this.__O.Property(@"AccessCode") != null)
                {
                    this.__O.Remove(@"AccessCode");
                }
            }
            else
            {
                this.__O[@"AccessCode"] = this.AccessCode;
            }

            // default(FallbackDeliveryInstruction) is the enum's zero value. It is not stored, and
            // a new instance reads it back as zero. State, by contrast, is written even at its
            // default.
            if (this.FallbackDeliveryInstruction == default(FallbackDeliveryInstruction))
            {
                if (this.__O.Property(@"FallbackDeliveryInstruction") != null)
                {
                    this.__O.Remove(@"FallbackDeliveryInstruction");
                }
            }
            else
            {
                this.__O[@"FallbackDeliveryInstruction"] = RoundtripDataHelper.FromObject(this.FallbackDeliveryInstruction, typeof(StreetAddress), "FallbackDeliveryInstruction");
            }

            if (DeliveryInstructions == null)
            {
                if (this.__O.Property(@"DeliveryInstructions") != null)
                {
                    this.__O.Remove(@"DeliveryInstructions");
                }
            }
            else
            {
                this.__O[@"DeliveryInstructions"] = this.DeliveryInstructions;
            }

            if (PickupInstructions == null)
            {
                if (this.__O.Property(@"PickupInstructions") != null)
                {
                    this.__O.Remove(@"PickupInstructions");
                }
            }
            else
            {
                this.__O[@"PickupInstructions"] = this.PickupInstructions;
            }

            // Exactly 0.0 counts as absent, so a coordinate of exactly 0 is not stored and reads
            // back as 0 on a new instance.
            if (Latitude == (double)0)
            {
                if (this.__O.Property(@"Latitude") != null)
                {
                    this.__O.Remove(@"Latitude");
                }
            }
            else
            {
                this.__O[@"Latitude"] = this.Latitude;
            }

            if (Longitude == (double)0)
            {
                if (this.__O.Property(@"Longitude") != null)
                {
                    this.__O.Remove(@"Longitude");
                }
            }
            else
            {
                this.__O[@"Longitude"] = this.Longitude;
            }

            if (Name == null)
            {
                if (this.__O.Property(@"Name") != null)
                {
                    this.__O.Remove(@"Name");
                }
            }
            else
            {
                this.__O[@"Name"] = this.Name;
            }

            if (Default == (bool)false)
            {
                if (this.__O.Property(@"Default") != null)
                {
                    this.__O.Remove(@"Default");
                }
            }
            else
            {
                this.__O[@"Default"] = this.Default;
            }

            return this.__O;
        }

        /// <summary>
        /// Returns the object as a compact JSON string.
        /// </summary>
        /// <returns>The compact formatted JSON string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Saving first makes the text reflect property values set since the last load.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns the object as either an indented or compact JSON string.
        /// </summary>
        /// <param name="indented">Optionally specifies an indented (vs. compact) formatting.</param>
        /// <returns>The formatted JSON string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns the instance as a cloned <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            // Returns a copy, so callers can change it without touching this instance's __O.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as UTF-8 encoded raw bytes.
        /// </summary>
        /// <returns>The UTF-8 encoded byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes() 
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Returns a cloned <see cref="StreetAddress" />.
        /// </summary>
        [DebuggerStepThrough]
        public StreetAddress DeepClone()
        {
            this.__Save();

            // The clone shares no tokens with this instance, so edits to either do not reach the
            // other.
            return StreetAddress.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the intsance to a <see cref="IRoundtripData" /> derived type.
        /// </summary>
        /// <typeparam name="T">The target type (which must be <see cref="IRoundtripData" />-based.</typeparam>
        /// <param name="noClone">Optionally specifies that the instance will not be cloned before being converted (defaults to <c>false</c>).</param>
        /// <returns>The converted object.</returns>
        /// <exception cref="InvalidCastException">Thrown if <typeparam name="T" /> is not an <see cref="IRoundtripData" />-based type.</exception>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : StreetAddress, IRoundtripData
        {
            this.__Save();

            // With noClone the new instance shares this __O, so a __Save on either one writes into
            // the same JSON.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines whether a specified object is semantically equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the object is equal to this instance; otherwise <c>false</c>.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as StreetAddress;

            // The overloaded == returns as soon as one side is null, so this check does not call
            // back into Equals.
            if (other == null)
            {
                return false;
            }

            this.__Save();
            other.__Save();

            // Compares the full JSON, so extra keys kept from loading make two instances unequal
            // even when every property matches. Both sides are saved first so unsaved property
            // edits count, and this rewrites both __O objects.
            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Returns the object's hash code.
        /// </summary>
        /// <returns>The hash code value.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This effectively disables the built-in hash code by throwing
            // an exception.  We're doing this because it is possible that 
            // this type has mutable properties and getting the hash code 
            // to consider this would be troublesome for apps.

            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the object's JSON the specified stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also closes the StreamWriter and the target stream, so
            // the stream cannot be written again after this call. The output is compact.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the object's JSON to the specified stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            // JObject.ToString() produces indented JSON, so this output holds the same data as
            // WriteJsonTo in a different layout. The bytes are UTF-8 without a byte order mark.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }

    /// <summary>
    /// Identifies tag colors.
    /// </summary>
    public partial class TagColor : NotifyPropertyChanged, IRoundtripData, IPersistableType<TagColor>, IPersistableType
    {
        /// <summary>
        /// The JSON property called <b>__T</b> will be set to this value when serializing instances of this type.
        /// </summary>
        public const string PersistedType = "tc";

        static TagColor()
        {
            //---------------------------------------------------------
            // This may look useless but it actually ensures that our
            // reference to the Neon.Common assembly doesn't get trimmed
            // by the .NET linker in release builds.

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
            
            //---------------------------------------------------------
        }

        /// <summary>
        /// Configures any static persistent query filter.
        /// </summary>
        [DebuggerStepThrough]
        
        public static void PersistableInitialize()
        {
            // Registers the filter for every TagColor query. Until this runs, queries over
            // TagColor are not limited by __T.
            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter<TagColor>(new TagColorFilter());
        }
        
        /// <summary>
        /// Loads an <see cref="TagColor" /> from JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The instance created.</returns>
        [DebuggerStepThrough]
        
        public static TagColor CreateFrom(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            var instance = new TagColor(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="TagColor" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JObject.</param>
        /// <returns>The instance created.</returns>
        [DebuggerStepThrough]
        
        public static TagColor CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new TagColor(jObject);
            instance.__Load(isDerived: false);

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="TagColor" /> from a stream using the optional specified text encoding (defaults to UTF-8).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional <see cref="Encoding" />.</param>
        /// <returns>The instance deserialized.</returns>
        [DebuggerStepThrough]
        
        public static TagColor CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            TagColor instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = CreateFrom(reader.ReadToEnd());
                instance.__Load(isDerived: false);
            }

            return instance;
        }

        /// <summary>
        /// Loads an <see cref="TagColor" /> from a byte array assuming UTF-8 encoding.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <returns>The instance deserialized.</returns>
        [DebuggerStepThrough]
         
        public static TagColor CreateFrom(byte[] bytes) 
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
        /// Loads an <see cref="TagColor" /> from a stream using the optional specified text encoding (defaults to UTF-8).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional <see cref="Encoding" />.</param>
        /// <returns>
        /// The tracking <see cref="Task" />.
        /// The instance deserialized is available via the task's <see cref="Task{TResult}.Result" /> property.
        /// </returns>
        [DebuggerStepThrough]
        
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // We're going to synchronize the context by default to allow sequential
            // event handling.  This is a little slower, but easier to deal with.

            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            TagColor instance;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The result comes back typed as object through Task<object>, so callers cast it
                // to TagColor.
                instance = CreateFrom(await reader.ReadToEndAsync());
                instance.__Load(isDerived: false);
            }

            return instance;
        }

        /// <summary>
        /// Creates a new instance from an <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The new instance.</returns>
        [DebuggerStepThrough]
        
        public static TagColor CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Returns <c>true</c> if the specified persisted instance type is the same as this type.
        /// </summary>
        /// <param name="instance">The instance being checked.</param>
        /// <returns><c>true</c> if <paramref name="instance" /> has the same type as this class.</returns>
        [DebuggerStepThrough]
        public static bool SameTypeAs(IPersistableType instance)
        {
            if (instance == null)
            {
                return false;
            }

            // Compares the raw __T string. A null instance is never the same type.
            return instance.__T == TagColor.PersistedType;
        }

        /// <summary>
        /// Returns the persistent database key for for an <see cref="TagColor "/> given
        /// the property values that uniquely identify the object in the database.
        /// This is intended for document retrieval or testing for key conflicts.
        /// </summary>
        /// <param name="args">The identifying object property values.</param>
        /// <returns>The key (or key prefix).</returns>
        [DebuggerStepThrough]
        public static string CreateKey(params object[] args)
        {
            // Keys are built from PersistedType plus the given values, so CreateKey(id) gives the
            // same key as GetKey() on an instance whose Id equals id. Changing PersistedType
            // changes every key and the __T filter, so documents saved under the old value are no
            // longer found.
            return RoundtripDataHelper.GetPersistedKey(TagColor.PersistedType, args);
        }

        /// <summary>
        /// Compares two instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when the instances are equal.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(TagColor value1, TagColor value2)
        {
            var isNull1 = ReferenceEquals(value1, null);
            var isNull2 = ReferenceEquals(value2, null);

            if (isNull1 != isNull2)
            {
                return false;   // One is NULL, the other isn't
            }
            else if (isNull1)
            {
                return true;    // Both are NULL
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Compares two instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> when the instances are not equal.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(TagColor value1, TagColor value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// The <see cref="TagColor" /> JSON object.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs a <see cref="TagColor" />.
        /// </summary>
        [DebuggerStepThrough]
        public TagColor()
        {
            // __T is set before __O exists. The getter never reaches __O while its backing field
            // holds a value.
            this.__T              = TagColor.PersistedType;
            this.__O             = new JObject();
        }

        /// <summary>
        /// Constructs a <see cref="TagColor" />.
        /// </summary>
        /// <param name="jObject">The <see cref="TagColor" /> JSON object.</param>
        [DebuggerStepThrough]
        protected TagColor(JObject jObject)
        {
            this.__T              = TagColor.PersistedType;
            // Keeps the caller's JObject by reference, so later __Save calls write into that same
            // object.
            this.__O             = jObject;
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <remarks>
        /// <note>
        /// This property is part of the document database key.
        /// </note>
        /// </remarks>
        
        [JsonProperty(PropertyName="Id", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public string Id 
        {
            get { return __Id; }

            set 
            {
                if (value != __Id)
                {
                    __Id = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        [JsonProperty(PropertyName="Name", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.AllowNull, Order=0)]
        public string Name 
        {
            get { return __Name; }

            set 
            {
                if (value != __Name)
                {
                    __Name = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Backs __T. Null means the next read falls through to __O.
        /// </summary>
        private string __tValue;
        private string __Id;
        private string __Name;

        /// <summary>
        /// Populates the <see cref="TagColor" /> properties from the underlying <see cref="JObject" />.
        /// </summary>
        /// <param name="source">Optionally specifies a source <see cref="JObject" />.</param>
        /// <param name="isDerived">Indicates whether the deriving class is invoking this method.</param>
        [DebuggerStepThrough]
        
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null)
            {
                this.__O = source;
            }

            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            var __PROP_Id = this.__O.Property("Id");
            if (__PROP_Id != null)
            {
                this.Id = (string)__PROP_Id.Value;
            }

            var __PROP_Name = this.__O.Property("Name");
            if (__PROP_Name != null)
            {
                this.Name = (string)__PROP_Name.Value;
            }

            // Derived classes pass isDerived true to skip the __T requirement here. JSON reaching
            // CreateFrom through this class must carry __T. If it is absent, ArgumentNullException
            // is thrown even when Id and Name loaded fine.
            if (!isDerived)
            {
                var __PROP_T = this.__O.Property("__T");
                if (__PROP_T == null)
                {
                    throw new ArgumentNullException("[TagColor.__T] property is required when deserializing.");
                }

                this.__T = (string)__PROP_T.Value;
            }
        }

        /// <summary>
        /// Overridable method called by the framework to flush in-memory property changes
        /// to the underlying <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Id and Name are written even when null, as JSON null. The optional StreetAddress
            // fields are removed instead.
            this.__O[@"Id"] = this.Id;
            this.__O[@"Name"] = this.Name;
            // Always stamps PersistedType, whatever __T currently holds, so a saved document
            // carries "tc" even if __T was read as something else or set by hand. CreateFrom needs
            // this key, which is why DeepClone and ToDerived can reload JSON produced by __Save.
            this.__O[@"__T"] = TagColor.PersistedType;
            

            return this.__O;
        }

        /// <summary>
        /// Returns the object as a compact JSON string.
        /// </summary>
        /// <returns>The compact formatted JSON string.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns the object as either an indented or compact JSON string.
        /// </summary>
        /// <param name="indented">Optionally specifies an indented (vs. compact) formatting.</param>
        /// <returns>The formatted JSON string.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Returns the instance as a cloned <see cref="JObject" />.
        /// </summary>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();

            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as UTF-8 encoded raw bytes.
        /// </summary>
        /// <returns>The UTF-8 encoded byte array.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes() 
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Returns a cloned <see cref="TagColor" />.
        /// </summary>
        [DebuggerStepThrough]
        public TagColor DeepClone()
        {
            this.__Save();

            // The saved JSON always carries __T, so CreateFrom accepts this copy.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the intsance to a <see cref="IRoundtripData" /> derived type.
        /// </summary>
        /// <typeparam name="T">The target type (which must be <see cref="IRoundtripData" />-based.</typeparam>
        /// <param name="noClone">Optionally specifies that the instance will not be cloned before being converted (defaults to <c>false</c>).</param>
        /// <returns>The converted object.</returns>
        /// <exception cref="InvalidCastException">Thrown if <typeparam name="T" /> is not an <see cref="IRoundtripData" />-based type.</exception>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : TagColor, IRoundtripData
        {
            this.__Save();

            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Determines whether a specified object is semantically equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the object is equal to this instance; otherwise <c>false</c>.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as TagColor;

            if (other == null)
            {
                return false;
            }

            this.__Save();
            other.__Save();

            return JToken.DeepEquals(__O, other.__O);
        }

        /// <summary>
        /// Returns the object's hash code.
        /// </summary>
        /// <returns>The hash code value.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // The hash depends on Id only, while Equals compares the whole JSON. Equal instances
            // have equal JSON and therefore equal Ids, which keeps the two consistent. A null Id
            // hashes to 0. Changing Id on an instance held in a hash set or dictionary leaves it
            // filed under its old hash.
            var hashCode = 0;

			if (Id != null)
			{
				hashCode ^= this.Id.GetHashCode();
			}

            return hashCode;
        }

        /// <summary>
        /// <para>
        /// Indicates the type of object persisted by a document database.
        /// </para>
        /// <note>
        /// This property is part of the document database key.
        /// </note>
        /// </summary>
        [JsonProperty(PropertyName="__T", DefaultValueHandling=DefaultValueHandling.Include, Required=Required.Default, Order=0)]
        [DefaultValue(null)]
        public string __T
        {
            // The value is resolved in this order: one set through the setter or a constructor,
            // then __T from __O, then PersistedType. Both constructors set the backing field, so
            // the later steps run only after __T has been set to null. The first non-null value
            // read from __O is cached, and later changes to __O["__T"] are not seen.
            get
            {
                if (__tValue != null)
                {
                    return __tValue;
                }

                __tValue = (string)__O["__T"];

                if (__tValue != null)
                {
                    return __tValue;
                }

                return TagColor.PersistedType;
            }

            set
            {
                __tValue = value;
            }
        }

        /// <summary>
        /// Returns the object's database key.
        /// </summary>
        /// <returns>The key string.</returns>
        /// <exception cref="NotSupportedException">Thrown if the persisted object has a <c>null</c> key property value.</exception>
        [DebuggerStepThrough]
        public string GetKey()
        {
            // Id is the only key property. A null Id has no key and throws, while an empty string
            // still produces one.
            if (this.Id == null)
            {
                throw new NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }

            return RoundtripDataHelper.GetPersistedKey(TagColor.PersistedType, this.Id);
        }

        /// <summary>
        /// Writes the object's JSON the specified stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also closes the StreamWriter and the target stream, so
            // the stream cannot be written again after this call.
            using (var jsonWriter = new JsonTextWriter(new StreamWriter(stream)))
            {
                this.__O.WriteTo(jsonWriter);
            }
        }

        /// <summary>
        /// Writes the object's JSON to the specified stream asynchronously.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            this.__Save();

            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }

        /// <summary>
        /// Query filter that limits document queries to persisted <see cref="TagColor" /> instances.
        /// </summary>
        private class TagColorFilter : Couchbase.Linq.Filters.IDocumentFilter<TagColor>
        {
            private static System.Linq.Expressions.Expression<Func<TagColor, bool>> whereExpression;

            static TagColorFilter()
            {
                // This code ensures that only persisted objects of the
                // current type instances will be retrieved from the database.

                var p = System.Linq.Expressions.Expression.Parameter(typeof(TagColor), "p");

                // This is built as an expression tree rather than a compiled delegate, so the LINQ
                // provider can turn p.__T == "tc" into part of the database query. It is built
                // once and shared by every ApplyFilter call. Documents stored with any other __T
                // value are never returned for TagColor queries.
                whereExpression = System.Linq.Expressions.Expression.Lambda<Func<TagColor, bool>>(
                    System.Linq.Expressions.Expression.Equal(
                        System.Linq.Expressions.Expression.PropertyOrField(p, "__T"),
                        System.Linq.Expressions.Expression.Constant(PersistedType)),
                    p);
            }

            public int Priority { get; set; }

            public System.Linq.IQueryable<TagColor> ApplyFilter(System.Linq.IQueryable<TagColor> source)
            {
                return System.Linq.Queryable.Where(source, whereExpression);
            }
        }
    }
}
