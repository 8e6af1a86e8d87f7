using System.Buffers;
using System.Security.Cryptography;
using Haukcode.SigNet.Model;

namespace Haukcode.SigNet.Security;

/// <summary>
/// SigNet §3.2, §9.2. The integrity check is HMAC-SHA256 over three concatenated parts:
///
/// <code>auth = HMAC-SHA256( K, UriString || DeviceID || SessionID || sequence_number || Payload )</code>
///
/// "||" denotes concatenation. The security header carries DeviceID, SessionID and sequence_number.
///
/// TAG_LENGTH counts what is transmitted, 32 bytes. Computing the tag is the most expensive action a
/// receiver performs on a packet that may be forged, so small inputs are built on the stack; only an
/// input too large for that is built in a buffer rented from <see cref="ArrayPool{T}"/>.
/// </summary>
public static class SigNetHmac
{
    /// <summary>The transmitted tag length, in bytes.</summary>
    public const int TagLength = 32;

    /// <summary>The transmitted key length, in bytes.</summary>
    public const int KeyLength = 32;

    // Inputs up to this size stay on the stack, so the common path stays off the managed heap.
    private const int StackInputLimit = 1536;

    /// <summary>
    /// Build the three-part HMAC input. This is exposed so the signing direction can reuse the exact
    /// same definition the verifier uses.
    /// </summary>
    public static int BuildInput(ReadOnlySpan<byte> uriString, in SigNetSecurityHeader header, ReadOnlySpan<byte> payload, Span<byte> destination)
    {
        // The header is always written as a fixed 19 bytes after the URI, so destination must hold
        // at least GetInputLength bytes; a shorter span throws rather than truncating.
        uriString.CopyTo(destination);
        var written = uriString.Length;
        header.WriteTo(destination[written..]);
        written += 19;
        payload.CopyTo(destination[written..]);
        return written + payload.Length;
    }

    /// <summary>
    /// For example, a 40-byte URI and a 100-byte payload give 40 + 19 + 100 = 159 bytes of HMAC
    /// input.
    /// </summary>
    public static int GetInputLength(int uriLength, int payloadLength) => uriLength + 19 + payloadLength;

    /// <summary>Compute the tag over the concatenated input. <paramref name="tag"/> must be <see cref="TagLength"/> bytes.</summary>
    public static void Compute(ReadOnlySpan<byte> key, ReadOnlySpan<byte> uriString, in SigNetSecurityHeader header, ReadOnlySpan<byte> payload, Span<byte> tag)
    {
        var length = GetInputLength(uriString.Length, payload.Length);
        byte[]? rented = null;
        // The stack buffer is always StackInputLimit bytes, whatever the input length, so only the
        // first length bytes are hashed; a rented array may also be longer than requested.
        var buffer = length <= StackInputLimit ? stackalloc byte[StackInputLimit] : (rented = ArrayPool<byte>.Shared.Rent(length));
        try
        {
            BuildInput(uriString, header, payload, buffer);
            HMACSHA256.HashData(key, buffer[..length], tag);
        }
        finally
        {
            // Only a rented array goes back to the pool; the stack buffer needs no release.
            if (rented is not null)
                ArrayPool<byte>.Shared.Return(rented);
        }
    }

    /// <summary>
    /// Verify a tag. The tag comparison is constant-time.
    /// </summary>
    public static bool Verify(ReadOnlySpan<byte> key, ReadOnlySpan<byte> uriString, in SigNetSecurityHeader header, ReadOnlySpan<byte> payload, ReadOnlySpan<byte> receivedTag)
    {
        // A wrong-sized key or tag fails before any hashing, so a truncated tag is never compared.
        if (key.Length != KeyLength || receivedTag.Length != TagLength)
            return false;

        Span<byte> computed = stackalloc byte[TagLength];
        Compute(key, uriString, header, payload, computed);
        // FixedTimeEquals takes the same time wherever the first differing byte is, so timing does
        // not reveal how much of a guessed tag matched.
        return CryptographicOperations.FixedTimeEquals(computed, receivedTag);
    }

    /// <summary>Verify a packet's tag over its own URI, header and payload.</summary>
    public static bool Verify(ReadOnlySpan<byte> key, SigNetPacket packet)
    {
        // A URI that does not fit in 256 bytes makes WriteUriString return a negative length, and
        // the packet then fails verification instead of being hashed over a cut-off URI.
        Span<byte> uri = stackalloc byte[256];
        var length = packet.WriteUriString(uri);
        if (length < 0)
            return false;
        return Verify(key, uri[..length], packet.Header, packet.Payload.Span, packet.Auth.Span);
    }
}
