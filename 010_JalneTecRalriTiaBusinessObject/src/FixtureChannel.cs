using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// One DMX channel offset within a personality, together with the function ranges it carries.
    /// </summary>
    public class FixtureChannel
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }

        public int Channel { get; set; }

        public List<FixtureChannelRangeInt> Ranges { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public byte? FallbackValue { get; set; }

        /// <summary>
        /// True when the channel carries more than one function, ignoring ranges that only
        /// differ by the beam they are assigned to.
        /// </summary>
        public bool IsMultiFunction()
        {
            // When Ranges is null, empty or has a single entry, the channel never counts as
            // multi-function.
            if (Ranges == null || Ranges.Count <= 1)
            {
                return false;
            }

            var first = Ranges[0];
            // A first range with no beam means the ranges cannot be a per-beam copy of one
            // another, so the channel counts as multi-function.
            if (!first.Beam.HasValue)
            {
                return true;
            }

            for (int i = 1; i < Ranges.Count; i++)
            {
                // Any range without a beam, or one that differs from the first in anything but its
                // beam, makes the channel multi-function.
                if (!Ranges[i].Beam.HasValue || !Ranges[i].IsSameExceptBeam(first))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
