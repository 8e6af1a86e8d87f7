/*
 * Buffers DMX universes per destination and sends them as TPM2.net multi-universe frames. SendDmx
 * never transmits; it stores a copy of the latest data for each universe in a per-destination
 * sorted dictionary. SendSync sends every stored universe for one destination, and OutputStopped
 * does the same for all destinations. Stored universes are never removed, so each sync resends the
 * full last known state. Each destination's lock guards its dictionary only while a snapshot list
 * is taken, and the network send runs after the lock is released.
 */
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.Tpm2Net;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.StreamIO;

/// <summary>
/// Output-only stream that sends DMX universes as TPM2.net UDP packets.
/// TPM2.net universes carry up to 510 DMX channels.
/// </summary>
public class Tpm2NetStream : BaseStream, IDmxCommunicationSync
{
    private const int Tpm2DmxChannelsPerUniverse = 510;
    private readonly ILogger<Tpm2NetStream> log;
    private readonly Tpm2NetClient tpm2NetClient;
    private readonly byte[] macAddress;
    private DateTime? activated;
    /// <summary>
    /// Records each destination and universe pair seen, only so GetOutputStatistics can count them;
    /// the bool value is unused.
    /// </summary>
    private readonly ConcurrentDictionary<(IPAddress destination, int universeId), bool> statUsedUniverses = [];

    private sealed class DestinationState
    {
        public readonly object Lock = new();
        /// <summary>
        /// Sorted by universe number, so the values list handed to the client is in ascending
        /// universe order.
        /// </summary>
        public readonly SortedDictionary<int, byte[]> KnownUniverses = [];
    }

    private readonly ConcurrentDictionary<IPAddress, DestinationState> destinationState = new();

    public Tpm2NetStream(
        ILoggerFactory loggerFactory,
        IPAddress localAddress,
        byte[] macAddress
        )
    {
        log = loggerFactory.CreateLogger<Tpm2NetStream>();
        this.macAddress = macAddress;
        // With no address given, the first bind address and its MAC are used, but only when both
        // are found; the MAC passed in is otherwise kept.
        if(localAddress == null) 
        {
            var (bindAddress, _, bindMacAddress) = Haukcode.Network.Utils.GetFirstBindAddress();
            if (bindAddress != null && bindMacAddress != null)
            {
                localAddress = bindAddress;
                this.macAddress = bindMacAddress;
            }
        }
        if (localAddress == null)
            throw new ArgumentException($"No suitable NIC found");
        tpm2NetClient = new(loggerFactory, localAddress);
    }

    public override Task SendDmx(Milliseconds timestampMS, IPAddress? destination, int universeIdOrSubPort, ReadOnlyMemory<byte> dmxData, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
    {
        // Frames without a destination are dropped, since state is stored per destination.
        if (destination == null)
            return Task.CompletedTask;
        
        // First accepted frame starts the uptime that GetOutputStatistics reports.
        if (activated == null)
            activated = DateTime.UtcNow;

        // Universe 0 or negative numbers are stored as universe 1.
        int universe = universeIdOrSubPort <= 0 ? 1 : universeIdOrSubPort;
        statUsedUniverses[(destination, universe)] = true;

        // TPM2.net sends a full universe per packet, so the latest known state of every
        // universe is kept per destination and sent on sync or flush.
        DestinationState state = destinationState.GetOrAdd(destination, _ => new DestinationState());
        // Data is cut to 510 channels, e.g. a 512-byte universe keeps bytes 0 to 509.
        int length = Math.Min(Tpm2DmxChannelsPerUniverse, dmxData.Length);
        // The stored array is a copy, so later sends don't depend on the caller's buffer after
        // this call returns.
        byte[] copy = new byte[length];
        dmxData.Span[..length].CopyTo(copy);
        lock (state.Lock)
        {
            state.KnownUniverses[universe] = copy;
        }

        return Task.CompletedTask;
    }

    private async Task FlushPendingAsync()
    {
        foreach (var (destination, state) in destinationState)
        {
            List<ReadOnlyMemory<byte>>? universes = null;
            // Snapshot under the lock so SendDmx can keep updating while the network send is
            // awaited.
            lock (state.Lock)
            {
                if (state.KnownUniverses.Count > 0)
                    universes = state.KnownUniverses.Values.Select(d => (ReadOnlyMemory<byte>)d).ToList();
            }
            if (universes != null)
                await tpm2NetClient.SendMultiUniverseFrame(destination, universes);
        }
    }

    /// <summary>
    /// Blocks until every destination is flushed; a failure is only logged at debug level and not
    /// rethrown.
    /// </summary>
    public override void OutputStopped()
    {
        try
        {
            // Flush any pending universes synchronously
            FlushPendingAsync().GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "TPM2.net flush on stop failed: {Message}", ex.Message);
        }
    }

    public async Task SendSync(Milliseconds timestampMS, IPAddress? destination, int syncAddress, OutputProtocols? protocol = null)
    {
        // A sync re-sends the latest state of each known universe for this destination.
        if (destination == null)
            return;

        // A sync for a destination that never received SendDmx sends nothing.
        if (!destinationState.TryGetValue(destination, out DestinationState? state))
            return;

        List<ReadOnlyMemory<byte>>? universes = null;
        lock (state.Lock)
        {
            if (state.KnownUniverses.Count > 0)
                universes = state.KnownUniverses.Values.Select(d => (ReadOnlyMemory<byte>)d).ToList();
        }
        if (universes != null)
            await tpm2NetClient.SendMultiUniverseFrame(destination, universes);
    }

    public string GetOutputKey(StreamOutputKeyParameters portConfig)
    {
        if (portConfig.Destination == null)
            return null;
        return $"TPM2net:{portConfig.Destination}:{portConfig.UniverseId}";
    }

    public Task TestPort()
    {
        return tpm2NetClient.SendTestFrame(IPAddress.Broadcast);
    }

    public SendStatistics GetOutputStatistics(bool reset)
    {
        var statsData = tpm2NetClient.GetSendStatistics(reset);
        // The count is read before the optional clear, so a reset call still reports the current
        // period.
        int statNumUniverses = statUsedUniverses.Count;
        if (reset)
            statUsedUniverses.Clear();
        // Uptime is zero until the first frame with a destination arrives.
        return Statistics.GetSendStatistics(statsData, statNumUniverses, activated != null ? (DateTime.UtcNow - activated.Value) : TimeSpan.Zero);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            tpm2NetClient.Dispose();
        }
    }

    public bool Operational => tpm2NetClient.IsOperational;
    public string Name => "TPM2.net";
    public StreamPortTypes PortType => StreamPortTypes.TPM2net;
    public string Manufacturer => "DMX Core";
    public string Model => "TPM2.net";
    public string PortId => "TPM2net:65506";
    /// <summary>
    /// MAC bytes as uppercase hex joined by colons, e.g. 0x0A, 0x1B gives "0A:1B".
    /// </summary>
    public string DeviceId => string.Join(":", macAddress.Select(x => x.ToString("X2")));
    public int? SubPortCount => null;
    public bool SupportsUniverseId { get => true; }
    public byte DefaultSendPriority { get => 0; set { } }
    public bool SupportsSendPriority { get => false; }
    public bool AlwaysSendSync { get => true; }
}
