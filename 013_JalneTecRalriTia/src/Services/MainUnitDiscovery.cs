using System.Net;
using System.Net.Sockets;
using Haukcode.Mdns;

namespace JalneTec.RalriTia.Services;

/// <summary>A Main Unit candidate with its reachable endpoint and provenance.</summary>
/// <param name="Name">The name the Main Unit reports for itself, falls back to the mDNS instance name for a blank name.</param>
/// <param name="UnitId">The unit serial the Main Unit advertises.</param>
/// <param name="HostLabel">The host name the Main Unit advertises, null when not advertised.</param>
/// <param name="Address">The IP address of the unit, the IPv4 address when one answered.</param>
/// <param name="Port">The port the Main Unit answers on.</param>
/// <param name="Entry">The address string to enter and save, port 8000 is omitted.</param>
/// <param name="Version">The Main Unit release version, null when not advertised.</param>
/// <param name="Model">The unit model, null when not advertised.</param>
public sealed record MainUnitCandidate(string Name, string UnitId, string? HostLabel, IPAddress Address, int Port,
    string Entry, string? Version, string? Model);

/// <summary>
/// Discovers Main Units on the local network. A Main Unit advertises itself through <see cref="MdnsService" /> as a
/// <c>_http._tcp</c> service with TXT keys such as vendor, host, serial, role and name; a device with the <c>role</c> key equal
/// to <c>satellite</c> is excluded.
/// </summary>
public static class MainUnitDiscovery
{
    /// <summary>The DNS-SD service type a Main Unit advertises with.</summary>
    public const string ServiceType = "_http._tcp";

    public static async Task<IReadOnlyList<MainUnitCandidate>> ListAsync(MdnsService mdnsService, Guid? selfUuid, bool refresh)
    {
        var services = refresh
            ? await mdnsService.RefreshDiscoveredServicesAsync(ServiceType)
            : await mdnsService.GetDiscoveredServicesAsync(ServiceType);

        return Build(services.Select(DiscoveredMainUnit.FromProfile).Where(x => x != null)!, selfUuid);
    }

    /// <summary>Returns the Main Units already in the cache without sending anything on the network.</summary>
    public static IReadOnlyList<MainUnitCandidate> ListCached(MdnsService mdnsService, Guid? selfUuid)
        => Build(mdnsService.GetDiscoveredServices(ServiceType).Select(DiscoveredMainUnit.FromProfile).Where(x => x != null)!,
            selfUuid);

    /// <summary>Resolves discovered services to list candidates: the own unit and satellites dropped, addresses IPv4 preferred, duplicates by unit id collapsed.</summary>
    internal static IReadOnlyList<MainUnitCandidate> Build(IEnumerable<DiscoveredMainUnit> units, Guid? selfUuid)
    {
        var result = new List<MainUnitCandidate>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var unit in units)
        {
            // The unit's own advertisement is skipped only when both it and the caller carry a
            // uuid.
            if (selfUuid is { } self && unit.Uuid == self)
                continue;

            if (unit.IsSatelliteUnit) // a satellite is no Main Unit candidate
                continue;

            // A unit with no usable address is dropped entirely rather than listed without an
            // endpoint.
            if (MainUnitResolver.PreferIPv4(unit.Addresses) is not { } address)
                continue;

            // Identity falls back from uuid to serial, host label, then instance name; the first
            // unit seen with an id wins and later ones with the same id, compared
            // case-insensitively, are discarded.
            var id = unit.Uuid?.ToString() ?? unit.Serial ?? unit.HostLabel ?? unit.InstanceName;
            if (!seen.Add(id))
                continue;

            // A port outside 1 to 65535, including the 0 used for unknown, becomes 8000.
            var port = unit.Port is >= 1 and <= 65535 ? unit.Port : 8000;
            var name = string.IsNullOrWhiteSpace(unit.Name) ? unit.InstanceName : unit.Name;
            result.Add(new MainUnitCandidate(name, unit.Serial, unit.HostLabel, address, port, BuildEntry(address, port), unit.Version, unit.Model));
        }

        // Sorting happens after deduplication, so which duplicate survives depends on discovery
        // order, not on name.
        return result.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    /// <summary>Builds the string to enter as Main Unit address: port 8000 is implied and omitted, other ports are appended, with the address in brackets for an IPv6 literal.</summary>
    public static string BuildEntry(IPAddress address, int port)
    {
        // An IPv6 literal needs brackets so its colons are not read as the port separator, for
        // example "[fe80::1]:8080".
        var isIPv6 = address.AddressFamily == AddressFamily.InterNetworkV6;
        if (port == 8000)
            return address.ToString();

        return isIPv6 ? $"[{address}]:{port}" : $"{address}:{port}";
    }
}
