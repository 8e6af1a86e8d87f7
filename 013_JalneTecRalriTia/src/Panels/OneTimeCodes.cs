namespace JalneTec.RalriTia.Panels;

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;

/// <summary>
/// A bounded map of opaque, randomly generated codes to their values, each
/// expiring and each redeemable exactly once.
/// </summary>
public sealed class OneTimeCodes<T>
{
    private readonly TimeSpan lifetime;
    private readonly int capacity;
    private readonly TimeProvider time;
    private readonly ConcurrentDictionary<string, (T Value, DateTimeOffset Expires)> codes = new(StringComparer.Ordinal);

    public OneTimeCodes(TimeSpan lifetime, int capacity = 256, TimeProvider? time = null)
    {
        this.lifetime = lifetime;
        // A capacity of zero or below is raised to one, so Issue can always store the code it
        // mints.
        this.capacity = Math.Max(1, capacity);
        this.time = time ?? TimeProvider.System;
    }

    /// <summary>Codes currently held. Each holds a value's reference alive, so
    /// this is the cost the capacity bounds.</summary>
    public int Count => codes.Count;

    /// <summary>Mints a code for the value, expiring after the lifetime.</summary>
    public string Issue(T value)
    {
        var now = time.GetUtcNow();
        // Drop expired codes first, and the oldest behind them if the map is
        // still over capacity, so codes no one redeems cannot pile up.
        foreach (var entry in codes)
            if (entry.Value.Expires <= now) codes.TryRemove(entry.Key, out _);
        // The map is brought below capacity before the new code is added, so after Issue it holds
        // at most the capacity. The oldest entries by expiry are evicted first. The loop stops if
        // another thread removes an entry at the same moment.
        while (codes.Count >= capacity)
        {
            var oldest = codes.OrderBy(x => x.Value.Expires).Select(x => x.Key).FirstOrDefault();
            if (oldest == null || !codes.TryRemove(oldest, out _)) break;
        }
        // 32 random bytes become a 64-character uppercase hex code. Collisions are too unlikely to
        // check for.
        var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        codes[code] = (value, now + lifetime);
        return code;
    }

    /// <summary>Takes the code's value out if it is live; redeeming removes it.</summary>
    public bool TryRedeem(string? code, out T value)
    {
        value = default!;
        // The entry is removed before the expiry check. An expired code is therefore spent too,
        // and of two concurrent redeems only one can succeed.
        if (string.IsNullOrEmpty(code) || !codes.TryRemove(code, out var entry)
         || entry.Expires <= time.GetUtcNow()) return false;
        value = entry.Value;
        return true;
    }
}
