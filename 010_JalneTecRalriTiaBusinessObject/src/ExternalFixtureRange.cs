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
        /// Start is copied here and is set again in GetFixtureRange, so it is kept in both
        /// directions.
        /// </summary>
        public ExternalFixtureRange(FixtureRange source)
        {
            Start = source.Start;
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
        /// Only Start, End, Name, Default and SwitchOn are carried over to the new FixtureRange.
        /// </summary>
        public FixtureRange GetFixtureRange()
        {
            return new FixtureRange
            {
                Start = this.Start,
                End = this.End,
                Name = this.Name,
                Default = this.Default,
                SwitchOn = this.SwitchOn
            };
        }
    }
}
