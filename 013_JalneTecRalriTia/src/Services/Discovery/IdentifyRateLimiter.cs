using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// Small per-caller cooldown for the unauthenticated discovery-identify probes
/// (<c>/api/discovery/identify</c>, <c>/upnp/device.xml</c>), which only expose the public identity
/// record. This only stops those probes being spammed.
/// </summary>
public sealed class IdentifyRateLimiter
{
    public static readonly TimeSpan DefaultMinimumInterval = TimeSpan.FromSeconds(2);

    private readonly TimeSpan minimumInterval;
    private readonly Dictionary<string, DateTime> lastAccepted = new(StringComparer.Ordinal);
    private readonly object lockObject = new();

    public IdentifyRateLimiter(TimeSpan? minimumInterval = null) =>
        this.minimumInterval = minimumInterval ?? DefaultMinimumInterval;

    /// <summary>
    /// Returns true if a probe (by <paramref name="caller"/>, normally the remote IP) should be answered
    /// now; false within the cooldown since the last accepted probe from the same caller. An accepted
    /// probe records <paramref name="now"/>; a rejected one does not extend the window.
    /// </summary>
    public bool TryAccept(string caller, DateTime now)
    {
        lock (lockObject)
        {
            // A rejected probe returns before the timestamp is written, so repeated probes cannot
            // extend the window.
            if (lastAccepted.TryGetValue(caller, out var previous) && now - previous < minimumInterval)
                return false;

            // The entry is recorded before pruning, so the current caller always stays at this
            // timestamp because its age is zero.
            lastAccepted[caller] = now;

            // Prevent unbounded growth from many distinct callers; entries are useless once outside
            // the cooldown window anyway.
            if (lastAccepted.Count > 64)
            {
                // ToList snapshots the keys first, because removing from a Dictionary while
                // enumerating it throws.
                foreach (var caller2 in lastAccepted.Where(x => now - x.Value > minimumInterval)
                                                    .Select(x => x.Key).ToList())
                {
                    lastAccepted.Remove(caller2);
                }
            }

            return true;
        }
    }
}
