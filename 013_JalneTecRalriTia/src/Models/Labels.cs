/*
 * Service labels from the composition, each bound from a dotted io.resin.features key; dotted
 * names are not valid C# identifiers, so each JsonProperty maps one key to a flat property. All
 * values are kept as strings.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Labels
    {
        [JsonProperty("io.resin.features.dbus")]
        public string IoResinFeaturesDbus { get; set; }

        [JsonProperty("io.resin.features.firmware")]
        public string IoResinFeaturesFirmware { get; set; }

        [JsonProperty("io.resin.features.resin-api")]
        public string IoResinFeaturesResinApi { get; set; }

        [JsonProperty("io.resin.features.kernel-modules")]
        public string IoResinFeaturesKernelModules { get; set; }

        [JsonProperty("io.resin.features.supervisor-api")]
        public string IoResinFeaturesSupervisorApi { get; set; }
    }
}
