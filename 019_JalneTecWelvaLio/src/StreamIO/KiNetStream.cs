/*
 * Sends DMX universes to KiNet devices through a KiNetClient bound to one local interface on port
 * 6038, and reports send and receive statistics for that port. The constructor uses the given
 * address or falls back to the first detected interface, then routes the client's error and kernel
 * clock step events into logging. SendDmx records which universe ids were used and when sending
 * began. GetOutputStatistics reads those records with the client's own counters and can clear
 * both.
 */
using System.Buffers;
using System.Net;
using System.Reactive.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using JalneTec.WelvaLio.Contract;
using Haukcode.KiNet;
using Haukcode.KiNet.Model;
using Haukcode.HighPerfComm;
using Haukcode.Network;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.StreamIO;

public class KiNetStream : BaseStream, IDmxCommunicationSync, IDmxCommunication, IDisposable {
    private readonly ILogger log;
    private readonly KiNetClient kiNetClient;
    /// <summary>
    /// Subtracted from the client's receive clock in ReceiveClockMS; null means no offset, and
    /// ResetClockOffset returns it to null.
    /// </summary>
    private double? clockOffset;
    private readonly byte[] macAddress;
    private int sequenceErrors;
    private int duplicateErrors;
    /// <summary>
    /// Written by the clock step subscription and read by GetInputStatistics, possibly on different
    /// threads, so both sides use Volatile access.
    /// </summary>
    private long kernelClockSteps;
    /// <summary>
    /// Set by the first SendDmx and not cleared here, so the elapsed time in the output statistics
    /// runs from the first packet sent.
    /// </summary>
    private DateTime? activated;
    private readonly MemoryPool<byte> memoryPool = MemoryPool<byte>.Shared;
    /// <summary>
    /// One flag per universe id from 0 to 255; ids outside that range are still sent but are not
    /// counted.
    /// </summary>
    private readonly bool[] statUsedUniverseIds = new bool[256];

    public KiNetStream(ILoggerFactory loggerFactory, IPAddress localAddress, IPAddress netMask, byte[] macAddress, int senderCount = 1) {
        log = loggerFactory.CreateLogger<KiNetStream>();

        this.macAddress = macAddress;

        if (localAddress == null)
        {
            var bindAddress = Utils.GetFirstBindAddress();
            // The detected interface is used only when address, mask and MAC are all present;
            // otherwise the arguments stay, and a null address fails below.
            if (bindAddress.Item1 != null && bindAddress.Item2 != null && bindAddress.Item3 != null)
            {
                (localAddress, netMask, macAddress) = bindAddress;
                // The detected MAC replaces the constructor argument, so DeviceId describes the
                // interface actually bound.
                this.macAddress = macAddress;
            }
        }

        if (localAddress == null) {
            throw new ArgumentException("No suitable NIC found");
        }

        // Start thread for sending DMX packets
        kiNetClient = new KiNetClient(localAddress, netMask, 6038, senderCount);

        var errorLogger = new ThrottledErrorLogger(log, "KiNet");
        kiNetClient.OnError.Subscribe(errorLogger.Log);

        kiNetClient.OnKernelClockStep.Subscribe(step => {
            // AbsorbedCount is stored as a value rather than added, so the statistic mirrors the
            // client's running total.
            Volatile.Write(ref kernelClockSteps, step.AbsorbedCount);
            KernelClockStepLogger.Log(log, "KiNet", step);
        });
    }

