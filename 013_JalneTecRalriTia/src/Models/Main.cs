/*
 * Definition of the composed service keyed main: build settings, port mappings, exposed ports,
 * labels, restart policy, volume mounts, privileged flag and network mode.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class Main
    {
        [JsonProperty("tty")]
        public bool Tty { get; set; }

        [JsonProperty("build")]
        public Build Build { get; set; }

        /// <summary>
        /// Ports binds as strings while Expose below binds as longs, so a port-mapping entry and an
        /// exposed port are held in different forms.
        /// </summary>
        [JsonProperty("ports")]
        public List<string> Ports { get; set; }

        [JsonProperty("expose")]
        public List<long> Expose { get; set; }

        [JsonProperty("labels")]
        public Labels Labels { get; set; }

        [JsonProperty("restart")]
        public string Restart { get; set; }

        [JsonProperty("volumes")]
        public List<string> Volumes { get; set; }

        [JsonProperty("privileged")]
        public bool Privileged { get; set; }

        [JsonProperty("network_mode")]
        public string NetworkMode { get; set; }
    }
}
