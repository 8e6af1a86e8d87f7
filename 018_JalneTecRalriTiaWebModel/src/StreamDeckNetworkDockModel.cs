/*
 * Describes a network dock by a name that defaults to an empty string, a port, and optional
 * address, serial, MAC, firmware, hardware and device-type strings.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class StreamDeckNetworkDockModel 
    {
        public string Name { get; set; } = string.Empty;
        public string? Address { get; set; }
        public int Port { get; set; }
        public string? SerialNumber { get; set; }
        public string? MacAddress { get; set; }
        public string? FirmwareVersion { get; set; }
        public string? HardwareRevision { get; set; }
        public string? DeviceType { get; set; }
    }
}
