/*
 * Build section of a composed service: the context path and the Dockerfile name, bound by JSON
 * key.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Build
    {
        [JsonProperty("context")]
        public string Context { get; set; }

        [JsonProperty("dockerfile")]
        public string Dockerfile { get; set; }
    }
}
