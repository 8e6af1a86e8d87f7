/*
 * Host-config body wrapping a single network section under the key network.
 */
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models
{
    public class BalenaHostConfig
    {
        [JsonProperty("network")]
        public BalenaNetworkConfig Network { get; set; }

    }
}
