/*
 * Binds the device-info reply: API port, address, running commit, status text, OS and supervisor
 * versions, and three update flags.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Balena's info object returned from getting the device info
    /// </summary>
    public class BalenaDeviceInfo
    {
        [JsonProperty("api_port")]
        public long ApiPort { get; set; }
        
        [JsonProperty("ip_address")]
        public string IpAddress { get; set; }
        
        [JsonProperty("commit")]
        public string Commit { get; set; }
        
        [JsonProperty("status")]
        public string Status { get; set; }
        
        /// <summary>
        /// Nullable int, so a JSON null binds as null instead of failing as it would on a plain
        /// int.
        /// </summary>
        [JsonProperty("download_progress")]
        public int? DownloadProgress { get; set; }
        
        [JsonProperty("os_version")]
        public string OsVersion { get; set; }

        [JsonProperty("supervisor_version")]
        public string SupervisorVersion { get; set; }

        /// <summary>
        /// Pending, downloaded and failed are separate booleans, so more than one can be true at
        /// once; nothing here ties them together.
        /// </summary>
        [JsonProperty("update_pending")]
        public bool UpdatePending { get; set; }

        [JsonProperty("update_downloaded")]
        public bool UpdateDownloaded { get; set; }

        [JsonProperty("update_failed")]
        public bool UpdateFailed { get; set; }
    }
}
