using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    One value range of a channel: what the channel does over that band of DMX values.
   /// </summary>
   public class FixtureChannelRangeDetailModel
   {
      /// <summary>
      ///    The engine control the range maps to: "INTENSITY", "COLOR", "MODIFIER" — or "CUSTOM"
      ///    when the range exposes a custom control. Null for a plain value range.
      /// </summary>
      public string Function { get; set; }

      /// <summary>
      ///    The range start (inclusive).
      /// </summary>
      public byte Start { get; set; }

      /// <summary>
      ///    The range end (inclusive).
      /// </summary>
      public byte End { get; set; }

      /// <summary>
      ///    The range name, e.g. "Dimmer".
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      ///    True for a fine-adjust range, which drives a channel's low resolution separately.
      /// </summary>
      public bool IsFine { get; set; }

      /// <summary>
      ///    True when the range response runs high-to-low (e.g. slower-to-faster).
      /// </summary>
      public bool Inverted { get; set; }

      /// <summary>
      ///    The range color as #RRGGBB, when the range is related to a color (e.g. a color wheel slot).
      /// </summary>
      public string Color { get; set; }

      /// <summary>
      ///    The 0-based beam indices the channel pertains to, when the personality (sub-fixture) it belongs to has a beam
      ///    selection; null when the channel drives all beams together.
      /// </summary>
      public List<int> Beams { get; set; }
   }
}
