using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    The beam geometry of a fixture, shown alongside the DMX channel map.
   /// </summary>
   public class FixtureBeamsDetailModel
   {
      /// <summary>
      /// Total beam count. For a grid, RowSegments such as [4, 4, 4] sums to it, here 12.
      /// </summary>
      public int Count { get; set; }

      /// <summary>
      ///    How the beams are arranged ("CIRCULAR" or "GRID").
      /// </summary>
      public string Layout { get; set; }

      /// <summary>
      ///    For a grid, the beam count of each row (bottom-up); null for a circular ring.
      /// </summary>
      public List<int> RowSegments { get; set; }

      /// <summary>
      ///    For a circular ring, the beam count of each ring (inner-out); null for a grid.
      /// </summary>
      public List<int> BeamsByRing { get; set; }
   }
}
