/*
 * Decides, per universe, whether a frame of levels should go out. A frame that differs from the
 * stored one in length, priority or bytes is always sent, and its next two identical repeats are
 * sent too. After that, identical frames pass only once KeepAliveInterval has elapsed since the
 * last send. Per-universe state is created on first use and dropped by Forget.
 */
namespace Haukcode.SigNet;

public sealed class LevelRefreshPolicy(TimeProvider? timeProvider = null)
{
    public static readonly TimeSpan KeepAliveInterval = TimeSpan.FromSeconds(1);
    public const int IdenticalFrameCount = 3;

    private readonly TimeProvider timeProvider = timeProvider ?? TimeProvider.System;
    private readonly Dictionary<ushort, UniverseState> universes = [];

    public bool ShouldSend(ushort universe, ReadOnlySpan<byte> levels, byte? priority = null)
    {
        if (levels.Length > 512)
        {
            throw new ArgumentOutOfRangeException(nameof(levels), levels.Length, "At most 512 slots");
        }

        long now = this.timeProvider.GetTimestamp();
        // -1 stands for "no priority", so a null priority never matches any byte value from 0 to
        // 255.
        int priorityValue = priority is null ? -1 : priority.GetValueOrDefault();
        if (!this.universes.TryGetValue(universe, out UniverseState? state))
        {
            state = new UniverseState();
            this.universes.Add(universe, state);
        }
        else if (state.Length == levels.Length
                 && state.Priority == priorityValue
                 && levels.SequenceEqual(state.Levels.AsSpan(0, state.Length)))
        {
            // Example: a new frame sets Remaining to 2, so the 2nd and 3rd identical calls return
            // true and the 4th returns false unless a second has passed.
            if (state.Remaining > 0)
            {
                state.Remaining--;
                state.LastSentTimestamp = now;
                return true;
            }

            if (this.timeProvider.GetElapsedTime(state.LastSentTimestamp, now) >= KeepAliveInterval)
            {
                state.LastSentTimestamp = now;
                return true;
            }

            return false;
        }

        // The length check above keeps this copy within the fixed 512-byte buffer.
        levels.CopyTo(state.Levels);
        state.Length = levels.Length;
        state.Priority = priorityValue;
        state.Remaining = IdenticalFrameCount - 1;
        state.LastSentTimestamp = now;
        return true;
    }

    public void Forget(ushort universe) => this.universes.Remove(universe);

    private sealed class UniverseState
    {
        public readonly byte[] Levels = new byte[512];

        public int Length;
        public int Priority = -1;
        public int Remaining;
        public long LastSentTimestamp;
    }
}
