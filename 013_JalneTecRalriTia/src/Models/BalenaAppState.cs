/*
 * Newtonsoft.Json binding for the local application-state reply: a string-keyed dictionary maps to
 * Service entries, each holding its own string-keyed dictionary of ServiceStatus, next to the
 * top-level commit.
 */
namespace JalneTec.RalriTia.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Balena's message for querying the application state on the local device
    /// </summary>
    public class BalenaAppState
    {
        [JsonProperty("local")]
        public Dictionary<string, Service> LocalServices { get; set; }
        
        [JsonProperty("commit")]
        public string Commit { get; set; }
        
        public class Service
        {
            [JsonProperty("services")]
            public Dictionary<string, ServiceStatus> Services { get; set; }
        }

        public class ServiceStatus
        {
            [JsonProperty("status")]
            public string Status { get; set; }
            
            [JsonProperty("releaseId")]
            public long ReleaseId { get; set; }
            
            /// <summary>
            /// Typed object so that any JSON token, including null or a number, binds here without
            /// a type error.
            /// </summary>
            [JsonProperty("download_progress")]
            public object DownloadProgress { get; set; }
        }
    }
}
