using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;

namespace Haukcode.SigNet.Model;

/// <summary>
/// SigNet security log entry (SigNet §8.12.11): an event code, the number of times it occurred, and
/// optionally the source address it was last seen from.
/// </summary>
public readonly record struct SecurityEvent(SecurityEventCode Code, uint Count, IPAddress? SourceAddress)
{
    /// <remarks>Width depends on the address family: 7 bytes without an address, 11 with IPv4, 23 with IPv6.</remarks>
    public int Length => SourceAddress is null ? 7 : SourceAddress.AddressFamily == AddressFamily.InterNetworkV6 ? 23 : 11;

    public static SecurityEvent Read(ReadOnlySpan<byte> value)
    {
        // Byte 6 is the address family: 1 for IPv4, 2 for IPv6. An unknown family, or a body too
        // short for the stated family, reads as no address instead of throwing.
        var address = value[6] switch
        {
            1 when value.Length >= 11 => new IPAddress(value.Slice(7, 4)),
            2 when value.Length >= 23 => new IPAddress(value.Slice(7, 16)),
            _ => null,
        };

        // Code at 0 and count at 2, both big-endian; value needs at least 7 bytes.
        return new SecurityEvent((SecurityEventCode)BinaryPrimitives.ReadUInt16BigEndian(value), BinaryPrimitives.ReadUInt32BigEndian(value[2..]), address);
    }

    public void WriteTo(Span<byte> destination)
    {
        BinaryPrimitives.WriteUInt16BigEndian(destination, (ushort)Code);
        BinaryPrimitives.WriteUInt32BigEndian(destination[2..], Count);

        if (SourceAddress is null)
        {
            // Family 0 marks no address, giving the 7-byte form.
            destination[6] = 0;
            return;
        }

        // Any address that is not IPv6 is tagged as IPv4, so destination must hold the full Length
        // bytes.
        destination[6] = SourceAddress.AddressFamily == AddressFamily.InterNetworkV6 ? (byte)2 : (byte)1;
        SourceAddress.TryWriteBytes(destination[7..], out _);
    }
}
