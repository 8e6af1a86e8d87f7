/*
 * Collects channel rules through chained calls and turns them into a ChannelRuleSet. Public
 * methods take 1-based inclusive channel ranges within 1-512 and store 0-based offsets. Copy and
 * repeat calls append CopyOperations in call order. Scale and cap calls fold into one lazily
 * created 512-entry LimitTable per Cosmos id, so repeated calls on the same channels combine
 * rather than replace each other.
 */
namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Builder for constructing ChannelRuleSet instances with copy and limit operations
/// </summary>
public sealed class ChannelRuleSetBuilder
{
    private readonly List<ChannelRuleSet.CopyOperation> copyOperations = [];
    private readonly Dictionary<int, ChannelRuleSet.LimitTable> limits = [];

    /// <summary>
    /// Add a copy operation (one-to-one mapping)
    /// </summary>
    public ChannelRuleSetBuilder AddCopy(
        int sourceCosmosId,
        int startChannel,
        int endChannel,
        int destinationCosmosId,
        int destinationStartChannel)
    {
        ValidateChannelRange(startChannel, endChannel);
        var length = endChannel - startChannel + 1;

        // The destination range has the same length as the source range and must end by channel
        // 512. Start 500 with a 20-channel source would end at 519, so it throws.
        if (destinationStartChannel < 1 || destinationStartChannel + length - 1 > 512)
        {
            throw new ArgumentOutOfRangeException(
                nameof(destinationStartChannel),
                $"Destination range {destinationStartChannel}-{destinationStartChannel + length - 1} does not fit within channels 1-512");
        }

        this.copyOperations.Add(new ChannelRuleSet.CopyOperation(
            sourceCosmosId,
            startChannel - 1,  // Convert to 0-indexed
            length,
            destinationCosmosId,
            destinationStartChannel - 1,  // Convert to 0-indexed
            length));

        return this;
    }

    /// <summary>
    /// Add a repeat operation (one-to-many mapping where source repeats to fill destination range)
    /// </summary>
    public ChannelRuleSetBuilder AddRepeat(
        int sourceCosmosId,
        int startChannel,
        int endChannel,
        int destinationCosmosId,
        int destinationStartChannel,
        int destinationEndChannel)
    {
        ValidateChannelRange(startChannel, endChannel);

        if (destinationStartChannel < 1 || destinationStartChannel > 512)
        {
            throw new ArgumentOutOfRangeException(
                nameof(destinationStartChannel),
                $"Destination start channel {destinationStartChannel} must be within 1-512");
        }

        if (destinationEndChannel < destinationStartChannel || destinationEndChannel > 512)
        {
            throw new ArgumentOutOfRangeException(
                nameof(destinationEndChannel),
                $"Destination end channel {destinationEndChannel} must be within {destinationStartChannel}-512");
        }

        // Source and destination lengths are independent. The source repeats cyclically to fill a
        // longer destination, and a shorter destination receives only the first source channels:
        // source 1-10 into destination 1-4 copies channels 1-4.
        var sourceLength = endChannel - startChannel + 1;
        var destLength = destinationEndChannel - destinationStartChannel + 1;

        this.copyOperations.Add(new ChannelRuleSet.CopyOperation(
            sourceCosmosId,
            startChannel - 1,  // Convert to 0-indexed
            sourceLength,
            destinationCosmosId,
            destinationStartChannel - 1,  // Convert to 0-indexed
            destLength));

        return this;
    }

    /// <summary>
    /// Add a scale limit (multiplication)
    /// </summary>
    public ChannelRuleSetBuilder AddScale(
        int cosmosId,
        int startChannel,
        int endChannel,
        byte limit)
    {
        ValidateChannelRange(startChannel, endChannel);
        var limitTable = this.GetLimitTable(cosmosId);

        for (var channel = startChannel - 1; channel <= endChannel - 1; channel++)
        {
            // Multiplies into the existing factor with rounding instead of overwriting it, so
            // scales compound. Starting from 255, a scale of 128 gives 128, and a second 128 gives
            // (128*128+127)/255 = 64, about a quarter.
            limitTable.Scale[channel] = (byte)((limitTable.Scale[channel] * limit + 127) / 255);
        }

        return this;
    }

    /// <summary>
    /// Add a cap limit (hard ceiling)
    /// </summary>
    public ChannelRuleSetBuilder AddCap(
        int cosmosId,
        int startChannel,
        int endChannel,
        byte limit)
    {
        ValidateChannelRange(startChannel, endChannel);
        var limitTable = this.GetLimitTable(cosmosId);

        for (var channel = startChannel - 1; channel <= endChannel - 1; channel++)
        {
            // Keeps the lower of the existing and new cap, so the tightest cap wins whatever the
            // call order. The initial 255 means no ceiling.
            limitTable.Cap[channel] = Math.Min(limitTable.Cap[channel], limit);
        }

        return this;

    }

    /// <summary>
    /// Build the final ChannelRuleSet
    /// </summary>
    public ChannelRuleSet? Build()
    {
        // Returns null when no rule of any kind was added.
        if (this.copyOperations.Count == 0 && this.limits.Count == 0)
        {
            return null;
        }

        // The rule set keeps references to this builder's list and dictionary, not copies, so
        // later Add calls on the same builder also change a set already built.
        return new ChannelRuleSet(this.copyOperations, this.limits);
    }

    private ChannelRuleSet.LimitTable GetLimitTable(int cosmosId)
    {
        // On first use for a Cosmos id, creates a table with every scale and cap entry at 255.
        // These values leave a byte unchanged in ApplyLimits, so channels outside the given ranges
        // are unaffected.
        if (!this.limits.TryGetValue(cosmosId, out var limitTable))
        {
            var scale = new byte[512];
            var cap = new byte[512];
            Array.Fill(scale, (byte)255);
            Array.Fill(cap, (byte)255);

            limitTable = new ChannelRuleSet.LimitTable { Scale = scale, Cap = cap };
            this.limits.Add(cosmosId, limitTable);
        }

        return limitTable;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException unless 1 &lt;= startChannel &lt;= endChannel &lt;= 512. A
    /// single channel is given as start equal to end.
    /// </summary>
    private static void ValidateChannelRange(int startChannel, int endChannel)
    {
        if (startChannel < 1 || startChannel > 512)
        {
            throw new ArgumentOutOfRangeException(
                nameof(startChannel),
                $"Start channel {startChannel} must be within 1-512");
        }

        if (endChannel < startChannel || endChannel > 512)
        {
            throw new ArgumentOutOfRangeException(
                nameof(endChannel),
                $"End channel {endChannel} must be within {startChannel}-512");
        }
    }
}
