using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models
{
    /// <summary>
    /// Payload for changing the service name on the device
    /// </summary>
    public class BalenaServiceName
    {
        /// <summary>
        /// ImageId and Force are left out when null; the service name is always sent.
        /// </summary>
        [JsonProperty("imageId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ImageId { get; set; }
        
        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }
        
        [JsonProperty("force", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Force { get; set; }
    }
}
