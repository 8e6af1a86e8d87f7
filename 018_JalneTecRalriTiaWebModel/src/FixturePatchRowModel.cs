using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// One row of a patch import preview: what the sheet line becomes (or the fixture it deletes).
   /// </summary>
   public class FixturePatchRowModel
   {
      /// <summary>The sheet line the row was read from; 0 for a fixture the import deletes.</summary>
      public int Line { get; set; }

      /// <summary>NEW, UPDATE, UNCHANGED, DELETE or ERROR.</summary>
      public string Status { get; set; }

      public string Code { get; set; }

      public string Name { get; set; }

      /// <summary>Slot and start channel, e.g. "1.17".</summary>
      public string Address { get; set; }

      public int Copies { get; set; }

      public string Profile { get; set; }

      public string Personality { get; set; }

      public string Zone { get; set; }

      /// <summary>The key of the FixturePatchTypeModel the row's type text belongs to.</summary>
      public string TypeKey { get; set; }

      public List<string> Changes { get; set; } = new List<string>();

      public List<string> Errors { get; set; } = new List<string>();

      public List<string> Warnings { get; set; } = new List<string>();
   }
}
