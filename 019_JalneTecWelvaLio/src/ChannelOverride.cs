/*
 * Record holding a run of raw channel values starting at StartChannel for one CosmosId. Equality
 * is redefined so two overrides match when their bytes match, not only when they share the same
 * array.
 */
#region

using System;
using System.Buffers;
using System.Buffers.Text;
using System.Linq;

#endregion

namespace JalneTec.WelvaLio;

/// <summary>
/// Raw channel override data for playback controller (preserves channel ordering)
/// </summary>
public sealed record ChannelOverride(int CosmosId, int StartChannel, byte[] Values, bool IgnoreBlackout)
{
    public int CosmosId { get; init; } = CosmosId;
    public int StartChannel { get; init; } = StartChannel;
    public byte[] Values { get; init; } = Values;
    public bool IgnoreBlackout { get; init; } = IgnoreBlackout;

    /// <summary>
    /// Compares Values element by element, so two distinct arrays with the same bytes count as
    /// equal.
    /// </summary>
    public bool Equals(ChannelOverride? other) =>
        other is not null &&
        CosmosId == other.CosmosId &&
        StartChannel == other.StartChannel &&
        IgnoreBlackout == other.IgnoreBlackout &&
        Values.AsSpan().SequenceEqual(other.Values);

    /// <summary>
    /// Hashes only the array length, not its bytes. Arrays equal under Equals always have equal
    /// lengths, so equal records hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(CosmosId, StartChannel, Values.Length, IgnoreBlackout);
}
