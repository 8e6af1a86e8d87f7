using System;
using System.Buffers.Binary;

namespace Haukcode.SigNet.Model;

/// <summary>Result of validate.</summary>
public enum TlvValidationResult
{
    /// <summary>`ok` constant.</summary>
    Ok,
    /// <summary>`Truncated` constant.</summary>
    Truncated,
    /// <summary>`AllocationLimitExceeded` constant.</summary>
    AllocationLimitExceeded,
    /// <summary>`InvalidLength` constant.</summary>
    InvalidLength,
}

/// <summary>Reads type-length-value entries without allocating.</summary>
public ref struct TlvReader
{
    /// <summary>Constant value for `HeaderLength`.</summary>
    public const int HeaderLength = 4;

    /// <summary>
    /// Only a view over the caller's bytes; the reader copies nothing, so the caller must keep the
    /// buffer unchanged while values read from it are in use.
    /// </summary>
    private readonly ReadOnlySpan<byte> payload;
    private int position;

    /// <summary>Type-length-value reader.</summary>
    public TlvReader(ReadOnlySpan<byte> payload)
    {
        this.payload = payload;
    }

    /// <summary>
    /// Checks that the whole payload is a run of well-formed entries without reading
    /// any value: every header and value fits, and an entry whose TID the catalogue
    /// knows has a permitted value length. Unknown TIDs stay legal — skipping them is a
    /// protocol feature.
    /// </summary>
    public static TlvValidationResult Validate(ReadOnlySpan<byte> payload)
    {
        // An empty payload never enters the loop and counts as Ok.
        var offset = 0;
        while (offset < payload.Length)
        {
            // Checks that the four header bytes fit before reading them; ReadUInt16BigEndian would
            // otherwise throw on a short tail.
            if (offset + HeaderLength > payload.Length)
                return TlvValidationResult.Truncated;

            var tid = BinaryPrimitives.ReadUInt16BigEndian(payload[offset..]);
            // The length is an unsigned 16-bit value, so one entry can claim at most 65535 bytes
            // and offset plus length cannot overflow an int.
            var length = BinaryPrimitives.ReadUInt16BigEndian(payload[(offset + 2)..]);
            offset += HeaderLength;
            if (offset + length > payload.Length)
                return TlvValidationResult.Truncated;

            // Only known TIDs have their length checked; an unknown TID passes here and is skipped
            // by its stated length.
            if (TidCatalogue.TryGet(tid, out var info) && !info.IsValidLength(length))
                return TlvValidationResult.InvalidLength;

            offset += length;
        }

        return TlvValidationResult.Ok;
    }

    /// <summary>Reads the next TLV entry.</summary>
    public bool TryRead(out ushort tid, out ReadOnlySpan<byte> value)
    {
        // Outputs are cleared first so a failed read never leaves a TID or value from an earlier
        // entry.
        tid = 0;
        value = default;
        // Returns false both at the clean end of the payload and on a truncated entry, so a caller
        // that needs to tell these apart should run Validate first.
        if (position + HeaderLength > payload.Length)
            return false;

        tid = BinaryPrimitives.ReadUInt16BigEndian(payload[position..]);
        var length = BinaryPrimitives.ReadUInt16BigEndian(payload[(position + 2)..]);
        if (position + HeaderLength + length > payload.Length)
            return false;

        value = payload.Slice(position + HeaderLength, length);
        // Moves past the entry only after it proved complete, so a failed read leaves the position
        // unchanged.
        position += HeaderLength + length;
        return true;
    }
}
