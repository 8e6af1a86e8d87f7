/*
 * Encodes and decodes the 12-byte poll reply: the TUID in bytes 0–5, then the big-endian SoemCode
 * at offset 6 and ChangeCount at offset 10.
 */
using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>
/// SigNet object-addressing, figure 9 -- the unicast response to a poll.
/// </summary>
public readonly record struct PollReply(Tuid Tuid, uint SoemCode, ushort ChangeCount)
{
    public const int Length = 12;

    /// <summary>
    /// The input must hold at least Length bytes; a shorter span makes a slice or a big-endian read
    /// throw.
    /// </summary>
    public static PollReply Read(ReadOnlySpan<byte> value) => new(
        Tuid.Read(value),
        BinaryPrimitives.ReadUInt32BigEndian(value[6..]),
        BinaryPrimitives.ReadUInt16BigEndian(value[10..]));

    public void WriteTo(Span<byte> destination)
    {
        Tuid.WriteTo(destination);
        BinaryPrimitives.WriteUInt32BigEndian(destination[6..], SoemCode);
        BinaryPrimitives.WriteUInt16BigEndian(destination[10..], ChangeCount);
    }
}
