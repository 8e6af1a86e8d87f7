/*
 * Checks the arithmetic, tick conversion, clamping and comparison rules of the Milliseconds value
 * type.
 */
using JalneTec.WelvaLio.Contract;

namespace RalriTia.Tests.WelvaLioContract;

public class MillisecondsTests
{
    [Fact]
    public void ArithmeticKeepsFractionsOfAMillisecond()
    {
        // 1500 + 0.25 - 1 = 1499.25 ms.
        var total = Milliseconds.FromS(1.5) + Milliseconds.FromMS(0.25) - Milliseconds.One;

        Assert.Equal(1499.25, (double)total);
        // Dividing two durations gives a plain ratio.
        Assert.Equal(0.25, (double)(Milliseconds.FromMS(500) / Milliseconds.FromMS(2000)));
        // TimeSpan ticks are 100 ns, so 10,000 per millisecond: 1499.25 × 10,000 = 14,992,500.
        Assert.Equal(14992500L, total.Ticks);
        Assert.Equal(TimeSpan.FromMilliseconds(1499.25), (TimeSpan)total);
    }

    [Fact]
    public void TicksTruncateBelowOneTick()
    {
        // 0.00001 ms is a tenth of a tick and drops to 0.
        Assert.Equal(0L, Milliseconds.FromMS(0.00001).Ticks);
    }

    [Fact]
    public void ClampMinRaisesOnlyValuesBelowTheMinimum()
    {
        // With no argument the minimum is zero, and Invalid sorts below it.
        Assert.Equal(Milliseconds.Zero, Milliseconds.Invalid.ClampMin());
        Assert.Equal(Milliseconds.FromMS(10), Milliseconds.FromMS(3).ClampMin(Milliseconds.FromMS(10)));
        Assert.Equal(Milliseconds.FromMS(30), Milliseconds.FromMS(30).ClampMin(Milliseconds.FromMS(10)));
    }

    [Fact]
    public void SortsAgainstNullAndRejectsOtherTypes()
    {
        // Any value sorts above null.
        Assert.Equal(1, Milliseconds.Zero.CompareTo((object)null));
        Assert.True(Milliseconds.Invalid.CompareTo((object)Milliseconds.Zero) < 0);
        Assert.Throws<ArgumentException>(() => Milliseconds.Zero.CompareTo((object)5d));
    }
}
