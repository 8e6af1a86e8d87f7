using Haukcode.SigNet;

namespace Haukcode.SigNet.Security
{
    /// <summary>
    /// Receiver-side replay protection (spec 8.6 step 10). Kept deliberately apart from the
    /// packet parsers: those decide whether a datagram is authentic; this decides whether an
    /// authentic datagram is fresh. A dropped datagram must not update any stored low-water
    /// state, so <see cref="Evaluate"/> never mutates and <see cref="Commit"/> is a separate,
    /// explicit step the publication path calls once a datagram is actually consumed.
    ///
    /// <para>The order of checks inside one Sender ID's record is: epoch, then sequence.</para>
    /// </summary>
    public sealed class ReplayProtection
    {
        /// <summary>Minimum Sender-ID records a receiver must hold (spec 8.6 step 10c).</summary>
        public const int MinimumCapacity = 32;

        /// <summary>How long a record may go without a valid datagram before it is evictable under table pressure.</summary>
        public static readonly TimeSpan EvictionAge = TimeSpan.FromHours(1);

        /// <summary>
        /// One record per Sender ID value, holding that lane's last committed epoch and sequence.
        /// </summary>
        private sealed class Lane
        {
            public uint SessionId;
            public uint SequenceNumber;
            public long LastValidTimestamp;
        }

        /// <summary>
        /// Per device TUID: the highest epoch seen across all its lanes, and how many lanes
        /// reference it so the entry can go when the last lane is removed.
        /// </summary>
        private sealed class Device
        {
            public uint SessionId;
            public int LaneCount;
        }

        private readonly TimeProvider timeProvider;
        private readonly long evictionAgeTicks;
        private readonly Dictionary<ulong, Lane> lanes = new();
        private readonly Dictionary<ulong, Device> devices = new();
        private readonly object lockObject = new();

        /// <param name="capacity">Maximum number of Sender-ID records retained. At least <see cref="MinimumCapacity"/>.</param>
        /// <param name="timeProvider">Source of the last-valid timestamps used for age-based eviction. Defaults to <see cref="TimeProvider.System"/>; injectable so tests need no real clock.</param>
        public ReplayProtection(int capacity = MinimumCapacity, TimeProvider? timeProvider = null)
        {
            if (capacity < MinimumCapacity)
                throw new ArgumentOutOfRangeException(nameof(capacity), capacity, $"At least {MinimumCapacity} Sender-ID records (spec 8.6 step 10c)");
            Capacity = capacity;
            this.timeProvider = timeProvider ?? TimeProvider.System;
            // Eviction age in timestamp ticks, e.g. one hour at a 10 MHz frequency is
            // 36,000,000,000 ticks.
            evictionAgeTicks = (long)(EvictionAge.TotalSeconds * this.timeProvider.TimestampFrequency);
        }

        public int Capacity { get; }

        public int Count
        {
            get
            {
                lock (lockObject) return lanes.Count;
            }
        }

        /// <summary>
        /// Classifies a datagram without touching stored state.
        /// </summary>
        public FreshnessResult Evaluate(SenderId senderId, uint sessionId, uint sequenceNumber)
        {
            lock (lockObject)
            {
                var result = FreshnessResult.Bootstrap;

                if (devices.TryGetValue(senderId.Tuid.Value, out var device))
                {
                    // An older epoch than any seen for the device is refused even on a lane with
                    // no record yet.
                    if (sessionId < device.SessionId)
                        return FreshnessResult.EpochRegression;

                    result = FreshnessResult.Fresh;

                    // Sequence is compared only within the same epoch; a newer epoch resets the
                    // lane, so any sequence number is fresh.
                    if (sessionId == device.SessionId
                        && lanes.TryGetValue(senderId.Value, out var lane)
                        && lane.SessionId == sessionId
                        && sequenceNumber <= lane.SequenceNumber)
                    {
                        return FreshnessResult.SequenceReplay;
                    }
                }

                // Matches Commit's capacity rule so an Evaluate that passes won't later fail
                // Commit, unless state changes in between.
                if (!lanes.ContainsKey(senderId.Value) && lanes.Count >= Capacity && FindEvictable() == null)
                    return FreshnessResult.TableSaturated;

                return result;
            }
        }

