/*
 * Reference object for a linked resource; only its __id key is read into Id.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class BalenaId
    {
        [JsonProperty("__id")]
        public long Id { get; set; }
    }
}
