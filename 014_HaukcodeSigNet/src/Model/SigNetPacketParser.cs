/*
 * Decodes one CoAP datagram into a reusable SigNetPacket in a single pass, with no copying. It
 * checks the 4-byte header and token length, then walks the delta-encoded options, adding up the
 * deltas to get absolute option numbers. URI offsets go into the packet, Auth and the payload
 * become slices of the original memory, and the five security fields collect in locals while a
 * bitmask catches repeats. After the loop it checks which options are required and the auth length
 * for the security mode. Only then does it publish Header, so an early return leaves the packet
 * partly filled with no header.
 */
using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>
/// Zero-allocation parser for SigNet CoAP POST requests. Handles the full CoAP delta/length
/// option encoding so URIs of any length parse correctly; only the SigNet-relevant options
/// are interpreted (unknown non-critical options are skipped, unknown critical ones reject).
/// </summary>
public static class SigNetPacketParser
{
    /// <summary>
    /// One bit per option, so both the duplicate test and the final presence test are a single AND
    /// against seenMask.
    /// </summary>
    private const int SeenSecurityMode = 1 << 0;
    private const int SeenSenderId = 1 << 1;
    private const int SeenMfgCode = 1 << 2;
    private const int SeenSessionId = 1 << 3;
    private const int SeenSequenceNumber = 1 << 4;
    private const int SeenAuth = 1 << 5;
    private const int SeenAllRequired = SeenSecurityMode | SeenSenderId | SeenMfgCode | SeenSessionId | SeenSequenceNumber;

