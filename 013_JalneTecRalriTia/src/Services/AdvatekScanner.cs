/*
 * Discovers Advatek devices on the local IPv4 networks over UDP and pushes each one found to the
 * subscriber as a PeripheralDevice. ScanDevices picks adapters with GetMulticastAdapters and opens
 * one socket with CreateDiscoveryClient that joins both multicast groups on each adapter. It sends
 * the packet from BuildDiscoveryRequest to the device group once per adapter, then once by
 * broadcast, and listens for ReceiveTimeout through ReceiveResponses, which parses each datagram
 * with ParseResponse and keeps the first reply per MAC. Devices are emitted only after listening
 * ends, and errors are logged rather than sent as OnError. failedMulticastAdapters lives on the
 * instance, so a multicast send failure affects every later scan made by the same scanner.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Scans for Advatek devices using the UDP discovery protocol.
    /// Sends a DiscProt query to the Advatek multicast group and by broadcast, and parses
    /// the JSON payload of each device reply.
    /// </summary>
    public class AdvatekScanner : IPeripheralDeviceScanner
    {
        // Advatek discovery protocol: "DiscProt" magic + type + messageID + IPv4(all FF) + MAC(all FF)
        private static readonly IPAddress DeviceMulticastGroup = IPAddress.Parse("239.255.251.1");
        /// <summary>
        /// Only joined as a membership in CreateDiscoveryClient and never sent to; the membership
        /// lets datagrams addressed to this group reach the discovery socket.
        /// </summary>
        private static readonly IPAddress ClientMulticastGroup = IPAddress.Parse("239.255.251.2");
        /// <summary>
        /// Compared byte by byte against the first 8 bytes of every received datagram in
        /// ParseResponse.
        /// </summary>
        private static readonly byte[] Magic = System.Text.Encoding.ASCII.GetBytes("DiscProt");
        /// <summary>
        /// Destination port for both the multicast and the broadcast send; the local socket itself
        /// binds to an ephemeral port.
        /// </summary>
        private const int DeviceUdpPort = 49151;
        /// <summary>
        /// Length of the listening window that starts after all sends are done; replies arriving
        /// later are not seen by this scan.
        /// </summary>
        private static readonly TimeSpan ReceiveTimeout = TimeSpan.FromSeconds(3);

        private readonly ILogger<AdvatekScanner> log;
        /// <summary>
        /// Case-insensitive adapter names whose multicast send threw. An adapter listed here is
        /// skipped for multicast sends for the lifetime of this instance, but it still joins the
        /// groups and the broadcast send still happens.
        /// </summary>
        private readonly HashSet<string> failedMulticastAdapters = new(StringComparer.OrdinalIgnoreCase);

        public AdvatekScanner(ILogger<AdvatekScanner> logger)
        {
            this.log = logger;
        }

        public IObservable<PeripheralDevice> ScanDevices(CancellationToken cancellationToken = default)
        {
            return Observable.Create<PeripheralDevice>(async (observer, ct) =>
            {
                // Either the caller's token or disposal of the subscription ends the scan.
                using var combined = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, ct);
                var token = combined.Token;

                try
                {
                    // Returning here completes the sequence with no devices and no packets sent.
                    var adapters = GetMulticastAdapters();
                    if (adapters.Length == 0)
                    {
                        log.LogDebug("No multicast-capable network adapters found for Advatek discovery");
                        return;
                    }

                    // Disposed when the lambda ends, which also closes the socket under any
                    // receive left pending by ReceiveResponses.
                    using var client = CreateDiscoveryClient(adapters);
                    var discoveryPacket = BuildDiscoveryRequest();

                    // Send discovery on Advatek multicast group from each adapter
                    var multicastEp = new IPEndPoint(DeviceMulticastGroup, DeviceUdpPort);
                    // One socket serves all adapters, so the outgoing multicast interface is
                    // switched before each send to make that send leave through the adapter being
                    // handled.
                    foreach (var adapter in adapters)
                    {
                        if (failedMulticastAdapters.Contains(adapter.Name))
                            continue;

                        try
                        {
                            var ipProps = adapter.GetIPProperties().GetIPv4Properties();
                            int ifaceIndex = ipProps.Index;
                            // The interface index is byte-swapped to network order because the
                            // integer form of this option expects the index that way.
                            client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                                IPAddress.HostToNetworkOrder(ifaceIndex));

                            await client.SendAsync(discoveryPacket, discoveryPacket.Length, multicastEp);
                        }
                        catch (Exception ex)
                        {
                            // Recorded so later scans skip this adapter; the loop goes on with the
                            // remaining adapters.
                            failedMulticastAdapters.Add(adapter.Name);
                            log.LogDebug(ex, "Failed to send Advatek multicast discovery request on {Adapter}, will not retry", adapter.Name);
                        }
                    }

                    // Also try broadcast as fallback
                    try
                    {
                        // The limited broadcast is sent once, not per adapter, and its failure is
                        // only logged so the listening phase still runs.
                        var broadcastEp = new IPEndPoint(IPAddress.Broadcast, DeviceUdpPort);
                        await client.SendAsync(discoveryPacket, discoveryPacket.Length, broadcastEp);
                    }
                    catch (Exception ex)
                    {
                        log.LogDebug(ex, "Failed to send Advatek broadcast discovery request");
                    }

                    // Collect responses
                    var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    var discoveredDevices = new List<(PeripheralDevice device, AdvatekDiscoveryResponse response)>();

                    // The linked source stops listening on the outer cancellation as well as after
                    // ReceiveTimeout, whichever comes first.
                    using (var receiveCts = CancellationTokenSource.CreateLinkedTokenSource(token))
                    {
                        receiveCts.CancelAfter(ReceiveTimeout);
                        await ReceiveResponses(client, discoveredDevices, seen, receiveCts.Token);
                    }

                    // Devices are emitted in the order their first reply arrived; the parsed
                    // responses are not passed on.
                    foreach (var (device, _) in discoveredDevices)
                        observer.OnNext(device);
                }
                catch (OperationCanceledException)
                {
                    // Normal timeout
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and the sequence then completes normally without
                    // OnError.
                    log.LogWarning(ex, "Advatek discovery error: {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Each ReceiveAsync is raced against a task that completes on cancellation instead of
        /// being given the token, so the timeout ends the wait without an exception. Datagrams that
        /// fail to parse, or whose MAC was already seen, are dropped.
        /// </summary>
        private async Task ReceiveResponses(
            UdpClient client,
            List<(PeripheralDevice device, AdvatekDiscoveryResponse response)> discoveredDevices,
            HashSet<string> seen,
            CancellationToken token)
        {
            // Created once, so the whole loop shares a single cancellation registration.
            var cancelTask = WhenCanceled(token);

            while (!token.IsCancellationRequested)
            {
                // Uses CancellationToken.None deliberately; cancellation is observed through
                // cancelTask, and an unfinished receive is simply abandoned when the loop breaks.
                var receiveTask = client.ReceiveAsync(CancellationToken.None).AsTask();
                var completed = await Task.WhenAny(receiveTask, cancelTask);
                if (completed != receiveTask)
                    break; // cancelled

                try
                {
                    var result = await receiveTask;
                    var parsed = ParseResponse(result.Buffer);
                    // seen.Add runs only for a parsed reply, so an invalid datagram never claims a
                    // MAC.
                    if (parsed.HasValue && seen.Add(parsed.Value.response.MacAddr))
                    {
                        lock (discoveredDevices)
                        {
                            discoveredDevices.Add(parsed.Value);
                        }
                    }
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    // A socket error ends listening entirely; devices already collected are still
                    // emitted by the caller.
                    log.LogDebug(ex, "Advatek receive error: {Message}", ex.Message);
                    break;
                }
                catch (Exception ex)
                {
                    // A malformed payload, such as JSON that fails to deserialize, only skips that
                    // datagram.
                    log.LogDebug(ex, "Error parsing Advatek discovery response: {Message}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Completes when the token is cancelled. An already-cancelled token yields a completed
        /// task, so the receive loop exits at once. RunContinuationsAsynchronously keeps the
        /// awaiting loop from running inline on the thread that fires the cancellation.
        /// </summary>
        private static Task WhenCanceled(CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return Task.CompletedTask;

            var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            token.Register(() => tcs.TrySetResult());
            return tcs.Task;
        }

        // Advatek discovery response JSON: { "macAddr": "...", "ipAddr": "...", "prodName": "...", "nickname": "...", "prodFamilyName": "..." }
        private class AdvatekDiscoveryResponse
        {
            /// <summary>
            /// Keys missing from the payload keep these defaults (empty string, 0, false or null);
            /// an empty MacAddr makes ParseResponse reject the reply.
            /// </summary>
            [JsonProperty("macAddr")]
            public string MacAddr { get; set; } = string.Empty;

            [JsonProperty("ipMode")]
            public string IpMode { get; set; } = string.Empty;

            [JsonProperty("ipAddr")]
            public string IpAddr { get; set; } = string.Empty;

            [JsonProperty("netmask")]
            public string Netmask { get; set; } = string.Empty;

            [JsonProperty("gateway")]
            public string Gateway { get; set; } = string.Empty;

            [JsonProperty("prodName")]
            public string ProdName { get; set; } = string.Empty;

            [JsonProperty("prodFamilyName")]
            public string ProdFamilyName { get; set; } = string.Empty;

            [JsonProperty("prodFamily")]
            public long ProdFamily { get; set; }

            [JsonProperty("oem")]
            public long Oem { get; set; }

            [JsonProperty("fwCheckBit")]
            public int FwCheckBit { get; set; }

            [JsonProperty("inEmergRecovery")]
            public bool InEmergRecovery { get; set; }

            [JsonProperty("hasWebIf")]
            public bool HasWebIf { get; set; }

            [JsonProperty("authReqd")]
            public bool AuthReqd { get; set; }

            [JsonProperty("fwVer")]
            public string? FwVer { get; set; }

            [JsonProperty("nickname")]
            public string? Nickname { get; set; }

            [JsonProperty("factIpAddr")]
            public string? FactIpAddr { get; set; }

            /// <summary>
            /// GetApiVersion reads only the first entry of this list.
            /// </summary>
            [JsonProperty("apiVer")]
            public List<AdvatekApiVersion>? ApiVer { get; set; }
        }

        /// <summary>
        /// GetApiVersion joins Maj with the first element of Min; for example maj "v2" with min [1,
        /// 3] gives "v2.1".
        /// </summary>
        private class AdvatekApiVersion
        {
            [JsonProperty("min")]
            public List<int> Min { get; set; } = null!;

            [JsonProperty("maj")]
            public string Maj { get; set; } = string.Empty;
        }

        /// <summary>
        /// Parses an Advatek discovery response datagram.
        /// Format: "DiscProt" (8 bytes) + type (2) + messageID (2) + JSON payload.
        /// </summary>
        private (PeripheralDevice device, AdvatekDiscoveryResponse response)? ParseResponse(byte[] buffer)
        {
            // Must be at least: "DiscProt"(8) + type(2) + messageID(2) = 12 bytes
            if (buffer.Length < 12)
                return null;

            // Verify magic
            for (int i = 0; i < Magic.Length; i++)
            {
                // The 12-byte minimum checked above guarantees that indexes 0 to 7 exist.
                if (buffer[i] != Magic[i])
                    return null;
            }

            // Read message type (big-endian at offset 8)
            ushort msgType = BinaryPrimitives.ReadUInt16BigEndian(buffer.AsSpan(8, 2));

            // Only accept device replies (0x2102)
            if (msgType != 0x2102)
                return null;

            // Parse JSON payload starting at offset 12
            var jsonBytes = buffer[12..];
            // Every byte after the 12-byte header is decoded as UTF-8 JSON; a deserialization
            // failure throws and is caught per datagram in ReceiveResponses.
            var json = System.Text.Encoding.UTF8.GetString(jsonBytes);
            var discovery = JsonConvert.DeserializeObject<AdvatekDiscoveryResponse>(json);

            // DeserializeObject yields null for a JSON null payload, and an empty MAC is rejected
            // because it is both the device identifier and the dedupe key.
            if (discovery == null || string.IsNullOrEmpty(discovery.MacAddr))
                return null;

            // Format MAC: "d4e0b2100e0b" -> "d4:e0:b2:10:0e:0b"
            var macAddress = FormatMacAddress(discovery.MacAddr);

            // The identifier is the raw macAddr string, while MacAddress carries the colon form.
            // LongName falls back to ProdName when the nickname is null or empty.
            var device = new PeripheralDevice(PeripheralDeviceTypes.Advatek, discovery.MacAddr)
            {
                MacAddress = macAddress,
                Connection = PeripheralDeviceConnections.Ethernet,
                Status = PeripheralDeviceStatuses.Disconnected,
                ProductName = discovery.ProdFamilyName,
                ModelName = discovery.ProdName,
                LongName = !string.IsNullOrEmpty(discovery.Nickname) ? discovery.Nickname : discovery.ProdName,
                FirmwareVersion = discovery.FwVer,
                ApiVersion = GetApiVersion(discovery),
            };

            // An unparseable ipAddr leaves IPAddress unset, but the device is still returned.
            if (IPAddress.TryParse(discovery.IpAddr, out var parsedIp))
                device.IPAddress = parsedIp;

            return (device, discovery);
        }

        /// <summary>
        /// A 12-character string is split into six two-character pairs, for example "a1b2c3d4e5f6"
        /// becomes "a1:b2:c3:d4:e5:f6". Any other length, such as an already colon-separated
        /// 17-character form, is returned unchanged; letter case is kept.
        /// </summary>
        private static string FormatMacAddress(string mac)
        {
            if (mac.Length != 12)
                return mac;
            return string.Join(':', Enumerable.Range(0, 6).Select(i => mac.Substring(i * 2, 2)));
        }

        /// <summary>
        /// Builds a 34-byte Advatek discovery request packet.
        /// </summary>
        private static byte[] BuildDiscoveryRequest()
        {
            // 34-byte buffer: 8 (ProtName) + 2 (Type) + 2 (ID) + 4 (SrcAddr) + 4 (DstAddr) + 6 (SrcMAC) + 6 (DstMAC)
            var buffer = new byte[34];
            // A new byte array starts all zero, so the SrcMAC field is left as zeros just by
            // advancing offset past it.
            int offset = 0;

            // "DiscProt" — 8-byte protocol identifier
            System.Text.Encoding.ASCII.GetBytes("DiscProt", 0, 8, buffer, offset);
            offset += 8;

            // Type = 0x1201 — Type Big Endian
            BinaryPrimitives.WriteUInt16BigEndian(buffer.AsSpan(offset), 0x1201);
            offset += 2;

            // ID = 0x0101 (arbitrary request ID) — ID Big Endian
            BinaryPrimitives.WriteUInt16BigEndian(buffer.AsSpan(offset), 0x0101);
            offset += 2;

            // SrcAddr = 0xFFFFFFFF — always Big Endian
            BinaryPrimitives.WriteUInt32BigEndian(buffer.AsSpan(offset), 0xFFFFFFFF);
            offset += 4;

            // DstAddr = 0xFFFFFFFF (any destination) — always Big Endian
            BinaryPrimitives.WriteUInt32BigEndian(buffer.AsSpan(offset), 0xFFFFFFFF);
            offset += 4;

            // SrcMAC = 0x000000000000 (unknown) — always Big Endian
            offset += 6;

            // DstMAC = 0xFFFFFFFFFFFF (broadcast) — always Big Endian
            for (int i = 0; i < 6; i++)
                buffer[offset + i] = 0xFF;
            offset += 6;

            // offset ends at 34 (8+2+2+4+4+6+6), matching the buffer length, and the packet is
            // identical on every call.
            return buffer;
        }

        /// <summary>
        /// ReuseAddress and ExclusiveAddressUse are set before Bind because they must be set before
        /// the socket is bound.
        /// </summary>
        private static UdpClient CreateDiscoveryClient(NetworkInterface[] adapters)
        {
            var client = new UdpClient();

            var socket = client.Client;
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client.ExclusiveAddressUse = false;
            socket.EnableBroadcast = true;
            // Port 0 lets the OS choose an ephemeral local port on all addresses.
            socket.Bind(new IPEndPoint(IPAddress.Any, 0));

            // Multicast TTL = 255
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 255);

            // Join multicast groups on all adapters
            foreach (var adapter in adapters)
            {
                // A failed join on one adapter is swallowed so the other adapters still join; the
                // caller is not told which adapters joined.
                try
                {
                    var ipProps = adapter.GetIPProperties().GetIPv4Properties();
                    int ifaceIndex = ipProps.Index;
                    // Joins by interface index, matching the index used later as the multicast
                    // send interface.
                    socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                        new MulticastOption(DeviceMulticastGroup, ifaceIndex));
                    socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                        new MulticastOption(ClientMulticastGroup, ifaceIndex));
                }
                catch
                {
                    // Some adapters may not support multicast membership
                }
            }

            return client;
        }

        /// <summary>
        /// Keeps adapters that are up, support multicast, are not loopback, have at least one
        /// unicast address and expose readable IPv4 properties.
        /// </summary>
        private static NetworkInterface[] GetMulticastAdapters()
        {
            var adapters = new List<NetworkInterface>();
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (!adapter.SupportsMulticast ||
                    adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    adapter.OperationalStatus != OperationalStatus.Up)
                    continue;

                var props = adapter.GetIPProperties();
                if (props.UnicastAddresses.Count == 0)
                    continue;

                try
                {
                    // Adapters without IPv4 settings can return null or throw here; both cases
                    // skip the adapter.
                    var ipv4Props = props.GetIPv4Properties();
                    if (ipv4Props == null)
                        continue;
                    // Reading Index now drops adapters whose index cannot be read, instead of
                    // letting them fail later during the group joins or the per-adapter sends.
                    _ = ipv4Props.Index;
                }
                catch
                {
                    continue;
                }

                adapters.Add(adapter);
            }
            return adapters.ToArray();
        }

        /// <summary>
        /// Uses only the first apiVer entry, and only when both Maj and at least one Min value are
        /// present.
        /// </summary>
        private static string GetApiVersion(AdvatekDiscoveryResponse discovery)
        {
            if (discovery.ApiVer != null && discovery.ApiVer.Count > 0)
            {
                var first = discovery.ApiVer[0];
                if (!string.IsNullOrEmpty(first.Maj) && first.Min != null && first.Min.Count >= 1)
                    return $"{first.Maj}.{first.Min[0]}";
            }
            // Returned when apiVer is absent, empty or incomplete, so ApiVersion is never null.
            return "v1.0";
        }
    }
}
