namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    An output (port/branch) of a device's power output.
   /// </summary>
   public class PowerOutputModel
   {
      /// <summary>
      ///    The output's current in amps.
      /// </summary>
      public float CurrentA { get; set; }

      /// <summary>
      ///    A value indicating whether the output bank is good or bad.
      /// </summary>
      public bool FuseGood { get; set; }

      /// <summary>
      ///    The status (FibArq::EPowerStatus enum label, PASSTHROUG/OFF/ON/OVERCURRENT/OVERLOAD).
      /// </summary>
      public string Status { get; set; } = string.Empty;
   }
}
