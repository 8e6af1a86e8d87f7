/*
 * Wraps a release query reply, whose list arrives under the key d.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Models
{
    public class BalenaReleaseResponse
    {
        [JsonProperty("d")]
        public List<BalenaRelease> Releases { get; set; }
    }
}
