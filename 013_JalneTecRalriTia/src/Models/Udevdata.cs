/*
 * Volume entry keyed udevdata: its driver name and its driver options.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Udevdata
    {
        [JsonProperty("driver")]
        public string Driver { get; set; }

        [JsonProperty("driver_opts")]
        public DriverOpts DriverOpts { get; set; }
    }
}
