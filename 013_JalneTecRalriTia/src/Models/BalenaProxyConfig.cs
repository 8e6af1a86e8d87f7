/*
 * Proxy settings for the network config; every member skips null on write, so only the settings
 * that hold a value reach the JSON body.
 */
namespace JalneTec.RalriTia.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    
    /// <summary>
    /// Balena proxy network configuration
    /// </summary>
    public class BalenaProxyConfig
    {
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }
        
        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public string Ip { get; set; }
        
        /// <summary>
        /// Nullable so that an unset port is omitted instead of being written as 0.
        /// </summary>
        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public long? Port { get; set; }
        
        [JsonProperty("login", NullValueHandling = NullValueHandling.Ignore)]
        public string Login { get; set; }
        
        [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }
        
        /// <summary>
        /// Serializes to a JSON array of strings; an empty list is still written, because only null
        /// is skipped.
        /// </summary>
        [JsonProperty("noProxy", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> NoProxy { get; set; }
        
        [JsonProperty("dns", NullValueHandling = NullValueHandling.Ignore)]
        public string Dns { get; set; }
    }
}
