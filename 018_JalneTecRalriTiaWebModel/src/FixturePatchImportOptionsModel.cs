/*
 * Options for a fixture patch import: zone creation, overlap replacement and per-type profile
 * mappings.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   public class FixturePatchImportOptionsModel
   {
      public bool CreateZones { get; set; }

      public bool ReplaceOverlaps { get; set; }

      public List<FixturePatchTypeMappingModel> TypeMappings { get; set; } = new List<FixturePatchTypeMappingModel>();
   }
}
