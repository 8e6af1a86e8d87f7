/*
 * Request body for a device tag write; device and tag_key are left out of the JSON when null,
 * while value has no per-property setting and follows the serializer's null handling.
 */
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models
{
    public class BalenaDeviceTagUpdate
    {
        [JsonProperty("device", NullValueHandling = NullValueHandling.Ignore)]
        public long? DeviceId { get; set; }

        [JsonProperty("tag_key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
