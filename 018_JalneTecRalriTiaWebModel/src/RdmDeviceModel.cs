namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   ///    An RDM device discovered on a port, populated only for the device detail view.
   /// </summary>
   public class RdmDeviceModel
   {
      public string Uid { get; set; }

      public string DeviceLabel { get; set; }

      public string Manufacturer { get; set; }

      public string ModelDescription { get; set; }

      public string SoftwareVersion { get; set; }

      public int? DmxStartAddress { get; set; }

      public int? DmxFootprint { get; set; }

      public long? DeviceHours { get; set; }

      public bool? Identifying { get; set; }

      /// <summary>
      /// Starts empty, so a device without sensors serializes an empty array rather than null.
      /// </summary>
      public RdmSensorModel[] Sensors { get; set; } = System.Array.Empty<RdmSensorModel>();
   }
}
