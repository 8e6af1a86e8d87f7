using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Exchange-format form of a FixtureChannel, where functions are written as enum names instead
    /// of numbers.
    /// </summary>
    public class ExternalFixtureChannel
    {
        public ExternalFixtureChannel() { }
        /// <summary>
        /// Name and FallbackValue are not copied, so they are lost when a channel is exported and
        /// read back in.
        /// </summary>
        public ExternalFixtureChannel(FixtureChannel source)
        {
            Channel = source.Channel;
            Ranges = source.Ranges.Select(x => new ExternalFixtureFunctionRange(x.Function, x.Range, x.IsFine) { Beam = x.Beam }).ToList();
        }

        public int Channel { get; set; }
        public List<ExternalFixtureFunctionRange> Ranges { get; set; }

        public FixtureChannel GetFixtureChannel()
        {
            // Enum.Parse ignores case and throws when a function name does not match any
            // FixtureFunctions member.
            return new FixtureChannel
            {
                Channel = Channel,
                Ranges =
                    Ranges.Select(x => new FixtureChannelRangeInt(Enum.Parse<FixtureFunctions>(x.Function, true),
                        x.Range.GetFixtureRange(), x.IsFine) { Beam = x.Beam }).ToList(),
            };
        }
    }
}
