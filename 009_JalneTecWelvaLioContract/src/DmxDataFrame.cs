using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// The DMX levels of one universe in one frame.
/// </summary>
public class DmxDataFrame : BaseDmxFrame
{
    public int UniverseId { get; set; }

    public byte[] Data { get; set; }

    public byte Priority { get; set; }

    /// <summary>Hands Data back to the pool it was rented from; null when it is not pooled.</summary>
    public Action<byte[]>? DataPoolReturn { get; set; }

    /// <summary>Hands this frame back to the pool it was rented from; null when it is not pooled.</summary>
    public Action<DmxDataFrame>? FramePoolReturn { get; set; }

    public static DmxDataFrame CreateFrame(int universeId, int syncAddress, byte[] data, IPAddress destination, long sequence, byte priority)
    {
        var frame = new DmxDataFrame();
        frame.UniverseId = universeId;
        frame.SyncAddress = syncAddress;
        frame.Data = data;
        frame.Destination = destination;
        frame.Sequence = sequence;
        frame.Priority = priority;
        return frame;
    }

    /// <summary>
    /// True when every channel is zero; no data counts as black.
    /// </summary>
    public bool IsAllBlack()
    {
        return this.Data.AsSpan().IndexOfAnyExcept((byte)0) < 0;
    }
}