    public static SigNetParseResult TryParse(ReadOnlyMemory<byte> datagram, SigNetPacket packet)
    {
        ArgumentNullException.ThrowIfNull(packet);
        packet.Reset(datagram);
        ReadOnlySpan<byte> data = datagram.Span;
        // Four bytes is the fixed CoAP header: version, type and token-length byte, code, and
        // 16-bit message id.
        if (data.Length < 4) return SigNetParseResult.TooShort;
        // Example: a first byte of 0x50 gives version 1, type 1 and token length 0.
        if ((data[0] >> 6) != 1) return SigNetParseResult.UnsupportedCoapVersion;

        int tokenLength = data[0] & 0x0F;
        // The 4-bit field could hold 9–15, but the parser accepts only token lengths up to 8.
        if (tokenLength > 8) return SigNetParseResult.InvalidTokenLength;
        packet.CoapType = (data[0] >> 4) & 0x03;
        packet.TokenLength = tokenLength;
        packet.Code = data[1];
        packet.MessageId = BinaryPrimitives.ReadUInt16BigEndian(data[2..]);
        // Type, code and message id are stored before this check, so a rejected non-POST still
        // shows them.
        if (packet.Code != Coap.CodePost) return SigNetParseResult.NotPost;

        // Token bytes are skipped; only their count is kept.
        int position = 4 + tokenLength;
        if (position > data.Length) return SigNetParseResult.TooShort;

        byte securityMode = 0;
        SenderId senderId = default;
        ushort mfgCode = 0;
        uint sessionId = 0, sequenceNumber = 0;
        int seenMask = 0, previousOptionNumber = 0;
        SigNetParseResult failure;

        while (position < data.Length)
        {
            byte first = data[position];
            if (first == Coap.PayloadMarker)
            {
                position++;
                // A marker with nothing after it is an error. Without any marker, Payload stays
                // empty from Reset.
                if (position == data.Length) return SigNetParseResult.EmptyPayloadAfterMarker;
                packet.Payload = datagram.Slice(position);
                break;
            }

            position++;
            // The extended delta bytes come before the extended length bytes, so the two
            // TryReadExtended calls must run in this order.
            int deltaNibble = first >> 4;
            int lengthNibble = first & 0x0F;
            if (!TryReadExtended(data, ref position, deltaNibble, out int delta)
                || !TryReadExtended(data, ref position, lengthNibble, out int optionLength)
                || position + optionLength > data.Length)
            {
                return SigNetParseResult.MalformedOption;
            }

            // Deltas are relative. Example: deltas 3 and then 4 give options 3 and 7, and a delta
            // of 0 repeats the previous number.
            previousOptionNumber += delta;
            ReadOnlySpan<byte> optionValue = data.Slice(position, optionLength);
            switch (previousOptionNumber)
            {
                // These odd numbers are accepted and ignored here, so they never reach the
                // critical-option rejection in default.
                case 3:  // Uri-Host
                case 7:  // Uri-Port
                    break;
                case CoapOption.UriPath:
                    // Only offsets are stored; the bytes stay in the datagram.
                    if (!packet.AddUriSegment(position, optionLength)) return SigNetParseResult.TooManyUriSegments;
                    break;
                case CoapOption.UriQuery:
                    if (!packet.AddUriQuery(position, optionLength)) return SigNetParseResult.TooManyUriSegments;
                    break;
                // CheckFixed marks the option as seen before it checks the length. A wrong length
                // gives InvalidOptionLength, and a second occurrence gives DuplicateOption.
                case 2076:  // Security Mode
                    if (!CheckFixed(ref seenMask, SeenSecurityMode, optionLength, 1, out failure)) return failure;
                    securityMode = optionValue[0];
                    break;
                case 2108:  // Sender ID
                    if (!CheckFixed(ref seenMask, SeenSenderId, optionLength, 8, out failure)) return failure;
                    senderId = SenderId.Read(optionValue);
                    break;
                case 2140:  // Mfg Code
                    if (!CheckFixed(ref seenMask, SeenMfgCode, optionLength, 2, out failure)) return failure;
                    mfgCode = BinaryPrimitives.ReadUInt16BigEndian(optionValue);
                    break;
                case 2172:  // Session ID
                    if (!CheckFixed(ref seenMask, SeenSessionId, optionLength, 4, out failure)) return failure;
                    sessionId = BinaryPrimitives.ReadUInt32BigEndian(optionValue);
                    break;
                case 2204:  // Sequence Number
                    if (!CheckFixed(ref seenMask, SeenSequenceNumber, optionLength, 4, out failure)) return failure;
                    sequenceNumber = BinaryPrimitives.ReadUInt32BigEndian(optionValue);
                    break;
                // Auth has no fixed length here, and an empty value is accepted; its length is
                // checked per mode after the loop.
                case 2236:  // Auth
                    if ((seenMask & SeenAuth) != 0) return SigNetParseResult.DuplicateOption;
                    seenMask |= SeenAuth;
                    packet.HasAuth = true;
                    packet.Auth = datagram.Slice(position, optionLength);
                    break;
                default:
                    // In CoAP, odd option numbers are critical: an unknown odd one rejects the
                    // packet, and an unknown even one is skipped.
                    if ((previousOptionNumber & 0x01) != 0)
                        return SigNetParseResult.UnsupportedCriticalOption;
                    break;
            }
            position += optionLength;
        }

        // Security modes 1 and 255 only require Security Mode, Sender ID and Mfg Code;
        // Session ID and Sequence Number may be absent there.
        bool requiredMask = (seenMask & SeenSecurityMode) != 0
            && securityMode is 1 or 255;
        // Example: mode 0 without Sequence Number returns MissingSecurityOption, while mode 1
        // without it passes.
        int required = requiredMask ? SeenSecurityMode | SeenSenderId | SeenMfgCode : SeenAllRequired;
        if ((seenMask & required) != required) return SigNetParseResult.MissingSecurityOption;

        // Mode 0 needs a 32-byte Auth. Mode 1 needs Auth present but empty. Mode 255 accepts Auth
        // absent or empty. Other modes get no auth check here.
        int authLength = packet.Auth.Length;
        switch (securityMode)
        {
            case 0 when !packet.HasAuth || authLength != 32:
            case 1 when !packet.HasAuth || authLength != 0:
            case 255 when authLength != 0:
                return SigNetParseResult.InvalidOptionLength;
        }

        // In modes 1 and 255, an absent Session ID or Sequence Number is recorded as 0.
        packet.Header = new SigNetSecurityHeader(securityMode, senderId, mfgCode, sessionId, sequenceNumber);
        return SigNetParseResult.Ok;
    }

    private static bool CheckFixed(ref int seen, int flag, int length, int expected, out SigNetParseResult result)
    {
        // The duplicate test comes before the length test, so a repeated option with a bad length
        // reports DuplicateOption.
        if ((seen & flag) != 0)
        {
            result = SigNetParseResult.DuplicateOption;
            return false;
        }
        seen |= flag;
        if (length != expected)
        {
            result = SigNetParseResult.InvalidOptionLength;
            return false;
        }
        result = SigNetParseResult.Ok;
        return true;
    }

    /// <summary>Decodes a CoAP 4-bit delta/length nibble plus any extension bytes.</summary>
    private static bool TryReadExtended(ReadOnlySpan<byte> data, ref int position, int nibble, out int value)
    {
        switch (nibble)
        {
            // Nibbles 0–12 are literal values. 13 adds one extension byte plus 13, for 13–268; 14
            // adds two big-endian bytes plus 269. Nibble 15, or too few remaining bytes, fails.
            // Example: nibble 13 followed by 0x05 gives 18.
            case <= 12:
                value = nibble;
                return true;
            case 13 when position + 1 <= data.Length:
                value = data[position] + 13;
                position++;
                return true;
            case 14 when position + 2 <= data.Length:
                value = BinaryPrimitives.ReadUInt16BigEndian(data[position..]) + 269;
                position += 2;
                return true;
            default:
                value = 0;
                return false;
        }
    }
}
