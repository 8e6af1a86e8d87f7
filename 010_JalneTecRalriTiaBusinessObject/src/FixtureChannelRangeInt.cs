/*
 * Pairs a fixture function with its range, fine flag and optional beam.
 * FixtureChannel.IsMultiFunction uses IsSameExceptBeam to treat copies that differ only by beam as
 * one function.
 */
using System;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    public class FixtureChannelRangeInt
    {
        public FixtureChannelRangeInt() { }

        public FixtureChannelRangeInt(FixtureFunctions function, FixtureRange range, bool isFine = false)
        {
            Function = function;
            Range = range;
            IsFine = isFine;
        }

        public FixtureFunctions Function { get; set; }

        public FixtureRange Range { get; set; }

        /// <summary>
        /// A false IsFine is omitted from the JSON and reads back as false.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsFine { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Beam { get; set; }

        /// <summary>
        /// Compares only the Start, End and Name of the ranges, not fields such as Color or
        /// Inverted. Both Range values must be non-null.
        /// </summary>
        public bool IsSameExceptBeam(FixtureChannelRangeInt other)
        {
            return Function == other.Function
                && IsFine == other.IsFine
                && Range.Start == other.Range.Start
                && Range.End == other.Range.End
                && Range.Name == other.Range.Name;
        }
    }
}
