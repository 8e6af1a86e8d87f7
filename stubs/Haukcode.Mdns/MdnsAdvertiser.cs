// Stand-in for the Haukcode.Mdns library (not served by any registry): advertises one service
// instance over multicast DNS, handing the work on to Makaretu.Dns.Multicast.
using Makaretu.Dns;

namespace Haukcode.Mdns;

public sealed class MdnsAdvertiser : IDisposable
{
    private readonly ServiceProfile profile;
    private MulticastService? mdns;
    private ServiceDiscovery? discovery;
    private Makaretu.Dns.ServiceProfile? published;

    public MdnsAdvertiser(ServiceProfile profile)
    {
        this.profile = profile;
    }

    public void Start()
    {
        mdns = new MulticastService();
        discovery = new ServiceDiscovery(mdns);
        var addresses = MulticastService.GetIPAddresses().ToList();
        if (addresses.Count == 0)
            throw new InvalidOperationException("No network address to advertise on");

        published = new Makaretu.Dns.ServiceProfile(profile.InstanceName, profile.ServiceType, profile.Port, addresses);
        // The SRV target and the address records carry the host label the caller chose.
        var host = new DomainName($"{profile.Hostname}.local");
        published.HostName = host;
        foreach (var record in published.Resources)
        {
            if (record is SRVRecord srv)
                srv.Target = host;
            else if (record is AddressRecord address)
                address.Name = host;
        }
        foreach (var property in profile.Properties)
            published.AddProperty(property.Key, property.Value);

        discovery.Advertise(published);
        mdns.Start();
        discovery.Announce(published);
    }

    public void Dispose()
    {
        try
        {
            if (published != null)
                discovery?.Unadvertise(published);
        }
        finally
        {
            discovery?.Dispose();
            mdns?.Stop();
            mdns?.Dispose();
        }
    }
}
