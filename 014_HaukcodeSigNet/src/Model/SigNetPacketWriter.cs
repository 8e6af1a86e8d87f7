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

    /// <summary>
    /// Writes a non-confirmable CoAP POST: the path as Uri-Path options, the security header options,
    /// the authentication tag (HMAC-SHA256 with <paramref name="key"/> in mode 0, empty in open mode,
    /// none for a beacon) and the payload. Returns the datagram length.
    /// </summary>
    public static int Write(Span<byte> destination, ushort messageId, in SigNetPath path, in SigNetSecurityHeader header, ReadOnlySpan<byte> payload, ReadOnlySpan<byte> key)
    {
        destination[0] = (byte)((Coap.Version << 6) | (Coap.TypeNonConfirmable << 4));
        destination[1] = Coap.CodePost;
        BinaryPrimitives.WriteUInt16BigEndian(destination[2..], messageId);
        int position = Coap.HeaderLength;
        int option = 0;

        Span<byte> segment = stackalloc byte[64];
        for (int i = 0; i < path.SegmentCount; i++)
        {
            position += WriteOption(destination[position..], CoapOption.UriPath - option, segment[..path.WriteSegment(i, segment)]);
            option = CoapOption.UriPath;
        }

        Span<byte> fields = stackalloc byte[SigNetSecurityHeader.Length];
        header.WriteTo(fields);
        position += WriteOption(destination[position..], CoapOption.SecurityMode - option, fields[..1]);
        position += WriteOption(destination[position..], CoapOption.SenderId - CoapOption.SecurityMode, fields[1..9]);
        position += WriteOption(destination[position..], CoapOption.MfgCode - CoapOption.SenderId, fields[9..11]);
        position += WriteOption(destination[position..], CoapOption.SessionId - CoapOption.MfgCode, fields[11..15]);
        position += WriteOption(destination[position..], CoapOption.SequenceNumber - CoapOption.SessionId, fields[15..19]);

        if (header.SecurityMode == SecurityMode.HmacSha256)
        {
            Span<byte> uri = stackalloc byte[SigNetUri.MaxUriStringLength];
            Span<byte> tag = stackalloc byte[Security.SigNetHmac.TagLength];
            Security.SigNetHmac.Compute(key, uri[..path.WriteUriString(uri)], in header, payload, tag);
            position += WriteOption(destination[position..], CoapOption.Auth - CoapOption.SequenceNumber, tag);
        }
        else if (header.SecurityMode == SecurityMode.Open)
        {
            position += WriteOption(destination[position..], CoapOption.Auth - CoapOption.SequenceNumber, ReadOnlySpan<byte>.Empty);
        }

        // A payload marker is only written before a payload: a marker with nothing after it is malformed
        if (!payload.IsEmpty)
        {
            destination[position++] = Coap.PayloadMarker;
            payload.CopyTo(destination[position..]);
            position += payload.Length;
        }

        return position;
    }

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
