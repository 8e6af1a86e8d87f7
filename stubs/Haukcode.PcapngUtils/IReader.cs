// Stand-in for the Haukcode.PcapngUtils library (not served by any registry): the packet reader of
// a capture file and the packet it reads.
namespace Haukcode.PcapngUtils.Common;

public interface IReader : IDisposable
{
    /// <summary>The offset in the stream of the next packet record; settable to a position read before</summary>
    long Position { get; set; }

    bool MoreAvailable { get; }

    /// <summary>Goes back to the first packet</summary>
    void Rewind();

    /// <summary>Reads the next packet; false at the end of the capture. The data stays valid until the next read.</summary>
    bool ReadNextPacket(ref PacketMemory packet);
}

/// <summary>One captured frame (from its link layer header) and its capture time</summary>
public struct PacketMemory
{
    public ReadOnlyMemory<byte> Data;

    public ulong Seconds;

    public ulong Microseconds;
}
