using System;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Same addressing as the other menu requests; an omitted ItemPath stays empty, not null.
   /// </summary>
   public class GetCustomMenuStatusRequest
   {
      /// <summary>
      ///    The menu (use a root menu ID to target the whole menu)
      /// </summary>
      public int MenuId { get; set; }

      /// <summary>
      ///    The item path
      /// </summary>
      public int[] ItemPath { get; set; } = Array.Empty<int>();
   }
}
