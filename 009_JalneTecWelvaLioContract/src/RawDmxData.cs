using System;
using System.Buffers;
using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Carrier for one universe of DMX plus its receive metadata. It can be reused by calling
/// CreateEmpty, then Initialize, then Reset.
/// </summary>
public class RawDmxData : IDisposable
{
    /// <summary>
    /// Dispose disposes this owner. Reset only drops the reference without disposing it.
    /// </summary>
    public IMemoryOwner<byte>? DataOwner { get; set; }

    /// <summary>
    /// Timestamp, with respect to the kernel timer, converted to the WelvaLio time frame.
    /// </summary>
    public Milliseconds TimestampMS { get; set; }

    public long Sequence { get; set; }
    public int UniverseId { get; set; }
    public int SyncAddress { get; set; }
    /// <summary>
    /// sACN E1.31 priority.
    /// </summary>
    public byte Priority { get; set; }
    public IPAddress? Source { get; set; }
    public IPEndPoint? Destination { get; set; }
    public int CosmosId { get; set; }
    public StreamPortTypes PortType { get; set; }
    public IPAddressType DestinationAddressType { get; set; }
    public string? SourceName { get; set; }
    /// <summary>
    /// sACN E1.31 CID of the incoming packet.
    /// </summary>
    public Guid? AcnSourceId { get; set; }

    /// <summary>
    /// Mode(s) this DMX data is being received from the listener with.
    /// </summary>
    public SubscribeModes SubscribeMode { get; set; }

    /// <summary>
    /// Private so that instances come only from Create or CreateEmpty.
    /// </summary>
    private RawDmxData()
    {
    }

    public static RawDmxData Create(Milliseconds timestamp, long sequence, int universeId, IMemoryOwner<byte>? dataOwner, int syncAddress, IPEndPoint? destination, byte priority, StreamPortTypes portType, IPAddressType destinationAddressType)
    {
        var data = new RawDmxData();
        data.Initialize(timestamp, sequence, universeId, dataOwner, syncAddress, destination, priority, portType, destinationAddressType);
        return data;
    }

    public static RawDmxData CreateEmpty()
    {
        return new RawDmxData();
    }

    /// <summary>
    /// Sets only the send fields. Source, SourceName, AcnSourceId, CosmosId and SubscribeMode keep
    /// their old values, so a reused instance needs Reset first.
    /// </summary>
    public void Initialize(Milliseconds timestamp, long sequence, int universeId, IMemoryOwner<byte>? dataOwner, int syncAddress, IPEndPoint? destination, byte priority, StreamPortTypes portType, IPAddressType destinationAddressType)
    {
        DataOwner = dataOwner;
        Sequence = sequence;
        TimestampMS = timestamp;
        UniverseId = universeId;
        SyncAddress = syncAddress;
        Destination = destination;
        DestinationAddressType = destinationAddressType;
        Priority = priority;
        PortType = portType;
    }

    /// <summary>
    /// Leaves Sequence, TimestampMS, UniverseId, SyncAddress, Priority, PortType and
    /// DestinationAddressType as they were. It does not dispose DataOwner, so dispose first if this
    /// instance still owns the buffer.
    /// </summary>
    public void Reset()
    {
        DataOwner = null;
        Destination = null;
        Source = null;
        SourceName = null;
        AcnSourceId = null;
        CosmosId = 0;
        SubscribeMode = SubscribeModes.None;
    }

    /// <summary>
    /// Disposes only the buffer owner. The instance can still be reset and reinitialized
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        DataOwner?.Dispose();
    }

    /// <summary>
    /// Modes an output can be subscribed to.
    /// </summary>
    [Flags]
    public enum SubscribeModes
    {
        /// <summary>
        /// No known subscriptions
        /// </summary>
        None = 0,

        /// <summary>
        /// Output is subscribing to data.
        /// </summary>
        DmxData = 1,

        /// <summary>
        /// Output is subscribing to any triggers.
        /// </summary>
        Trigger = 2,

        /// <summary>
        /// Output is subscribing to the reset clock flow.
        /// </summary>
        ResetClock = 4,
        CopyOfData = 8,
        CopyOfDataPlusMetaDataForward = 16,
        EmptyData = 32,
        Input = 64,
        NoData = 0,
        Preview = 256,
        RecordWrite = 512,
        SamplingStart = 1024,
        SourceChanged = 2048,
        TriggerCheck = 4096
    }
}
