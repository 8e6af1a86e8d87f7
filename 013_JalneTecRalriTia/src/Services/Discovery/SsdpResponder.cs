/*
 * Runs SSDP for one DiscoveryInfo snapshot: a receive loop answers M-SEARCH requests and a notify
 * loop multicasts alive announcements. Start launches both loops and Dispose stops them. A single
 * receiver socket shares port 1900 and joins the multicast group on every adapter that is up and
 * supports multicast. One sender per entry of localAddresses, kept in the same order, sends the
 * unicast replies and notifications from that address. The message text comes from SsdpMessages,
 * while this class chooses the local address and sender and absorbs socket errors. The info never
 * changes, so new info needs a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// Answers UPnP M-SEARCH requests on port 1900 and announces the device with
/// alive NOTIFY messages.
/// </summary>
public sealed class SsdpResponder : IDisposable {
    /// <summary>
    /// Pause between announcement rounds. Each round sends twice, 300 ms apart, so a round starts
    /// roughly every five minutes and 0.6 seconds.
    /// </summary>
    public static readonly TimeSpan NotifyInterval = TimeSpan.FromMinutes(5);

    private readonly DiscoveryInfo info;
    private readonly IReadOnlyList<(IPAddress ipv4Node, IPAddress ipv4Mask)> localAddresses;
    private readonly ILogger log;
    /// <summary>
    /// Built once from the firmware version and reused in every reply and notification.
    /// </summary>
    private readonly string server;

    /// <summary>
    /// The shared SSDP port, joined to the multicast group on every adapter
    /// that is up. Replies and notifications are sent through
    /// <see cref="senders"/> instead.
    /// </summary>
    private readonly UdpClient receiver;
    /// <summary>
    /// Kept in the same order as localAddresses, because PickLocal and SendNotifications pair them
    /// by index.
    /// </summary>
    private readonly List<UdpClient> senders = new();

    private readonly CancellationTokenSource cts = new();
    /// <summary>
    /// Makes a second Dispose a no-op, so byebye messages are sent only once.
    /// </summary>
    private bool disposed;

    public SsdpResponder(DiscoveryInfo info, IReadOnlyList<(IPAddress ipv4Node, IPAddress ipv4Mask)> localAddresses, ILogger log) {
        this.info = info;
        this.localAddresses = localAddresses;
        this.log = log;

        server = SsdpMessages.ServerHeader(info.FirmwareVersion);

        // Checked before any socket is opened. PickLocal falls back to index 0, which requires at
        // least one address.
        if (localAddresses.Count == 0)
            throw new InvalidOperationException("No local IPv4 address to announce on");

        receiver = new UdpClient();
        // ReuseAddress must be set before Bind so this socket can share port 1900 with other SSDP
        // listeners on the host.
        receiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        receiver.Client.Bind(new IPEndPoint(IPAddress.Any, SsdpMessages.Port));

        var multicast = IPAddress.Parse(SsdpMessages.MulticastAddress);
        // Joins the group on every adapter, not only on localAddresses. A failed join is logged
        // and the other adapters are still joined.
        foreach (var address in AllAdapterAddresses()) {
            try {
                receiver.JoinMulticastGroup(multicast, address);
            } catch (SocketException ex) {
                log.LogDebug("SSDP: could not join {Group} on {Address}: {Message}", multicast, address, ex.Message);
            }
        }

        foreach (var (address, _) in localAddresses) {
            // Port 0 takes an ephemeral port. Binding to the address makes packets from this
            // sender carry that source address.
            var sender = new UdpClient(new IPEndPoint(address, 0));
            sender.Ttl = 4;
            senders.Add(sender);
        }
    }

    /// <summary>
    /// The IPv4 addresses of every adapter that is up, not loopback and
    /// supports multicast.
    /// </summary>
    private static IEnumerable<IPAddress> AllAdapterAddresses() {
        // Enumerated lazily, once, in the constructor. Adapters that come up later are not joined
        // by this instance.
        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()) {
            if (nic.OperationalStatus != OperationalStatus.Up) continue;
            if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
            if (!nic.SupportsMulticast) continue;

            foreach (var ua in nic.GetIPProperties().UnicastAddresses) {
                if (ua.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                yield return ua.Address;
            }
        }
    }

    /// <summary>
    /// Call once after construction. Both loops run until Dispose cancels cts.
    /// </summary>
    public void Start() {
        _ = Task.Run(ReceiveLoop);
        _ = Task.Run(NotifyLoop);
    }

    private async Task ReceiveLoop() {
        while (!cts.IsCancellationRequested) {
            UdpReceiveResult result;
            try {
                // Cancellation or a disposed receiver ends the loop, while a socket error only
                // skips to the next receive.
                result = await receiver.ReceiveAsync(cts.Token);
            } catch (OperationCanceledException) {
                break;
            } catch (ObjectDisposedException) {
                break;
            } catch (SocketException ex) {
                log.LogTrace("SSDP receive error: {Message}", ex.Message);
                continue;
            }

            try {
                // Errors are caught per datagram, so a bad request or a failed send does not stop
                // later requests from being answered.
                HandleDatagram(result);
            } catch (Exception ex) {
                log.LogDebug(ex, "SSDP: failed to handle a datagram from {Remote}: {Message}",
                    result.RemoteEndPoint, ex.Message);
            }
        }
    }

    private void HandleDatagram(UdpReceiveResult result) {
        // Anything that is not an M-SEARCH parses to a null target, which yields no targets and
        // returns below. "ssdp:all" yields three replies: root device, uuid and device type.
        var text = Encoding.ASCII.GetString(result.Buffer);
        var searchTarget = SsdpMessages.ParseSearchTarget(text);
        var targets = SsdpMessages.SearchTargetsToAnswer(info.Uuid, searchTarget);

        if (targets.Count == 0) return;

        // The reply and its LOCATION use the local address on the requester's subnet, so the URL
        // is one the requester can reach.
        var (localAddress, sender) = PickLocal(result.RemoteEndPoint.Address);

        var location = SsdpMessages.Location(localAddress, info.HttpPort);
        foreach (var notificationType in targets) {
            var payload = Encoding.ASCII.GetBytes(
                SsdpMessages.SearchResponse(info.Uuid, notificationType, location, server, DateTime.UtcNow));
            // One unicast reply per target goes back to the requester's own endpoint. If a send
            // throws, the remaining targets for this request are skipped.
            sender.Send(payload, payload.Length, result.RemoteEndPoint);
        }

        log.LogTrace("SSDP: answered M-SEARCH {SearchTarget} from {Remote} with {Location}",
            searchTarget, result.RemoteEndPoint, location);
    }

    /// <summary>
    /// The unicast sender on the adapter subnet containing the remote, or the
    /// first one when none matches.
    /// </summary>
    private (IPAddress address, UdpClient sender) PickLocal(IPAddress remote) {
        for (var i = 0; i < localAddresses.Count; i++) {
            var (address, netMask) = localAddresses[i];
            if (IsSameSubnet(remote, address, netMask))
                return (address, senders[i]);
        }
        return (localAddresses[0].ipv4Node, senders[0]);
    }

    private async Task NotifyLoop() {
        var group = new IPEndPoint(IPAddress.Parse(SsdpMessages.MulticastAddress), SsdpMessages.Port);

        while (!cts.IsCancellationRequested) {
            // Sent twice: UDP can drop packets.
            for (var repeat = 0; repeat < 2 && !cts.IsCancellationRequested; repeat++) {
                SendNotifications(group, alive: true);
                try {
                    await Task.Delay(TimeSpan.FromMilliseconds(300), cts.Token);
                } catch (OperationCanceledException) {
                    // Cancellation during the short or the long delay ends the loop without
                    // sending again.
                    return;
                }
            }

            try {
                await Task.Delay(NotifyInterval, cts.Token);
            } catch (OperationCanceledException) {
                break;
            }
        }
    }

    private void SendNotifications(IPEndPoint group, bool alive) {
        // Each local address sends the three notification types with a LOCATION on its own
        // address. A failed send is logged, and the rest still go out.
        for (var ai = 0; ai < localAddresses.Count; ai++) {
            var location = SsdpMessages.Location(localAddresses[ai].ipv4Node, info.HttpPort);
            foreach (var notificationType in SsdpMessages.NotificationTypes(info.Uuid)) {
                var payload = Encoding.ASCII.GetBytes(
                    SsdpMessages.Notify(info.Uuid, notificationType, alive, location, server));
                try {
                    senders[ai].Send(payload, payload.Length, group);
                } catch (Exception ex) when (ex is SocketException or ObjectDisposedException) {
                    log.LogTrace("SSDP: notify on {Address} failed: {Message}",
                        localAddresses[ai].ipv4Node, ex.Message);
                }
            }
        }
    }

    internal static bool IsSameSubnet(IPAddress left, IPAddress right, IPAddress? netMask) {
        if (netMask == null
            || left.AddressFamily != AddressFamily.InterNetwork
            || right.AddressFamily != AddressFamily.InterNetwork)
            return false;

        var l = left.GetAddressBytes();
        var r = right.GetAddressBytes();
        var mask = netMask.GetAddressBytes();
        for (var i = 0; i < 4; i++) {
            if ((l[i] & mask[i]) != (r[i] & mask[i]))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Best-effort byebye so the device disappears from remote device lists
    /// before the responder stops.
    /// </summary>
    public void Dispose() {
        // The byebye messages go out first because they need the senders that are disposed below.
        // Any failure is swallowed so teardown always continues.
        if (disposed) return;
        disposed = true;
        try {
            SendNotifications(new IPEndPoint(IPAddress.Parse(SsdpMessages.MulticastAddress), SsdpMessages.Port), alive: false);
        } catch { }

        // Cancelling ends both loops. Disposing the receiver also breaks a pending ReceiveAsync
        // through ObjectDisposedException.
        cts.Cancel();
        receiver.Dispose();
        foreach (var sender in senders)
            sender.Dispose();
        cts.Dispose();
    }
}
