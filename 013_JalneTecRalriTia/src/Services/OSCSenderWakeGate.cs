using System.Net;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Tracks when each OSC sender was last seen and tells when a message is the first one
    /// after a silence.
    /// </summary>
    public class OscSenderWakeGate
    {
        /// <summary>
        /// Silence after which a sender's next message counts as a wake-up.
        /// </summary>
        public static readonly TimeSpan SilenceWindow = TimeSpan.FromSeconds(60);

        private readonly Func<DateTime> utcNow;
        private readonly object lockObject = new();
        private readonly Dictionary<IPAddress, DateTime> lastSeen = new();
        private DateTime lastPruneUtc = DateTime.MinValue;

        /// <param name="utcNow">Injected clock, for deterministic tests.</param>
        public OscSenderWakeGate(Func<DateTime>? utcNow = null)
        {
            this.utcNow = utcNow ?? (() => DateTime.UtcNow);
        }

        /// <summary>
        /// Records a message from the sender. Returns true when none was seen earlier or the previous
        /// one is older than <see cref="SilenceWindow"/>.
        /// </summary>
        public bool MessageArrived(IPAddress sender)
        {
            lock (lockObject)
            {
                var now = utcNow();
                // A sender silent for exactly SilenceWindow does not count as woken; only a longer
                // gap does.
                var woke = !lastSeen.TryGetValue(sender, out var previous) || now - previous > SilenceWindow;
                // Stored before pruning, so the current sender is never pruned by its own call.
                lastSeen[sender] = now;

                // Weed out idle senders, at most once per window, so the dictionary is bounded by
                // the number of senders active within the window.
                if (now - lastPruneUtc > SilenceWindow)
                {
                    lastPruneUtc = now;
                    // The keys are copied with ToList first, because a Dictionary cannot be
                    // changed while it is being enumerated.
                    foreach (var key in lastSeen.Where(kvp => now - kvp.Value > SilenceWindow).Select(kvp => kvp.Key).ToList())
                    {
                        lastSeen.Remove(key);
                    }
                }

                return woke;
            }
        }

        /// <summary>
        /// How many senders are cached.
        /// </summary>
        public int Count
        {
            get
            {
                lock (lockObject)
                {
                    return lastSeen.Count;
                }
            }
        }
    }
}
