using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;

namespace Haukcode.SigNet.Model;

/// <summary>
/// SigNet universe announcement body (SigNet §8.8.3, §8.8.4).
///
/// The wire length varies with the address family: 9 bytes with an IPv4 address or none, and the
/// 21-byte <see cref="Ipv6Length"/> form with an IPv6 address. A missing address is written as zeros.
/// </summary>
public readonly record struct UniverseAnnouncement(ushort Universe, UniverseCommand Command, IPAddress? MulticastAddress, ushort SenderEndpoint)
{
    public const int Length = 9;
    public const int Ipv6Length = 21;

    /// <summary><see cref="Ipv6Length"/> for an IPv6 address, otherwise <see cref="Length"/>.</summary>
    public int WireLength => MulticastAddress?.AddressFamily == AddressFamily.InterNetworkV6 ? Ipv6Length : Length;

    public static UniverseAnnouncement Read(ReadOnlySpan<byte> value)
    {
        // The address width is inferred only from the body length: 21 bytes or more means IPv6,
        // anything shorter IPv4.
        var ipLength = value.Length >= Ipv6Length ? 16 : 4;
        var address = value.Slice(3, ipLength);
        // An all-zero address field reads back as null, matching how WriteTo encodes a missing
        // address.
        return new UniverseAnnouncement(
            BinaryPrimitives.ReadUInt16BigEndian(value),
            (UniverseCommand)value[2],
            address.IndexOfAnyExcept((byte)0) >= 0 ? new IPAddress(address) : null,
            BinaryPrimitives.ReadUInt16BigEndian(value[(3 + ipLength)..]));
    }

    public void WriteTo(Span<byte> destination)
    {
        // Address width: 4 bytes for IPv4 or no address (9 - 9 + 4), and 16 for IPv6 (21 - 9 + 4).
        var ipLength = WireLength - Length + 4;

        BinaryPrimitives.WriteUInt16BigEndian(destination, Universe);
        destination[2] = (byte)Command;
        if (MulticastAddress is null)
        {
            destination.Slice(3, ipLength).Clear();
        }
        else if (!MulticastAddress.TryWriteBytes(destination.Slice(3, ipLength), out _))
        {
            throw new ArgumentException("TID_UNIVERSE carries an IPv4 or IPv6 address");
        }

        // The sender endpoint follows the address, at offset 7 for IPv4 and 19 for IPv6.
        BinaryPrimitives.WriteUInt16BigEndian(destination[(3 + ipLength)..], SenderEndpoint);
    }
}
