using System.Linq;
using System.Net;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Services.LinkedUnits;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Resolves a typed target to an address for a Linked Unit. Natural names like
/// "Stage2" or "Stage2.local" are looked up over mDNS first, so the user never
/// has to deal with IP addresses or DNS servers. An IP address goes straight
/// through, and anything that isn't a name mDNS knows about falls back to DNS.
/// </summary>
public sealed class MainUnitResolver
{
    private const string LocalSuffix = ".local";

    private readonly ILogger log;

    /// <summary>Browse the DMX Core units mDNS is advertising; only when needed.</summary>
    public delegate Task<IReadOnlyList<DiscoveredMainUnit>> BrowseUnits(CancellationToken cancellationToken);

    /// <summary>Look a host up in DNS; throws if it doesn't resolve.</summary>
    public delegate Task<IPAddress[]> LookupHost(string host, CancellationToken cancellationToken);

    private readonly BrowseUnits browse;
    private readonly LookupHost lookup;

    public MainUnitResolver(ILogger log, BrowseUnits browse, LookupHost lookup)
    {
        this.log = log;
        this.browse = browse;
        this.lookup = lookup;
    }

    /// <summary>The production wiring around the mDNS service and the system resolver.</summary>
    public static MainUnitResolver Create(ILoggerFactory loggerFactory, MdnsService mdnsService)
    {
        // Only `_http._tcp` profiles are browsed. FromProfile returns null for profiles that are
        // not Main Units, and those are dropped here.
        return new MainUnitResolver(
            loggerFactory.CreateLogger<MainUnitResolver>(),
            async _ => (await mdnsService.GetDiscoveredServicesAsync("_http._tcp"))
                .Select(DiscoveredMainUnit.FromProfile)
                .Where(x => x != null)
                .Select(x => x!)
                .ToList(),
            (host, ct) => Dns.GetHostAddressesAsync(host, ct));
    }

    public static string CouldNotResolveMessage(string host) =>
        $"Could not resolve '{host}'. Enter the Main Unit's IP address, or make sure both units are " +
        "on the same network for .local names.";

    public async Task<IPAddress> ResolveAsync(string host, CancellationToken cancellationToken)
    {
        // An IP literal is returned as-is, with no mDNS browse and no DNS lookup.
        if (IPAddress.TryParse(host, out var address))
            return address;

        // Only names worth an mDNS round trip are looked up that way. A dotted
        // name ("gateway.example.com") goes straight to DNS: it cannot be a .local
        // service instance name, and browsing would stall the UI for seconds.
        if (host.EndsWith(LocalSuffix, StringComparison.OrdinalIgnoreCase) || !host.Contains('.'))
        {
            // "Stage2.local" is matched as "Stage2". A bare name with no dot is matched as typed.
            var label = host.EndsWith(LocalSuffix, StringComparison.OrdinalIgnoreCase)
                ? host[..^LocalSuffix.Length]
                : host;
            try
            {
                var units = await browse(cancellationToken);
                var match = FindUnit(units, label);
                // A matching unit that advertises no addresses falls through to DNS, just as no
                // match does.
                if (match != null && PreferIPv4(match.Addresses) is { } fromMdns)
                {
                    log.LogDebug("Resolved Main Unit {Host} to {Address} through mDNS ({InstanceName})", host, fromMdns, match.InstanceName);
                    return fromMdns;
                }
                log.LogDebug("Main Unit {Host} not among the {Count} DMX Core unit(s) in the mDNS browse", host, units.Count);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // A failed browse is not fatal; DNS is still tried below. Cancellation is rethrown
                // above so that a cancelled request never falls through to DNS.
                log.LogDebug(ex, "mDNS browse for Main Unit {Host} failed: {Message}", host, ex.Message);
            }
        }

        IPAddress[] addresses;
        try
        {
            addresses = await lookup(host, cancellationToken);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex) when (ex is System.Net.Sockets.SocketException or ArgumentException)
        {
            log.LogDebug(ex, "DNS lookup of Main Unit {Host} failed: {Message}", host, ex.Message);
            throw new HostResolveException(CouldNotResolveMessage(host), ex);
        }

        // A lookup that succeeds but returns no addresses gets the same user-facing message as one
        // that fails.
        if (PreferIPv4(addresses) is not { } v4)
            throw new HostResolveException(CouldNotResolveMessage(host));

        log.LogDebug("Resolved Main Unit {Host} to {Address} through DNS", host, v4);
        return v4;
    }

    /// <summary>
    /// Finds the unit a name refers to: first by its default hostname label
    /// ("Stage-A.local" is "Stage-A"), then by a hostname or device name the
    /// user changed, then by serial number or instance name.
    /// </summary>
    internal static DiscoveredMainUnit? FindUnit(IReadOnlyList<DiscoveredMainUnit> units, string label)
    {
        // The order sets precedence: a host label match beats a name match, which beats serial,
        // which beats instance name. Within one tier, the first unit in browse order wins when
        // names repeat.
        return units.FirstOrDefault(u => string.Equals(u.HostLabel, label, StringComparison.OrdinalIgnoreCase))
            ?? units.FirstOrDefault(u => string.Equals(u.Name, label, StringComparison.OrdinalIgnoreCase))
            ?? units.FirstOrDefault(u => string.Equals(u.Serial, label, StringComparison.OrdinalIgnoreCase))
            ?? units.FirstOrDefault(u => string.Equals(u.InstanceName, label, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>IPv4 when the host has one, otherwise the first address.</summary>
    internal static IPAddress? PreferIPv4(IEnumerable<IPAddress> addresses)
    {
        IPAddress? first = null;
        foreach (var address in addresses)
        {
            if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                return address;
            first ??= address;
        }
        return first;
    }
}
