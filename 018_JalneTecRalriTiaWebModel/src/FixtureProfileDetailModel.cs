using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Detail view of one profile. UsedBy and Personalities start empty, while Beams stays null when
   /// the fixture declares no geometry.
   /// </summary>
   public class FixtureProfileDetailModel
   {
      public int FixtureProfileId { get; set; }

      public string Manufacturer { get; set; }

      public string Name { get; set; }

      public string Source { get; set; }

      /// <summary>
      /// A plain count, set separately from the UsedBy list.
      /// </summary>
      public int FixtureCount { get; set; }

      public string ExternalId { get; set; }

      public string Comments { get; set; }

      /// <summary>
      ///    The fixture type class of the profile (FIXTURE, ATMO, PIXTURE, NISE, CONE, SCATTER),
      ///    shown as a badge on the detail header.
      /// </summary>
      public string FixtureType { get; set; }

      /// <summary>
      ///    The beam geometry of the fixture, shown alongside the channel map, or
      ///    null when the fixture does not declare one.
      /// </summary>
      public FixtureBeamsDetailModel Beams { get; set; }

      /// <summary>
      ///    The sites and fixtures this profile is used in — lets the user gauge
      ///    how far a change (or a purge) reaches.
      /// </summary>
      public List<FixtureProfileUsageModel> UsedBy { get; set; } = new List<FixtureProfileUsageModel>();

      public List<FixturePersonalityDetailModel> Personalities { get; set; } = new List<FixturePersonalityDetailModel>();
   }
}
