using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Remembers the fade time each OSC sender last announced, with the time it was last used.
    /// </summary>
    public class OscSenderFadeTimes
    {
        private readonly Func<DateTime> utcNow;
        private readonly object lockObject = new();
        private readonly Dictionary<IPAddress, (Milliseconds Fade, DateTime LastUsedUtc)> entries = new();

        /// <param name="utcNow">Injected clock, for deterministic tests.</param>
        public OscSenderFadeTimes(Func<DateTime>? utcNow = null)
        {
            this.utcNow = utcNow ?? (() => DateTime.UtcNow);
        }

        /// <summary>
        /// Remembers the sender's announced fade time; a negative value forgets it.
        /// Returns the stored fade time, if any.
        /// </summary>
        public Milliseconds? Set(IPAddress sender, double milliseconds)
        {
            lock (lockObject)
            {
                // Any negative value clears the entry, so the caller falls back to its default
                // fade.
                if (milliseconds < 0)
                {
                    entries.Remove(sender);
                    return null; // Negative value - use the default
                }

                var fade = new Milliseconds(milliseconds);
                // Setting also counts as use, so the age check in Get starts from this moment.
                entries[sender] = (fade, utcNow());
                return fade;
            }
        }

        /// <summary>
        /// The sender's stored fade time - refreshed on use unless `maxAge` is exceeded, in which case discarded.
        /// </summary>
        public Milliseconds? Get(IPAddress sender, TimeSpan maxAge)
        {
            lock (lockObject)
            {
                if (!entries.TryGetValue(sender, out var entry))
                    return null;

                var now = utcNow();
                // TimeSpan.MaxValue turns off expiry, and skipping it also avoids comparing
                // against the largest span. The age is strict, so an entry used exactly maxAge ago
                // is still returned.
                if (maxAge != TimeSpan.MaxValue && now - entry.LastUsedUtc > maxAge)
                {
                    entries.Remove(sender);
                    return null;
                }

                // Sliding expiry: each successful read restarts the age, so a sender that keeps
                // using its fade never loses it.
                entries[sender] = (entry.Fade, now);
                return entry.Fade;
            }
        }

        /// <summary>
        /// Forgets the sender's fade time.
        /// </summary>
        public void Clear(IPAddress sender)
        {
            lock (lockObject)
            {
                entries.Remove(sender);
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
                    return entries.Count;
                }
            }
        }
    }
}
