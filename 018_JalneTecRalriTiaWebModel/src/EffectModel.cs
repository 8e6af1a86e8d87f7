using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    A palette effect as the volatile effect engine consumes it — the flat, UI-free shape.
   ///    Parameters hold the effect's native parameter defaults as plain values.
   /// </summary>
   public class EffectModel : DataEntityModel
   {
      /// <summary>
      /// Parameters and Colors start empty and are never null unless assigned. A locked-palette
      /// effect keeps Colors empty, and a palette generator has a null PaletteCode.
      /// </summary>
      public int EffectId { get; set; }

      public string Name { get; set; }

      public string Code { get; set; }

      /// <summary>
      ///    The generator's catalog Code, e.g. "PALETTE", "STAR", "SHIMMER", "PULSE".
      /// </summary>
      public string Generator { get; set; }

      /// <summary>
      ///    The code of the linked palette; null for a palette generator.
      /// </summary>
      public string PaletteCode { get; set; }

      /// <summary>
      ///    The generator's native parameter defaults, keyed by parameter Code.
      /// </summary>
      public Dictionary<string, double> Parameters { get; set; } = new Dictionary<string, double>();

      /// <summary>
      ///    The cycle colors as #RRGGBB. Empty for a locked-palette effect.
      /// </summary>
      public List<string> Colors { get; set; } = new List<string>();
   }
}
