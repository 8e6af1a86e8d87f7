using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Text;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// SSDP/UPnP messages for the discovery announcement. Pure string building so
/// the wire contract is unit-testable without sockets or device state.
/// </summary>
public static class SsdpMessages {
    public const string MulticastAddress = "239.255.255.250";
    public const int Port = 1900;

    /// <summary>
    /// The target of the UPnP root device.
    /// </summary>
    public const string RootDeviceTarget = "upnp:rootdevice";

    /// <summary>
    /// The target an M-SEARCH uses to ask for everything.
    /// </summary>
    public const string AllTarget = "ssdp:all";

    public const string DeviceType = "urn:schemas-upnp-org:device:Basic:1";

    /// <summary>
    /// How long a reply and an advertisement may be cached.
    /// </summary>
    public static readonly TimeSpan MaxAge = TimeSpan.FromMinutes(30);

    public static string Udn(Guid uuid) => $"uuid:{uuid:D}";

    /// <summary>
    /// The three targets are the root device, the bare UDN and the device type; each gets its own
    /// NOTIFY and search reply.
    /// </summary>
    public static IReadOnlyList<string> NotificationTypes(Guid uuid)
        => new[] { RootDeviceTarget, Udn(uuid), DeviceType };

    /// <summary>
    /// For the bare uuid the USN is the UDN itself; for the other types it is
    /// the UDN, the "::" separator and the type.
    /// </summary>
    public static string Usn(Guid uuid, string notificationType)
        => notificationType == Udn(uuid) ? Udn(uuid) : Udn(uuid) + "::" + notificationType;

    /// <summary>
    /// Example: "Unix/6 UPnP/1.1 RalriTia/1.2.3".
    /// </summary>
    public static string ServerHeader(string firmwareVersion)
        => $"{Environment.OSVersion.Platform}/{Environment.OSVersion.Version.Major} UPnP/1.1 RalriTia/{firmwareVersion}";

    /// <summary>
    /// The targets a search is answered for: everything for "ssdp:all",
    /// otherwise whichever of this device's targets the search named,
    /// case-insensitively.
    /// </summary>
    public static IReadOnlyList<string> SearchTargetsToAnswer(Guid uuid, string? searchTarget) {
        // A null target from a non-M-SEARCH datagram gives an empty list, so nothing is answered.
        if (string.IsNullOrWhiteSpace(searchTarget)) return Array.Empty<string>();

        var st = searchTarget.Trim();
        if (st.Equals(AllTarget, StringComparison.OrdinalIgnoreCase))
            return NotificationTypes(uuid);

        foreach (var target in NotificationTypes(uuid)) {
            if (st.Equals(target, StringComparison.OrdinalIgnoreCase))
                return new[] { target };
        }

        return Array.Empty<string>();
    }

    public static string SearchResponse(Guid uuid, string searchTarget, string location, string server, DateTime nowUtc) {
        var sb = new StringBuilder();
        sb.Append("HTTP/1.1 200 OK\r\n");
        // 30 minutes gives max-age=1800, six NotifyInterval periods, so caches outlive a few lost
        // announcements.
        sb.Append($"CACHE-CONTROL: max-age={(int)MaxAge.TotalSeconds}\r\n");
        // "R" writes the RFC 1123 form that HTTP DATE headers expect; the value must be UTC.
        sb.Append($"DATE: {nowUtc:R}\r\n");
        sb.Append("EXT:\r\n");
        sb.Append($"LOCATION: {location}\r\n");
        sb.Append($"SERVER: {server}\r\n");
        sb.Append($"ST: {searchTarget}\r\n");
        sb.Append($"USN: {Usn(uuid, searchTarget)}\r\n");
        sb.Append("\r\n");
        return sb.ToString();
    }

    public static string Notify(Guid uuid, string notificationType, bool alive, string location, string server) {
        var sb = new StringBuilder();
        sb.Append("NOTIFY * HTTP/1.1\r\n");
        sb.Append($"HOST: {MulticastAddress}:{Port}\r\n");
        // A byebye carries only HOST, NT, NTS and USN.
        if (alive) {
            sb.Append($"CACHE-CONTROL: max-age={(int)MaxAge.TotalSeconds}\r\n");
            sb.Append($"LOCATION: {location}\r\n");
        }
        sb.Append($"NT: {notificationType}\r\n");
        sb.Append($"NTS: {(alive ? "ssdp:alive" : "ssdp:byebye")}\r\n");
        if (alive)
            sb.Append($"SERVER: {server}\r\n");
        sb.Append($"USN: {Usn(uuid, notificationType)}\r\n");
        sb.Append("\r\n");
        return sb.ToString();
    }

    /// <summary>
    /// The ST header of an M-SEARCH, or null for anything that is not one.
    /// </summary>
    public static string? ParseSearchTarget(string datagram) {
        if (!datagram.StartsWith("M-SEARCH", StringComparison.OrdinalIgnoreCase))
            return null;

        // Splitting on '\n' and trimming also copes with CRLF endings; the first ST header wins.
        foreach (var line in datagram.Split('\n')) {
            var colon = line.IndexOf(':');
            // A colon at position 0 or no colon means no header name, so the line is skipped.
            if (colon <= 0) continue;
            if (line[..colon].Trim().Equals("ST", StringComparison.OrdinalIgnoreCase))
                return line[(colon + 1)..].Trim();
        }
        return null;
    }

    /// <summary>
    /// LOCATION points at the device description on the plain HTTP port of
    /// the given address.
    /// </summary>
    public static string Location(IPAddress address, int httpPort)
        => $"http://{address}:{httpPort}/upnp/device.xml";
}
