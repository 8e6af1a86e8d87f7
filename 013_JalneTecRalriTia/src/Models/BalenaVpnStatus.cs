/*
 * Binds the VPN status reply: a status string and a nested VpnInfo with separate enabled and
 * connected flags.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    
    public class BalenaVpnStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        
        [JsonProperty("vpn")]
        public VpnInfo Vpn { get; set; }
        
        public class VpnInfo
        {
            /// <summary>
            /// Enabled and Connected are independent flags; a missing key leaves either one false.
            /// </summary>
            [JsonProperty("enabled")]
            public bool Enabled { get; set; }
            
            [JsonProperty("connected")]
            public bool Connected { get; set; }
        }
    }
}
