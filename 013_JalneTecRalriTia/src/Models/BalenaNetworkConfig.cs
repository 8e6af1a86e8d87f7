/*
 * Network section of the host config; proxy and hostname are left out of the JSON when null, so a
 * body can set one without sending the other.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Balena network configuration object
    /// </summary>
    public class BalenaNetworkConfig
    {
        [JsonProperty("proxy", NullValueHandling = NullValueHandling.Ignore)]
        public BalenaProxyConfig Proxy { get; set; }
        
        [JsonProperty("hostname", NullValueHandling = NullValueHandling.Ignore)]
        public string Hostname { get; set; }
        
        /// <summary>
        /// A plain bool with no null skipping, so it is written on every serialization, as false
        /// when unset.
        /// </summary>
        [JsonProperty("force")]
        public bool Force { get; set; }
    }
}
