namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    A bank (supply line) of a device's power output.
   /// </summary>
   public class PowerBankModel
   {
      /// <summary>
      ///    The bank's voltage in volts.
      /// </summary>
      public float VoltageV { get; set; }

      /// <summary>
      ///    The outputs of the bank (ports/branches).
      /// </summary>
      public PowerOutputModel[] Outputs { get; set; } = System.Array.Empty<PowerOutputModel>();
   }
}
