/*
 * Compact fixture profile: identity, manufacturer, name, personality names, and a dimmer curve.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureProfileModel
   {
      public int FixtureProfileId { get; set; }

      public string Manufacturer { get; set; }

      public string Name { get; set; }

      public List<string> Personalities { get; set; } = new List<string>();

      /// <summary>
      /// Defaults to "LINEAR" when no curve is set.
      /// </summary>
      public string DimmerCurve { get; set; } = "LINEAR";
   }
}
