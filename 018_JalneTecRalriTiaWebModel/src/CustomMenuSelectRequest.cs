using System;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Selects an item by menu and path; an omitted ItemPath stays an empty array, not null.
   /// </summary>
   public class CustomMenuSelectRequest
   {
      /// <summary>
      ///    The menu (use a root menu ID to target the whole menu)
      /// </summary>
      public int MenuId { get; set; }

      /// <summary>
      ///    The item path
      /// </summary>
      public int[] ItemPath { get; set; } = Array.Empty<int>();

      /// <summary>
      ///    Optional choice for a select item
      /// </summary>
      public string Choice { get; set; }
   }
}
