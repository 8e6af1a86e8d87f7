using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// What a patch import would do: the rows, the fixture types to confirm and the counts.
   /// </summary>
   public class FixturePatchPreviewModel
   {
      public List<FixturePatchRowModel> Rows { get; set; } = new List<FixturePatchRowModel>();

      public List<FixturePatchTypeModel> Types { get; set; } = new List<FixturePatchTypeModel>();

      /// <summary>Header cells that match no patch column.</summary>
      public List<string> IgnoredHeaders { get; set; } = new List<string>();

      /// <summary>Names of the zones the import creates.</summary>
      public List<string> NewZones { get; set; } = new List<string>();

      public bool CanCreateZones { get; set; }

      public bool CanApply { get; set; }

      public int NewCount { get; set; }

      public int UpdateCount { get; set; }

      public int UnchangedCount { get; set; }

      public int DeleteCount { get; set; }

      public int ErrorCount { get; set; }

      public int WarningCount { get; set; }
   }
}
