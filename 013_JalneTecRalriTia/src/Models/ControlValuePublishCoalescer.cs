using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Decides when control-value state pushed to clients may be published, so that at most one
/// publish happens per interval. Origins of the changes requested in between are collected and
/// handed out together with the next publish.
///
/// A pending change publishes once the interval elapses, so nothing is held indefinitely.
/// </summary>
public class ControlValuePublishCoalescer
{
    public ControlValuePublishCoalescer(int intervalMs, Func<long>? clock = null)
    {
        this.intervalMs = intervalMs;
        // Environment.TickCount64 counts milliseconds, matching intervalMs. A custom clock must
        // count in the same unit.
        this.clock = clock ?? (() => Environment.TickCount64);
    }

    /// <summary>True while a change has been requested but not yet published.</summary>
    public bool HasPending => pendingPublish;

    /// <summary>
    /// Records a change and decides whether to publish now. When this returns false the caller
    /// should arrange to come back after <c>IntervalMs</c> and call <see cref="TryFlush"/>.
    ///
    /// The origins of every pending change come out together, deduplicated.
    /// </summary>
    public bool Request(string origin, out IReadOnlyList<string> origins)
    {
        // The origin is collected even when the publish is deferred, and the set removes
        // duplicates, so the next publish reports each origin once.
        pendingOrigins.Add(origin);

        var now = clock();
        // The first request after construction always publishes immediately. With a 100 ms
        // interval, requests at 0 ms and 40 ms publish at 0 ms and leave the second pending until
        // 100 ms.
        if (lastPublishTicks.HasValue && now - lastPublishTicks.Value < intervalMs)
        {
            pendingPublish = true;
            origins = System.Array.Empty<string>();
            return false;
        }

        origins = TakeOrigins(now);
        return true;
    }

    /// <summary>Publishes the pending change if its interval has elapsed.</summary>
    public bool TryFlush(out IReadOnlyList<string> origins)
    {
        var now = clock();
        // Returns false when nothing is pending, even after the interval, so a stray timer
        // callback does not publish empty.
        if (!pendingPublish || (lastPublishTicks.HasValue && now - lastPublishTicks.Value < intervalMs))
        {
            origins = System.Array.Empty<string>();
            return false;
        }

        origins = TakeOrigins(now);
        return true;
    }

    private IReadOnlyList<string> TakeOrigins(long now)
    {
        var taken = new List<string>(pendingOrigins);
        pendingOrigins.Clear();
        pendingPublish = false;
        // Flushing restarts the interval, so the next request within intervalMs of this flush is
        // deferred again.
        lastPublishTicks = now;
        return taken;
    }

    private readonly int intervalMs;
    private readonly Func<long> clock;
    private long? lastPublishTicks;
    private bool pendingPublish;
    private readonly HashSet<string> pendingOrigins = new(StringComparer.Ordinal);
}
