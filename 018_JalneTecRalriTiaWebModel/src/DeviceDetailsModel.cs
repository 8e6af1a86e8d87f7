namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// Detail view of one discovered device. Reachable defaults to true and Kind to "generic", so a
   /// model built without them shows as a reachable generic device. Ports starts as an empty array,
   /// never null unless assigned.
   /// </summary>
   public class DeviceDetailsModel
   {
      /// <summary>
      ///    The discovery key (primary protocol:host) that addresses this device for PUT /device.
      /// </summary>
      public string DeviceKey { get; set; }

      public string Name { get; set; }

      public string Manufacturer { get; set; }

      public string ModelName { get; set; }

      public string FirmwareVersion { get; set; }

      public string IPAddress { get; set; }

      public string MacAddress { get; set; }

      public string SerialNumber { get; set; }

      /// <summary>
      ///    The protocols this device offers.
      /// </summary>
      public string[] Protocols { get; set; }

      /// <summary>
      ///    The DMX universes this device outputs.
      /// </summary>
      public int[] UniverseIds { get; set; }

      public string Status { get; set; }

      public bool Reachable { get; set; } = true;

      public bool AuthFailed { get; set; }

      public bool OperatorUserDisabled { get; set; }

      /// <summary>
      ///    The device kind (ExtraData "type"): generic, node, desk, controller.
      /// </summary>
      public string Kind { get; set; } = "generic";

      public DevicePortModel[] Ports { get; set; } = System.Array.Empty<DevicePortModel>();

      /// <summary>
      ///    Electrical monitoring snapshot.
      /// </summary>
      public ElectricalDetailsModel ElectricalDetails { get; set; }
   }
}
