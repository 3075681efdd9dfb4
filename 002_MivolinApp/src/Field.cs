using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Mivolin.App
{
    /// <summary>
    /// Validation state of a named field.
    /// </summary>
    public class Field : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// These fields mirror the properties, and __O is the stored JSON. Only __Load and __Save
        /// move values between them.
        /// </summary>
        private string __Name;
        private bool __IsNotValid;
        private string __NotValidMessageError;

        static Field()
        {
            // Calling into Neon.Common here requires that assembly to load before this type is
            // used.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Loads an instance from JSON text.
        /// </summary>
        /// <param name="jsonText">JSON text.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Field CreateFrom(string jsonText)
        {
            // Empty text is rejected like null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // Unknown keys in the parsed object remain in the backing JSON and survive every
            // __Save.
            var instance = new Field(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Field CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The passed JObject is shared, not copied. Saving this instance writes into the
            // caller's object.
            var instance = new Field(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Field CreateFrom(Stream stream, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Field instance;

            // Leaves the stream open for the caller to dispose. A byte order mark does not switch
            // the given encoding.
            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // An empty stream yields empty text and throws ArgumentNullException.
                instance = CreateFrom(reader.ReadToEnd());
            }

            // The string overload has already loaded the properties. Reloading from the same
            // object changes nothing and raises no events.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text encoded as UTF-8 bytes.
        /// </summary>
        /// <param name="bytes">The input bytes.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Field CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // An empty byte array ends up as empty text and is rejected.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Loads an instance from JSON text stored in a stream asynchronously.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public async static Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // The read that follows does not resume on the caller's synchronization context.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            Field instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, true))
            {
                // The instance is returned as object, so callers cast it to Field.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Returns an instance from a <see cref="JsonResponse"/> or throws an exception
        /// if the result is not JSON.
        /// </summary>
        /// <param name="response">The response message.</param>
        /// <returns>The instance.</returns>
        [DebuggerStepThrough]
        public static Field CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Tests for equality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(Field value1, Field value2)
        {
            // Both null compare equal and one null compares unequal. Otherwise the saved JSON of
            // both is compared, which saves both instances.
            bool left  = value1 is null;
            bool right = value2 is null;

            if (left == right)
            {
                if (left)
                {
                    return true;
                }
                else
                {
                    return value1.Equals(value2);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tests for inequality.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns><c>true</c> if the values are not equivalent.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(Field value1, Field value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Holds the raw JSON.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set;  }

		/// <summary>
		/// Default constructor.
		/// </summary>
		[DebuggerStepThrough]
		public Field()
        {
            // New instances start from an empty object, with Name null and IsNotValid false.
            __O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The source <see cref="JObject"/>.</param>
        [DebuggerStepThrough]
        protected Field(JObject jObject)
        {
            // A null is accepted here and becomes an empty object on the next __Load or __Save.
            __O = jObject;
        }

        [JsonProperty(PropertyName = "Name", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string Name
        {
            get
            {
                return __Name;
            }

            set
            {
                // PropertyChanged fires only when the stored value actually changes.
                if (value != __Name)
                {
                    __Name = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// A false value is never written. __Save removes the key, so false and a missing key read
        /// back the same.
        /// </summary>
        [JsonProperty(PropertyName = "IsNotValid", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public bool IsNotValid
        {
            get
            {
                return __IsNotValid;
            }

            set
            {
                if (value != __IsNotValid)
                {
                    __IsNotValid = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Omitted from saved JSON while null, and left unchanged on load when its key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "NotValidMessageError", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string NotValidMessageError
        {
            get
            {
                return __NotValidMessageError;
            }

            set
            {
                if (value != __NotValidMessageError)
                {
                    __NotValidMessageError = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Generated to load JSON object properties into instance properies.
        /// </summary>
        /// <param name="source">Optionally overrides the current backing JSON.</param>
        /// <param name="isDerived">Pass this as <c>true</c> for derived types.</param>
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
            
            // Absent keys leave properties as they are instead of resetting them.
            var _value = __O.Property("Name");
            
            if (_value != null)
            {
                Name = (string)_value.Value;
            }
            
            _value = __O.Property("IsNotValid");
            
            if (_value != null)
            {
                // A JSON null under this key makes the bool cast throw.
                IsNotValid = (bool)_value.Value;
            }
            
            _value = __O.Property("NotValidMessageError");
            
            if (_value != null)
            {
                // An object or array under this key makes the string cast throw.
                NotValidMessageError = (string)_value.Value;
            }
            
        }

        /// <summary>
        /// Generated to save instance properies to JSON object properties.
        /// </summary>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }
            
            // A null name removes the key rather than writing a JSON null.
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
            
            // False removes the key. For example, {"IsNotValid":false} saves as {}, and after
            // saving it compares equal to an instance loaded from {}.
            if (!IsNotValid)
            {
                if (__O.Property("IsNotValid") != null)
                {
                    __O.Remove("IsNotValid");
                }
            }
            else
            {
                __O["IsNotValid"] = IsNotValid;
            }
            
            if (NotValidMessageError == null)
            {
                if (__O.Property("NotValidMessageError") != null)
                {
                    __O.Remove("NotValidMessageError");
                }
            }
            else
            {
                __O["NotValidMessageError"] = NotValidMessageError;
            }
            
            // Returns the live backing object, not a copy.
            return __O;
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance serialized as JSON text.
        /// </summary>
        /// <param name="indented">Optionally indent the output.</param>
        /// <returns>The JSON text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns a deep clone of the instance's backing <see cref="JObject"/>.
        /// </summary>
        /// <returns>The <see cref="JObject"/>.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            __Save();

            // A clone, so edits to the result leave this instance untouched.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Serializes the instance as UTF-8 encoded JSON text.
        /// </summary>
        /// <returns>The JSON text bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The clone.</returns>
        [DebuggerStepThrough]
        public Field DeepClone()
        {
            __Save();

            // Cloning keeps the new instance independent of this one's backing object.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Returns a new derived model instance for this model instance.
        /// </summary>
        /// <typeparam name="T">The derived model type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to return a new instance that
        /// references this instance's backing <see cref="JObject"/> without cloning.
        /// This is a bit lighter weight but keep in mind that any changes
        /// to the fields of the two instances will also be reflected in
        /// the other.
        /// </param>
        /// <returns>The derived model instance.</returns>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false)
            where T : Field, IRoundtripData
        {
            __Save();

            // With noClone, both instances share one backing object, and the last one to save sets
            // the shared keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Determines whether two model instances are equivalent.
        /// </summary>
        /// <param name="obj">The instance being compared.</param>
        /// <returns><c>true</c> when the two instances are equivalent.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var model = obj as Field;

            if (model == null)
            {
                return false;
            }

            // Both sides are saved first so current property values are compared. This changes the
            // other instance's backing object too.
            __Save();
            model.__Save();

            // Keys outside this model take part in the comparison as well.
            return JToken.DeepEquals(__O, model.__O);
        }

        /// <summary>
        /// Returns a hashcode for the instance.
        /// </summary>
        /// <returns>The hashcode.</returns>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // This always throws, so a Field cannot be a dictionary key or a hash set member.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer leaves the stream open. The output is compact UTF-8.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Serialzies the message as UTF-8 encoded JSON text to a
        /// stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public async virtual Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // JObject.ToString indents, so this output differs in layout from WriteJsonTo. The
            // stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
