/*
 * Stores the function as its enum name so the JSON carries text, and turns it back into typed
 * values on request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Exchange-format pairing of a function name with its range, fine flag and beam.
    /// </summary>
    public class ExternalFixtureFunctionRange
    {
        public ExternalFixtureFunctionRange() { }

        public ExternalFixtureFunctionRange(FixtureFunctions function, FixtureRange range, bool isFine)
        {
            // ToString gives the member name, which GetFixtureChannel reads back with Enum.Parse
            // while ignoring case.
            Function = function.ToString();
            Range = new ExternalFixtureRange(range);
            IsFine = isFine;
        }

        public string Function { get; set; }
        public ExternalFixtureRange Range { get; set; }
        public bool IsFine { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Beam { get; set; }

        public (FixtureFunctions Function, FixtureRange Range, bool IsFine) GetFixtureChannel()
        {
            // Beam is not part of the returned tuple, and Range must be non-null.
            return (Enum.Parse<FixtureFunctions>(Function, true), Range.GetFixtureRange(), IsFine);
        }
    }
}
