/*
 * Packs a TUID and a 16-bit endpoint into an 8-byte big-endian wire form and into a single 64-bit
 * value.
 */
using System.Buffers.Binary;

namespace Haukcode.SigNet;

/// <summary>48-bit TUID + 16-bit endpoint.</summary>
public readonly record struct SenderId
{
    public const int Length = 8;

    public SenderId(Tuid tuid, ushort endpoint)
    {
        this.Tuid = tuid;
        this.Endpoint = endpoint;
    }

    public Tuid Tuid { get; }

    public ushort Endpoint { get; }

    /// <summary>
    /// The TUID fills the upper bits and the endpoint the low 16, so TUID 1 with endpoint 2 gives
    /// 0x10002.
    /// </summary>
    public ulong Value => (this.Tuid.Value << 16) | this.Endpoint;

    public static SenderId FromValue(ulong value) => new(Tuid.FromValue(value >> 16), (ushort)value);

    /// <summary>
    /// Bytes 6 and 7 hold the endpoint, so the span must be at least 8 bytes long.
    /// </summary>
    public static SenderId Read(ReadOnlySpan<byte> source)
        => new(Tuid.Read(source), BinaryPrimitives.ReadUInt16BigEndian(source[6..]));

    public void WriteTo(Span<byte> destination)
    {
        this.Tuid.WriteTo(destination);
        BinaryPrimitives.WriteUInt16BigEndian(destination[6..], this.Endpoint);
    }

    public override string ToString() => $"{this.Tuid}/{this.Endpoint}";
}
