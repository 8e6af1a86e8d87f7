/*
 * Holds one received datagram without copying it: the parser calls Reset, then records Uri-Path
 * and Uri-Query options as offset/length pairs into Datagram and fills the header, auth and
 * payload through internal setters. Readers get segments and queries as spans sliced on demand,
 * and WriteUriString rebuilds a percent-encoded request target from them. One instance can be
 * reused for many datagrams, because Reset only rewinds the counts and clears the security fields.
 * Every returned span points into Datagram, so it shows whatever that buffer holds when it is
 * read.
 */
namespace Haukcode.SigNet.Model;

/// <summary>
/// A single received CoAP datagram. The option vector and payload are slices into
/// <see cref="Datagram"/>; the fixed-capacity URI tables avoid one object per option.
/// </summary>
public sealed class SigNetPacket
{
    public const int MaxUriSegments = 16;
    public const int MaxUriQueries = 8;

    /// <summary>
    /// Parallel arrays: entry i of the start and length arrays describes segment i. Only the first
    /// UriSegmentCount entries are meaningful, and entries left over from earlier datagrams are
    /// ignored rather than cleared.
    /// </summary>
    private readonly int[] uriSegmentStart = new int[MaxUriSegments];
    private readonly int[] uriSegmentLength = new int[MaxUriSegments];
    private readonly int[] uriQueryStart = new int[MaxUriQueries];
    private readonly int[] uriQueryLength = new int[MaxUriQueries];

    public ReadOnlyMemory<byte> Datagram { get; internal set; }
    public int CoapType { get; internal set; }
    public byte Code { get; internal set; }
    public ushort MessageId { get; internal set; }
    public int TokenLength { get; internal set; }

    public int UriSegmentCount { get; private set; }
    public int UriQueryCount { get; private set; }

    public SigNetSecurityHeader Header { get; internal set; }
    /// <summary>
    /// These pass-throughs read the default, zeroed header until the parser assigns Header on a
    /// successful parse.
    /// </summary>
    public byte SecurityMode => Header.SecurityMode;
    public SenderId SenderId => Header.SenderId;
    public bool HasAuth { get; internal set; }
    public ReadOnlyMemory<byte> Auth { get; internal set; }
    public ReadOnlyMemory<byte> Payload { get; internal set; }

    public ReadOnlySpan<byte> GetUriSegment(int index)
    {
        // The unsigned cast folds the negative check into one comparison: -1 becomes 0xFFFFFFFF,
        // which exceeds any count.
        if ((uint)index >= (uint)UriSegmentCount)
            throw new ArgumentOutOfRangeException(nameof(index));
        return Datagram.Span.Slice(uriSegmentStart[index], uriSegmentLength[index]);
    }

    public ReadOnlySpan<byte> GetUriQuery(int index)
    {
        if ((uint)index >= (uint)UriQueryCount)
            throw new ArgumentOutOfRangeException(nameof(index));
        return Datagram.Span.Slice(uriQueryStart[index], uriQueryLength[index]);
    }

    /// <summary>
    /// Reconstructs the request target, percent-encoding each segment/query. Returns the
    /// byte length, or -1 when <paramref name="destination"/> is too small.
    /// </summary>
    public int WriteUriString(Span<byte> destination)
    {
        // Example: segments "a" and "b c" with query "x=1" produce "/a/b%20c?x=1" and return 12.
        int length = 0;
        for (int i = 0; i < UriSegmentCount; i++)
        {
            if (!TryAppend(destination, ref length, (byte)'/')) return -1;
            if (!TryAppendEncoded(destination, ref length, GetUriSegment(i), query: false)) return -1;
        }
        // With no segments the target is still "/", so the result is never empty; a query-only
        // packet gives "/?..." .
        if (UriSegmentCount == 0)
            if (!TryAppend(destination, ref length, (byte)'/')) return -1;

        for (int i = 0; i < UriQueryCount; i++)
        {
            // The first query is prefixed with '?' and each later one with '&'.
            if (!TryAppend(destination, ref length, i == 0 ? (byte)'?' : (byte)'&')) return -1;
            if (!TryAppendEncoded(destination, ref length, GetUriQuery(i), query: true)) return -1;
        }
        return length;
    }

    internal void Reset(ReadOnlyMemory<byte> datagram)
    {
        Datagram = datagram;
        UriSegmentCount = 0;
        UriQueryCount = 0;
        Header = default;
        HasAuth = false;
        Auth = ReadOnlyMemory<byte>.Empty;
        Payload = ReadOnlyMemory<byte>.Empty;
    }

    internal bool AddUriSegment(int start, int length)
    {
        // A full table returns false instead of throwing, and the parser turns that into a failure
        // result.
        if (UriSegmentCount == MaxUriSegments) return false;
        uriSegmentStart[UriSegmentCount] = start;
        uriSegmentLength[UriSegmentCount] = length;
        UriSegmentCount++;
        return true;
    }

    internal bool AddUriQuery(int start, int length)
    {
        if (UriQueryCount == MaxUriQueries) return false;
        uriQueryStart[UriQueryCount] = start;
        uriQueryLength[UriQueryCount] = length;
        UriQueryCount++;
        return true;
    }

    private static bool TryAppend(Span<byte> destination, ref int length, byte value)
    {
        // On failure, bytes already written stay in destination; WriteUriString then returns -1,
        // so the caller gets no length for them.
        if (length >= destination.Length) return false;
        destination[length++] = value;
        return true;
    }

    private static bool TryAppendEncoded(Span<byte> destination, ref int length, ReadOnlySpan<byte> value, bool query)
    {
        foreach (byte b in value)
        {
            // In a query, '&' is escaped because it separates queries, while '/' and '?' stay
            // literal. In a segment, every byte outside the path set is escaped, including '/'
            // (%2F) and '?', but '&' stays literal.
            bool reserved = query
                ? (!IsPathCharacter(b) || b == (byte)'&') && b != (byte)'/' && b != (byte)'?'
                : !IsPathCharacter(b);
            if (!reserved)
            {
                if (!TryAppend(destination, ref length, b)) return false;
                continue;
            }
            // All three bytes of an escape are checked at once, so a triple is never cut short.
            if (length + 3 > destination.Length) return false;
            destination[length++] = (byte)'%';
            // High nibble first, in uppercase hex: 0x2F becomes "%2F".
            destination[length++] = (byte)"0123456789ABCDEF"[b >> 4];
            destination[length++] = (byte)"0123456789ABCDEF"[b & 0x0F];
        }
        return true;
    }

    /// <summary>
    /// Unreserved characters plus the sub-delimiters, ':' and '@', the set RFC 3986 calls pchar.
    /// </summary>
    private static bool IsPathCharacter(byte b)
        => SigNetUri.IsUnreserved(b) || b is (byte)'!' or (byte)'$' or (byte)'&' or (byte)'\'' or (byte)'('
            or (byte)')' or (byte)'*' or (byte)'+' or (byte)',' or (byte)':' or (byte)';' or (byte)'=' or (byte)'@';
}
