/*
 * Services map of the composition; only the service keyed main is read.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Services
    {
        [JsonProperty("main")]
        public Main Main { get; set; }
    }
}