    public override Task SendDmx(Milliseconds timestampMS, IPAddress destination, int universeIdOrSubPort, ReadOnlyMemory<byte> dmxData,
                        OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
    {
        if (universeIdOrSubPort >= 0 && universeIdOrSubPort < statUsedUniverseIds.Length)
        {
            statUsedUniverseIds[universeIdOrSubPort] = true;
        }

        // Only the first call sets the timestamp.
        activated ??= DateTime.UtcNow;

        // A null protocol or any other value falls back to packet type 1, the same as sACN.
        var packetType = protocol switch
        {
            OutputProtocols.sACN => 1,
            OutputProtocols.ArtNet => 2,
            _ => 1
        };

        // The byte cast keeps only the low 8 bits of the id, so 300 is sent as universe 44; the
        // timestamp, priority and sync address are not passed to the client.
        return kiNetClient.SendDmxData(destination, (byte)universeIdOrSubPort, dmxData, false, 0, packetType);
    }

    public Task SendSync(Milliseconds timestampMS, IPAddress destination, int syncAddress, OutputProtocols? protocol = null)
    {
        // Only ArtNet gets a sync packet; for any other or null protocol the call completes at
        // once without sending.
        if (protocol == OutputProtocols.ArtNet)
        {
            return kiNetClient.SendSync(destination);
        }
        return Task.CompletedTask;
    }

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            kiNetClient.Dispose();
        }
    }

    /// <summary>
    /// With the offset cleared, ReceiveClockMS reports the raw client clock again; the error
    /// counters also go back to zero.
    /// </summary>
    public void ResetClockOffset() {
        clockOffset = null;
        sequenceErrors = 0;
        duplicateErrors = 0;
    }

    public Contract.SendStatistics GetOutputStatistics(bool reset)
    {
        // The same reset flag goes to the client, so its counters and the universe flags below are
        // cleared together.
        var stat = kiNetClient.GetSendStatistics(reset);
        var universes = 0;
        // Example: if universes 1, 2 and 7 were sent since the last reset, universes is 3; with
        // reset true those flags are cleared, so the next call counts only new sends.
        for (int i = 0; i < statUsedUniverseIds.Length; i++)
        {
            if (statUsedUniverseIds[i])
            {
                universes++;
                if (reset)
                {
                    statUsedUniverseIds[i] = false;
                }
            }
        }
        // Before any send, the reported elapsed time is zero.
        return Statistics.GetSendStatistics(stat, universes, (activated == null ? TimeSpan.Zero : (DateTime.UtcNow - activated.Value)));
    }

    public Contract.ReceiveStatistics GetInputStatistics() {
        var receiveStatistics = kiNetClient.GetReceiveStatistics();
        return new Contract.ReceiveStatistics {
            SequenceErrors = sequenceErrors,
            ObjectsInQueue1 = receiveStatistics.ObjectsInQueue1,
            ObjectsInQueue2 = receiveStatistics.ObjectsInQueue2,
            KernelClockSteps = Volatile.Read(in kernelClockSteps)
        };
    }

    public string GetOutputKey(StreamOutputKeyParameters portConfig)
    {
        return $"{PortType}:{portConfig.Destination}:{portConfig.UniverseId}";
    }

    public Task TestPort()
    {
        // The discovery request is sent at once with a null destination instead of going through
        // SendDmxData.
        return kiNetClient.SendPacketImmediately(null, new DiscoverPortsRequest(), false);
    }

    public new bool Operational => kiNetClient.IsOperational;
    public string? PortId => $"KiNet:{kiNetClient.LocalEndPoint.Port}";
    /// <summary>
    /// Each MAC byte becomes two upper-case hex digits, joined by colons, for example 0A:1B:2C.
    /// </summary>
    public string? DeviceId => string.Join(":", macAddress.Select(x => x.ToString("X2")));
    public int? SubPortCount => null;
    /// <summary>
    /// Send priority is not supported, so reads return 0 and writes are ignored.
    /// </summary>
    public byte DefaultSendPriority { get => 0; set {} }
    public string Manufacturer => "DMX Core";
    public string Model => "KiNet";
    public bool InputActive { get; set; } = false;
    public string? Name => "KiNet";
    public bool SupportsSendPriority => false;
    /// <summary>
    /// With no offset set, this is the client's receive clock unchanged.
    /// </summary>
    public Milliseconds? ReceiveClockMS => Milliseconds.FromMS(kiNetClient.ReceiveClock - (clockOffset??0));
    public StreamPortTypes PortType => StreamPortTypes.KiNet;
    public bool SupportsUniverseId => true;
    public bool AlwaysSendSync => false;

}
