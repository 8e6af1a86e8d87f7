/*
 * Binds a reply that carries only a status string and a version string.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    
    public class BalenaStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
