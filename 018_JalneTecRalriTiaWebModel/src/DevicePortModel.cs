using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    A single port / protocol block on a DeviceDetailsModel.
   /// </summary>
   public class DevicePortModel
   {
      /// <summary>
      /// For SACN/ARTNET ports this is the number that Selector carries on its own.
      /// </summary>
      public int Index { get; set; }

      /// <summary>
      ///    Addressing token the device's /port route expects: "UID:index" over RDM, the bare index over SACN/ARTNET.
      /// </summary>
      public string Selector { get; set; }

      /// <summary>
      ///    Human-readable label, e.g. "RDM Port 2" or "Port 3".
      /// </summary>
      public string Label { get; set; }

      /// <summary>
      ///    The physical port kind: ethernet, sfp, koax, cpu-port, fan, psu — or empty when unknown.
      /// </summary>
      public string PortKind { get; set; }

      /// <summary>
      ///    The configured port mode (the enum/text choice), or empty when unstatable.
      /// </summary>
      public string Mode { get; set; }

      public string Protocol { get; set; }

      public int StartUniverse { get; set; }

      public string Universes { get; set; }

      public int UniverseCount { get; set; }

      /// <summary>
      /// Starts as an empty dictionary, so entries can be added without a null check.
      /// </summary>
      public Dictionary<string, string> Extras { get; set; } = new Dictionary<string, string>();

      /// <summary>
      ///    RDM devices found on this port, populated only for the detail view.
      /// </summary>
      public RdmDeviceModel[] RdmDevices { get; set; } = System.Array.Empty<RdmDeviceModel>();
   }
}
