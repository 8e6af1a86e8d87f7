namespace Haukcode.SigNet.Model;

/// <summary>
/// Static per-TID metadata: where the TID is addressed (so the dispatcher can resolve it
/// against the device description), whether it may be polled, and the value grammar used
/// by generic range/type validation.
/// </summary>
public sealed record TidInfo(
    ushort Value,
    string Name,
    TidTarget Target,
    bool Queryable,
    QueryLevel? PollLevel,
    int MinLength,
    int MaxLength,
    int LengthMultiple = 1,
    int[]? ExactLengths = null)
{
    /// <summary>
    /// A zero-length value is accepted for queryable TIDs or where the minimum length is zero.
    /// </summary>
    public bool IsValidLength(int length)
    {
        // A zero length passes for queryable TIDs even when MinLength is above zero, since an
        // empty value is treated as a query.
        if (length == 0)
            return Queryable || MinLength == 0;
        // When exact lengths are given, MinLength, MaxLength and LengthMultiple are ignored for
        // non-empty values.
        if (ExactLengths is not null)
            return Array.IndexOf(ExactLengths, length) >= 0;
        // With MinLength 4, MaxLength 16 and LengthMultiple 4, the lengths 4, 8, 12 and 16 pass.
        return length >= MinLength && length <= MaxLength && length % LengthMultiple == 0;
    }
}
