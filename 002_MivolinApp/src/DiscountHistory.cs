using Neon.Common;
using Neon.Data;
using Neon.Net;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Neon.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Bson;

namespace Mivolin.App
{
    /// <summary>
    /// Describes a discount code along with the number of times it's been used.
    /// </summary>
    public class DiscountHistory : NotifyPropertyChanged, IRoundtripData
    {
        static DiscountHistory()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        //---------------------------------------------
        // Static members

        /// <summary>
        /// Loads a <see cref="DiscountHistory" /> by deserializing JSON text.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static DiscountHistory CreateFrom(string jsonText)
        {
            // Null and empty text are both rejected with the same exception before any parsing, so
            // a blank payload never produces an empty instance.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException("jsonText");
            }

            // The parsed JObject becomes the backing store itself. Keys not modelled here stay in
            // it and are written back out by every later save.
            var dynamicObject = new DiscountHistory(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Copies the known keys into the typed properties. Without this step Discount and Uses
            // would keep their field defaults even though the JSON holds values for them.
            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="DiscountHistory" /> from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static DiscountHistory CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException("jObject");
            }

            var dynamicObject = new DiscountHistory(jObject);

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="DiscountHistory" /> by deserializing JSON text from the stream passed.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding to use (defaults to <see cref="UTF8Encoding" />).</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static DiscountHistory CreateFrom(Stream stream, Encoding encoding = null)
        {
            // A null encoding falls back to UTF-8.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            DiscountHistory dynamicObject;

            // Byte order mark detection is off, so the given encoding is always used. leaveOpen
            // keeps the caller's stream open after the reader is disposed.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                dynamicObject = DiscountHistory.CreateFrom(reader.ReadToEnd());
            }

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="DiscountHistory" /> by parsing UTF-8 encoded JSON.
        /// </summary>
        /// <param name="bytes">The input JSON bytes.</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static DiscountHistory CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            var dynamicObject = DiscountHistory.CreateFrom(Encoding.UTF8.GetString(bytes));

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Asynchronously loads a <see cref="DiscountHistory" /> by deserializing JSON text from the stream passed.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">The optional text encoding to use (defaults to <see cref="UTF8Encoding" />).</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Continues without the caller's synchronization context, so the read continuation is
            // not marshalled back to it.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            DiscountHistory dynamicObject;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // The text is parsed through the string overload, so empty stream content is
                // rejected just as empty text is.
                dynamicObject = DiscountHistory.CreateFrom(await reader.ReadToEndAsync());
            }

            dynamicObject.__Load();

