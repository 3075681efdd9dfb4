// Stand-in for Neon.Data: the round-trip data models' base types and helpers. A model keeps the
// JSON it was read from (__O), loads its properties from it (__Load) and writes them back
// (__Save), so keys it does not model survive a round trip.

using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Neon.Data
{
    /// <summary>
    /// Base of the models that raise <see cref="INotifyPropertyChanged.PropertyChanged"/>.
    /// </summary>
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A model backed by the JSON object it was read from.
    /// </summary>
    public interface IRoundtripData
    {
        JObject __O { get; set; }

        void __Load(JObject source = null, bool isDerived = false);

        JObject __Save();
    }

    /// <summary>
    /// A model that is stored with its type name.
    /// </summary>
    public interface IPersistableType
    {
        string __T { get; set; }
    }

    /// <summary>
    /// A model of type <typeparamref name="T"/> that is stored with its type name.
    /// </summary>
    public interface IPersistableType<T> : IPersistableType
    {
    }

    /// <summary>
    /// A generated service client.
    /// </summary>
    public interface IGeneratedServiceClient
    {
        string GeneratorVersion { get; }
    }

    /// <summary>
    /// Marks the members that a model's hash is computed from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HashSourceAttribute : Attribute
    {
    }

    /// <summary>
    /// Builds round-trip models from JSON objects.
    /// </summary>
    public static class RoundtripDataFactory
    {
        /// <summary>
        /// Creates a <typeparamref name="T"/> from a JSON object.
        /// </summary>
        public static T CreateFrom<T>(JObject jObject)
            where T : IRoundtripData
        {
            return (T)CreateFrom(typeof(T), jObject);
        }

        /// <summary>
        /// Creates a model of the given type through its <c>(JObject)</c> constructor, then loads it.
        /// </summary>
        public static object CreateFrom(Type type, JObject jObject)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(JObject) }, null);

            if (constructor == null)
            {
                throw new InvalidOperationException($"[{type.FullName}] has no (JObject) constructor.");
            }

            var instance = (IRoundtripData)constructor.Invoke(new object[] { jObject });

            instance.__Load();

            return instance;
        }
    }

    /// <summary>
    /// Serializes round-trip models as their JSON objects and reads them back through
    /// <see cref="RoundtripDataFactory"/>.
    /// </summary>
    public class RoundtripDataJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IRoundtripData).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ((IRoundtripData)value).__Save().WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            return RoundtripDataFactory.CreateFrom(objectType, JObject.Load(reader));
        }
    }

    /// <summary>
    /// The JSON settings and helpers the models use.
    /// </summary>
    public static class RoundtripDataHelper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings()
        {
            Converters        = { new StringEnumConverter(), new RoundtripDataJsonConverter() },
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.None
        };

        /// <summary>
        /// The serializer that reads and writes model properties.
        /// </summary>
        public static JsonSerializer Serializer { get; } = JsonSerializer.Create(settings);

        /// <summary>
        /// Serializes a value (a model as its JSON object).
        /// </summary>
        public static string Serialize(object value, Formatting formatting = Formatting.None)
        {
            return JsonConvert.SerializeObject(value, formatting, settings);
        }

        /// <summary>
        /// Deserializes JSON text.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>
        /// Returns a deep copy of a JSON object.
        /// </summary>
        public static JObject DeepClone(JObject value)
        {
            return (JObject)value?.DeepClone();
        }

        /// <summary>
        /// Converts the value of a model's property to a JSON token.
        /// </summary>
        public static JToken FromObject(object value, Type type, string property)
        {
            return value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
        }

        /// <summary>
        /// Returns the storage key of a model: its type followed by its key values, joined by "::".
        /// </summary>
        public static string GetPersistedKey(string type, params object[] keys)
        {
            return string.Join("::", new[] { type }.Concat(keys.Select(key => key?.ToString())));
        }
    }

    /// <summary>
    /// Entity helpers.
    /// </summary>
    public static class EntityHelper
    {
        /// <summary>
        /// Returns a new unique ID.
        /// </summary>
        public static string CreateUuid()
        {
            return Guid.NewGuid().ToString("d");
        }
    }
}
