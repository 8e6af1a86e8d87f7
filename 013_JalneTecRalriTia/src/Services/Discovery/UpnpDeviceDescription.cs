/*
 * Renders the UPnP device description XML for a DiscoveryInfo, using the given address to build
 * the base and presentation URLs through info.WebUrl. The friendly name gets the product name as a
 * prefix unless it already starts with it, then the serial in brackets unless the name already
 * contains it. For example, product "RalriTia", name "Booth" and serial "A1" become "RalriTia -
 * Booth (A1)". Free-text values pass through Escape before insertion.
 */
using System;
using System.Net;
using System.Security;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// The UPnP device description written as text so that the wire contract can
/// be unit-tested without sockets.
/// </summary>
public static class UpnpDeviceDescription {
    public const string ContentType = "text/xml; charset=utf-8";

    public static string Build(DiscoveryInfo info, IPAddress address) {
        var friendlyName = info.FriendlyName.StartsWith(info.ProductName, StringComparison.OrdinalIgnoreCase)
            ? info.FriendlyName
            : info.ProductName + " - " + info.FriendlyName;

        // The serial is appended in brackets unless the name already shows it.
        if (!string.IsNullOrEmpty(info.Serial) && !friendlyName.Contains(info.Serial, StringComparison.OrdinalIgnoreCase))
            friendlyName += " (" + info.Serial + ")";

        var baseUrl = info.WebUrl(address);

        var serial = info.Serial ?? string.Empty;

        return $@"<?xml version=""1.0"" encoding=""utf-8""?>
<root xmlns=""urn:schemas-upnp-org:device-1-0"">
  <specVersion><major>1</major><minor>1</minor></specVersion>
  <URLBase>{Escape(baseUrl)}</URLBase>
  <device>
    <deviceType>{SsdpMessages.DeviceType}</deviceType>
    <friendlyName>{Escape(friendlyName)}</friendlyName>
    <manufacturer>Stagelight Vendor Inc</manufacturer>
    <manufacturerURL>https://vendor.example/</manufacturerURL>
    <modelDescription>{Escape(info.ProductName)} ({Escape(info.Model)})</modelDescription>
    <modelName>{Escape(info.ProductName)}</modelName>
    <modelNumber>{Escape(info.FirmwareVersion)}</modelNumber>
    <modelURL>https://product.example/</modelURL>
    <serialNumber>{Escape(serial)}</serialNumber>
    <UDN>{SsdpMessages.Udn(info.Uuid)}</UDN>
    <presentationURL>{Escape(baseUrl)}</presentationURL>
  </device>
</root>
";
    }

    /// <summary>
    /// Escapes the XML special characters. A null value renders as empty text.
    /// </summary>
    private static string Escape(string value) => SecurityElement.Escape(value) ?? string.Empty;
}
