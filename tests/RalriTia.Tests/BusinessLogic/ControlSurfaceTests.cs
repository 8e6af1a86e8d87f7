/*
 * Checks soft takeover, where a physical knob only takes control once it reaches the software
 * value, and the scaling of raw knob values for continuous actions. Each test works on one
 * KnobTakeoverState that every call reads and changes.
 */
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;

namespace RalriTia.Tests.BusinessLogic;

public class ControlSurfaceTests
{
    [Fact]
    public void KnobTakesOverOnlyOnceItReachesTheSoftwareValue()
    {
        var state = new KnobTakeoverState();
        SoftTakeover.Seed(state, 100, resetPhysicalPosition: true);

        // Seeded at 100: knob values of 20 and 60 stay below it and are not applied; 110 passes
        // it, so takeover happens; after that 30 is applied and becomes the software value.
        var first = SoftTakeover.ApplyPhysical(state, 20, hasTarget: true);
        var below = SoftTakeover.ApplyPhysical(state, 60, hasTarget: true);
        var crossed = SoftTakeover.ApplyPhysical(state, 110, hasTarget: true);
        var after = SoftTakeover.ApplyPhysical(state, 30, hasTarget: true);

        Assert.Equal(new[] { false, false, true, true }, new[] { first.Apply, below.Apply, crossed.Apply, after.Apply });
        Assert.Equal((byte)30, state.SoftwareValue);
    }

    [Fact]
    public void WebChangeKeepsTakeoverUnlessTheKnobIsClose()
    {
        // The knob was last seen at 62 and takeover is not active.
        var state = new KnobTakeoverState { TakeoverActive = false, LastPhysicalValue = 62 };

        // A web value of 60, near the knob's 62, leaves TakeoverActive false; a value of 70 turns
        // it true.
        Assert.False(SoftTakeover.ApplyWeb(state, 60).TakeoverActive);
        Assert.True(SoftTakeover.ApplyWeb(state, 70).TakeoverActive);
        // With the target at 70, a knob at 64 has not reached it, so it is not applied; Reconcile
        // at 71 with synced feedback returns null.
        Assert.False(SoftTakeover.ApplyPhysical(state, 64, hasTarget: true).Apply);
        Assert.Null(SoftTakeover.Reconcile(state, 71, feedbackSynced: true));
    }

    [Fact]
    public void InvertedActionScalesRawValuesAcrossItsRange()
    {
        var action = new ContinuousAction { MinValue = 0, MaxValue = 200, Inverted = true };

        // On the inverted 0..200 range, raw 0 gives 200 and RawMax gives 0; 50 is a quarter of the
        // way up, so it maps to three quarters of the raw range, which the test expects to be 95.
        Assert.Equal(200, ContinuousScaling.FromRaw(action, 0));
        Assert.Equal(0, ContinuousScaling.FromRaw(action, ContinuousScaling.RawMax));
        Assert.Equal((byte)95, ContinuousScaling.ToRaw(action, 50));
        // An empty range, where MinValue equals MaxValue, normalizes to 0.
        Assert.Equal(0, ContinuousScaling.ToNormalized(new ContinuousAction { MinValue = 5, MaxValue = 5 }, 5));
    }
}
