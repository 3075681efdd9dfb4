using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using Neon.Common;
using Neon.Tasks;
using Neon.Data;
using Neon.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mivolin.App
{
    /// <summary>
    /// Roundtrip model for a Twilio SMS message.
    /// </summary>
    public class TwilioMessageResource : NotifyPropertyChanged, IRoundtripData
    {
        static TwilioMessageResource()
        {
            // Runs once before the type is first used, and before any instance or static member
            // touches Neon.Common types.
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        /// <summary>
        /// Parses the instance from the JSON text.
        /// </summary>
        /// <param name="jsonText">The JSON text.</param>
        /// <returns>The parsed instance.</returns>
        public static TwilioMessageResource CreateFrom(string jsonText)
        {
            // An empty string is rejected as well as null, and both cases throw
            // ArgumentNullException.
            if (string.IsNullOrEmpty(jsonText))
            {
                throw new ArgumentNullException(nameof(jsonText));
            }

            // The parsed JObject becomes the backing store, so fields with no matching property
            // survive a later save and are written back out.
            var instance = new TwilioMessageResource(RoundtripDataHelper.Deserialize<JObject>(jsonText));

            // Properties are copied out of the JObject only here; without this call every typed
            // property stays at its default even though the JSON was parsed.
            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses the instance from the <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/>.</param>
        /// <returns>The parsed instance.</returns>
        public static TwilioMessageResource CreateFrom(JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var instance = new TwilioMessageResource(jObject);

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses the instance from a <see cref="Stream"/> using the optional text encoding 
        /// (which defaults to UTF-8 when not specified).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        /// <returns>The parsed instance.</returns>
        public static TwilioMessageResource CreateFrom(Stream stream, Encoding encoding = null)
        {
            // The encoding is defaulted before the null check, so a null stream still throws even
            // when an encoding is given.
            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            TwilioMessageResource instance;

            // leaveOpen keeps the caller's stream usable after the reader is disposed; the caller
            // still owns and must close it.
            using (var input = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The string overload already runs __Load, so the __Load below runs a second time
                // over the same JObject; it only reassigns the same values, and setters raise no
                // change events when values match.
                instance = CreateFrom(input.ReadToEnd());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses the instance from an UTF-8 encoded byte array.
        /// </summary>
        /// <param name="bytes">The encoded bytes.</param>
        /// <returns>The parsed instance.</returns>
        public static TwilioMessageResource CreateFrom(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // As with the stream overload, the string overload has already loaded the properties
            // and the next call repeats that work.
            var instance = CreateFrom(Encoding.UTF8.GetString(bytes));

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Asynchronously parses the instance from a <see cref="Stream"/> using the optional text encoding 
        /// (which defaults to UTF-8 when not specified).
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="encoding">Optional text encoding (defaults to UTF-8).</param>
        /// <returns>The parsed instance.</returns>
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null)
        {
            // Clears the synchronization context so the awaits below do not resume on the caller's
            // context, such as a UI thread.
            await SyncContext.ClearAsync;

            encoding = encoding ?? Encoding.UTF8;

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            TwilioMessageResource instance;

            using (var reader = new StreamReader(stream, encoding, false, 8192, leaveOpen: true))
            {
                // The string overload throws ArgumentNullException for an empty stream, since
                // ReadToEndAsync returns an empty string.
                instance = CreateFrom(await reader.ReadToEndAsync());
            }

            instance.__Load();

            return instance;
        }

        /// <summary>
        /// Parses the instance from the <see cref="JsonResponse"/>.
        /// </summary>
        /// <param name="response">The <see cref="JsonResponse"/>.</param>
        /// <returns>The parsed instance.</returns>
        public static TwilioMessageResource CreateFrom(JsonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // An empty or null JsonText is rejected by the string overload.
            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// Performs a value based comparison of two <see cref="TwilioMessageResource"/> instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are equivalent.</returns>
        public static bool operator ==(TwilioMessageResource value1, TwilioMessageResource value2)
        {
            var isNull1 = ReferenceEquals(value1, null);
            var isNull2 = ReferenceEquals(value2, null);

            // Exactly one side null means not equal; both null is equal; otherwise the comparison
            // falls to Equals, which compares JSON content.
            if (isNull1 != isNull2)
            {
                return false;
            }
            else if (isNull1)
            {
                return true;
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        /// <summary>
        /// Performs a value based comparison of two <see cref="TwilioMessageResource"/> instances.
        /// </summary>
        /// <param name="value1">The first instance.</param>
        /// <param name="value2">The second instance.</param>
        /// <returns><c>true</c> if the instances are not equivalent.</returns>
        public static bool operator !=(TwilioMessageResource value1, TwilioMessageResource value2)
        {
            return !(value1 == value2);
        }

        //---------------------------------------------------------------------
        // Instance members

        /// <summary>
        /// Default constructor used when instance is initialized in code rather
        /// than by de-serializing an instance from JSON text.
        /// </summary>
        public TwilioMessageResource()
        {
            // The constructor taking a JObject does not call __Load; the factory methods do that,
            // so code using it directly must load the properties itself.
            this.__O = new JObject();
        }

        /// <summary>
        /// Constructor used when instance is initialized from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="jObject">The <see cref="JObject"/> instance.</param>
        protected TwilioMessageResource(JObject jObject)
        {
            this.__O = jObject;
        }

        /// <summary>
        /// Returns the resource status.
        /// </summary>
        [JsonProperty(PropertyName = "status", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public StatusEnum Status
        {
            get => __Status;

            set
            {
                if (value != __Status)
                {
                    __Status = value;

                    RaisePropertyChanged(nameof(Status));
                }
            }
        }
        private StatusEnum __Status;

        /// <summary>
        /// Returns the date the message was actually sent.
        /// May be <c>null</c> if Twilio hasn't reported the value.
        /// </summary>
        [JsonProperty(PropertyName = "date_sent", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTime? DateSent
        {
            get => __DateSent;

            set
            {
                if (value != __DateSent)
                {
                    __DateSent = value;

                    RaisePropertyChanged(nameof(DateSent));
                }
            }
        }
        private DateTime? __DateSent;

        /// <summary>
        /// Returns the last date the SMS message was updated.
        /// </summary>
        [JsonProperty(PropertyName = "date_updated", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTime? DateUpdated
        {
            get => __DateUpdated;

            set
            {
                if (value != __DateUpdated)
                {
                    __DateUpdated = value;

                    RaisePropertyChanged(nameof(DateUpdated));
                }
            }
        }
        private DateTime? __DateUpdated;

        /// <summary>
        /// Returns the date the message was created.
        /// </summary>
        [JsonProperty(PropertyName = "date_created", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DateTime? DateCreated
        {
            get => __DateCreated;

            set
            {
                if (value != __DateCreated)
                {
                    __DateCreated = value;

                    RaisePropertyChanged(nameof(DateCreated));
                }
            }
        }
        private DateTime? __DateCreated;

        /// <summary>
        /// The SMS message body.
        /// </summary>
        [JsonProperty(PropertyName = "body", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Body
        {
            get => __Body;

            set
            {
                if (value != __Body)
                {
                    __Body = value;

                    RaisePropertyChanged(nameof(Body));
                }
            }
        }
        private string __Body;

        /// <summary>
        /// API version.
        /// </summary>
        [JsonProperty(PropertyName = "api_version", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string ApiVersion
        {
            get => __ApiVersion;

            set
            {
                if (value != __ApiVersion)
                {
                    __ApiVersion = value;

                    RaisePropertyChanged(nameof(ApiVersion));
                }
            }
        }
        private string __ApiVersion;

        /// <summary>
        /// The account identifier.
        /// </summary>
        [JsonProperty(PropertyName = "account_sid", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string AccountSid
        {
            get => __AccountSid;

            set
            {
                if (value != __AccountSid)
                {
                    __AccountSid = value;

                    RaisePropertyChanged(nameof(AccountSid));
                }
            }
        }
        private string __AccountSid;

        /// <summary>
        /// The error message (if any).
        /// </summary>
        [JsonProperty(PropertyName = "error_message", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string ErrorMessage
        {
            get => __ErrorMessage;

            set
            {
                if (value != __ErrorMessage)
                {
                    __ErrorMessage = value;

                    RaisePropertyChanged(nameof(ErrorMessage));
                }
            }
        }
        private string __ErrorMessage;

        /// <summary>
        /// The source phone number in E.164 format.
        /// </summary>
        [JsonProperty(PropertyName = "from", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string From
        {
            get => __From;

            set
            {
                if (value != __From)
                {
                    __From = value;

                    RaisePropertyChanged(nameof(From));
                }
            }
        }
        private string __From;

        /// <summary>
        /// The twilio messaging service identifier.
        /// </summary>
        [JsonProperty(PropertyName = "messaging_service_sid", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string MessagingServiceSid
        {
            get => __MessagingServiceSid;

            set
            {
                if (value != __MessagingServiceSid)
                {
                    __MessagingServiceSid = value;

                    RaisePropertyChanged(nameof(MessagingServiceSid));
                }
            }
        }
        private string __MessagingServiceSid;

        /// <summary>
        /// The number of media attachments.
        /// </summary>
        [JsonProperty(PropertyName = "num_media", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string NumMedia
        {
            get => __NumMedia;

            set
            {
                if (value != __NumMedia)
                {
                    __NumMedia = value;

                    RaisePropertyChanged(nameof(NumMedia));
                }
            }
        }
        private string __NumMedia;

        /// <summary>
        /// The number of message segments.
        /// </summary>
        [JsonProperty(PropertyName = "num_segments", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string NumSegments
        {
            get => __NumSegments;

            set
            {
                if (value != __NumSegments)
                {
                    __NumSegments = value;

                    RaisePropertyChanged(nameof(NumSegments));
                }
            }
        }
        private string __NumSegments;

        /// <summary>
        /// The message cost or <c>null</c> when not available.
        /// </summary>
        [JsonProperty(PropertyName = "price", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public decimal? Price
        {
            get => __Price;

            set
            {
                if (value != __Price)
                {
                    __Price = value;

                    RaisePropertyChanged(nameof(Price));
                }
            }
        }
        private decimal? __Price;

        /// <summary>
        /// Returns the price unit.
        /// </summary>
        [JsonProperty(PropertyName = "price_unit", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string PriceUnit
        {
            get => __PriceUnit;

            set
            {
                if (value != __PriceUnit)
                {
                    __PriceUnit = value;

                    RaisePropertyChanged(nameof(PriceUnit));
                }
            }
        }
        private string __PriceUnit;

        /// <summary>
        /// The message unique SID (aka: the unique Twilio ID).
        /// </summary>
        [JsonProperty(PropertyName = "sid", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Sid
        {
            get => __Sid;

            set
            {
                if (value != __Sid)
                {
                    __Sid = value;

                    RaisePropertyChanged(nameof(Sid));
                }
            }
        }
        private string __Sid;

        /// <summary>
        /// The error code.
        /// </summary>
        [JsonProperty(PropertyName = "error_code", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public int? ErrorCode
        {
            get => __ErrorCode;

            set
            {
                if (value != __ErrorCode)
                {
                    __ErrorCode = value;

                    RaisePropertyChanged(nameof(ErrorCode));
                }
            }
        }
        private int? __ErrorCode;

        /// <summary>
        /// Returns twilio endpoints for reading data about this message.
        /// </summary>
        [JsonProperty(PropertyName = "subresource_uris", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public Dictionary<string, string> SubresourceUris
        {
            get => __SubresourceUris;

            set
            {
                // Only a different dictionary reference raises a change event; changing entries
                // inside the same dictionary raises nothing, and __Save still writes the current
                // contents.
                if (!ReferenceEquals(value, __SubresourceUris))
                {
                    __SubresourceUris = value;

                    RaisePropertyChanged(nameof(SubresourceUris));
                }
            }
        }
        private Dictionary<string, string> __SubresourceUris;

        /// <summary>
        /// The destination phone number in E.164 format.
        /// </summary>
        [JsonProperty(PropertyName = "to", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string To
        {
            get => __To;

            set
            {
                if (value != __To)
                {
                    __To = value;

                    RaisePropertyChanged(nameof(To));
                }
            }
        }
        private string __To;

        /// <summary>
        /// Returns the URI that can be used to retrieve data about this message.
        /// </summary>
        [JsonProperty(PropertyName = "uri", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Uri
        {
            get => __Uri;

            set
            {
                if (value != __Uri)
                {
                    __Uri = value;

                    RaisePropertyChanged(nameof(Uri));
                }
            }
        }
        private string __Uri;

        /// <summary>
        /// Indicates whether the message is incoming or outgoing.
        /// </summary>
        [JsonProperty(PropertyName = "direction", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public DirectionEnum Direction
        {
            get => __Direction;

            set
            {
                if (value != __Direction)
                {
                    __Direction = value;

                    RaisePropertyChanged(nameof(Direction));
                }
            }
        }
        private DirectionEnum __Direction;

        /// <summary>
        /// Simple <see cref="object"/> type providing access as a raw <see cref="JObject"/> instance.
        /// </summary>
        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// Loads the properties from the object.
        /// </summary>
        /// <param name="source">The optional source <see cref="JObject"/> instance (defaults to <see cref="__O"/>.</param>
        /// <param name="isDerived">Optionally specifies that the object being loaded is a derived type.</param>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            // A supplied source replaces the backing JObject outright, so any fields from the
            // previous one are dropped.
            if (source != null)
            {
                __O = source;
            }

            if (__O == null)
            {
                __O = new JObject();
            }

            JProperty property;

            // A field missing from the JSON leaves its property untouched, so loading into an
            // existing instance keeps the old value for that property rather than clearing it.
            property = __O.Property("status");
            if (property != null)
            {
                this.Status = property.Value.ToObject<StatusEnum>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("date_sent");
            if (property != null)
            {
                this.DateSent = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("date_updated");
            if (property != null)
            {
                this.DateUpdated = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("date_created");
            if (property != null)
            {
                this.DateCreated = property.Value.ToObject<DateTime?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("body");
            if (property != null)
            {
                // An explicit JSON null casts to a null string here, and a number or boolean is
                // converted to its text form.
                this.Body = (string)property.Value;
            }

            property = __O.Property("api_version");
            if (property != null)
            {
                this.ApiVersion = (string)property.Value;
            }

            property = __O.Property("account_sid");
            if (property != null)
            {
                this.AccountSid = (string)property.Value;
            }

            property = __O.Property("error_message");
            if (property != null)
            {
                this.ErrorMessage = (string)property.Value;
            }

            property = __O.Property("from");
            if (property != null)
            {
                this.From = (string)property.Value;
            }

            property = __O.Property("messaging_service_sid");
            if (property != null)
            {
                this.MessagingServiceSid = (string)property.Value;
            }

            property = __O.Property("num_media");
            if (property != null)
            {
                // The count is held as a string, so a JSON number such as 2 is loaded as "2" and
                // written back as the string "2".
                this.NumMedia = (string)property.Value;
            }

            property = __O.Property("num_segments");
            if (property != null)
            {
                this.NumSegments = (string)property.Value;
            }

            property = __O.Property("price");
            if (property != null)
            {
                this.Price = property.Value.ToObject<decimal?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("price_unit");
            if (property != null)
            {
                this.PriceUnit = (string)property.Value;
            }

            property = __O.Property("sid");
            if (property != null)
            {
                this.Sid = (string)property.Value;
            }

            property = __O.Property("error_code");
            if (property != null)
            {
                this.ErrorCode = property.Value.ToObject<int?>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("subresource_uris");
            if (property != null)
            {
                this.SubresourceUris = property.Value.ToObject<Dictionary<string, string>>(RoundtripDataHelper.Serializer);
            }

            property = __O.Property("to");
            if (property != null)
            {
                this.To = (string)property.Value;
            }

            property = __O.Property("uri");
            if (property != null)
            {
                this.Uri = (string)property.Value;
            }

            property = __O.Property("direction");
            if (property != null)
            {
                this.Direction = property.Value.ToObject<DirectionEnum>(RoundtripDataHelper.Serializer);
            }   
        }

        /// <summary>
        /// Ensures that all properties defined on the object are correctly persisted to the
        /// underlying <see cref="JObject"/> instance.
        /// </summary>
        /// <returns>The underlying <see cref="JObject"/> instance.</returns>
        public virtual JObject __Save()
        {
            if (__O == null)
            {
                __O = new JObject();
            }

            // The Unknown value is treated as unset: the field is removed from the JSON rather
            // than written out.
            if (this.Status == StatusEnum.Unknown)
            {
                if (__O.Property("status") != null)
                {
                    __O.Remove("status");
                }
            }
            else
            {
                __O["status"] = RoundtripDataHelper.FromObject(this.Status, typeof(TwilioMessageResource), nameof(this.Status));
            }

            // Null nullable values remove their field, so loading "price": null and saving drops
            // the key entirely instead of writing null.
            if (!this.DateSent.HasValue)
            {
                if (__O.Property("date_sent") != null)
                {
                    __O.Remove("date_sent");
                }
            }
            else
            {
                __O["date_sent"] = RoundtripDataHelper.FromObject(this.DateSent, typeof(TwilioMessageResource), nameof(this.DateSent));
            }

            if (!this.DateUpdated.HasValue)
            {
                if (__O.Property("date_updated") != null)
                {
                    __O.Remove("date_updated");
                }
            }
            else
            {
                __O["date_updated"] = RoundtripDataHelper.FromObject(this.DateUpdated, typeof(TwilioMessageResource), nameof(this.DateUpdated));
            }

            if (!this.DateCreated.HasValue)
            {
                if (__O.Property("date_created") != null)
                {
                    __O.Remove("date_created");
                }
            }
            else
            {
                __O["date_created"] = RoundtripDataHelper.FromObject(this.DateCreated, typeof(TwilioMessageResource), nameof(this.DateCreated));
            }

            // Only null removes the field; an empty string is written out as "".
            if (this.Body == null)
            {
                if (__O.Property("body") != null)
                {
                    __O.Remove("body");
                }
            }
            else
            {
                __O["body"] = this.Body;
            }

            if (this.ApiVersion == null)
            {
                if (__O.Property("api_version") != null)
                {
                    __O.Remove("api_version");
                }
            }
            else
            {
                __O["api_version"] = this.ApiVersion;
            }

            if (this.AccountSid == null)
            {
                if (__O.Property("account_sid") != null)
                {
                    __O.Remove("account_sid");
                }
            }
            else
            {
                __O["account_sid"] = this.AccountSid;
            }

            if (this.ErrorMessage == null)
            {
                if (__O.Property("error_message") != null)
                {
                    __O.Remove("error_message");
                }
            }
            else
            {
                __O["error_message"] = this.ErrorMessage;
            }

            if (this.From == null)
            {
                if (__O.Property("from") != null)
                {
                    __O.Remove("from");
                }
            }
            else
            {
                __O["from"] = this.From;
            }

            if (this.MessagingServiceSid == null)
            {
                if (__O.Property("messaging_service_sid") != null)
                {
                    __O.Remove("messaging_service_sid");
                }
            }
            else
            {
                __O["messaging_service_sid"] = this.MessagingServiceSid;
            }

            if (this.NumMedia == null)
            {
                if (__O.Property("num_media") != null)
                {
                    __O.Remove("num_media");
                }
            }
            else
            {
                __O["num_media"] = this.NumMedia;
            }

            if (this.NumSegments == null)
            {
                if (__O.Property("num_segments") != null)
                {
                    __O.Remove("num_segments");
                }
            }
            else
            {
                __O["num_segments"] = this.NumSegments;
            }

            if (!this.Price.HasValue)
            {
                if (__O.Property("price") != null)
                {
                    __O.Remove("price");
                }
            }
            else
            {
                __O["price"] = RoundtripDataHelper.FromObject(this.Price, typeof(TwilioMessageResource), nameof(this.Price));
            }

            if (this.PriceUnit == null)
            {
                if (__O.Property("price_unit") != null)
                {
                    __O.Remove("price_unit");
                }
            }
            else
            {
                __O["price_unit"] = this.PriceUnit;
            }

            if (this.Sid == null)
            {
                if (__O.Property("sid") != null)
                {
                    __O.Remove("sid");
                }
            }
            else
            {
                __O["sid"] = this.Sid;
            }

            if (!this.ErrorCode.HasValue)
            {
                if (__O.Property("error_code") != null)
                {
                    __O.Remove("error_code");
                }
            }
            else
            {
                __O["error_code"] = RoundtripDataHelper.FromObject(this.ErrorCode, typeof(TwilioMessageResource), nameof(this.ErrorCode));
            }

            if (this.SubresourceUris == null)
            {
                if (__O.Property("subresource_uris") != null)
                {
                    __O.Remove("subresource_uris");
                }
            }
            else
            {
                __O["subresource_uris"] = RoundtripDataHelper.FromObject(this.SubresourceUris, typeof(TwilioMessageResource), nameof(this.SubresourceUris));
            }

            if (this.To == null)
            {
                if (__O.Property("to") != null)
                {
                    __O.Remove("to");
                }
            }
            else
            {
                __O["to"] = this.To;
            }

            if (this.Uri == null)
            {
                if (__O.Property("uri") != null)
                {
                    __O.Remove("uri");
                }
            }
            else
            {
                __O["uri"] = this.Uri;
            }

            // As with Status, Unknown means absent and the field is dropped on save.
            if (this.Direction == DirectionEnum.Unknown)
            {
                if (__O.Property("direction") != null)
                {
                    __O.Remove("direction");
                }
            }
            else
            {
                __O["direction"] = RoundtripDataHelper.FromObject(this.Direction, typeof(TwilioMessageResource), nameof(this.Direction));
            }

            // The live backing JObject is returned, not a copy, so changes made to it alter this
            // instance's stored JSON.
            return __O;
        }

        /// <summary>
        /// Returns the instance as a JSON text.
        /// </summary>
        /// <returns>The generated JSON text.</returns>
        public override string ToString()
        {
            // Saving first pushes current property values into the JObject so the text reflects
            // them.
            __Save();

            return RoundtripDataHelper.Serialize(__O, Formatting.None);
        }

        /// <summary>
        /// Returns the instance as a JSON text.
        /// </summary>
        /// <param name="indented">Optionally specifies indented output (defaults to <c>false</c>).</param>
        /// <returns>The generated JSON text.</returns>
        public string ToString(bool indented)
        {
            __Save();

            return RoundtripDataHelper.Serialize(__O, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the instance as a <see cref="JObject"/>.
        /// </summary>
        /// <returns>The cloned <see cref="JObject"/>.</returns>
        public JObject ToJObject()
        {
            __Save();

            // The copy is deep, so the caller can change the returned JObject without touching
            // this instance.
            return RoundtripDataHelper.DeepClone(__O);
        }

        /// <summary>
        /// Returns the instance as a JSON file encoded as bytes.
        /// </summary>
        /// <returns>The file encoded as bytes.</returns>
        public virtual byte[] ToBytes()
        {
            __Save();

            return Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O, Formatting.None));
        }

        /// <summary>
        /// Returns a deep clone of the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        public TwilioMessageResource DeepClone()
        {
            __Save();

            // The backing JObject is cloned before the new instance takes it, so the clone and the
            // original never share JSON nodes.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Converts the instance into an alternative derived model type.
        /// </summary>
        /// <typeparam name="T">The derived model type.</typeparam>
        /// <param name="noClone">
        /// Pass as <c>true</c> to skpe cloning the underlying <see cref="JObject"/> 
        /// when this improves performace and you know that the instance will no longer
        /// be needed.
        /// </param>
        /// <returns>The converted instance of the derived type.</returns>
        public T ToDerived<T>(bool noClone = false)
            where T : TwilioMessageResource, IRoundtripData
        {
            __Save();

            // With noClone set, the derived instance takes the same JObject, so both share one
            // backing store and each save from either overwrites the other's fields.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        /// <summary>
        /// Performs a deep object comparison to another instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the instances are equivalent.</returns>
        public override bool Equals(object obj)
        {
            // This uses the overloaded == with obj typed as object, so it resolves to reference
            // equality and cannot recurse back into Equals.
            if (this == obj)
            {
                return true;
            }

            var target = obj as TwilioMessageResource;

            if (target == null)
            {
                return false;
            }

            // Both sides are saved first so the comparison sees current property values rather
            // than whatever the JObjects held at load time; this mutates both instances' JObjects
            // as a side effect.
            this.__Save();
            target.__Save();

            // Equality is decided on the full JObject, so unknown fields kept from the source JSON
            // also count: two records with identical typed properties but different extra fields
            // are not equal.
            return JToken.DeepEquals(this.__O, target.__O);
        }

        /// <summary>
        /// Returns the instance hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Any call to GetHashCode throws, so instances cannot be used as keys in a Dictionary
            // or members of a HashSet.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Serializes the object out to the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual void WriteJsonTo(Stream stream)
        {
            __Save();

            // Disposing the writer chain leaves the caller's stream open, like the readers
            // above.
            using (var writer = new JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(writer);
            }
        }

        /// <summary>
        /// Asynchronously serializes the object out to the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual async Task WriteJsonToAsync(Stream stream)
        {
            await SyncContext.ClearAsync;

            __Save();

            // This writes the JObject's default ToString form, which is indented, so it differs
            // from WriteJsonTo's output, and the stream is left open.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}
