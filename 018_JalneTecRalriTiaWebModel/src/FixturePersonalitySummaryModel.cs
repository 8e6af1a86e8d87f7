/*
 * Short personality summary: a name and its channel count.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class FixturePersonalitySummaryModel
   {
      public string Name { get; set; }

      public int ChannelCount { get; set; }
   }
}
