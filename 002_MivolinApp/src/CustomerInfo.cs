using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Neon.Common;
using Neon.Data;
using Neon.Net;
using Neon.Tasks;

#pragma warning disable 1591
#pragma warning disable 0618        // disable "[Obsolete] is still supported" warnings
#pragma warning disable 8600        // disable "Thingy could be null" warnings
#pragma warning disable 8618        // disable "coupd be null when exiting constructor" warnings

namespace Mivolin.App
{
    /// <summary>
    /// Customer account information.
    /// </summary>
    public class CustomerInfo : NotifyPropertyChanged, IRoundtripData
    {
        /// <summary>
        /// Static area initializer.
        /// </summary>
        static CustomerInfo()
        {
            // This will generate a compile error for a missing package reference if you declare this 
            // data type in a separate .NET Standard library and fail to reference the [Neon.Common]
            // NuGet package there (see the build warning in [Mivolin.Common/dummy.cs] for 
            // more information).

            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a string.
        /// </summary>
        /// <param name="jsonText">The input JSON text.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static CustomerInfo CreateFrom(string jsonText)
        {
            // Both null and the empty string are rejected with ArgumentNullException, so an empty
            // payload never reaches the parser.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing object as is, and __Load then fills the typed
            // properties from it.
            var value = new CustomerInfo(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            value.__Load();

            return value;
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The input object.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static CustomerInfo CreateFrom(JObject jObject)
        {
            // An empty JObject is accepted; every optional property stays null after loading.
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            // The caller's JObject is not copied, so later __Save calls write into the caller's
            // object.
            var value = new CustomerInfo(jObject);

            value.__Load();

            return value;
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies an encoding other than the default <see cref="UTF8" />.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static CustomerInfo CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The default is applied before the null check; it only matters once the stream is
            // known to be non-null.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerInfo value;

            // leaveOpen keeps the caller's stream usable after the reader is disposed. Byte order
            // marks are not used to pick the encoding, so the given encoding is always used.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                value = CustomerInfo.CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom(string) has already loaded the value; this reloads the typed properties
            // from the same backing object.
            value.__Load();

            return value;
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a byte array.
        /// </summary>
        /// <param name="bytes">The input byte array.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static CustomerInfo CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The bytes are always decoded as UTF-8, since this overload takes no encoding.
            var value = CustomerInfo.CreateFrom(Encoding.UTF8.GetString(bytes));

            // This repeats the load already done inside CreateFrom(string), reading from the same
            // backing object.
            value.__Load();

            return value;
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a <see cref="Stream" />.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optionally specifies an encoding other than the default <see cref="UTF8" />.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Awaited first so the rest of the method runs without the caller's synchronization
            // context.
            await SyncContext.ClearAsync;
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            CustomerInfo value;

            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                // ReadToEndAsync is awaited; the JSON parsing after it runs synchronously.
                value = CustomerInfo.CreateFrom(await reader.ReadToEndAsync());
            }

            value.__Load();

            return value;
        }

        /// <summary>
        /// Deserializes a new <see cref="CustomerInfo" /> object from a <see cref="JsonResponse" />.
        /// </summary>
        /// <param name="response">The input response.</param>
        /// <returns>The parsed <see cref="CustomerInfo" />.</returns>
        public static CustomerInfo CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return CustomerInfo.CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Implements equality comparison for <see cref="CustomerInfo" /> instance (nulls are permtted).
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> when the <paramref name="value1" /> and <paramref name="value2"/> are equal.</returns>
        public static bool operator ==(CustomerInfo value1, CustomerInfo value2)
        {
            var null1 = object.ReferenceEquals(value1, null);
            var null2 = object.ReferenceEquals(value2, null);

            if (null1 == null2)
            {
                // Reached only when both sides are null or both are non-null. Two nulls are equal;
                // otherwise content equality decides.
                return null1 ? true : value1.Equals(value2);
            }

            // Exactly one side is null.
            return false;
        }

        /// <summary>
        /// Implements inequality comparison for <see cref="CustomerInfo" /> instance (nulls are permitted).
        /// </summary>
        /// <param name="value1">The 1st value.</param>
        /// <param name="value2">The 2nd value.</param>
        /// <returns><c>true</c> when the <paramref name="value1" /> and <paramref name="value2"/> are not equal.</returns>
        public static bool operator !=(CustomerInfo value1, CustomerInfo value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // instance members

        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Constructs an instance initialized to default values.
        /// </summary>
        public CustomerInfo()
        {
            // Starts with an empty backing object so __Save always has a target to write into.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructs an instance from a <see cref="JObject" />.
        /// </summary>
        /// <param name="jObject">The input object.</param>
        protected CustomerInfo(JObject jObject)
        {
            // The backing object is shared, not copied. Properties stay unset until __Load runs.
            this.__O = jObject;
        }

        private User __User;

        [JsonProperty(PropertyName = "User", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public User User
        {
            get { return __User; }
            // Change notification fires only when the new value differs according to the property
            // type's != operator.
            set { if (value != __User) { __User = value; RaisePropertyChanged("User"); } }
        }

        private ObservableCollection<string> __Accounts;

        [JsonProperty(PropertyName = "Accounts", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<string> Accounts
        {
            get { return __Accounts; }
            // ObservableCollection has no == overload, so this compares references. Adding or
            // removing items in place raises no change for this property.
            set { if (value != __Accounts) { __Accounts = value; RaisePropertyChanged("Accounts"); } }
        }

        private CustomerConsumerAccount __ActiveAccount;

        [JsonProperty(PropertyName = "ActiveAccount", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public CustomerConsumerAccount ActiveAccount
        {
            get { return __ActiveAccount; }
            set { if (value != __ActiveAccount) { __ActiveAccount = value; RaisePropertyChanged("ActiveAccount"); } }
        }

        private ObservableCollection<AbridgedPaymentCard> __Cards;

        [JsonProperty(PropertyName = "Cards", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<AbridgedPaymentCard> Cards
        {
            get { return __Cards; }
            set { if (value != __Cards) { __Cards = value; RaisePropertyChanged("Cards"); } }
        }

        private ObservableCollection<Bag> __Bags;

        [JsonProperty(PropertyName = "Bags", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public ObservableCollection<Bag> Bags
        {
            get { return __Bags; }
            set { if (value != __Bags) { __Bags = value; RaisePropertyChanged("Bags"); } }
        }

        private string __CurrentOrderId;

        [JsonProperty(PropertyName = "CurrentOrderId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string CurrentOrderId
        {
            get { return __CurrentOrderId; }
            set { if (value != __CurrentOrderId) { __CurrentOrderId = value; RaisePropertyChanged("CurrentOrderId"); } }
        }

        private string __LastOrderId;

        [JsonProperty(PropertyName = "LastOrderId", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Required = Required.Default, Order = 0)]
        public string LastOrderId
        {
            get { return __LastOrderId; }
            set { if (value != __LastOrderId) { __LastOrderId = value; RaisePropertyChanged("LastOrderId"); } }
        }

        /// <summary>
        /// Called internally after the instance has been deserialized.
        /// </summary>
        /// <param name="source">The source JSON object or <c>null</c> to initialize properties using <see cref="__O" />.</param>
        /// <param name="isDerived">Passsed as <c>true</c> when called for a derived class that has already called <see cref="CustomerInfo.__Load" />.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // Passing a source replaces the backing object. Any keys that are not mapped here stay
            // in it and are written back out by __Save.
            if (source != null)
            {
                this.__O = source;
            }

            // __O has a public setter, so it may have been set to null from outside.
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            JProperty jProperty;

            jProperty = this.__O.Property("User");

            // Absent keys leave the current property value unchanged, so a reload never clears a
            // property.
            if (jProperty != null)
            {
                this.User = (User)jProperty.Value.ToObject(typeof(User), RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Accounts");

            if (jProperty != null)
            {
                this.Accounts = (ObservableCollection<string>)jProperty.Value.ToObject(typeof(ObservableCollection<string>), RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("ActiveAccount");

            if (jProperty != null)
            {
                this.ActiveAccount = (CustomerConsumerAccount)jProperty.Value.ToObject(typeof(CustomerConsumerAccount), RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Cards");

            if (jProperty != null)
            {
                this.Cards = (ObservableCollection<AbridgedPaymentCard>)jProperty.Value.ToObject(typeof(ObservableCollection<AbridgedPaymentCard>), RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("Bags");

            if (jProperty != null)
            {
                this.Bags = (ObservableCollection<Bag>)jProperty.Value.ToObject(typeof(ObservableCollection<Bag>), RoundtripDataHelper.Serializer);
            }

            jProperty = this.__O.Property("CurrentOrderId");

            if (jProperty != null)
            {
                // A JSON null yields a null string here.
                this.CurrentOrderId = (string)jProperty.Value;
            }

            jProperty = this.__O.Property("LastOrderId");

            if (jProperty != null)
            {
                this.LastOrderId = (string)jProperty.Value;
            }
        }

        /// <summary>
        /// Called internally before the instance is to be serialized to update the <see cref="JObject" /> properties from the
        /// object properties and to conditional serialize the value <see cref="DefaultValueHandling" />.
        /// </summary>
        /// <returns>The object properties as a <see cref="JObject" />.</returns>
        public virtual JObject __Save()
        {
            if (this.__O == null)
            {
                this.__O = new JObject();
            }

            // User is always written, even when it is null, so the key is present in every saved
            // object.
            this.__O["User"] = RoundtripDataHelper.FromObject(this.User, typeof(CustomerInfo), "User");

            // A null optional property removes its key, so the saved JSON omits it rather than
            // holding null.
            if (this.Accounts == null)
            {
                if (this.__O.Property("Accounts") != null)
                {
                    this.__O.Remove("Accounts");
                }
            }
            else
            {
                this.__O["Accounts"] = RoundtripDataHelper.FromObject(this.Accounts, typeof(CustomerInfo), "Accounts");
            }

            if (this.ActiveAccount == null)
            {
                if (this.__O.Property("ActiveAccount") != null)
                {
                    this.__O.Remove("ActiveAccount");
                }
            }
            else
            {
                this.__O["ActiveAccount"] = RoundtripDataHelper.FromObject(this.ActiveAccount, typeof(CustomerInfo), "ActiveAccount");
            }

            if (this.Cards == null)
            {
                if (this.__O.Property("Cards") != null)
                {
                    this.__O.Remove("Cards");
                }
            }
            else
            {
                this.__O["Cards"] = RoundtripDataHelper.FromObject(this.Cards, typeof(CustomerInfo), "Cards");
            }

            if (this.Bags == null)
            {
                if (this.__O.Property("Bags") != null)
                {
                    this.__O.Remove("Bags");
                }
            }
            else
            {
                this.__O["Bags"] = RoundtripDataHelper.FromObject(this.Bags, typeof(CustomerInfo), "Bags");
            }

            if (this.CurrentOrderId == null)
            {
                if (this.__O.Property("CurrentOrderId") != null)
                {
                    this.__O.Remove("CurrentOrderId");
                }
            }
            else
            {
                this.__O["CurrentOrderId"] = (string)this.CurrentOrderId;
            }

            if (this.LastOrderId == null)
            {
                if (this.__O.Property("LastOrderId") != null)
                {
                    this.__O.Remove("LastOrderId");
                }
            }
            else
            {
                this.__O["LastOrderId"] = (string)this.LastOrderId;
            }

            return this.__O;
        }

        /// <summary>
        /// Returns the object serialized as a JSON string.
        /// </summary>
        /// <returns>The object serialized as JSON text.</returns>
        public override string ToString()
        {
            // Saving first makes property edits visible in the text. It also rewrites __O in
            // place.
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O);
        }

        /// <summary>
        /// Returns the object serialized as a JSON string using the specified optional indentation and 
        /// default naming and formatting rules.
        /// </summary>
        /// <param name="indented">
        /// Pass <c>true</c> for a human readable JSON string or <c>false</c> for a compact serialization
        /// (the default).
        /// </param>
        /// <returns>The JSON formatted string.</returns>
        public string ToString(bool indented)
        {
            this.__Save();

            return RoundtripDataHelper.Serialize(this.__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Converts the instance into a deep-cloned <see cref="JObject" />.
        /// </summary>
        /// <returns>The instance serialized as a <see cref="JObject" />.</returns>
        public JObject ToJObject()
        {
            this.__Save();

            // The clone keeps callers' edits from reaching this instance's backing object.
            return RoundtripDataHelper.DeepClone(this.__O);
        }

        /// <summary>
        /// Converts the instance into a byte array.
        /// </summary>
        /// <returns>The instance serialized as a byte array.</returns>
        public virtual byte[] ToBytes()
        {
            this.__Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(this.__O));
        }

        /// <summary>
        /// Performs a deep clone of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public CustomerInfo DeepClone()
        {
            this.__Save();

            // The clone gets its own JObject, so the two instances share no JSON state.
            return CustomerInfo.CreateFrom(RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Converts the instance into a derived class instance.
        /// </summary>
        /// <typeparam name="T">There derived type.</typeparam>
        /// <param name="noClone">Optionally specifies that we're not going to copy the derived class property values.</param>
        /// <returns>The derived instance.</returns>
        public T ToDerived<T>(bool noClone = false)
            where T : CustomerInfo, IRoundtripData
        {
            this.__Save();

            // With noClone the derived instance shares this instance's backing object, so a save
            // on one changes the JSON seen by the other.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? this.__O : RoundtripDataHelper.DeepClone(this.__O));
        }

        /// <summary>
        /// Overrides <see cref="object.Equals(object)" />.
        /// </summary>
        /// <param name="obj">The instance to compare.</param>
        /// <returns><c>true</c> if the objects are equivalent.</returns>
        public override bool Equals(object obj)
        {
            // obj is typed object, so this is a reference comparison and not the overloaded
            // operator.
            if (this == obj)
            {
                return true;
            }

            var other = obj as CustomerInfo;

            // This uses the overloaded operator: a non-null instance against null gives false.
            if (other == null)
            {
                return false;
            }

            // Both sides are saved first so pending property edits take part in the comparison.
            // This rewrites both backing objects.
            this.__Save();
            other.__Save();

            // The whole JSON trees are compared, including keys kept from the source that have no
            // property here.
            return JToken.DeepEquals(this.__O, other.__O);
        }

        /// <summary>
        /// Overrides <see cref="object.GetHashCode" />.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Always throws, so instances cannot be keys in hash-based collections.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes the raw JSON representation of this instance to a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <remarks>
        /// <note>
        /// This writes a raw JSON representation that includes all of the property values and
        /// is appropriate for <c>async</c> method implementations.  This inherited method returns 
        /// the same JSON output as <see cref="ToString()" />, but written as an array of UTF-8 encoded 
        /// bytes.
        /// </note>
        /// </remarks>
        public virtual void WriteJsonTo(Stream stream)
        {
            this.__Save();

            // Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
            // caller's stream open. The StreamWriter defaults to UTF-8.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                this.__O.WriteTo(writer);
            }
        }
        
        /// <summary>
        /// Writes the raw JSON representation of this instance to a stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <remarks>
        /// <note>
        /// This writes a raw JSON representation that includes all of the property values and
        /// is appropriate for <c>async</c> method implementations.  This inherited method returns 
        /// the same JSON output as <see cref="ToString()" />, but written as an array of UTF-8 encoded 
        /// bytes.
        /// </note>
        /// </remarks>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            // Awaited first so the rest of the method runs without the caller's synchronization
            // context.
            await SyncContext.ClearAsync;

            this.__Save();

            // JToken.ToString() writes indented JSON. The stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
    }
}
