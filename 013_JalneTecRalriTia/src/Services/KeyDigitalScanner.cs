/*
 * Finds keypads by scanning nearby private addresses. ScanAsync enumerates the hosts of each local
 * private subnet, probing up to 64 of them at once. For each host it probes Telnet first, then the
 * web port only when needed, and drops hosts with neither port open. For the rest it looks up the
 * MAC address in the ARP table and passes all the evidence to KeyDigitalFingerprint. Matches are
 * collected under a lock and returned in numeric address order.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Finds Key Digital keypads on the private IPv4 subnets this unit is on (at most the /24 around
/// each of its addresses). Each host is probed on the Telnet control port and the web port; the
/// web page, the Telnet banner and the MAC address from the ARP table are then judged by
/// <see cref="KeyDigitalFingerprint"/>.
/// </summary>
public class KeyDigitalScanner
{
    /// <summary>
    /// Bounds each TCP connect and each banner read. The HttpClient gets three times this, 1200 ms,
    /// for a whole page fetch.
    /// </summary>
    private static readonly TimeSpan ProbeTimeout = TimeSpan.FromMilliseconds(400);
    private const int Parallelism = 64;

    private readonly ILogger<KeyDigitalScanner> log;

    public KeyDigitalScanner(ILogger<KeyDigitalScanner> log)
    {
        this.log = log;
    }

    public async Task<IReadOnlyList<KeyDigitalDiscoveredKeypad>> ScanAsync(CancellationToken cancellationToken = default)
    {
        // Distinct matters when two local addresses share a /24, since both would otherwise list
        // the same hosts.
        var hosts = LocalSubnetHosts().Distinct().ToList();
        var found = new List<KeyDigitalDiscoveredKeypad>();
        using var http = new HttpClient { Timeout = ProbeTimeout * 3 };
        await Parallel.ForEachAsync(hosts, new ParallelOptions { MaxDegreeOfParallelism = Parallelism, CancellationToken = cancellationToken }, async (host, token) =>
        {
            var (telnetOpen, banner) = await ProbeTelnetAsync(host, token);
            string? html = null;
            // Telnet is tried first; the web port is connected to only when Telnet is closed, and
            // the page is fetched when either port answers.
            if (telnetOpen || await IsPortOpenAsync(host, KeyDigitalFingerprint.HttpPort, token))
                html = await ReadHomePageAsync(http, host, token);
            if (!telnetOpen && html == null)
                return;

            // The ARP table is reread for each candidate host, after that host has been contacted
            // by the probes.
            var mac = ReadArpTable().GetValueOrDefault(host.ToString());
            if (!KeyDigitalFingerprint.IsKeyDigitalKeypad(html, mac, telnetOpen, banner))
                return;
            // The parallel bodies add to the same list, so additions are serialized.
            lock (found)
            {
                found.Add(new KeyDigitalDiscoveredKeypad
                {
                    Name = KeyDigitalFingerprint.DisplayName(html),
                    Address = host.ToString(),
                    MacAddress = KeyDigitalFingerprint.TryParseMac(mac, out var bytes) ? KeyDigitalFingerprint.FormatMac(bytes) : null,
                });
            }
        });
        log.LogInformation("Key Digital scan of {Hosts} addresses found {Count} keypads", hosts.Count, found.Count);
        return found.OrderBy(x => KeyDigitalFingerprint.ToUInt32(IPAddress.Parse(x.Address))).ToList();
    }

    private static IEnumerable<IPAddress> LocalSubnetHosts()
    {
        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces().Where(x => x.OperationalStatus == OperationalStatus.Up))
        {
            foreach (var unicast in nic.GetIPProperties().UnicastAddresses)
            {
                var ip = unicast.Address;
                if (KeyDigitalFingerprint.IsLoopback(ip) || !(KeyDigitalFingerprint.IsRfc1918(ip) || KeyDigitalFingerprint.IsApipa(ip)))
                    continue;
                // Wider subnets are narrowed to /24, so a /16 address scans only its own 254
                // neighbours.
                int prefix = Math.Max(unicast.PrefixLength, 24);
                // A uint shifted by 32 keeps all bits (the count is taken mod 32), which would
                // give a zero mask, hence the separate branch. A prefix of 24 gives ~0x000000FF =
                // 0xFFFFFF00.
                uint mask = prefix >= 32 ? uint.MaxValue : ~(uint.MaxValue >> prefix);
                uint network = KeyDigitalFingerprint.ToUInt32(ip) & mask;
                uint self = KeyDigitalFingerprint.ToUInt32(ip);
                for (uint host = network + 1; host < (network | ~mask); host++)
                {
                    if (host != self)
                        yield return KeyDigitalFingerprint.FromUInt32(host);
                }
            }
        }
    }

    private static async Task<(bool Open, string? Banner)> ProbeTelnetAsync(IPAddress host, CancellationToken cancellationToken)
    {
        using var client = new TcpClient();
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        cts.CancelAfter(ProbeTimeout);
        try
        {
            await client.ConnectAsync(host, KeyDigitalFingerprint.TelnetPort, cts.Token);
        }
        catch (Exception ex) when (ex is SocketException or OperationCanceledException && !cancellationToken.IsCancellationRequested)
        {
            // Covers a refused or unreachable host and the 400 ms timeout; a cancellation by the
            // caller is not caught and ends the scan.
            return (false, null);
        }

        // A login service greets at once; the keypad's control port stays silent.
        var buffer = new byte[256];
        // The read gets a fresh 400 ms window of its own, separate from the one used by the
        // connect.
        using var read = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        read.CancelAfter(ProbeTimeout);
        try
        {
            // A single read of at most 256 bytes. A host that closes at once gives an empty banner
            // rather than null.
            int n = await client.GetStream().ReadAsync(buffer, read.Token);
            return (true, Encoding.ASCII.GetString(buffer, 0, n));
        }
        catch (Exception ex) when (ex is IOException or OperationCanceledException && !cancellationToken.IsCancellationRequested)
        {
            // The port is open but sent nothing in time, which is reported as an open port without
            // a banner.
            return (true, null);
        }
    }

    private static async Task<bool> IsPortOpenAsync(IPAddress host, int port, CancellationToken cancellationToken)
    {
        using var client = new TcpClient();
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        cts.CancelAfter(ProbeTimeout);
        try
        {
            await client.ConnectAsync(host, port, cts.Token);
            return true;
        }
        catch (Exception ex) when (ex is SocketException or OperationCanceledException && !cancellationToken.IsCancellationRequested)
        {
            return false;
        }
    }

    private static async Task<string?> ReadHomePageAsync(HttpClient http, IPAddress host, CancellationToken cancellationToken)
    {
        try
        {
            // HttpClient reports its own timeout as TaskCanceledException, which becomes null
            // unless the caller cancelled.
            return await http.GetStringAsync($"http://{host}:{KeyDigitalFingerprint.HttpPort}/", cancellationToken);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException && !cancellationToken.IsCancellationRequested)
        {
            return null;
        }
    }

    /// <summary>IP address to MAC address from the kernel's ARP table; empty where there is none.</summary>
    private static Dictionary<string, string> ReadArpTable()
    {
        var result = new Dictionary<string, string>();
        try
        {
            // The first line holds column headings.
            foreach (var line in File.ReadLines("/proc/net/arp").Skip(1))
            {
                var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Column 0 is the IP address and column 3 the hardware address; entries whose
                // hardware address is all zeros are left out.
                if (parts.Length >= 4 && parts[3] != "00:00:00:00:00:00")
                    result[parts[0]] = parts[3];
            }
        }
        catch (IOException)
        {
        }
        // On an IOException, such as the file being absent, the result is empty, so no MAC is
        // known.
        return result;
    }
}
