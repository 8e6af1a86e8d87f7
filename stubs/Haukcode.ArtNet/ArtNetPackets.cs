// Stand-in for the Haukcode.ArtNet library (not served by any registry): Art-Net 4 packets, read
// and written in the protocol's layout ("Art-Net\0", little-endian OpCode, protocol version 14).
using System.Buffers.Binary;
using System.Net;
using System.Text;

namespace Haukcode.ArtNet.Packets;

public enum ArtNetOpCodes : ushort
{
    Poll = 0x2000,
    PollReply = 0x2100,
    Dmx = 0x5000,
    Sync = 0x5200,
    Rdm = 0x8300,
    TimeCode = 0x9700
}

public abstract class ArtNetPacket
{
    public const int Port = 6454;
    public const ushort ProtocolVersion = 14;
    protected const int HeaderLength = 12;
    private static readonly byte[] id = "Art-Net\0"u8.ToArray();

    protected ArtNetPacket(ushort opCode)
    {
        OpCode = opCode;
    }

    public ushort OpCode { get; }

    /// <summary>
    /// Reads an Art-Net packet: a known OpCode gives its packet class; anything else, including what is
    /// not Art-Net or is cut short, an <see cref="ArtNetUnknownPacket"/>.
    /// </summary>
    public static ArtNetPacket Parse(ReadOnlyMemory<byte> data)
    {
        var span = data.Span;

        if (span.Length < 10 || !span[..8].SequenceEqual(id))
            return new ArtNetUnknownPacket(0, data.ToArray());

        var opCode = BinaryPrimitives.ReadUInt16LittleEndian(span[8..]);

        try
        {
            return (ArtNetOpCodes)opCode switch
            {
                ArtNetOpCodes.Dmx => ArtNetDmxPacket.Read(span),
                ArtNetOpCodes.Sync => new ArtSyncPacket(),
                ArtNetOpCodes.Poll => ArtPollPacket.Read(span),
                ArtNetOpCodes.PollReply => ArtPollReplyPacket.Read(span),
                ArtNetOpCodes.TimeCode => ArtTimeCodePacket.Read(span),
                ArtNetOpCodes.Rdm => ArtRdmPacket.Read(span),
                _ => new ArtNetUnknownPacket(opCode, span[10..].ToArray())
            };
        }
        catch (Exception e) when (e is ArgumentOutOfRangeException or IndexOutOfRangeException)
        {
            // A known OpCode whose body is too short to hold its fields
            return new ArtNetUnknownPacket(opCode, span[10..].ToArray());
        }
    }

    /// <summary>The whole packet as sent on the wire</summary>
    public byte[] ToArray()
    {
        var buffer = new byte[GetLength()];
        id.CopyTo(buffer, 0);
        BinaryPrimitives.WriteUInt16LittleEndian(buffer.AsSpan(8), OpCode);
        WriteBody(buffer);
        return buffer;
    }

    protected abstract int GetLength();

    /// <summary>Writes everything after the OpCode</summary>
    protected abstract void WriteBody(Span<byte> packet);

    protected static void WriteProtocolVersion(Span<byte> packet) => BinaryPrimitives.WriteUInt16BigEndian(packet[10..], ProtocolVersion);

    protected static string ReadString(ReadOnlySpan<byte> field)
    {
        var end = field.IndexOf((byte)0);
        return Encoding.ASCII.GetString(end < 0 ? field : field[..end]);
    }

    protected static void WriteString(Span<byte> field, string? value)
    {
        // Always zero terminated
        var bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
        bytes.AsSpan(0, Math.Min(bytes.Length, field.Length - 1)).CopyTo(field);
    }
}

/// <summary>A packet of an OpCode this library does not read; Data is the body after the OpCode</summary>
public sealed class ArtNetUnknownPacket(ushort opCode, byte[] data) : ArtNetPacket(opCode)
{
    public byte[] Data { get; } = data;

    protected override int GetLength() => 10 + Data.Length;

    protected override void WriteBody(Span<byte> packet) => Data.CopyTo(packet[10..]);
}

public sealed class ArtNetDmxPacket() : ArtNetPacket((ushort)ArtNetOpCodes.Dmx)
{
    public byte Sequence { get; set; }

    public byte Physical { get; set; }

    /// <summary>The 15-bit Port-Address: Net in bits 8 to 14, Sub-Net and Universe in bits 0 to 7</summary>
    public ushort Universe { get; set; }

    public byte[] DmxData { get; set; } = Array.Empty<byte>();

