namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// The counts of an applied patch import.
   /// </summary>
   public class FixturePatchApplyResultModel
   {
      public int Added { get; set; }

      public int Updated { get; set; }

      public int Unchanged { get; set; }

      public int Deleted { get; set; }

      public int ZonesCreated { get; set; }
   }
}
