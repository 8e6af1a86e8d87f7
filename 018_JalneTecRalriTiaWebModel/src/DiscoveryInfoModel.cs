namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    Device identity, atributes and linking (such as for backups) that are broadcast via UDP
   /// </summary>
   public class DiscoveryInfoModel
   {
      /// <summary>
      ///    The device product type (e.g. node, mainunit).
      /// </summary>
      public string Product { get; set; }

      /// <summary>
      ///    The device name.
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      ///    The device serial number.
      /// </summary>
      public string Serial { get; set; }

      /// <summary>
      ///    The device host (IP address).
      /// </summary>
      public string Host { get; set; }

      /// <summary>
      ///    The device model.
      /// </summary>
      public string Model { get; set; }

      /// <summary>
      ///    The device firmware version.
      /// </summary>
      public string Version { get; set; }

      /// <summary>
      ///    The device high availability role/status.
      /// </summary>
      public string HaRole { get; set; }

      /// <summary>
      ///    The device unique id. This is the device ID that is present on the ExtraData "Uuid" field.
      /// </summary>
      public string Uuid { get; set; }

      /// <summary>
      ///    The HTTP port the device listens on.
      /// </summary>
      public int HttpPort { get; set; }

      /// <summary>
      ///    The HTTPS port the device listens on.
      /// </summary>
      public int? HttpsPort { get; set; }

      /// <summary>
      ///    Linked unit role: "main" (linked-to, targets another device) or "node"
      ///    (linked-from, this device is dragged onto another). Null for a standalone device.
      /// </summary>
      public string LinkedUnitRole { get; set; }

      /// <summary>
      ///    For a node, the UUID of the link main unit it belongs to.
      /// </summary>
      public string MainUnitUuid { get; set; }

      /// <summary>
      ///    For a node, the link main unit's name.
      /// </summary>
      public string MainUnitName { get; set; }
   }
}
