using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Turns the latest audio beat grid into future beats for a command trigger in
/// metronome follow mode. It is pure state, and all access locks.
/// </summary>
public sealed class MetronomeFollower
{
    /// <summary>Grid age past which a grid no longer counts as present.</summary>
    public const double FreshSeconds = 0.5;

    /// <summary>Bar confidence required before the grid's beat-in-bar may select which way a repeat plays.</summary>
    public const double BarConfidenceForPosition = 0.6;

    private readonly double ticksPerSecond;
    private AudioBeatGrid grid;
    /// <summary>
    /// Caller clock stamp of the last grid, in the caller's tick unit, used for the freshness
    /// check.
    /// </summary>
    private long received;
    private bool hasGrid;

    /// <summary>Whether any grid locked since the last <see cref="Reset"/>.</summary>
    private bool everLocked;

    private readonly object sync = new();

    /// <param name="ticksPerSecond">DateTime ticks per second, an argument so tests read seconds instead of ticks.</param>
    public MetronomeFollower(double ticksPerSecond)
    {
        // All tick arithmetic scales by this value; with 10,000,000 per second, FreshSeconds is
        // 5,000,000 ticks.
        this.ticksPerSecond = ticksPerSecond;
    }

    /// <summary>Clears the grid and the lock history.</summary>
    public void Reset()
    {
        lock (sync)
        {
            grid = default;
            hasGrid = false;
            everLocked = false;
        }
    }

    /// <summary>Stores a grid as it arrived. The frame is stale the moment it lands, so the caller's clock stamps it.</summary>
    public void Update(AudioBeatGrid newGrid, long now)
    {
        lock (sync)
        {
            grid = newGrid;
            received = now;
            hasGrid = true;

            // A grid that arrives unlocked or without tempo is kept but does not count as ever
            // locked.
            if (newGrid.Locked && newGrid.HasTempo)
                everLocked = true;
        }
    }

    public MetronomeFollowStates GetState(long now)
    {
        lock (sync)
            return IsUsable(now) ? MetronomeFollowStates.Grid : everLocked ? MetronomeFollowStates.Waiting : MetronomeFollowStates.NoAudio;
    }

    /// <summary>
    /// Projects the grid's next beat forward from the last beat actually fired.
    /// The candidate is moved until it lies more than half a period after
    /// <paramref name="lastFiredBeat"/>, then stepped back to the earliest such
    /// beat whose predecessor is not after <paramref name="now"/>.
    /// </summary>
    /// <returns>False until a fresh grid locks.</returns>
    public bool TryGetNextBeat(long lastFiredBeat, long now, out long beatAt, out long periodTicks, out int beatInBar)
    {
        AudioBeatGrid current;
        lock (sync)
        {
            beatAt = 0;
            periodTicks = 0;
            beatInBar = 0;

            if (!IsUsable(now))
                return false;

            // Copy out and release the lock before the loops below, so Update
            // is never held up by them.
            current = grid;
        }

        // A period of 0.5 s at 10,000,000 ticks per second gives 5,000,000 ticks; zero or negative
        // stops the projection.
        periodTicks = (long)(current.PeriodSeconds * ticksPerSecond);
        if (periodTicks <= 0)
            return false;

        // The grid's next beat may lie any number of periods from the one to
        // fire. Walk it past the last one fired.
        var candidate = current.NextBeatTimestamp;
        int laps = 0;
        // The half-period margin keeps a beat close to the last fired one from firing twice.
        // Example: period 100, last fired 1000, grid next beat 950 moves to 1150.
        while (candidate <= lastFiredBeat + periodTicks / 2)
        {
            candidate += periodTicks;
            laps++;
        }

        // Step back while an earlier beat is still after the last fired one
        // and still in the future.
        while (candidate - periodTicks > lastFiredBeat + periodTicks / 2 && candidate - periodTicks > now)
        {
            candidate -= periodTicks;
            laps--;
        }

        beatAt = candidate;

        // NextBeatInBar refers to the grid's own next beat, so shift it by the
        // laps the candidate moved.
        if (current.BarConfidence >= BarConfidenceForPosition && current.NextBeatInBar is >= 1 and <= 4)
            beatInBar = ((current.NextBeatInBar - 1 + laps) % 4 + 4) % 4 + 1;

        return true;
    }

    /// <summary>
    /// Callers must hold the lock; both readers here do.
    /// </summary>
    private bool IsUsable(long now)
        => hasGrid && grid.Locked && grid.HasTempo && now - received <= FreshSeconds * ticksPerSecond;
}
