using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>
/// Shared SigNet per-datagram security fields. The five option values occupy 19 bytes
/// as Security Mode, Sender ID, Mfg Code, Session ID, and Sequence Number.
/// </summary>
public readonly record struct SigNetSecurityHeader(
    byte SecurityMode,
    SenderId SenderId,
    ushort MfgCode,
    uint SessionId,
    uint SequenceNumber)
{
    /// <summary>
    /// 1 + 8 + 2 + 4 + 4 bytes, in the order of the option numbers.
    /// </summary>
    public const int Length = 19;

    /// <summary>Writes exactly <see cref="Length"/> bytes; configure option deltas separately.</summary>
    public void WriteTo(Span<byte> destination)
    {
        // Bytes 0, 1 to 8, 9 to 10, 11 to 14 and 15 to 18 hold the five fields, multi-byte values
        // big-endian.
        destination[0] = SecurityMode;
        SenderId.WriteTo(destination[1..]);
        BinaryPrimitives.WriteUInt16BigEndian(destination[9..], MfgCode);
        BinaryPrimitives.WriteUInt32BigEndian(destination[11..], SessionId);
        BinaryPrimitives.WriteUInt32BigEndian(
            destination[15..],
            SequenceNumber);
    }
}
