/*
 * Checks ChannelRuleSetBuilder's copy, repeat, scale and cap rules on 512-channel universes with
 * 1-based channel numbers, and the ranges it refuses.
 */
using JalneTec.WelvaLio.Contract;

namespace RalriTia.Tests.WelvaLioContract;

public class ChannelRuleSetTests
{
    [Fact]
    public void RepeatFillsTheDestinationWithTheSourcePattern()
    {
        // Channels 1 to 3 are repeated over channels 10 to 17, which are indexes 9 to 16: 1, 2, 3,
        // 1, 2, 3, 1, 2.
        var rules = new ChannelRuleSetBuilder().AddRepeat(1, 1, 3, 2, 10, 17).Build();
        var source = new byte[512];
        source[0] = 1; source[1] = 2; source[2] = 3;
        var destination = new byte[512];

        rules.CopyOperations.Single().Apply(source, destination);

        Assert.Equal(new byte[] { 0, 1, 2, 3, 1, 2, 3, 1, 2, 0 }, destination[8..18]);
    }

    [Fact]
    public void ScalesCompoundAndTheCapHoldsAfterScaling()
    {
        var rules = new ChannelRuleSetBuilder()
            .AddScale(1, 1, 2, 128).AddScale(1, 1, 1, 128)
            .AddCap(1, 2, 2, 50).AddCap(1, 2, 2, 200)
            .Build();
        var data = new byte[] { 255, 255, 255 };

        // After both calls, channel 1 has been scaled by 128 twice and ends near a quarter, at 64.
        // Channel 2 is scaled once, then held by the lower of its two caps, 50. Channel 3 has no
        // rule.
        rules.ApplyLimits(1, data);
        rules.ApplyLimits(2, data);

        Assert.Equal(new byte[] { 64, 50, 255 }, data);
    }

    [Fact]
    public void RangesOutsideTheUniverseAreRejected()
    {
        var builder = new ChannelRuleSetBuilder();

        // A builder with no rules builds null.
        Assert.Null(builder.Build());
        // Refused: channel 0 is out of range, ten channels placed from 505 would run past 512, and
        // a range ending before it starts is invalid.
        Assert.Throws<ArgumentOutOfRangeException>(() => builder.AddCap(1, 0, 5, 10));
        Assert.Throws<ArgumentOutOfRangeException>(() => builder.AddCopy(1, 1, 10, 2, 505));
        Assert.Throws<ArgumentOutOfRangeException>(() => builder.AddRepeat(1, 1, 3, 2, 20, 10));
    }
}
