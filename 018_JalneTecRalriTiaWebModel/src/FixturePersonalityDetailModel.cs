using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    One DMX personality of a fixture-profile detail view, with its channel map.
   /// </summary>
   public class FixturePersonalityDetailModel
   {
      /// <summary>
      ///    The personality (mode) name.
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      ///    The number of DMX channels the personality declares.
      /// </summary>
      public int ChannelCount { get; set; }

      /// <summary>
      /// Starts empty. Nothing here ties its length to ChannelCount.
      /// </summary>
      public List<FixtureChannelDetailModel> Channels { get; set; } = new List<FixtureChannelDetailModel>();
   }
}
