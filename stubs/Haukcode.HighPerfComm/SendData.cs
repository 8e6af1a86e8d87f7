// Stand-in for the Haukcode.HighPerfComm library (not served by any registry): the per packet
// send item that the UDP clients derive from; it carries the queue bookkeeping of one packet.
namespace Haukcode.HighPerfComm;

public class SendData
{
    /// <summary>Stopwatch timestamp of when the packet was queued, for the age statistics</summary>
    public long EnqueueTimestamp { get; internal set; }

    /// <summary>The written packet (rented from the shared array pool while queued)</summary>
    public byte[]? Data { get; internal set; }

    public int DataLength { get; internal set; }
}
