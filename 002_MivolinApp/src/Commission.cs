/*
 * Commission is a JSON-backed record whose JObject __O holds the document, and Id, Type and Value
 * are typed mirrors of its keys. The CreateFrom overloads parse input into a JObject, and __Load
 * copies the known keys into the properties. Every serializer, comparer and cloner calls __Save
 * first, which writes the properties back into __O. Keys that __Save does not touch survive a
 * round trip. The "co" tag in __T lets the Couchbase filter registered by PersistableInitialize
 * limit Linq queries to this type.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
namespace Mivolin.App {
    public class Commission : Neon.Data.NotifyPropertyChanged, Neon.Data.IRoundtripData, Neon.Data.IPersistableType<Commission>, Neon.Data.IPersistableType {

        static Commission() {

            Neon.Common.NeonHelper.PackageReferenceToNeonCommonIsRequired();
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static void PersistableInitialize() {
            // Registers CommissionFilter so that Couchbase Linq queries over Commission match only
            // documents whose __T equals PersistedType.
            Couchbase.Linq.Filters.DocumentFilterManager.SetFilter<Commission>(new CommissionFilter());
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static Commission CreateFrom(string jsonText) {
            // An empty string is rejected the same way as null, so "" throws ArgumentNullException
            // rather than a parse error.
            if (string.IsNullOrEmpty(jsonText)) {
                throw new System.ArgumentNullException("jsonText");
            }
            var instance = new Commission(Neon.Data.RoundtripDataHelper.Deserialize<Newtonsoft.Json.Linq.JObject>(jsonText));
            // __Load throws if the parsed JSON has no "__T" key, so bare JSON without the type tag
            // cannot be loaded through CreateFrom.
            instance.__Load(null, false);
            return instance;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static Commission CreateFrom(Newtonsoft.Json.Linq.JObject jObject) {
            if (jObject == null) {
                throw new System.ArgumentNullException("jObject");
            }
            var instance = new Commission(jObject);
            instance.__Load(null, false);
            return instance;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static Commission CreateFrom(Stream stream, Encoding encoding = null) {
            encoding = (encoding ?? Encoding.UTF8);
            if (stream == null) {
                throw new System.ArgumentNullException("stream");
            }
            Commission instance;
            // leaveOpen: true keeps the caller's stream open after the reader is disposed.
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = Commission.CreateFrom(reader.ReadToEnd());
            }
            // CreateFrom(string) has already loaded the instance, so this reloads the same __O.
            // Because each value matches, the setters raise no change notifications.
            instance.__Load(null, false);
            return instance;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static Commission CreateFrom(byte[] bytes) {
            if (bytes == null) {
                throw new System.ArgumentNullException("bytes");
            }
            var instance = Commission.CreateFrom(Encoding.UTF8.GetString(bytes));
            instance.__Load(null, false);
            return instance;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static async Task<object> CreateFromAsync(Stream stream, Encoding encoding = null) {
            await Neon.Tasks.SyncContext.ClearAsync;
            encoding = (encoding ?? Encoding.UTF8);
            if (stream == null) {
                throw new System.ArgumentNullException("stream");
            }
            Commission instance;
            using (var reader = new StreamReader(stream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 8192, leaveOpen: true))
            {
                instance = Commission.CreateFrom(await reader.ReadToEndAsync());
            }
            instance.__Load(null, false);
            return instance;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static Commission CreateFrom(Neon.Net.JsonResponse response) {
            if (response == null) {
                throw new System.ArgumentNullException("response");
            }
            // A null JsonText reaches the string overload and throws ArgumentNullException from
            // there.
            return Commission.CreateFrom(response.JsonText);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static bool SameTypeAs(Neon.Data.IPersistableType instance) {
            if (instance == null) {
                return false;
            }
            // Compares the instance's type tag with "co". A null instance gives false instead of
            // throwing.
            return instance.__T == PersistedType;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static string CreateKey(params object[] args) {
            return Neon.Data.RoundtripDataHelper.GetPersistedKey(PersistedType, args);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static bool operator ==(Commission value1, Commission value2) {
            if ((((object)value1) == null) == ((object)value2 == null)) {
                return !(object.ReferenceEquals(value1, null))?value1.Equals(value2):true;
            }
            return false;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public static bool operator !=(Commission value1, Commission value2) {
            return !(value1 == value2);
        }
        /// <summary>
        /// The document type identifier constant for documents of this type.
        /// </summary>
        public const string PersistedType = "co";
        /// <summary>
        /// __O is the backing document rather than a serialized member. It can hold keys beyond Id,
        /// Type, Value and __T, and those keys persist because __Save overwrites only its own.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute()]
        public Newtonsoft.Json.Linq.JObject __O { get; set; }
        [System.Diagnostics.DebuggerStepThrough()]
        public Commission() {
            __T = PersistedType;
            // Starts with an empty document. __T is cached as "co", so the getter never reads the
            // empty __O.
            __O = new Newtonsoft.Json.Linq.JObject();

        }
        [System.Diagnostics.DebuggerStepThrough()]
        protected Commission(Newtonsoft.Json.Linq.JObject jObject) {
            __T = PersistedType;
            // Stores the caller's JObject by reference, so a later __Save writes into that same
            // object.
            __O = jObject;

        }
        /// <summary>
        /// Required.Always means the Id key must be present when this type is deserialized by
        /// Json.NET.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName="Id", DefaultValueHandling=Newtonsoft.Json.DefaultValueHandling.Include, Required=Newtonsoft.Json.Required.Always, Order=0)]
        public string Id {
            get {
                return this.__Id;
            }
            set {
                // Strings compare by value, so assigning an equal string raises no
                // PropertyChanged.
                if (value != this.__Id) {
                    this.__Id = value;
                    this.RaisePropertyChanged("Id");
                }
        
            }
        }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName="Type", DefaultValueHandling=Newtonsoft.Json.DefaultValueHandling.Include, Required=Newtonsoft.Json.Required.Always, Order=0)]
        public CommissionType Type {
            get {
                return this.__Type;
            }
            set {
                if (!object.Equals(value, this.__Type)) {
                    this.__Type = value;
                    this.RaisePropertyChanged("Type");
                }
        
            }
        }
        /// <summary>
        /// Value is optional. __Save removes the key when Value is null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName="Value", DefaultValueHandling=Newtonsoft.Json.DefaultValueHandling.Ignore, Required=Newtonsoft.Json.Required.Default, Order=0)]
        public System.Nullable<int> Value {
            get {
                return this.__Value;
            }
            set {
                if (value != this.__Value) {
                    this.__Value = value;
                    this.RaisePropertyChanged("Value");
                }
        
            }
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public virtual void __Load(Newtonsoft.Json.Linq.JObject source = null, bool isDerived = false) {
            // A null source keeps the current __O, which lets __Load re-read an existing document.
            if (source != null) {
                this.__O = source;
            }
            if ((this.__O == null)) {
                this.__O = new Newtonsoft.Json.Linq.JObject();
            }
            // A missing key leaves the current property value as it is. Loading into an existing
            // instance therefore does not reset fields absent from the JSON.
            var property = this.__O.Property("Id");
            if ((property != null)) {
                this.Id = ((string)(property.Value));
            }
            property = this.__O.Property("Type");
            if ((property != null)) {
                this.Type = property.Value.ToObject<CommissionType>(Neon.Data.RoundtripDataHelper.Serializer);
            }
            property = this.__O.Property("Value");
            if ((property != null)) {
                this.Value = property.Value.ToObject<System.Nullable<int>>(Neon.Data.RoundtripDataHelper.Serializer);
            }
            // When isDerived is true, the "__T" check and the assignment to __T are both skipped.
            if ((isDerived == false)) {
                property = this.__O.Property("__T");
                if ((property == null)) {
                    throw new System.ArgumentNullException("[Commission.__T] property is required when deserializing.");
                }
                this.__T = ((string)(property.Value));
            }
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public virtual Newtonsoft.Json.Linq.JObject __Save() {
            if ((this.__O == null)) {
                this.__O = new Newtonsoft.Json.Linq.JObject();
            }
            // Only these keys are overwritten. Other keys already in __O are kept.
            this.__O["Id"] = this.Id;
            this.__O["Type"] = Neon.Data.RoundtripDataHelper.FromObject(this.Type, typeof(Commission), "Type");
            // A null Value removes the key rather than writing a JSON null. For example, after
            // setting Value from 5 to null, the saved JSON has no "Value" key.
            if (!this.Value.HasValue) {
                if ((this.__O.Property("Value") != null)) {
                    this.__O.Remove("Value");
                }
        
            }
            else {
                this.__O["Value"] = Neon.Data.RoundtripDataHelper.FromObject(this.Value, typeof(Commission), "Value");
            }
            // The tag written is always PersistedType, even if __T was set to something else.
            this.__O["__T"] = PersistedType;
            return this.__O;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public override string ToString() {
            // Calling __Save changes __O, so ToString also brings the backing document up to date
            // with the properties.
            this.__Save();
            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public string ToString(bool indented) {
            this.__Save();
            return Neon.Data.RoundtripDataHelper.Serialize(this.__O, (indented == false) ? Newtonsoft.Json.Formatting.None : Newtonsoft.Json.Formatting.Indented);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public Newtonsoft.Json.Linq.JObject ToJObject() {
            this.__Save();
            // Returns a deep copy, so edits to the result do not reach this instance.
            return Neon.Data.RoundtripDataHelper.DeepClone(this.__O);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public virtual byte[] ToBytes() {
            this.__Save();
            return Encoding.UTF8.GetBytes(Neon.Data.RoundtripDataHelper.Serialize(this.__O, Newtonsoft.Json.Formatting.None));
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public Commission DeepClone() {
            this.__Save();
            // CreateFrom(JObject) requires "__T", which the __Save call just wrote.
            return Commission.CreateFrom(Neon.Data.RoundtripDataHelper.DeepClone(this.__O));
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public T ToDerived<T>(bool noClone = false) where T : Commission, Neon.Data.IRoundtripData {
            this.__Save();
            // With noClone true, the new object and this one share the same __O, so changes saved
            // by either show up in the other.
            return Neon.Data.RoundtripDataFactory.CreateFrom<T>((noClone == false) ? Neon.Data.RoundtripDataHelper.DeepClone(this.__O) : this.__O);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public override bool Equals(object obj) {
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            var instance = (obj as Commission);
            if (object.ReferenceEquals(instance, null)) {
                return false;
            }
            // Both sides are saved so that the comparison covers current property values plus any
            // extra keys. Two objects with the same Id, Type and Value are unequal if only one
            // carries an extra key.
            this.__Save();
            instance.__Save();
            return Newtonsoft.Json.Linq.JToken.DeepEquals(this.__O, instance.__O);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public override int GetHashCode() {
            // Only Id feeds the hash. Objects that are equal by JSON have the same Id, so they
            // hash alike, but changing Id changes the hash.
            int hashCode = 0;
            if ((this.Id != null)) {
                hashCode = (hashCode ^ this.Id.GetHashCode());
            }
            return hashCode;
        }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName="__T", DefaultValueHandling=Newtonsoft.Json.DefaultValueHandling.Include, Required=Newtonsoft.Json.Required.Default, Order=0)]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public string __T {
            get {
                // Lookup order is the cached value, then the "__T" key in __O, then "co".
                if ((cachedT != null)) {
                    return cachedT;
                }
                cachedT = ((string)(this.__O["__T"]));
                if ((cachedT != null)) {
                    return cachedT;
                }
                return PersistedType;
            }
            set {
                cachedT = value;
            }
        }
        private string cachedT = null;
        private string __Id;
        private CommissionType __Type;
        private System.Nullable<int> __Value;
        [System.Diagnostics.DebuggerStepThrough()]
        public string GetKey() {
            // The key is built from PersistedType plus Id, so a null Id cannot form a key.
            if ((this.Id == null)) {
                throw new System.NotSupportedException("Persistence key property [Id] cannot be NULL.");
            }
            return Neon.Data.RoundtripDataHelper.GetPersistedKey(PersistedType, new object[] {
                        this.Id});
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public virtual void WriteJsonTo(Stream stream) {
            this.__Save();
            // Disposing the JsonTextWriter also disposes the StreamWriter, which leaves the
            // caller's stream open, like WriteJsonToAsync.
            using (var writer = new Newtonsoft.Json.JsonTextWriter(new StreamWriter(stream, leaveOpen: true)))
            {
                // JsonTextWriter writes unindented JSON by default, and StreamWriter defaults to
                // UTF-8.
                this.__O.WriteTo(writer);
            }
        }
        [System.Diagnostics.DebuggerStepThrough()]
        public virtual async Task WriteJsonToAsync(Stream stream) {
            await Neon.Tasks.SyncContext.ClearAsync;
            this.__Save();
            // JObject.ToString() produces indented JSON, so this output is formatted differently
            // from WriteJsonTo and ToBytes, though it is also UTF-8.
            await stream.WriteAsync(Encoding.UTF8.GetBytes(this.__O.ToString()));
        }
        /// <summary>
        /// Implements the Couchbase lite query filter for documents of type [co].
        /// </summary>

        private class CommissionFilter : Couchbase.Linq.Filters.IDocumentFilter<Commission> {
            /// <summary>
            /// Holds the lambda p =&gt; p.__T == "co". It is built once, in the static constructor.
            /// </summary>
            private static System.Linq.Expressions.Expression<System.Func<Commission, bool>> whereExpression;
            static CommissionFilter() {
                var instanceParam = System.Linq.Expressions.Expression.Parameter(typeof(Commission), "p");
                whereExpression = System.Linq.Expressions.Expression.Lambda<System.Func<Commission, bool>>(System.Linq.Expressions.Expression.Equal(System.Linq.Expressions.Expression.PropertyOrField(instanceParam, "__T"), System.Linq.Expressions.Expression.Constant(PersistedType)), instanceParam);
            }
            public int Priority { get; set; }
            public System.Linq.IQueryable<Commission> ApplyFilter(System.Linq.IQueryable<Commission> source) {
                // Appends the type-tag condition to whatever query it is given.
                return source.Where(whereExpression);
            }
        }
    }
}