        /// <summary>
        /// Stores a consumed datagram's epoch and sequence. Call this only once the datagram has
        /// been consumed; a capacity miss when every record is still fresh refuses rather than
        /// silently dropping protection.
        /// </summary>
        /// <returns>False if the table is saturated with no evictable record.</returns>
        public bool Commit(SenderId senderId, uint sessionId, uint sequenceNumber)
        {
            lock (lockObject)
            {
                long now = timeProvider.GetTimestamp();

                if (!lanes.TryGetValue(senderId.Value, out var lane))
                {
                    // Evicting before adding keeps the table at or below Capacity.
                    if (lanes.Count >= Capacity)
                    {
                        var evictable = FindEvictable();
                        if (evictable == null)
                            return false;
                        Remove(evictable.Value);
                    }
                    lane = new Lane();
                    lanes.Add(senderId.Value, lane);

                    if (!devices.TryGetValue(senderId.Tuid.Value, out var device))
                    {
                        // A new device starts at this epoch; an existing device's epoch is raised
                        // below only when the new one is higher, never lowered.
                        device = new Device { SessionId = sessionId };
                        devices.Add(senderId.Tuid.Value, device);
                    }
                    device.LaneCount++;
                }

                // Present on both paths: created just above or kept alive by this existing lane.
                var tuidDevice = devices[senderId.Tuid.Value];
                if (sessionId > tuidDevice.SessionId)
                    tuidDevice.SessionId = sessionId;

                // The lane takes this epoch even if lower than the device's; Evaluate has already
                // refused regressions before Commit.
                lane.SessionId = sessionId;
                lane.SequenceNumber = sequenceNumber;
                lane.LastValidTimestamp = now;
                return true;
            }
        }

        /// <summary>
        /// Drops every Sender-ID record belonging to a device TUID, for when its transmit
        /// session has expired rather than on an age timer.
        /// </summary>
        public bool Forget(Tuid tuid)
        {
            lock (lockObject)
            {
                // The device entry is removed first; if it was absent, no lanes for it are
                // expected and nothing else changes.
                if (!devices.Remove(tuid.Value))
                    return false;

                var removed = new List<ulong>();
                foreach (var key in lanes.Keys)
                {
                    if (SenderId.FromValue(key).Tuid == tuid)
                        removed.Add(key);
                }
                foreach (var key in removed)
                    lanes.Remove(key);
                return true;
            }
        }

        public void Clear()
        {
            lock (lockObject)
            {
                lanes.Clear();
                devices.Clear();
            }
        }

        /// <summary>The stalest sufficiently old record, or null if the table is all fresh.</summary>
        private ulong? FindEvictable()
        {
            ulong? stalest = null;
            long stalestTimestamp = long.MaxValue;
            foreach (var (senderIdValue, lane) in lanes)
            {
                // Takes the oldest record; eviction happens only if even that one is older than
                // EvictionAge.
                if (lane.LastValidTimestamp < stalestTimestamp)
                {
                    stalestTimestamp = lane.LastValidTimestamp;
                    stalest = senderIdValue;
                }
            }
            if (stalest == null || (timeProvider.GetTimestamp() - stalestTimestamp) < evictionAgeTicks)
                return null;
            return stalest;
        }

        private void Remove(ulong senderIdValue)
        {
            lanes.Remove(senderIdValue);
            var tuidValue = SenderId.FromValue(senderIdValue).Tuid.Value;
            // LaneCount drops only when a lane is evicted, so the device epoch survives while any
            // of its lanes remain.
            if (devices.TryGetValue(tuidValue, out var device) && --device.LaneCount == 0)
                devices.Remove(tuidValue);
        }
    }
}
