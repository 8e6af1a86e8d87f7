/*
 * Encodes and decodes OSC messages. ToBytes builds tags and body in one pass over Arguments, then
 * writes address, tags and body into the packet. Parse walks a span with one offset that
 * ReadString and Take advance and realign; WriteString and Pad keep every field a multiple of 4
 * bytes, as Parse requires.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace SolmeTor.CoreOSC;

/// <summary>
/// An OSC 1.0 message: an address and its arguments, int (i), float (f), string (s), byte[] blob (b),
/// long (h), double (d) and bool (T/F), encoded big-endian and aligned to 4 bytes.
/// </summary>
public class OscMessage : IOscPacket
{
    public string Address { get; }
    public object[] Arguments { get; }

    public OscMessage(string address, params object[] args)
    {
        Address = address;
        // A caller passing null for the params array gets an empty argument list, encoded as the
        // tag string "," alone.
        Arguments = args ?? Array.Empty<object>();
    }

    public byte[] ToBytes()
    {
        // With no arguments the tag string stays ",", written as ',' plus three zero bytes.
        var tags = new StringBuilder(",");
        var body = new MemoryStream();
        // One 8-byte scratch buffer serves every number; 4-byte types send only its first half.
        Span<byte> number = stackalloc byte[8];
        foreach (var arg in Arguments)
        {
            switch (arg)
            {
                case int value:
                    tags.Append('i');
                    BinaryPrimitives.WriteInt32BigEndian(number, value);
                    body.Write(number[..4]);
                    break;
                case float value:
                    tags.Append('f');
                    BinaryPrimitives.WriteSingleBigEndian(number, value);
                    body.Write(number[..4]);
                    break;
                case string value:
                    tags.Append('s');
                    WriteString(body, value);
                    break;
                case byte[] value:
                    tags.Append('b');
                    // Blob: 4-byte length, data, then zero padding, e.g. 5 data bytes take 4 + 5 +
                    // 3 = 12.
                    BinaryPrimitives.WriteInt32BigEndian(number, value.Length);
                    body.Write(number[..4]);
                    body.Write(value);
                    Pad(body);
                    break;
                case long value:
                    tags.Append('h');
                    BinaryPrimitives.WriteInt64BigEndian(number, value);
                    body.Write(number);
                    break;
                case double value:
                    tags.Append('d');
                    BinaryPrimitives.WriteDoubleBigEndian(number, value);
                    body.Write(number);
                    break;
                case bool value:
                    // True and false are carried by the type tag alone
                    tags.Append(value ? 'T' : 'F');
                    break;
                default:
                    // Null matches none of the type patterns and lands here too, as does any other
                    // type such as short or decimal.
                    throw new ArgumentException($"OSC has no type for an argument of type {arg?.GetType().Name ?? "null"}");
            }
        }

        // Address and tags come first in the packet but are complete only after the loop, hence
        // the separate body stream; "/a" with int 1 gives 4 + 4 + 4 = 12 bytes.
        var packet = new MemoryStream();
        WriteString(packet, Address);
        WriteString(packet, tags.ToString());
        body.WriteTo(packet);
        return packet.ToArray();
    }

    /// <summary>
    /// Decodes one OSC message. A packet which is no message (e.g. a bundle), is not a multiple of 4 bytes,
    /// is cut short or carries an unknown type tag is refused with a <see cref="FormatException"/>.
    /// </summary>
    internal static OscMessage Parse(ReadOnlySpan<byte> packet)
    {
        // With the length a multiple of 4, Align can never move the offset past the end of the
        // packet.
        if (packet.Length % 4 != 0)
            throw new FormatException("An OSC packet is a multiple of 4 bytes long");

        int offset = 0;
        var address = ReadString(packet, ref offset);
        // An OSC bundle begins with '#' and so is refused here.
        if (address.Length == 0 || address[0] != '/')
            throw new FormatException("An OSC message address starts with '/'");

        // Older senders may leave the type tags out, such a message has no arguments
        if (offset == packet.Length)
            return new OscMessage(address);

        var tags = ReadString(packet, ref offset);
        if (tags.Length == 0 || tags[0] != ',')
            throw new FormatException("OSC type tags start with ','");

        // One slot per tag after the comma; T and F fill their slot without reading any bytes.
        var args = new object[tags.Length - 1];
        for (int i = 1; i < tags.Length; i++)
        {
            // For 'b' the inner Take reads the length and advances offset before the outer Take
            // slices the data and skips its padding; a negative length is refused.
            args[i - 1] = tags[i] switch
            {
                'i' => BinaryPrimitives.ReadInt32BigEndian(Take(packet, ref offset, 4)),
                'f' => BinaryPrimitives.ReadSingleBigEndian(Take(packet, ref offset, 4)),
                's' => ReadString(packet, ref offset),
                'b' => Take(packet, ref offset, BinaryPrimitives.ReadInt32BigEndian(Take(packet, ref offset, 4)), true).ToArray(),
                'h' => BinaryPrimitives.ReadInt64BigEndian(Take(packet, ref offset, 8)),
                'd' => BinaryPrimitives.ReadDoubleBigEndian(Take(packet, ref offset, 8)),
                'T' => true,
                'F' => false,
                _ => throw new FormatException($"Unknown OSC type tag '{tags[i]}'"),
            };
        }
        return new OscMessage(address, args);
    }

    private static ReadOnlySpan<byte> Take(ReadOnlySpan<byte> packet, ref int offset, int length, bool aligned = false)
    {
        // Written as a subtraction so a huge length cannot overflow offset + length.
        if (length < 0 || length > packet.Length - offset)
            throw new FormatException("The OSC packet ends inside an argument");
        var data = packet.Slice(offset, length);
        offset += length;
        if (aligned)
            offset = Align(offset);
        return data;
    }

    private static string ReadString(ReadOnlySpan<byte> packet, ref int offset)
    {
        // The index is relative to offset; when offset already equals the packet length the slice
        // is empty and the string counts as unterminated.
        int end = packet[offset..].IndexOf((byte)0);
        if (end < 0)
            throw new FormatException("An OSC string is not terminated");
        var value = Encoding.UTF8.GetString(packet.Slice(offset, end));
        // Skips the terminator and its padding: "/a" at 0 ends at 2, so the next field starts at
        // Align(3) = 4; "/abc" ends at 4 and moves on to 8.
        offset = Align(offset + end + 1);
        return value;
    }

    private static int Align(int offset) => (offset + 3) & ~3;

    private static void WriteString(MemoryStream stream, string value)
    {
        // Always at least one zero byte, so a 4-byte string such as "/abc" takes 8 bytes.
        stream.Write(Encoding.UTF8.GetBytes(value));
        stream.WriteByte(0);
        Pad(stream);
    }

    private static void Pad(MemoryStream stream)
    {
        // Aligns by the whole stream length, which matches field alignment because each stream
        // starts at 0 and every earlier write left it aligned.
        while (stream.Length % 4 != 0)
            stream.WriteByte(0);
    }
}