            return dynamicObject;
        }

        /// <summary>
        /// Loads a <see cref="DiscountHistory" /> from the <see cref="JsonResponse" /> passed.
        /// </summary>
        /// <param name="response">The input response.</param>
        /// <returns>The loaded <see cref="DiscountHistory" />.</returns>
        [DebuggerStepThrough]
        public static DiscountHistory CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Goes through the string overload, so an empty response body is rejected the same way
            // as empty text.
            return DiscountHistory.CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements a shallow equality test for two <see cref="DiscountHistory" /> objects.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>The comparison result.</returns>
        [DebuggerStepThrough]
        public static bool operator ==(DiscountHistory value1, DiscountHistory value2)
        {
            // Casting to object makes these plain reference null checks. Comparing the typed
            // values with == would call this operator again.
            var value1IsNull = ((object)value1) == null;
            var value2IsNull = ((object)value2) == null;

            if (value1IsNull != value2IsNull)
            {
                return false;
            }
            else if (value1IsNull)
            {
                return true;
            }

            // Both sides are non-null here, so the result comes from Equals, which compares saved
            // JSON content rather than references.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements a shallow inequality test for two <see cref="DiscountHistory" /> objects.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>The comparison result.</returns>
        [DebuggerStepThrough]
        public static bool operator !=(DiscountHistory value1, DiscountHistory value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------
        // Instance members

        /// <summary>
        /// Returns the underlying <see cref="JObject" />.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        [DebuggerStepThrough]
        public DiscountHistory()
        {
            this.__O = new JObject();
        }

        /// <summary>
        /// Special constructor used when deserializing instances.
        /// </summary>
        [DebuggerStepThrough]
        protected DiscountHistory(JObject jObject)
        {
            // The instance holds the caller's JObject by reference. Edits made through either the
            // caller or this instance show up in the other.
            this.__O = jObject;
        }

        //---------------------------------------------
        // Public properties

        private string __Discount;

        /// <summary>
        /// <para>
        /// Identifies the discount code that was applied to the transaction.
        /// </para>
        /// <note>
        /// <para>
        /// <b>READ-ONLY</b>: You will not usually need to set this value.
        /// </para>
        /// </note>
        /// </summary>
        [JsonProperty(PropertyName = "Discount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public string Discount
        {
            get { return __Discount; }

            set
            {
                // PropertyChanged is raised only on a real change, so assigning the same value
                // again, as a reload of unchanged JSON does, fires no event.
                if (value != __Discount)
                {
                    __Discount = value;
                    this.RaisePropertyChanged("Discount");
                }
            }
        }

        private int __Uses;

        /// <summary>
        /// <para>
        /// Identifies how many times the code has been used for anything.
        /// </para>
        /// <note>
        /// <para>
        /// <b>READ-ONLY</b>: You will not usually need to set this value.
        /// </para>
        /// </note>
        /// </summary>
        [JsonProperty(PropertyName = "Uses", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Always, Order = 0)]
        public int Uses
        {
            get { return __Uses; }

            set
            {
                // Same rule as Discount: an equal value raises no event.
                if (value != __Uses)
                {
                    __Uses = value;
                    this.RaisePropertyChanged("Uses");
                }
            }
        }


        /// <summary>
        /// Loads the for this instance from the specified <see cref="JObject" />.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="isDerived">Optionally indicates that the type being loaded was derived from this type.</param>

        [DebuggerStepThrough]
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A passed source replaces the backing object. With none, the current backing object
            // is read again.
            if (source != null)
            {
                this.__O = source;
            }
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            // A missing key leaves the property as it was rather than resetting it. Loading into
            // an instance that already holds values can therefore keep old ones.
            jProperty = this.__O.Property("Discount");

            if (jProperty != null)
            {
                this.Discount = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("Uses");

            if (jProperty != null)
            {
                this.Uses = (int)jProperty.Value;
            }
        }


        /// <summary>
        /// Saves the current instance state and returns the associated <see cref="JObject" />.
        /// </summary>
        /// <returns>The associated <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public virtual JObject __Save()
        {
            // __O has a public setter, so it may have been set to null. A fresh object is created
            // rather than failing.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // Writes into the existing object rather than building a new one, so unmodelled keys
            // survive a load and save round trip.
            if (this.Discount == null)
            {
                if (this.__O.Property("Discount") != null)
                {
                    this.__O.Remove("Discount");
                }
            }
            else
            {
                this.__O["Discount"] = this.Discount;
            }

            // Zero counts as the default and is saved by removing the key. Discount "X" with Uses
            // 0 saves as {"Discount":"X"}, and loading that JSON leaves Uses at whatever it
            // already was.
            if (this.Uses == 0)
            {
                if (this.__O.Property("Uses") != null)
                {
                    this.__O.Remove("Uses");
                }
            }
            else
            {
                this.__O["Uses"] = this.Uses;
            }

            return this.__O;
        }

        /// <summary>
        /// Serializes the object back into JSON text.
        /// </summary>
        /// <returns>The serialized text.</returns>
        [DebuggerStepThrough]
        public override string ToString()
        {
            // Output methods call __Save first, so even ToString rewrites the backing object from
            // the current property values.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Serializes the object back into JSON text, optionally indented.
        /// </summary>
        /// <param name="indented">Pass <c>true</c> to be indacted.</param>
        /// <returns>The serialized text.</returns>
        [DebuggerStepThrough]
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// <para>
        /// Returns a deep clone of the associated <see cref="JObject" />.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </summary>
        /// <returns>A deep clone of the associated <see cref="JObject" />.</returns>
        [DebuggerStepThrough]
        public JObject ToJObject()
        {
            this.__Save();
            // A clone is returned, so callers can edit the result without changing this instance.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Serializes the instance as JSON and writes it to a byte array as UTF-8 encoded bytes.
        /// </summary>
        /// <returns>The UTF-8 encoded bytes.</returns>
        [DebuggerStepThrough]
        public virtual byte[] ToBytes()
        {
            this.__Save();
            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// <para>
        /// Returns a deep-clone of the instance.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </summary>
        /// <returns>T he cloned instance.</returns>
        [DebuggerStepThrough]
        public DiscountHistory DeepClone()
        {
            this.__Save();
            // Saving first puts pending property edits into the JSON being copied. The clone
            // shares no JObject with this instance.
            return CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance to a dervied type instance.
        /// </summary>
        /// <typeparam name="T">The derived type.</typeparam>
        /// <param name="noClone">Optionally prevents the returned value from being cloned (see remarks).</param>
        /// <returns>The derived type instance.</returns>
        /// <remarks>
        /// <para>
        /// This method updates the internal <see cref="JObject" /> with the current 
        /// instance state and then passes the <see cref="JObject" /> off to the 
        /// derived type's constructor.  The constructor will typically just save the
        /// reference to the internal <see cref="JObject" />, but this can have 
        /// unintented consequences because the instance will continue using the 
        /// same underlying <see cref="JObject" />.
        /// </para>
        /// <para>
        /// You can pass <c>noClone=true</c> to have the method dereference the current
        /// underlying <see cref="JObject" /> and hand it off to the derived instance but
        /// you need to be sure that's what you really wanted to do.
        /// </para>
        /// <note>
        /// This method saves the current instance state first.
        /// </note>
        /// </remarks>
        [DebuggerStepThrough]
        public T ToDerived<T>(bool noClone = false) where T : DiscountHistory, IRoundtripData
        {
            this.__Save();
            // With noClone, this instance and the derived one share a single JObject, so a save
            // from either overwrites the other's keys.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            if (!(obj is DiscountHistory other))
            {
                return false;
            }

            // Both sides are saved before comparing, so Equals rewrites both backing objects.
            // Unmodelled keys take part in the comparison, so matching Discount and Uses alone may
            // not make two instances equal.
            this.__Save();
            other.__Save();

            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Saves the current instance state and then writes the underlying <see cref="JObject" />
        /// as JSON to the stream passed.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing this writer also closes the StreamWriter, which leaves the passed stream
            // open. The loaders leave streams open too.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }

        /// <summary>
        /// <para>
        /// Asynchronously saves the current instance state and then writes the underlying 
        /// <see cref="JObject" /> as JSON to the stream passed.
        /// </para>
        /// <note>
        /// This method writes UTF-8 JSON text because it's then simpler to implement asynchronously.
        /// </note>
        /// </summary>
        /// <param name="stream">The target stream.</param>
        [DebuggerStepThrough]
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Continues without the caller's synchronization context, as the loaders do.
            await SyncContext.ClearAsync;

            this.__Save();

            // JToken.ToString() produces indented JSON. This output parses the same as WriteJsonTo
            // and ToBytes but differs in whitespace.
            var jsonText = this.__O.ToString();

            await stream.WriteAsync(Encoding.UTF8.GetBytes(jsonText));
        }
    }
}
