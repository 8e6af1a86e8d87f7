namespace JalneTec.RalriTia.Models
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

    /// <summary>
    /// Class holds the response from Balena when asking for the devices under the current user
    /// </summary>
    public class BalenaDeviceResponse
    {
        /// <summary>
        /// The device list sits under the "d" wrapper of the response.
        /// </summary>
        [JsonProperty("d")]
        public List<BalenaDevice> Devices { get; set; }
    }
}
