using System;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Sets a numeric value on a menu item; an omitted ItemPath stays an empty array, not null.
   /// </summary>
   public class CustomMenuValueRequest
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
      ///    Value to set
      /// </summary>
      public double Value { get; set; }
   }
}
