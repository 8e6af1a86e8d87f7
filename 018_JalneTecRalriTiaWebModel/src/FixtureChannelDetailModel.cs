using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    One DMX channel of a personality, for the fixture channel map.
   /// </summary>
   public class FixtureChannelDetailModel
   {
      /// <summary>
      ///    The channel number, 1-based.
      /// </summary>
      public int Channel { get; set; }

      /// <summary>
      ///    The channel name, e.g. "Master (fine)".
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      ///    The channel's fallback value when nothing is actively overriding it:
      ///    the fixed value of a <c>FIXED</c> channel, otherwise the fixture's neutral value of the channel's function kind.
      /// </summary>
      public byte? FallbackValue { get; set; }

      /// <summary>
      /// Starts empty. Start and End are both inclusive bytes, so a range 0..255 covers all 256 DMX
      /// values.
      /// </summary>
      public List<FixtureChannelRangeDetailModel> Ranges { get; set; } = new List<FixtureChannelRangeDetailModel>();
   }
}
