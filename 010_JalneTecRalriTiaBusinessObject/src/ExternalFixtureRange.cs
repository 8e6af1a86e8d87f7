using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Exchange-format copy of a FixtureRange that leaves out null optional fields.
    /// </summary>
    public class ExternalFixtureRange
    {
        public ExternalFixtureRange()
        {
        }
        /// <summary>
        /// Start is not copied here and is not set in GetFixtureRange, so it stays at its default
        /// of 0 in both directions.
        /// </summary>
        public ExternalFixtureRange(FixtureRange source)
        {
            End = source.End;
            Name = source.Name;
            Default = source.Default;
            SwitchOn = source.SwitchOn;
        }

        public byte Start { get; set; }
        public byte End { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Default { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? SwitchOn { get; set; }

        /// <summary>
        /// Only End, Name, Default and SwitchOn are carried over to the new FixtureRange.
        /// </summary>
        public FixtureRange GetFixtureRange()
        {
            return new FixtureRange
            {
                End = this.End,
                Name = this.Name,
                Default = this.Default,
                SwitchOn = this.SwitchOn
            };
        }
    }
}