    internal static ArtNetDmxPacket Read(ReadOnlySpan<byte> span)
    {
        var length = BinaryPrimitives.ReadUInt16BigEndian(span[16..]);

        return new ArtNetDmxPacket
        {
            Sequence = span[12],
            Physical = span[13],
            Universe = (ushort)(span[14] | ((span[15] & 0x7F) << 8)),
            DmxData = span.Slice(18, length).ToArray()
        };
    }

    // The data length is even, 2 to 512
    private int DataLength => Math.Max(2, DmxData.Length + (DmxData.Length & 1));

    protected override int GetLength() => 18 + DataLength;

    protected override void WriteBody(Span<byte> packet)
    {
        WriteProtocolVersion(packet);
        packet[12] = Sequence;
        packet[13] = Physical;
        packet[14] = (byte)Universe;
        packet[15] = (byte)((Universe >> 8) & 0x7F);
        BinaryPrimitives.WriteUInt16BigEndian(packet[16..], (ushort)DataLength);
        DmxData.CopyTo(packet[18..]);
    }
}

public sealed class ArtSyncPacket() : ArtNetPacket((ushort)ArtNetOpCodes.Sync)
{
    protected override int GetLength() => 14;

    protected override void WriteBody(Span<byte> packet) => WriteProtocolVersion(packet);
}

public sealed class ArtPollPacket() : ArtNetPacket((ushort)ArtNetOpCodes.Poll)
{
    public byte Flags { get; set; }

    public byte DiagnosticsPriority { get; set; }

    internal static ArtPollPacket Read(ReadOnlySpan<byte> span) => new() { Flags = span[12], DiagnosticsPriority = span[13] };

    protected override int GetLength() => 14;

    protected override void WriteBody(Span<byte> packet)
    {
        WriteProtocolVersion(packet);
        packet[12] = Flags;
        packet[13] = DiagnosticsPriority;
    }
}

public sealed class ArtPollReplyPacket() : ArtNetPacket((ushort)ArtNetOpCodes.PollReply)
{
    private const int Length = 239;

    public IPAddress IpAddress { get; set; } = IPAddress.Any;

    public ushort Port { get; set; } = ArtNetPacket.Port;

    public ushort FirmwareVersion { get; set; }

    public byte NetSwitch { get; set; }

    public byte SubSwitch { get; set; }

    public ushort Oem { get; set; }

    public byte UbeaVersion { get; set; }

    public byte Status1 { get; set; }

    public ushort EstaCode { get; set; }

    public string ShortName { get; set; } = string.Empty;

    public string LongName { get; set; } = string.Empty;

    public string NodeReport { get; set; } = string.Empty;

    public ushort PortCount { get; set; }

    public byte[] PortTypes { get; set; } = new byte[4];

    public byte[] GoodInput { get; set; } = new byte[4];

    public byte[] GoodOutput { get; set; } = new byte[4];

    public byte[] SwIn { get; set; } = new byte[4];

    public byte[] SwOut { get; set; } = new byte[4];

    public byte Style { get; set; }

    public byte[] MacAddress { get; set; } = new byte[6];

    public IPAddress BindIpAddress { get; set; } = IPAddress.Any;

    public byte BindIndex { get; set; }

    public byte Status2 { get; set; }

    internal static ArtPollReplyPacket Read(ReadOnlySpan<byte> span)
    {
        if (span.Length < 207)
            throw new ArgumentOutOfRangeException(nameof(span));

        var packet = new ArtPollReplyPacket
        {
            IpAddress = new IPAddress(span.Slice(10, 4)),
            Port = BinaryPrimitives.ReadUInt16LittleEndian(span[14..]),
            FirmwareVersion = BinaryPrimitives.ReadUInt16BigEndian(span[16..]),
            NetSwitch = span[18],
            SubSwitch = span[19],
            Oem = BinaryPrimitives.ReadUInt16BigEndian(span[20..]),
            UbeaVersion = span[22],
            Status1 = span[23],
            EstaCode = BinaryPrimitives.ReadUInt16LittleEndian(span[24..]),
            ShortName = ReadString(span.Slice(26, 18)),
            LongName = ReadString(span.Slice(44, 64)),
            NodeReport = ReadString(span.Slice(108, 64)),
            PortCount = BinaryPrimitives.ReadUInt16BigEndian(span[172..]),
            PortTypes = span.Slice(174, 4).ToArray(),
            GoodInput = span.Slice(178, 4).ToArray(),
            GoodOutput = span.Slice(182, 4).ToArray(),
            SwIn = span.Slice(186, 4).ToArray(),
            SwOut = span.Slice(190, 4).ToArray(),
            Style = span[200],
            MacAddress = span.Slice(201, 6).ToArray()
        };

        // Fields added in later revisions of the protocol
        if (span.Length >= 213)
        {
            packet.BindIpAddress = new IPAddress(span.Slice(207, 4));
            packet.BindIndex = span[211];
            packet.Status2 = span[212];
        }

        return packet;
    }

