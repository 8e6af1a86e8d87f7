using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
///    Request to apply an effect (or release the fixture-level one) on a fixture subset.
/// </summary>
public class FixtureEffectBatchRequest
{
   /// <summary>
   /// Null unless sent; unlike the fixture batch requests, there is no empty-list default.
   /// </summary>
   public IList<int> FixtureInstanceIds { get; set; }

   /// <summary>
   ///    The effect to run; null releases the fixture-level effect.
   /// </summary>
   public int? EffectId { get; set; }
}
