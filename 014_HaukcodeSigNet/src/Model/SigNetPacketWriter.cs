using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>
/// Zero-allocation serialiser for outbound SigNet datagrams.
/// </summary>
public static class SigNetPacketWriter
{
    /// <summary>Headroom for option headers and extended length encodings.</summary>
    private const int MaxOptionsOverhead = 269;

    /// <summary>
    /// Worst-case datagram size for a payload of the given length, used to size the output buffer.
    /// </summary>
    public static int GetMaxLength(int payloadLength) => 274 + payloadLength;

    private static int WriteOption(Span<byte> destination, int delta, ReadOnlySpan<byte> value)
    {
        int header = WriteOptionHeader(destination, delta, value.Length);
        value.CopyTo(destination[header..]);
        return header + value.Length;
    }

    /// <summary>Writes the option header and returns its length; the caller copies the value.</summary>
    private static int WriteOptionHeader(Span<byte> destination, int delta, int length)
    {
        // The first byte is filled in last, because the extension bytes come after it and both
        // nibbles are needed first.
        int position = 1;
        int deltaNibble = EncodeNibble(delta, destination, ref position);
        int lengthNibble = EncodeNibble(length, destination, ref position);
        destination[0] = (byte)((deltaNibble << 4) | lengthNibble);
        return position;
    }

    private static int EncodeNibble(int value, Span<byte> destination, ref int position)
    {
        if (value <= 12)
            return value;
        if (value < 269)
        {
            // For example, a length of 20 is written as nibble 13 plus one byte of 7.
            destination[position++] = (byte)(value - 13);
            return 13;
        }
        // Values of 269 and above take two bytes; 300 becomes nibble 14 followed by 0x001F.
        BinaryPrimitives.WriteUInt16BigEndian(destination[position..], (ushort)(value - 269));
        position += 2;
        return 14;
    }
}
