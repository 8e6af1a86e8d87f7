// Stand-in for the Haukcode.Rdm library (not served by any registry): RDM (E1.20) packet framing
// and command classes.
namespace Haukcode.Rdm;

public static class RdmPacket
{
    public const byte StartCode = 0xCC;

    public const byte SubStartCode = 0x01;

    /// <summary>
    /// The packet without its start code and sub-start code: message length, destination and source
    /// UIDs, and so on up to and including the checksum (what ArtRdm carries).
    /// </summary>
    public static ReadOnlySpan<byte> GetPacketData(ReadOnlySpan<byte> packet)
    {
        if (packet.Length < 26 || packet[0] != StartCode || packet[1] != SubStartCode)
            throw new ArgumentException("Not an RDM packet", nameof(packet));

        // The message length counts from the start code up to the checksum
        int messageLength = packet[2];
        if (messageLength < 24 || messageLength + 2 > packet.Length)
            throw new ArgumentException("Invalid RDM message length", nameof(packet));

        return packet[2..(messageLength + 2)];
    }
}

/// <summary>RDM command classes</summary>
public enum RdmCommands : byte
{
    Discovery = 0x10,
    DiscoveryResponse = 0x11,
    Get = 0x20,
    GetResponse = 0x21,
    Set = 0x30,
    SetResponse = 0x31
}
