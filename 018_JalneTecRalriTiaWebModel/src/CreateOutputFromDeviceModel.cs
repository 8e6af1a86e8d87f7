/*
 * Carries a request to create an output from a device, and the reply with the new output id plus
 * any duplicate found. StartUniverseId is a ushort, so it ranges from 0 to 65535; UniverseCount
 * defaults to 1, and Force and SendSync start false.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CreateOutputFromDeviceModel
  {
    public string DeviceKey { get; set; }
    public string Selector { get; set; }
    public string Name { get; set; }
    public string OutputType { get; set; }
    public string OutputProtocol { get; set; }
    public string Destination { get; set; }
    public string DestinationAddress { get; set; }
    public ushort StartUniverseId { get; set; }
    public int? StartCosmosId { get; set; }
    public int UniverseCount { get; set; } = 1;
    public bool SendSync { get; set; }
    public bool Force { get; set; }
  }

  public class CreateOutputFromDeviceResponse
  {
    public int OutputId { get; set; }
    public bool DuplicateDetected { get; set; }
    public int? ExistingOutputId { get; set; }
  }
}
