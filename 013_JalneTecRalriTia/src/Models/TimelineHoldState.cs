/*
 * Tracks at most one active timeline hold and remembers releases that arrive before their hold is
 * reached. A release with no matching active hold is latched, as a flag for unnamed holds or as a
 * prepared trigger code for named ones. EngageHold then consumes the latch and returns PassThrough
 * instead of holding. OnLoopAround clears latches, ResetForNewInstance also drops the active hold,
 * and one lock guards all state.
 */
namespace JalneTec.RalriTia.Models;

public class TimelineHoldState
{
    private readonly object lockObject = new();
    private readonly HashSet<string> preparedReleaseCodes = new(StringComparer.OrdinalIgnoreCase);
    private readonly HashSet<string> latchedReleaseCodes = new(StringComparer.OrdinalIgnoreCase);
    private bool unnamedLatch;
    private TimelineHoldConfig? activeHold;

    public bool IsHolding
    {
        get
        {
            lock (lockObject)
            {
                return activeHold is not null;
            }
        }
    }

    public bool IsHoldingUnnamed
    {
        get
        {
            lock (lockObject)
            {
                return activeHold is not null && activeHold.ReleaseTriggerCode is null;
            }
        }
    }

    /// <summary>
    /// Replaces the set of codes that OnTriggerEdge may latch, skipping blank ones; neither reset
    /// method clears this set.
    /// </summary>
    public void PrepareReleaseCodes(IEnumerable<string> releaseTriggerCodes)
    {
        lock (lockObject)
        {
            preparedReleaseCodes.Clear();
            foreach (var code in releaseTriggerCodes.Where(x => !string.IsNullOrWhiteSpace(x)))
                preparedReleaseCodes.Add(code);
        }
    }

    public void ResetForNewInstance()
    {
        lock (lockObject)
        {
            unnamedLatch = false;
            latchedReleaseCodes.Clear();
            activeHold = null;
        }
    }

    public void OnLoopAround()
    {
        lock (lockObject)
        {
            unnamedLatch = false;
            latchedReleaseCodes.Clear();
        }
    }

    public EngageResults EngageHold(TimelineHoldConfig config)
    {
        lock (lockObject)
        {
            // Remove both tests for and consumes a named latch, while the unnamed flag is cleared
            // separately. For example, a rising edge of GO before the hold latches GO, so this
            // call returns PassThrough and GO is forgotten.
            bool preReleased = config.ReleaseTriggerCode is null
                ? unnamedLatch
                : latchedReleaseCodes.Remove(config.ReleaseTriggerCode);
            if (config.ReleaseTriggerCode is null)
                unnamedLatch = false;

            if (preReleased)
                return EngageResults.PassThrough;

            // Replaces any hold already active; a PassThrough leaves the current hold in place.
            activeHold = config;
            return EngageResults.Engage;
        }
    }

    public ReleaseResults Release(out TimelineHoldConfig? releasedHold)
    {
        lock (lockObject)
        {
            // Releases the active hold whether it is named or not; with none active, only the
            // unnamed latch is set.
            if (activeHold is not null)
            {
                releasedHold = activeHold;
                activeHold = null;
                return ReleaseResults.Released;
            }

            unnamedLatch = true;
            releasedHold = null;
            return ReleaseResults.Latched;
        }
    }

    public ReleaseResults ReleaseUnnamed(out TimelineHoldConfig? releasedHold)
    {
        lock (lockObject)
        {
            // Only an unnamed hold is released here; a named active hold stays, and the unnamed
            // latch is set instead.
            if (activeHold is not null && activeHold.ReleaseTriggerCode is null)
            {
                releasedHold = activeHold;
                activeHold = null;
                return ReleaseResults.Released;
            }

            unnamedLatch = true;
            releasedHold = null;
            return ReleaseResults.Latched;
        }
    }

    public ReleaseResults ReleaseIfActive(TimelineHoldConfig hold)
    {
        lock (lockObject)
        {
            // Matches by reference, so only the exact config instance that was engaged is
            // released; latches are left untouched.
            if (!ReferenceEquals(activeHold, hold))
                return ReleaseResults.NotActive;

            activeHold = null;
            return ReleaseResults.Released;
        }
    }

    public ReleaseResults OnTriggerEdge(string triggerCode, bool isRising, out TimelineHoldConfig? releasedHold)
    {
        releasedHold = null;
        // Falling edges never release or latch, and return without taking the lock.
        if (!isRising)
            return ReleaseResults.NotActive;

        lock (lockObject)
        {
            if (activeHold is not null && string.Equals(activeHold.ReleaseTriggerCode, triggerCode, StringComparison.OrdinalIgnoreCase))
            {
                releasedHold = activeHold;
                activeHold = null;
                return ReleaseResults.Released;
            }

            // The code is latched even when a different named hold is active, provided it was
            // prepared.
            if (preparedReleaseCodes.Contains(triggerCode))
            {
                latchedReleaseCodes.Add(triggerCode);
                return ReleaseResults.Latched;
            }

            return ReleaseResults.NotActive;
        }
    }

    public enum EngageResults
    {
        Engage,
        PassThrough
    }

    public enum ReleaseResults
    {
        NotActive,
        Released,
        Latched
    }
}
