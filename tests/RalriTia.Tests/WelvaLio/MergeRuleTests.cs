/*
 * Checks SendData.Merge, which combines a buffered layer with an incoming one into a destination.
 * Priority decides first, the merge mode settles equal priorities, and channel masks limit what a
 * layer claims. Only the first four channels are compared.
 */
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;

namespace RalriTia.Tests.WelvaLio;

public class MergeRuleTests
{
    private static StreamScheduler.SendData Frame(byte[] data, byte? priority, bool[]? mask = null)
    {
        // The pooled buffer is 512 bytes; only the leading bytes are set here.
        var owner = FixedSizeMemoryPool.DmxBuffers.Rent(512);
        data.CopyTo(owner.Memory.Span);
        return new StreamScheduler.SendData { DmxData = owner, MergePriority = priority, ChannelMask = mask };
    }

    private static byte[] Merge(StreamScheduler.SendData existing, byte[] incoming, byte incomingPriority, MergeModes mode, bool[]? incomingMask = null)
    {
        var dest = new byte[512];
        existing.Merge(dest, incoming, null, mode, incomingPriority, incomingMask);
        return dest[..4];
    }

    [Fact]
    public void HigherPriorityTakesOverAndAMaskLimitsItToItsChannels()
    {
        var existing = Frame([10, 200, 30, 40], 100);

        Assert.Equal(new byte[] { 1, 2, 3, 4 }, Merge(existing, [1, 2, 3, 4], 150, MergeModes.Htp));
        // At 50 the incoming data loses to the existing 100 on every channel.
        Assert.Equal(new byte[] { 10, 200, 30, 40 }, Merge(existing, [1, 2, 3, 4], 50, MergeModes.Htp));
        // With the mask, the winner takes only channel 2.
        Assert.Equal(new byte[] { 10, 2, 30, 40 }, Merge(existing, [1, 2, 3, 4], 150, MergeModes.Htp, [false, true, false, false]));
    }

    [Fact]
    public void EqualPrioritiesMergeByTheMergeMode()
    {
        // The existing layer has no priority and still counts as equal to the incoming 100.
        var existing = Frame([10, 200, 30, 0], null);

        // HTP keeps the higher value of each channel.
        Assert.Equal(new byte[] { 20, 200, 30, 0 }, Merge(existing, [20, 100, 0, 0], 100, MergeModes.Htp));
        // Blend adds the two values and stops at 255: 10 + 20 = 30, while 200 + 100 caps at 255.
        Assert.Equal(new byte[] { 30, 255, 30, 0 }, Merge(existing, [20, 100, 0, 0], 100, MergeModes.Blend));
    }

    [Fact]
    public void AMaskedWinnerLetsTheLowerLayerThroughElsewhere()
    {
        // A fixture layer at 150 owns channel 1 only; a cue at 100 shows on the others.
        var fixture = Frame([255, 0, 0, 0], 150, [true, false, false, false]);

        Assert.Equal(new byte[] { 255, 7, 8, 9 }, Merge(fixture, [6, 7, 8, 9], 100, MergeModes.Htp));
    }
}
