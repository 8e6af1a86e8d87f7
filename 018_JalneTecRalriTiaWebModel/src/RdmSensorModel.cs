/*
 * One RDM sensor reading: index, description, type, unit, current value and its range and normal
 * bounds, each nullable.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class RdmSensorModel
   {
      public int Index { get; set; }

      public string Description { get; set; }

      public string Type { get; set; }

      public string Unit { get; set; }

      public double? Value { get; set; }

      public double? RangeMin { get; set; }

      public double? RangeMax { get; set; }

      public double? NormalMin { get; set; }

      public double? NormalMax { get; set; }
   }
}
