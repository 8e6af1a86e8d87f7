/*
 * Maps a FixtureProfile and its personalities to an exchange form and back. Each personality goes
 * through ExternalPersonality, which passes channels and ranges further down the same way. Scalar
 * fields are copied straight across. Only the dimmer curve changes form: DimmerCurves turns it
 * into a wire-name string on the way out and parses it back on the way in.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    public class ExternalFixtureProfile
    {
        public ExternalFixtureProfile(){}

        public ExternalFixtureProfile(FixtureProfile source)
        {
            ExternalId = source.ExternalId;
            Manufacturer = source.Manufacturer;
            Name = source.Name;
            // Personalities must be non-null. Each one is converted together with its channels.
            Personalities =source.Personalities.Select(x=> new ExternalPersonality(x)).ToList();
            PanTime = source.PanTime;
            TiltRange = source.TiltRange;
            TiltCenter = source.TiltCenter;
            Comments = source.Comments;
            TiltTime = source.TiltTime;
            BeamSpread = source.BeamSpread;
            PanRange = source.PanRange;
            // The enum's default value is written as null, so the JsonProperty setting on
            // DimmerCurve leaves the field out of the JSON entirely.
            DimmerCurve = source.DimmerCurve == default(DimmerCurve)
                ? null
                : DimmerCurves.ToWireName(source.DimmerCurve);
        }

        public string? ExternalId { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public IList<ExternalPersonality> Personalities { get; set; }
        public decimal? PanTime { get; set; }
        public decimal? TiltRange { get; set; }
        public decimal? TiltCenter { get; set; }
        public string? Comments { get;set; }
        public decimal? TiltTime { get; set; }
        public decimal? BeamSpread { get; set; }
        public decimal? PanRange { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? DimmerCurve { get; set; }

        public FixtureProfile GetFixtureProfile()
        {
            // A null DimmerCurve, or any string for which DimmerCurves.Parse returns null, becomes
            // default(DimmerCurve), the same value the constructor writes as null. Personalities
            // must be non-null here as well.
            return new FixtureProfile
            {
                ExternalId = this.ExternalId,
                Manufacturer = this.Manufacturer,
                Name = this.Name,
                Personalities = this.Personalities.Select(x => x.GetPersonality()).ToList(),
                PanTime = this.PanTime,
                TiltRange = this.TiltRange,
                TiltCenter = this.TiltCenter,
                Comments = this.Comments,
                TiltTime = this.TiltTime,
                BeamSpread = this.BeamSpread,
                PanRange = this.PanRange,
                DimmerCurve = DimmerCurves.Parse(this.DimmerCurve).GetValueOrDefault()
            };
        }
    }
}
