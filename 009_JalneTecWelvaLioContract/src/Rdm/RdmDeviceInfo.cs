/*
 * Property bag for one RDM device, identified by its Uid. Nullable fields let a missing value stay
 * null, and Sensors starts as an empty list so readings can be added without a null check.
 */
namespace JalneTec.WelvaLio.Contract.Rdm;

public class RdmDeviceInfo
{
    public RdmUid Uid { get; set; }
    public string? DeviceLabel { get; set; }
    public string? ManufacturerLabel { get; set; }
    public string? ModelDescription { get; set; }
    public string? SoftwareVersionLabel { get; set; }
    public int? DeviceModelId { get; set; }
    public long? SoftwareVersionId { get; set; }
    public int? DmxStartAddress { get; set; }
    public int? DmxFootprint { get; set; }
    public int? DmxPersonality { get; set; }
    public int? DmxPersonalityCount { get; set; }
    public int? SubDeviceCount { get; set; }
    public List<RdmSensorReading> Sensors { get; set; } = new();
    public long? DeviceHours { get; set; }
    public bool? IdentifyEnabled { get; set; }
}
