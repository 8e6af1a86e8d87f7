// Stand-in for the Haukcode.Mdns library (not served by any registry): a DNS-SD service instance,
// either one this host advertises or one found on the network by MdnsBrowser.
using System.Net;

namespace Haukcode.Mdns;

public class ServiceProfile
{
    public ServiceProfile(string instanceName, string serviceType, ushort port, IReadOnlyDictionary<string, string>? properties = null, string? hostname = null)
    {
        InstanceName = instanceName;
        ServiceType = serviceType;
        Port = port;
        Properties = properties ?? new Dictionary<string, string>();
        Hostname = string.IsNullOrWhiteSpace(hostname) ? Environment.MachineName : hostname;
    }

    public string InstanceName { get; }

    /// <summary>The service type without domain, e.g. "_http._tcp".</summary>
    public string ServiceType { get; }

    public ushort Port { get; }

    /// <summary>Host label without the ".local" domain.</summary>
    public string Hostname { get; }

    public IReadOnlyDictionary<string, string> Properties { get; }

    /// <summary>The addresses the host answered with (discovered services only).</summary>
    public IReadOnlyList<IPAddress> Addresses { get; internal set; } = Array.Empty<IPAddress>();

    /// <summary>The preferred address: the first IPv4 address, else the first address.</summary>
    public IPAddress? Address => Addresses.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? Addresses.FirstOrDefault();
}
