namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// The payload that Balena uses to change the device name.
    /// </summary>
    public class BalenaDeviceName
    {
        /// <summary>
        /// Status is present in the reply; the request only needs the device name.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
        
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }
    }
}
