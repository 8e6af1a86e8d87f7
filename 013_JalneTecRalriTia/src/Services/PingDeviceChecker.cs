using System.Net;
using System.Net.NetworkInformation;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public class PingDeviceChecker : IDeviceChecker
{
    private readonly ILogger<PingDeviceChecker> log;

    public PingDeviceChecker(ILogger<PingDeviceChecker> log)
    {
        this.log = log;
    }

    public MonitoredDeviceCheckMethods Method => MonitoredDeviceCheckMethods.Ping;

    public async Task<DeviceCheckResult> CheckAsync(MonitoredDeviceInfo device,
        CancellationToken cancellationToken = default)
    {
        // An empty or null address fails at once, so neither the datagram path nor the Ping API
        // ever sees it.
        if (string.IsNullOrEmpty(device.IPAddress))
            return new DeviceCheckResult(false, "No IP address configured");

        try
        {
            // On Linux, targets the datagram echo socket supports are pinged through it;
            // everything else goes through the Ping API.
            var datagramTarget = await ResolveForDatagramPingAsync(device.IPAddress, cancellationToken);
            if (datagramTarget != null)
            {
                var rtt = await IcmpDatagramPing.SendAsync(datagramTarget, TimeSpan.FromSeconds(5),
                    cancellationToken);
                // A missing round-trip time is reported as a timeout so both paths produce the
                // same failure text.
                return rtt.HasValue
                    ? new DeviceCheckResult(true)
                    : new DeviceCheckResult(false, $"Ping failed: {IPStatus.TimedOut}");
            }

            using var ping = new System.Net.NetworkInformation.Ping();
            var reply = await ping.SendPingAsync(device.IPAddress, TimeSpan.FromSeconds(5),
                cancellationToken: cancellationToken);
            return reply.Status == IPStatus.Success
                ? new DeviceCheckResult(true)
                : new DeviceCheckResult(false, $"Ping failed: {reply.Status}");
        }
        catch (PingException ex)
        {
            // The inner exception usually carries the socket-level cause, so its message is
            // preferred over the generic wrapper's.
            return new DeviceCheckResult(false, "Ping error: " + (ex.InnerException?.Message ?? ex.Message));
        }
        catch (System.Net.Sockets.SocketException ex)
        {
            return new DeviceCheckResult(false, "Ping error: " + ex.Message);
        }
        catch (OperationCanceledException)
        {
            return new DeviceCheckResult(false, "Check canceled");
        }
        catch (Exception ex)
        {
            // Only unexpected exceptions are logged; expected ping and socket failures just go
            // into the result text.
            log.LogWarning(ex, "Unexpected error pinging {IPAddress}", device.IPAddress);
            return new DeviceCheckResult(false, "Unexpected error: " + ex.Message);
        }
    }

    /// <summary>
    /// Resolves <c>host</c> for <see cref="IcmpDatagramPing"/>. Returns <c>null</c> when the host
    /// should be pinged through <see cref="Ping"/> instead:
    /// <list type="bullet">
    ///   <item><description>not Linux;</description></item>
    ///   <item><description>the address family is not supported by the datagram ping.</description></item>
    /// </list>
    /// A hostname resolves to its first IPv4 address, or to its first address when it has none.
    /// </summary>
    private static async Task<IPAddress?> ResolveForDatagramPingAsync(string host, CancellationToken cancellationToken)
    {
        if (!OperatingSystem.IsLinux()) return null;

        if (!IPAddress.TryParse(host, out var address))
        {
            var resolved = await Dns.GetHostAddressesAsync(host, cancellationToken);
            // IPv4 is preferred so a dual-stack host does not fall back to an IPv6 address the
            // datagram socket may not support.
            address = resolved.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                      ?? resolved.FirstOrDefault();
            // A name with no addresses falls back to the Ping API, which reports the resolution
            // failure itself.
            if (address == null) return null;
        }

        return IcmpDatagramPing.IsSupported(address.AddressFamily) ? address : null;
    }
}
