/*
 * Driver options of a composition volume, bound from the keys o, type and device; all three are
 * plain strings.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class DriverOpts
    {
        [JsonProperty("o")]
        public string O { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("device")]
        public string Device { get; set; }
    }
}
