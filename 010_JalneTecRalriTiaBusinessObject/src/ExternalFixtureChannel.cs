/*
 * Converts a FixtureChannel to and from an exchange form serialized with Newtonsoft.Json, in which
 * each range's function is held as a string. The copy constructor reads a FixtureChannel, and
 * GetFixtureChannel builds a new one back, parsing each function name while ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    public class ExternalFixtureChannel
    {
        public ExternalFixtureChannel() { }
        public ExternalFixtureChannel(FixtureChannel source)
        {
            Name = source.Name;
            Channel = source.Channel;
            FallbackValue = source.FallbackValue;
            // Source Ranges must be non-null. Beam is set in the initializer because the range
            // constructor does not take it.
            Ranges = source.Ranges.Select(x => new ExternalFixtureFunctionRange(x.Function, x.Range, x.IsFine) { Beam = x.Beam }).ToList();
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }
        public int Channel { get; set; }
        public List<ExternalFixtureFunctionRange> Ranges { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public byte? FallbackValue { get; set; }

        public FixtureChannel GetFixtureChannel()
        {
            // Enum.Parse throws on a function name that matches no FixtureFunctions member, and
            // Ranges must be non-null here.
            return new FixtureChannel
            {
                Name = Name,
                Channel = Channel,
                FallbackValue = FallbackValue,
                Ranges =
                    Ranges.Select(x => new FixtureChannelRangeInt(Enum.Parse<FixtureFunctions>(x.Function, true),
                        x.Range.GetFixtureRange(), x.IsFine) { Beam = x.Beam }).ToList(),
            };
        }
    }
}
