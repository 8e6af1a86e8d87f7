/*
 * Top of the deserialized composition tree: a version string plus the volumes, networks and
 * services sections, each bound to its own model class by JSON key.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class BalenaComposition
    {
        [JsonProperty("version")]
        public string Version { get; set; }
        
        [JsonProperty("volumes")]
        public Volumes Volumes { get; set; }
        
        [JsonProperty("networks")]
        public Networks Networks { get; set; }
        
        [JsonProperty("services")]
        public Services Services { get; set; }
    }
}
