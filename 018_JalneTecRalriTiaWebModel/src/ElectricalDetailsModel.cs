namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    Snapshot of the electrical monitoring status of a device.
   /// </summary>
   public class ElectricalDetailsModel
   {
      /// <summary>
      ///    Banks of the device (supply lines).
      /// </summary>
      public PowerBankModel[] Banks { get; set; } = System.Array.Empty<PowerBankModel>();

      /// <summary>
      ///    Current temperature of the device in Celsius.
      /// </summary>
      public float? TemperatureC { get; set; }

      /// <summary>
      ///    Minimum temperature recorded by the device in Celsius.
      /// </summary>
      public float? TemperatureMinC { get; set; }

      /// <summary>
      ///    Maximum temperature recorded by the device in Celsius.
      /// </summary>
      public float? TemperatureMaxC { get; set; }
   }
}
