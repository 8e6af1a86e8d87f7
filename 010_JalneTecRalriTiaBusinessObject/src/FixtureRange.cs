/*
 * Maps a normalized level onto a byte range of a fixture channel, with optional name, colour and
 * behaviour flags that are omitted from JSON when unset.
 */
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    public class FixtureRange
    {
        public byte Start { get; set; }
        public byte End { get; set; } = 255;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Default { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Continuous { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? SwitchOn { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool Inverted { get; set; } = false;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Color {  get; set; }
        /// <summary>
        /// Linear scale cast to byte, which drops the fraction: over 10 to 20, an input of 0.55
        /// gives 15.5, then 15.
        /// </summary>
        public byte GetValue(double input)
        {
            return (byte)(Start + (input * (End - Start)));
        }
    }
}
