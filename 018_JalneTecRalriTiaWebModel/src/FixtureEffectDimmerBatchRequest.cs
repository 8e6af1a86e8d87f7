using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
///    Request to set the particle-dimmer factor, 0..1, on a fixture subset.
/// </summary>
public class FixtureEffectDimmerBatchRequest
{
   public IList<int> FixtureInstanceIds { get; set; }

   /// <summary>
   /// Factor in 0..1, e.g. 0.5 for half. The range is not enforced here.
   /// </summary>
   public double Value { get; set; }
}
