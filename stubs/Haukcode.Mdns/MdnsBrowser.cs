// Stand-in for the Haukcode.Mdns library (not served by any registry): browses one service type
// over multicast DNS (Makaretu.Dns.Multicast sends the queries and hands over the answers) and
// keeps the instances seen, with their port, TXT properties and addresses.
using System.Net;
using Makaretu.Dns;

namespace Haukcode.Mdns;

public sealed class MdnsBrowser : IDisposable, IAsyncDisposable
{
    private static readonly TimeSpan RequeryInterval = TimeSpan.FromSeconds(30);

    private readonly string serviceType;
    private readonly bool unicastResponses;
    private readonly object sync = new();
    private readonly Dictionary<DomainName, Instance> instances = new();
    private readonly Dictionary<DomainName, HashSet<IPAddress>> hostAddresses = new();
    private readonly CancellationTokenSource cts = new();
    private MulticastService? mdns;
    private ServiceDiscovery? discovery;

    private sealed class Instance
    {
        public required string Name;
        public ushort Port;
        public DomainName? Target;
        public Dictionary<string, string> Properties = new(StringComparer.OrdinalIgnoreCase);
    }

    /// <param name="serviceType">The service type without domain, e.g. "_osc._udp".</param>
    /// <param name="unicastResponses">Ask responders for unicast replies (the QU bit).</param>
    public MdnsBrowser(string serviceType, bool unicastResponses)
    {
        this.serviceType = serviceType;
        this.unicastResponses = unicastResponses;
    }

    private DomainName ServiceName => new($"{serviceType}.local");

    public void Start()
    {
        mdns = new MulticastService();
        discovery = new ServiceDiscovery(mdns);
        mdns.AnswerReceived += (_, e) => OnAnswer(e.Message);
        discovery.ServiceInstanceShutdown += (_, e) =>
        {
            lock (sync)
                instances.Remove(e.ServiceInstanceName);
        };
        mdns.Start();
        _ = QueryLoopAsync(cts.Token);
    }

    private async Task QueryLoopAsync(CancellationToken cancellationToken)
    {
        try
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                if (unicastResponses)
                    discovery?.QueryUnicastServiceInstances(serviceType);
                else
                    discovery?.QueryServiceInstances(serviceType);
                await Task.Delay(RequeryInterval, cancellationToken);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private void OnAnswer(Message message)
    {
        var records = message.Answers.Concat(message.AdditionalRecords).ToList();
        lock (sync)
        {
            foreach (var ptr in records.OfType<PTRRecord>().Where(r => r.Name == ServiceName))
            {
                if (ptr.TTL == TimeSpan.Zero)
                    instances.Remove(ptr.DomainName);
                else if (!instances.ContainsKey(ptr.DomainName))
                    instances[ptr.DomainName] = new Instance { Name = ptr.DomainName.Labels[0] };
            }
            foreach (var srv in records.OfType<SRVRecord>())
            {
                if (instances.TryGetValue(srv.Name, out var instance))
                {
                    instance.Port = srv.Port;
                    instance.Target = srv.Target;
                }
            }
            foreach (var txt in records.OfType<TXTRecord>())
            {
                if (!instances.TryGetValue(txt.Name, out var instance))
                    continue;
                foreach (var entry in txt.Strings)
                {
                    var split = entry.IndexOf('=');
                    if (split > 0)
                        instance.Properties[entry[..split]] = entry[(split + 1)..];
                    else if (entry.Length > 0)
                        instance.Properties[entry] = string.Empty;
                }
            }
            foreach (var address in records.OfType<AddressRecord>())
            {
                if (!hostAddresses.TryGetValue(address.Name, out var set))
                    hostAddresses[address.Name] = set = new HashSet<IPAddress>();
                set.Add(address.Address);
            }
        }
    }

    /// <summary>The instances seen so far whose port is known.</summary>
    public IReadOnlyList<ServiceProfile> CurrentServices()
    {
        lock (sync)
        {
            return instances.Values
                .Where(i => i.Target != null)
                .Select(i => new ServiceProfile(i.Name, serviceType, i.Port, new Dictionary<string, string>(i.Properties), i.Target!.Labels[0])
                {
                    Addresses = hostAddresses.TryGetValue(i.Target!, out var set) ? set.ToList() : Array.Empty<IPAddress>(),
                })
                .ToList();
        }
    }

    public void Dispose()
    {
        if (cts.IsCancellationRequested)
            return;
        cts.Cancel();
        discovery?.Dispose();
        mdns?.Stop();
        mdns?.Dispose();
    }

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}
