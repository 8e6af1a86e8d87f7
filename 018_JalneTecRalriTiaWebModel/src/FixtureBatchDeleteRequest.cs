/*
 * Request body listing the fixture instance IDs to delete.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureBatchDeleteRequest
   {
      public List<int> FixtureInstanceIds { get; set; } = new List<int>();
   }
}
