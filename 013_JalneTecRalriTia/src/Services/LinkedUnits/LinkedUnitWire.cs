using JalneTec.RalriTia.BusinessObject;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// Codec for linked unit link messages: JSON in both directions, using the shared wire settings.
    /// </summary>
    public static class LinkedUnitWire
    {
        /// <summary>
        /// Content type of link messages.
        /// </summary>
        public const string ContentType = "application/json";

        /// <summary>
        /// Serializes a message to the JSON text that goes over the wire.
        /// </summary>
        public static string Serialize(object value)
        {
            // Every link message goes through the shared wire settings, so both ends must use the
            // same settings to read each other.
            return JsonConvert.SerializeObject(value, WireJsonSettings.JsonSerializerSettings);
        }

        /// <summary>
        /// Deserializes a message received from the link.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, WireJsonSettings.JsonSerializerSettings);
        }

        /// <summary>
        /// Deserializes a message received from the link into the given type.
        /// </summary>
        public static object Deserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, WireJsonSettings.JsonSerializerSettings);
        }
    }
}
