using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject.JsonProfile;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Source defaults to "LIBRARY" when not set. UsedBy and Adjustments start empty, while Document
   /// is null unless assigned.
   /// </summary>
   public class FixtureProfileEditModel
   {
      public int FixtureProfileId { get; set; }

      public string Source { get; set; } = "LIBRARY";

      public string ExternalId { get; set; }

      public int FixtureCount { get; set; }

      public JsonProfileDocument Document { get; set; }

      /// <summary>
      ///    The sites and fixtures that use this profile — also the blast radius of any change.
      /// </summary>
      public List<FixtureProfileUsageModel> UsedBy { get; set; } = new List<FixtureProfileUsageModel>();

      /// <summary>
      ///    The standard adjustments available on the profile's channels (quick fixes).
      /// </summary>
      public List<string> Adjustments { get; set; } = new List<string>();
   }
}
