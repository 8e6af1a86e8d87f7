using System.Net;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// Identity advertised by a JalneTec host over discovery: the mDNS/DNS-SD TXT record and the UPnP
/// device description. A value object rebuilt when config or network state changes.
/// </summary>
public sealed record DiscoveryInfo(
    string ProductName,
    string FriendlyName,
    string Serial,
    string HostLabel,
    string Model,
    string FirmwareVersion,
    string HaRole,

    // Unit identity, advertised in the TXT record.
    System.Guid Uuid,

    // Port the HTTP UI listens on, used for the web URL.
    int HttpPort,
    int? HttpsPort,

    // Discovery-only linked-unit role: "Main" or "Satellite". Distinct from HaRole; this is only
    // how units identify each other.
    string LinkedUnitRole = null,

    // Paired main unit identity: its Uuid and friendly name. Null when the unit is standalone.
    System.Guid? MainUnitUuid = null,
    string MainUnitName = null)
{
    public const string IdentifyPath = "/api/discovery/identify";
    public const string DeviceDescriptionPath = "/upnp/device.xml";

    public string WebUrl(IPAddress address) =>
        address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6
            ? $"http://[{address}]:{HttpPort}/"
            : $"http://{address}:{HttpPort}/";
}
