namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    One fixture instance that uses a given profile — shown in the profile detail, and
   ///    used to gauge the blast radius of a change or a purge.
   /// </summary>
   public class FixtureProfileUsageModel
   {
      /// <summary>
      /// One row per fixture instance, so a profile used by three fixtures yields three rows.
      /// </summary>
      public int FixtureInstanceId { get; set; }

      public string Code { get; set; }

      public string Name { get; set; }

      public string Personality { get; set; }

      public int CosmosId { get; set; }

      public int StartChannel { get; set; }
   }
}
