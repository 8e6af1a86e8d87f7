/*
 * Mirrors FixtureRange for the exchange format, copying the same eight fields in each direction.
 * The JsonProperty settings keep the JSON small: null optional values and a false Inverted are
 * left out, while Start and End are always written.
 */
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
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
            Continuous = source.Continuous;
            SwitchOn = source.SwitchOn;
            Inverted = source.Inverted;
            Color = source.Color;
        }

        public byte Start { get; set; }
        public byte End { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Default { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Continuous { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? SwitchOn { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore omits Inverted when it is false, and a missing Inverted
        /// reads back as false.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool Inverted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Color { get; set; }

        /// <summary>
        /// Builds a new FixtureRange on every call, so changing the result does not touch this
        /// object.
        /// </summary>
        public FixtureRange GetFixtureRange()
        {
            return new FixtureRange
            {
                Start = this.Start,
                End = this.End,
                Name = this.Name,
                Default = this.Default,
                Continuous = this.Continuous,
                SwitchOn = this.SwitchOn,
                Inverted = this.Inverted,
                Color = this.Color
            };
        }
    }
}
