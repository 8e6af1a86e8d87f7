/*
 * Request that sets one enabled state on listed fixture instances.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureBatchEnabledRequest
   {
      public bool Enabled { get; set; }

      public List<int> FixtureInstanceIds { get; set; } = new List<int>();
   }
}
