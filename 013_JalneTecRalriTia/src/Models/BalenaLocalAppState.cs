namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Balena's application state on the local device
    /// </summary>
    public class BalenaLocalAppState
    {
        /// <summary>
        /// Only the running commit is read from the local state.
        /// </summary>
        [JsonProperty("commit")]
        public string Commit { get; set; }
    }
}