    protected override int GetLength() => Length;

    protected override void WriteBody(Span<byte> packet)
    {
        IpAddress.MapToIPv4().GetAddressBytes().CopyTo(packet[10..]);
        BinaryPrimitives.WriteUInt16LittleEndian(packet[14..], Port);
        BinaryPrimitives.WriteUInt16BigEndian(packet[16..], FirmwareVersion);
        packet[18] = NetSwitch;
        packet[19] = SubSwitch;
        BinaryPrimitives.WriteUInt16BigEndian(packet[20..], Oem);
        packet[22] = UbeaVersion;
        packet[23] = Status1;
        BinaryPrimitives.WriteUInt16LittleEndian(packet[24..], EstaCode);
        WriteString(packet.Slice(26, 18), ShortName);
        WriteString(packet.Slice(44, 64), LongName);
        WriteString(packet.Slice(108, 64), NodeReport);
        BinaryPrimitives.WriteUInt16BigEndian(packet[172..], PortCount);
        PortTypes.AsSpan(0, 4).CopyTo(packet[174..]);
        GoodInput.AsSpan(0, 4).CopyTo(packet[178..]);
        GoodOutput.AsSpan(0, 4).CopyTo(packet[182..]);
        SwIn.AsSpan(0, 4).CopyTo(packet[186..]);
        SwOut.AsSpan(0, 4).CopyTo(packet[190..]);
        packet[200] = Style;
        MacAddress.AsSpan(0, 6).CopyTo(packet[201..]);
        BindIpAddress.MapToIPv4().GetAddressBytes().CopyTo(packet[207..]);
        packet[211] = BindIndex;
        packet[212] = Status2;
    }
}

public sealed class ArtTimeCodePacket() : ArtNetPacket((ushort)ArtNetOpCodes.TimeCode)
{
    public byte StreamId { get; set; }

    public byte Frames { get; set; }

    public byte Seconds { get; set; }

    public byte Minutes { get; set; }

    public byte Hours { get; set; }

    /// <summary>0 Film (24 fps), 1 EBU (25 fps), 2 DF (29.97 fps), 3 SMPTE (30 fps)</summary>
    public byte Type { get; set; }

    internal static ArtTimeCodePacket Read(ReadOnlySpan<byte> span) => new()
    {
        StreamId = span[13],
        Frames = span[14],
        Seconds = span[15],
        Minutes = span[16],
        Hours = span[17],
        Type = span[18]
    };

    protected override int GetLength() => 19;

    protected override void WriteBody(Span<byte> packet)
    {
        WriteProtocolVersion(packet);
        packet[13] = StreamId;
        packet[14] = Frames;
        packet[15] = Seconds;
        packet[16] = Minutes;
        packet[17] = Hours;
        packet[18] = Type;
    }
}

public sealed class ArtRdmPacket() : ArtNetPacket((ushort)ArtNetOpCodes.Rdm)
{
    public byte RdmVersion { get; set; } = 1;

    /// <summary>The 15-bit Port-Address: Net in bits 8 to 14, Sub-Net and Universe in bits 0 to 7</summary>
    public ushort PortAddress { get; set; }

    /// <summary>0: process the packet</summary>
    public byte Command { get; set; }

    /// <summary>The RDM packet without its start code and sub-start code, as RdmPacket.GetPacketData gives it</summary>
    public byte[] RdmData { get; set; } = Array.Empty<byte>();

    internal static ArtRdmPacket Read(ReadOnlySpan<byte> span)
    {
        if (span.Length < 24)
            throw new ArgumentOutOfRangeException(nameof(span));

        return new ArtRdmPacket
        {
            RdmVersion = span[12],
            PortAddress = (ushort)(((span[21] & 0x7F) << 8) | span[23]),
            Command = span[22],
            RdmData = span[24..].ToArray()
        };
    }

    protected override int GetLength() => 24 + RdmData.Length;

    protected override void WriteBody(Span<byte> packet)
    {
        WriteProtocolVersion(packet);
        packet[12] = RdmVersion;
        packet[21] = (byte)((PortAddress >> 8) & 0x7F);
        packet[22] = Command;
        packet[23] = (byte)PortAddress;
        RdmData.CopyTo(packet[24..]);
    }
}
