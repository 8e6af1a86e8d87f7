/*
 * Holds channel rules for each Cosmos over 512-byte DMX data: a list of copy operations, and a
 * table of scale and cap limits keyed by Cosmos id. Instances come through the internal
 * constructor, which ChannelRuleSetBuilder calls and which stores the given list and dictionary as
 * they are. Callers read CopyOperations and apply each operation between their own source and
 * destination buffers. ApplyLimits rewrites a buffer in place, and the Has members let callers
 * skip work when nothing applies.
 */
namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Represents complete channel manipulation rules for one or more Cosmos
/// </summary>
public sealed class ChannelRuleSet
{
    private readonly IReadOnlyList<CopyOperation> copyOperations;
    private readonly IReadOnlyDictionary<int, LimitTable> limits;

    internal ChannelRuleSet(
        IReadOnlyList<CopyOperation> copyOperations,
        IReadOnlyDictionary<int, LimitTable> limits)
    {
        this.copyOperations = copyOperations;
        this.limits = limits;
    }

    public IReadOnlyList<CopyOperation> CopyOperations => this.copyOperations;

    public bool HasCopyOperations => this.copyOperations.Count > 0;

    public bool HasLimits => this.limits.Count > 0;

    public bool HasLimitsFor(int cosmosId) => this.limits.ContainsKey(cosmosId);

    /// <summary>
    /// Does nothing when no table exists for cosmosId. Otherwise each of the first min(data.Length,
    /// 512) bytes is scaled and then capped, so the cap is compared with the scaled value. For
    /// example, value 200 with scale 128 becomes (200*128+127)/255 = 100, and a cap of 90 then
    /// lowers it to 90. Bytes past 512 are left untouched.
    /// </summary>
    public void ApplyLimits(int cosmosId, Span<byte> data)
    {
        if (!this.limits.TryGetValue(cosmosId, out var limitTable))
        {
            return;
        }

        var scale = limitTable.Scale;
        var cap = limitTable.Cap;

        var count = Math.Min(data.Length, 512);
        for (var i = 0; i < count; i++)
        {
            var value = data[i];

            // First apply scale limit (multiplication + rounding)
            var scaleLimit = scale[i];
            // A scale of 255 is skipped because the formula would return the value unchanged
            // anyway: (v*255+127)/255 = v. The int arithmetic peaks at 255*255+127, so it cannot
            // overflow.
            if (scaleLimit != 255)
            {
                value = (byte)((value * scaleLimit + 127) / 255);
            }

            // Then apply cap limit (hard ceiling)
            var capLimit = cap[i];
            if (value > capLimit)
            {
                value = capLimit;
            }

            data[i] = value;
        }
    }

    public sealed record CopyOperation(
        int SourceCosmosId,
        int SourceOffset,
        int Length,
        int DestinationCosmosId,
        int DestinationOffset,
        int DestinationLength)
    {
        /// <summary>
        /// True only when the lengths differ, so an AddRepeat with equally sized ranges reports
        /// false.
        /// </summary>
        public bool IsRepeat => this.DestinationLength != this.Length;

        /// <summary>
        /// Writes DestinationLength bytes from DestinationOffset, reading the source cyclically
        /// from SourceOffset with period Length. With source length 3 and destination length 7, it
        /// reads offsets +0,+1,+2,+0,+1,+2,+0. Writing stops at the end of the destination span,
        /// and source indexes past the source span give 0. The builder always supplies a Length of
        /// at least 1.
        /// </summary>
        public void Apply(ReadOnlySpan<byte> source, Span<byte> destination)
        {
            for (var i = 0; i < this.DestinationLength; i++)
            {
                var destIndex = this.DestinationOffset + i;
                if (destIndex >= destination.Length)
                {
                    break;
                }

                var srcIndex = this.SourceOffset + (i % this.Length);
                destination[destIndex] = srcIndex < source.Length ? source[srcIndex] : (byte)0;
            }
        }
    }

    public sealed class LimitTable
    {
        public required byte[] Scale { get; init; }

        public required byte[] Cap { get; init; }
    }
}
