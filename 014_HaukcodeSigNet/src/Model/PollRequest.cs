using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>
/// SigNet object-addressing, figure 8. The poll body is what the HES sends to enumerate devices in
/// a range (SigNet §8.7): every device whose TUID lies between <c>TuidLow</c> and <c>TuidHigh</c>
/// reports it is present with a poll reply.
/// </summary>
public readonly record struct PollRequest(Tuid ManagerTuid, uint ManagerSoemCode, Tuid TuidLow, Tuid TuidHigh, ushort Endpoint, QueryLevel QueryLevel)
{
    /// <summary>
    /// Layout: manager TUID at 0, SOEM code at 6, low TUID at 10, high TUID at 16, endpoint at 22,
    /// query level at 24, which is 25 bytes.
    /// </summary>
    public const int Length = 25;
    public const ushort AllEndpoints = 0xFFFF;

    /// <summary>
    /// A range with equal bounds names exactly one device.
    /// </summary>
    public bool IsTargeted => TuidLow == TuidHigh;

    /// <summary>
    /// Both bounds are inclusive; when TuidLow exceeds TuidHigh no device is included.
    /// </summary>
    public bool Includes(Tuid tuid) => tuid.Value >= TuidLow.Value && tuid.Value <= TuidHigh.Value;

    /// <summary>
    /// value must hold at least Length bytes or the reads throw.
    /// </summary>
    public static PollRequest Read(ReadOnlySpan<byte> value) => new(
        Tuid.Read(value),
        BinaryPrimitives.ReadUInt32BigEndian(value[6..]),
        Tuid.Read(value[10..]),
        Tuid.Read(value[16..]),
        BinaryPrimitives.ReadUInt16BigEndian(value[22..]),
        (QueryLevel)value[24]);

    public void WriteTo(Span<byte> destination)
    {
        ManagerTuid.WriteTo(destination);
        BinaryPrimitives.WriteUInt32BigEndian(destination[6..], ManagerSoemCode);
        TuidLow.WriteTo(destination[10..]);
        TuidHigh.WriteTo(destination[16..]);
        BinaryPrimitives.WriteUInt16BigEndian(destination[22..], Endpoint);
        destination[24] = (byte)QueryLevel;
    }
}
