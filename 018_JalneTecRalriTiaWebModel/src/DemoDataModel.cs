using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// One demo item of any type. The sound-only and palette-only fields are never initialised, so
   /// they stay null for other types. The nullable size and duration allow either to be absent.
   /// </summary>
   public class DemoDataModel
   {
      /// <summary>
      /// The type
      /// </summary>
      public string Type { get; set; }

      /// <summary>
      /// The name
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      /// The extra code
      /// </summary>
      public string Code { get; set; }

      /// <summary>
      /// The file size in bytes
      /// </summary>
      public long? Bytes { get; set; }

      /// <summary>
      /// The file size in Human-Readable format
      /// </summary>
      public string BytesText { get; set; }

      //Sound only

      /// <summary>
      /// The file duration in Human-Readable format
      /// </summary>
      public string DurationText { get; set; }

      /// <summary>
      /// The file duration in Milliseconds
      /// </summary>
      public double? DurationMS { get; set; }

      //Palette only
      
      /// <summary>
      /// Colors
      /// </summary>
      public List<string> Colors { get; set; }
   }
}
