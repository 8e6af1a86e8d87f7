/*
 * JSON shape of an application record from the Balena API, holding its numeric id and the releases
 * it owns.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Models
{
    /// <summary>
    /// Application wrapper for backward compatibility
    /// </summary>
    public class BalenaApplication
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("owns__release")]
        public IList<BalenaRelease> OwnsRelease { get; set; }
    }
}
