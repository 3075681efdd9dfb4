/*
 * Two JSON data models, a status message and a push-send summary, that keep their whole JSON
 * object in __O so that keys they don't model survive a load-and-save cycle. A model is built
 * either empty or from JSON given as a string, JObject, stream, byte array or JsonResponse, and
 * __Load copies each known key it finds into a typed property. Before every output, comparison or
 * clone, __Save writes the properties back into the same __O, adding or removing keys as needed.
 * Warning 0108, about members hiding inherited ones, is disabled for the whole file and restored
 * at its end.
 */
#pragma warning disable 0108

namespace Mivolin.App
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Neon.Common;
    using Neon.Data;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Status model whose typed properties mirror four keys of __O: Status, which __Save always
    /// writes, and three optional keys that are dropped when null or false.
    /// </summary>
    public class MivolinStatus : NotifyPropertyChanged, IRoundtripData
    {
        static MivolinStatus()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        [JsonIgnore]
        public JObject __O { get; set; }

        public MivolinStatus()
        {
            // Starting with an empty object gives __Save a target to write into. __Load also falls
            // back to a new object when __O is null.
            __O = new JObject();
        }

        public static MivolinStatus CreateFrom(string jsonText)
        {
            // An empty string throws ArgumentNullException just as null does, so empty input from
            // the stream or byte overloads fails here too.
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException("jsonText"); }

            var model = new MivolinStatus(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            model.__Load(isDerived: false);
            return model;
        }

        public static MivolinStatus CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException("jObject"); }

            // The model keeps the caller's JObject itself rather than a copy, so later __Save
            // calls write property values back into that object.
            var model = new MivolinStatus(jObject);
            model.__Load(isDerived: false);
            return model;
        }

        public static MivolinStatus CreateFrom(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException("stream"); }

            MivolinStatus model;

            // The reader doesn't detect a byte order mark, so the given encoding (UTF-8 by
            // default) is always used. It uses an 8192-character buffer and leaves the caller's
            // stream open.
            using (var reader = new System.IO.StreamReader(stream, encoding, false, 8192, true))
            {
                model = CreateFrom(reader.ReadToEnd());
            }

            // CreateFrom(string) has already loaded the model. This second __Load rereads the same
            // __O, so the properties keep the same values.
            model.__Load(isDerived: false);
            return model;
        }

        public static MivolinStatus CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException("bytes"); }

            // The bytes are always decoded as UTF-8. A zero-length array decodes to "", which
            // makes CreateFrom(string) throw ArgumentNullException.
            var model = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            model.__Load(isDerived: false);
            return model;
        }

        /// <summary>
        /// The result is typed as object, so callers must cast it to MivolinStatus.
        /// </summary>
        public static async System.Threading.Tasks.Task<object> CreateFromAsync(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            // Awaiting this first lets the continuations after each await run without the caller's
            // synchronization context.
            await Neon.Tasks.SyncContext.ClearAsync;
            encoding = encoding ?? System.Text.Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException("stream"); }

            MivolinStatus model;
            using (var reader = new System.IO.StreamReader(stream, encoding, false, 8192, true))
            {
                model = CreateFrom(await reader.ReadToEndAsync());
            }

            model.__Load(isDerived: false);
            return model;
        }

        public static MivolinStatus CreateFrom(Neon.Net.JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException("response"); }

            // Only the response's JsonText is used, so an empty body fails the same way as an
            // empty string.
            return CreateFrom(response.JsonText);
        }

        public static bool operator ==(MivolinStatus value1, MivolinStatus value2)
        {
            // ReferenceEquals avoids calling this operator recursively. Example: null == null
            // gives true, model == null gives false, and two non-null models fall through to
            // Equals, which compares their saved JSON.
            bool value1Null = object.ReferenceEquals(value1, null);
            bool value2Null = object.ReferenceEquals(value2, null);

            if (value1Null || value2Null)
            {
                if (value1Null && value2Null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        public static bool operator !=(MivolinStatus value1, MivolinStatus value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// This constructor only stores the object without reading it. Each factory calls __Load
        /// afterwards so the properties match __O.
        /// </summary>
        protected MivolinStatus(JObject jObject)
        {
            this.__O = jObject;
        }

        private StatusMessageType __Status;

        /// <summary>
        /// Required.Always together with Include means Status is expected in every serialized form,
        /// and __Save writes it unconditionally.
        /// </summary>
        [JsonProperty(PropertyName = "Status", DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Always, Order = 0)]
        public StatusMessageType Status
        {
            get { return __Status; }
            set
            {
                // Change notification fires only on a real change, so __Load raises
                // PropertyChanged only for the values it actually alters.
                if (value != __Status)
                {
                    __Status = value;
                    base.RaisePropertyChanged("Status");
                }
            }
        }

        private string __Message;

        /// <summary>
        /// Ignore pairs with __Save dropping the key whenever Message is null.
        /// </summary>
        [JsonProperty(PropertyName = "Message", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Message
        {
            get { return __Message; }
            set
            {
                if (value != __Message)
                {
                    __Message = value;
                    base.RaisePropertyChanged("Message");
                }
            }
        }

        private bool __CanContinue;

        /// <summary>
        /// False is the default here. __Save removes the key rather than writing false, and a
        /// missing key leaves the property at false on load.
        /// </summary>
        [JsonProperty(PropertyName = "CanContinue", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public bool CanContinue
        {
            get { return __CanContinue; }
            set
            {
                if (value != __CanContinue)
                {
                    __CanContinue = value;
                    base.RaisePropertyChanged("CanContinue");
                }
            }
        }

        private string __Page;

        [JsonProperty(PropertyName = "Page", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string Page
        {
            get { return __Page; }
            set
            {
                if (value != __Page)
                {
                    __Page = value;
                    base.RaisePropertyChanged("Page");
                }
            }
        }

        /// <summary>
        /// Each known key is read only if present, and an absent key leaves its property at the
        /// current value rather than resetting it. Passing source replaces __O first. All other
        /// keys in __O are left as they are.
        /// </summary>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null) { __O = source; }
            if (__O == null) { __O = new JObject(); }
            var __P = __O.Property("Status");
            // The enum goes through RoundtripDataHelper's shared serializer, while the string and
            // bool keys use plain JToken conversions.
            if(__P != null) { Status = (StatusMessageType)__P.Value.ToObject<StatusMessageType>(RoundtripDataHelper.Serializer); }
            __P = __O.Property("Message");
            if(__P != null) { Message = (string)__P.Value; }
            __P = __O.Property("CanContinue");
            if(__P != null) { CanContinue = (bool)__P.Value; }
            __P = __O.Property("Page");
            if(__P != null) { Page = (string)__P.Value; }
        }

        /// <summary>
        /// Writes the properties into the existing __O instead of building a new object, which is
        /// what keeps unknown keys in place. It returns that same __O instance, not a copy.
        /// </summary>
        public virtual JObject __Save()
        {
            if (__O == null) { __O = new JObject(); }
            // The enum is converted through RoundtripDataHelper.FromObject, keyed by this type and
            // the property name.
            __O["Status"] = RoundtripDataHelper.FromObject(Status, typeof(MivolinStatus), "Status");
            if (Message == null)
            {
                if (__O.Property("Message") != null) { __O.Remove("Message"); }
            }
            else
            {
                __O["Message"] = Message;
            }
            // Example: with CanContinue false and __O holding {"CanContinue":true}, the key is
            // removed, and a later load reads back false through the property's default.
            if (!CanContinue)
            {
                if (__O.Property("CanContinue") != null) { __O.Remove("CanContinue"); }
            }
            else
            {
                __O["CanContinue"] = CanContinue;
            }
            if (Page == null)
            {
                if (__O.Property("Page") != null) { __O.Remove("Page"); }
            }
            else
            {
                __O["Page"] = Page;
            }
            return __O;
        }

        public override string ToString()
        {
            // Serializing also syncs __O, so ToString changes the backing object as a side effect.
            __Save();
            return RoundtripDataHelper.Serialize(__O);
        }

        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        public JObject ToJObject()
        {
            __Save();
            // Returns a deep copy, so the caller can edit the result without touching this model's
            // __O.
            return RoundtripDataHelper.DeepClone(__O);
        }

        public virtual byte[] ToBytes()
        {
            __Save();
            return System.Text.Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        public MivolinStatus DeepClone()
        {
            __Save();
            // The clone is built from a deep copy of the saved JSON, so it shares no JSON state
            // with this model, unknown keys included.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        public T ToDerived<T>(bool noClone = false)
            where T: MivolinStatus, IRoundtripData
        {
            __Save();
            // With noClone true, the new model and this one share one __O, and a __Save on either
            // overwrites keys the other wrote.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var compareTo = obj as MivolinStatus;
            if (compareTo == null)
            {
                return false;
            }

            // Both models are saved first so each __O reflects its current properties. Because the
            // whole object is compared, two models with equal properties but different unknown
            // keys are not equal.
            __Save();
            compareTo.__Save();

            return JToken.DeepEquals(this.__O, compareTo.__O);
        }

        public override int GetHashCode()
        {
            // Every call throws, so these models can't be hashed, for example as dictionary keys
            // or set members.
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        public virtual void WriteJsonTo(System.IO.Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the caller's
            // stream open. Output here is compact JSON.
            using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(new System.IO.StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        public virtual async System.Threading.Tasks.Task WriteJsonToAsync(System.IO.Stream stream)
        {
            await Neon.Tasks.SyncContext.ClearAsync;
            // JToken.ToString produces indented JSON, so this output is formatted differently from
            // the compact WriteJsonTo. The bytes are UTF-8 and the stream is left open.
            __Save();

            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }

    /// <summary>
    /// Push-send summary model with the same round-trip design as MivolinStatus: known keys go into
    /// properties and all other keys stay in __O.
    /// </summary>
    public class NotificationOutcome : NotifyPropertyChanged, IRoundtripData
    {
        static NotificationOutcome()
        {
            NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }

        [JsonIgnore]
        public JObject __O { get; set; }

        /// <summary>
        /// As in MivolinStatus, an empty __O gives __Save a target from the start.
        /// </summary>
        public NotificationOutcome()
        {
            __O = new JObject();
        }

        public static NotificationOutcome CreateFrom(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText)) { throw new ArgumentNullException("jsonText"); }

            // Same rules as the other model: null or empty text throws, and a JObject passed to
            // the overload below is kept by reference.
            var model = new NotificationOutcome(RoundtripDataHelper.Deserialize<JObject>(jsonText));
            model.__Load(isDerived: false);
            return model;
        }

        public static NotificationOutcome CreateFrom(JObject jObject)
        {
            if (jObject == null) { throw new ArgumentNullException("jObject"); }

            var model = new NotificationOutcome(jObject);
            model.__Load(isDerived: false);
            return model;
        }

        public static NotificationOutcome CreateFrom(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException("stream"); }

            NotificationOutcome model;

            // Decodes with the given encoding and no byte order mark detection, leaving the stream
            // open. The __Load that follows repeats the load already done by CreateFrom(string).
            using (var reader = new System.IO.StreamReader(stream, encoding, false, 8192, true))
            {
                model = CreateFrom(reader.ReadToEnd());
            }

            model.__Load(isDerived: false);
            return model;
        }

        public static NotificationOutcome CreateFrom(byte[] bytes)
        {
            if (bytes == null) { throw new ArgumentNullException("bytes"); }

            var model = CreateFrom(System.Text.Encoding.UTF8.GetString(bytes));

            model.__Load(isDerived: false);
            return model;
        }

        public static async System.Threading.Tasks.Task<object> CreateFromAsync(System.IO.Stream stream, System.Text.Encoding encoding = null)
        {
            // Returns the model typed as object, so callers cast it to NotificationOutcome.
            await Neon.Tasks.SyncContext.ClearAsync;
            encoding = encoding ?? System.Text.Encoding.UTF8;
            if (stream == null) { throw new ArgumentNullException("stream"); }

            NotificationOutcome model;
            using (var reader = new System.IO.StreamReader(stream, encoding, false, 8192, true))
            {
                model = CreateFrom(await reader.ReadToEndAsync());
            }

            model.__Load(isDerived: false);
            return model;
        }

        public static NotificationOutcome CreateFrom(Neon.Net.JsonResponse response)
        {
            if (response == null) { throw new ArgumentNullException("response"); }

            return CreateFrom(response.JsonText);
        }

        /// <summary>
        /// The same null rules as MivolinStatus: both null gives true, one null gives false,
        /// otherwise the saved JSON is compared.
        /// </summary>
        public static bool operator ==(NotificationOutcome value1, NotificationOutcome value2)
        {
            bool value1Null = object.ReferenceEquals(value1, null);
            bool value2Null = object.ReferenceEquals(value2, null);

            if (value1Null || value2Null)
            {
                if (value1Null && value2Null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return value1.Equals(value2);
            }
        }

        public static bool operator !=(NotificationOutcome value1, NotificationOutcome value2)
        {
            return !(value1 == value2);
        }

        protected NotificationOutcome(JObject jObject)
        {
            this.__O = jObject;
        }

        private long __Success;

        /// <summary>
        /// Zero is treated as absent. __Save removes the key when the count is 0, and an absent key
        /// leaves the property at 0 on load.
        /// </summary>
        [JsonProperty(PropertyName = "Success", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public long Success
        {
            get { return __Success; }
            set
            {
                if (value != __Success)
                {
                    __Success = value;
                    base.RaisePropertyChanged("Success");
                }
            }
        }

        private long __Failure;

        [JsonProperty(PropertyName = "Failure", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public long Failure
        {
            get { return __Failure; }
            set
            {
                if (value != __Failure)
                {
                    __Failure = value;
                    base.RaisePropertyChanged("Failure");
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<RegistrationResult> __Results;

        [JsonProperty(PropertyName = "Results", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public System.Collections.ObjectModel.ObservableCollection<RegistrationResult> Results
        {
            get { return __Results; }
            set
            {
                // The comparison is by reference, so adding or removing items in the existing
                // collection raises no Results notification. __Save still serializes the
                // collection's current contents.
                if (value != __Results)
                {
                    __Results = value;
                    base.RaisePropertyChanged("Results");
                }
            }
        }

        private string __NotificationId;

        [JsonProperty(PropertyName = "NotificationId", DefaultValueHandling = DefaultValueHandling.Ignore, Required = Required.Default, Order = 0)]
        public string NotificationId
        {
            get { return __NotificationId; }
            set
            {
                if (value != __NotificationId)
                {
                    __NotificationId = value;
                    base.RaisePropertyChanged("NotificationId");
                }
            }
        }

        /// <summary>
        /// Success and Failure use direct long conversions, and Results is materialized as a new
        /// ObservableCollection through the shared serializer. A later __Save writes from that
        /// collection rather than from the original token.
        /// </summary>
        public virtual void __Load(JObject source = null, bool isDerived = false)
        {
            if (source != null) { __O = source; }
            if (__O == null) { __O = new JObject(); }
            var __P = __O.Property("Success");
            if(__P != null) { Success = (long)__P.Value; }
            __P = __O.Property("Failure");
            if(__P != null) { Failure = (long)__P.Value; }
            __P = __O.Property("Results");
            if(__P != null) { Results = (System.Collections.ObjectModel.ObservableCollection<RegistrationResult>)__P.Value.ToObject<System.Collections.ObjectModel.ObservableCollection<RegistrationResult>>(RoundtripDataHelper.Serializer); }
            __P = __O.Property("NotificationId");
            if(__P != null) { NotificationId = (string)__P.Value; }
        }

        public virtual JObject __Save()
        {
            if (__O == null) { __O = new JObject(); }
            // Example: Success 3, Failure 0, Results null and NotificationId "n1" save as
            // {"Success":3,"NotificationId":"n1"} plus any unknown keys already in __O.
            if (Success == default(long))
            {
                if (__O.Property("Success") != null) { __O.Remove("Success"); }
            }
            else
            {
                __O["Success"] = Success;
            }
            if (Failure == default(long))
            {
                if (__O.Property("Failure") != null) { __O.Remove("Failure"); }
            }
            else
            {
                __O["Failure"] = Failure;
            }
            if (Results == null)
            {
                if (__O.Property("Results") != null) { __O.Remove("Results"); }
            }
            else
            {
                // An empty but non-null collection is still written, so it survives as an empty
                // array, unlike null, which removes the key.
                __O["Results"] = RoundtripDataHelper.FromObject(Results, typeof(NotificationOutcome), "Results");
            }
            if (NotificationId == null)
            {
                if (__O.Property("NotificationId") != null) { __O.Remove("NotificationId"); }
            }
            else
            {
                __O["NotificationId"] = NotificationId;
            }
            return __O;
        }

        public override string ToString()
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O);
        }

        public string ToString(bool indented)
        {
            __Save();
            return RoundtripDataHelper.Serialize(__O, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        public JObject ToJObject()
        {
            __Save();
            return RoundtripDataHelper.DeepClone(__O);
        }

        public virtual byte[] ToBytes()
        {
            __Save();
            return System.Text.Encoding.UTF8.GetBytes(RoundtripDataHelper.Serialize(__O));
        }

        public NotificationOutcome DeepClone()
        {
            __Save();
            // The copy is built from freshly saved JSON, so the clone's Results is a separate
            // collection loaded from that copy.
            return CreateFrom(RoundtripDataHelper.DeepClone(__O));
        }

        public T ToDerived<T>(bool noClone = false)
            where T: NotificationOutcome, IRoundtripData
        {
            __Save();
            // As with MivolinStatus, noClone shares this model's __O with the derived one.
            return RoundtripDataFactory.CreateFrom<T>(noClone ? __O : RoundtripDataHelper.DeepClone(__O));
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var compareTo = obj as NotificationOutcome;
            if (compareTo == null)
            {
                return false;
            }

            __Save();
            compareTo.__Save();

            // The comparison covers Results element by element and any unknown keys, as they
            // appear after both models save.
            return JToken.DeepEquals(this.__O, compareTo.__O);
        }

        public override int GetHashCode()
        {
            throw new InvalidOperationException("At least one data model property must be tagged by [HashSourceAttribute].");
        }

        /// <summary>
        /// Writes compact JSON into the caller's stream after syncing __O and leaves the stream
        /// open.
        /// </summary>
        public virtual void WriteJsonTo(System.IO.Stream stream)
        {
            __Save();

            // Disposing the JsonTextWriter also closes the StreamWriter, which leaves the caller's
            // stream open.
            using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(new System.IO.StreamWriter(stream, leaveOpen: true)))
            {
                __O.WriteTo(jsonWriter);
            }
        }

        public virtual async System.Threading.Tasks.Task WriteJsonToAsync(System.IO.Stream stream)
        {
            await Neon.Tasks.SyncContext.ClearAsync;
            __Save();

            // Writes indented UTF-8 JSON taken from JToken.ToString, unlike the compact
            // synchronous writer.
            await stream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(__O.ToString()));
        }
    }
}

#pragma warning restore 0108
