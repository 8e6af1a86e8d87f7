using System.Collections.Generic;
namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    The channel layout of one fixture mode (personality/sub-fixture).
   /// </summary>
   public class FixtureProfileModeFunctionsModel
   {
      public string Name { get; set; }

      /// <summary>
      /// A stated count, not derived from the Functions list.
      /// </summary>
      public int ChannelCount { get; set; }

      public List<FixtureProfileFunctionModel> Functions { get; set; } = new List<FixtureProfileFunctionModel>();
   }
}
