/*
 * Volumes section; resin-data binds to the empty Networks class, so only udevdata's contents are
 * kept.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Volumes
    {
        [JsonProperty("udevdata")]
        public Udevdata Udevdata { get; set; }

        [JsonProperty("resin-data")]
        public Networks ResinData { get; set; }
    }
}
