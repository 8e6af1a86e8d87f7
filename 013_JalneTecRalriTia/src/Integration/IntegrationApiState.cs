using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.PluginSdk;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Integration;

/// <summary>
/// Shared state for the versioned Integration API: the Command Name lookup catalog, the per-key
/// connection cap, and the per-key execute rate limit, kept in one place so every connection
/// path honors one cap instead of duplicating it.
/// </summary>
public sealed class IntegrationApiState : IDisposable
{
    /// <summary>
    /// Maximum simultaneous connections per API key. A connection opened at the cap is refused
    /// rather than evicting a healthy one.
    /// </summary>
    public const int MaxConnectionsPerKey = 8;

    /// <summary>Sustained execute rate per key.</summary>
    public const double ExecuteRatePerSecond = 100;

    /// <summary>Burst allowance for the per-key execute limit.</summary>
    public const double ExecuteBurst = 200;

    private readonly IEntityCatalogManager entityCatalog;
    private readonly ILogger log;
    private readonly object catalogLock = new();
    private readonly ConcurrentDictionary<int, int> connectionsByKey = new();
    private readonly ConcurrentDictionary<int, TokenBucket> executeBuckets = new();
    private IDisposable? catalogSubscription;
    private IReadOnlyDictionary<string, PluginEntity>? entitiesByCode;

    public IntegrationApiState(IEntityCatalogManager entityCatalog, ILogger<IntegrationApiState> logger)
    {
        this.entityCatalog = entityCatalog;
        log = logger;
    }

    #region Catalog lookup

    /// <summary>The Command Name → entity lookup, case-insensitive and built on first use.</summary>
    public async Task<IReadOnlyDictionary<string, PluginEntity>> GetEntitiesByCode()
    {
        lock (catalogLock)
        {
            // Subscribing under the lock means at most one catalog-changed subscription is ever
            // created, however many callers race the first lookup.
            catalogSubscription ??= entityCatalog.SubscribeCatalogChanged(InvalidateCatalog);
            if (entitiesByCode != null) { return entitiesByCode; }
        }
        // The catalog is fetched outside the lock because the lock cannot span an await;
        // concurrent first callers may each build a dictionary.
        var list = await entityCatalog.GetCatalog();
        var byCode = new Dictionary<string, PluginEntity>(StringComparer.OrdinalIgnoreCase);
        // A duplicate Command Name, including one differing only in case, overwrites the earlier
        // entry, so the last entity in the list wins.
        foreach (var entity in list) { byCode[entity.Code] = entity; }
        // The first dictionary published wins and later builders return it, so every caller sees
        // one instance until the next invalidation.
        lock (catalogLock) { entitiesByCode ??= byCode; return entitiesByCode; }
    }

    /// <summary>Resolves a Command Name to a catalog entity; <c>null</c> if unknown.</summary>
    public async Task<PluginEntity?> FindEntity(string code)
    {
        if (string.IsNullOrWhiteSpace(code)) { return null; }
        var byCode = await GetEntitiesByCode();
        // Surrounding whitespace is trimmed before lookup, so " Stage1 " matches "stage1" under
        // the case-insensitive comparer.
        return byCode.TryGetValue(code.Trim(), out var entity) ? entity : null;
    }

    private void InvalidateCatalog()
    {
        // Clearing the field makes the next lookup rebuild from the catalog.
        lock (catalogLock) { entitiesByCode = null; }
    }

    #endregion

    #region Connection cap

    /// <summary>Counts a connection against the cap; <c>false</c> means refuse.</summary>
    public bool TryAddConnection(int apiId)
    {
        var admitted = true;
        // A new key is admitted with a count of 1 without running the update delegate, which may
        // run more than once under contention.
        connectionsByKey.AddOrUpdate(apiId, 1, (_, current) =>
        {
            // At the cap the count is returned unchanged, so a refused connection leaves the count
            // as it was and needs no matching RemoveConnection.
            if (current >= MaxConnectionsPerKey) { admitted = false; return current; }
            admitted = true;
            return current + 1;
        });
        if (!admitted)
        {
            log.LogWarning("Integration API key {ApiId} is at its connection cap ({Cap}); connection refused", apiId, MaxConnectionsPerKey);
        }
        return admitted;
    }

    public void RemoveConnection(int apiId)
    {
        // Clamped at zero so an extra remove cannot drive the count negative and raise the cap for
        // that key.
        connectionsByKey.AddOrUpdate(apiId, 0, (_, current) => Math.Max(0, current - 1));
    }

    public int ConnectionCount(int apiId)
    {
        return connectionsByKey.TryGetValue(apiId, out var count) ? count : 0;
    }

    #endregion

    #region Per-key execute rate limit

    /// <summary>
    /// Takes a token from the key's execute bucket. <c>false</c> means the caller has exceeded
    /// <see cref="ExecuteRatePerSecond"/> with its <see cref="ExecuteBurst"/>.
    /// </summary>
    public bool TryAcquireExecute(int apiId)
    {
        return executeBuckets.GetOrAdd(apiId, _ => new TokenBucket(ExecuteBurst, ExecuteRatePerSecond)).TryTake();
    }

    /// <summary>Refills continuously at a fixed rate up to its capacity; starts full.</summary>
    private sealed class TokenBucket
    {
        private readonly double capacity;
        private readonly double refillPerSecond;
        private readonly object sync = new();
        private double tokens;
        private long lastTicks = Environment.TickCount64;

        public TokenBucket(double capacity, double refillPerSecond)
        {
            this.capacity = capacity;
            this.refillPerSecond = refillPerSecond;
            tokens = capacity;
        }

        public bool TryTake()
        {
            lock (sync)
            {
                var now = Environment.TickCount64;
                // Refill is proportional to elapsed milliseconds: after 50 ms at 100 per second an
                // empty bucket holds 5 tokens, never more than the 200 capacity.
                tokens = Math.Min(capacity, tokens + (now - lastTicks) / 1000d * refillPerSecond);
                lastTicks = now;
                // A partial token below 1 refuses the take without spending it, so the fraction
                // keeps accumulating toward the next call.
                if (tokens < 1) { return false; }
                tokens--;
                return true;
            }
        }
    }

    #endregion

    public void Dispose()
    {
        // Only the catalog subscription is released; the connection counts and buckets stay in
        // memory.
        catalogSubscription?.Dispose();
    }
}
