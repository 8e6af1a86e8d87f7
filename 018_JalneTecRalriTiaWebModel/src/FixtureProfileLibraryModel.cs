/*
 * Library listing entry for a fixture profile: identity, manufacturer, name, source, number of
 * fixtures using it, and a name and channel-count summary per personality.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureProfileLibraryModel
   {
      public int FixtureProfileId { get; set; }

      public string Manufacturer { get; set; }

      public string Name { get; set; }

      public string Source { get; set; }

      public int FixtureCount { get; set; }

      public List<FixturePersonalitySummaryModel> Personalities { get; set; } = new List<FixturePersonalitySummaryModel>();
   }
}
