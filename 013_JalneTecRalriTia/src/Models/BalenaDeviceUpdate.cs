namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Class to force set the release
    /// </summary>
    public class BalenaDeviceUpdate
    {
        /// <summary>
        /// Null is still written, which sends an explicit empty release link.
        /// </summary>
        [JsonProperty("should_be_running__release")]
        public long? ShouldBeRunningRelease { get; set; }
    }
}
