using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Represents beam configuration for compound fixtures.
    /// </summary>
    public class FixtureBeams
    {
        public int Count { get; set; }

        public BeamLayout Layout { get; set; }

        /// <summary>
        /// Number of segments per row for BeamRows layout.
        /// </summary>
        public List<int>? RowSegments { get; set; }

        /// <summary>
        /// Number of beams per ring for BeamRings and SkyBurst layouts, ordered from innermost to outermost.
        /// </summary>
        public List<int>? BeamsByRing { get; set; }

        /// <summary>
        /// Makes new copies of the row and ring lists so that the clone does not share them with
        /// the original.
        /// </summary>
        public FixtureBeams Clone()
        {
            return new FixtureBeams
            {
                Count = this.Count,
                Layout = this.Layout,
                RowSegments = this.RowSegments?.ToList(),
                BeamsByRing = this.BeamsByRing?.ToList(),
            };
        }
    }
}
