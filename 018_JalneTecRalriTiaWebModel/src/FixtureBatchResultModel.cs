/*
 * Outcome of a fixture batch: changed count and IDs not found.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureBatchResultModel
   {
      public int Changed { get; set; }

      public List<int> NotFound { get; set; } = new List<int>();
   }
}
