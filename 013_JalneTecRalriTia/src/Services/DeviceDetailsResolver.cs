/*
 * Resolves detail models for detected devices and caches each one with the time it was fetched.
 * GetAsync returns a cached model younger than maxAge; otherwise it, like RefreshAsync, goes
 * through EnrichAsync. EnrichAsync lets concurrent callers for the same device key share one
 * running enrichment. That run finds the device, asks the highest-priority provider that can
 * handle it, caches the model and completes the shared task.
 */
using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public class DeviceDetailsResolver : IDeviceDetailsResolver
{
    private readonly ILogger<DeviceDetailsResolver> log;
    private readonly IDeviceMonitorService monitorService;
    private readonly IReadOnlyList<IDeviceDetailsProvider> providers;

    /// <summary>
    /// Written only after a provider returns, so a device that is not detected or has no provider
    /// is looked up again on every call.
    /// </summary>
    private readonly ConcurrentDictionary<string, CacheEntry> cache = new();

    /// <summary>
    /// Holds the task of the enrichment running for each key, until that run finishes.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task<DeviceDetailsModel?>> inFlight = new();

    public DeviceDetailsResolver(
        ILogger<DeviceDetailsResolver> log,
        IDeviceMonitorService monitorService,
        IEnumerable<IDeviceDetailsProvider> providers)
    {
        this.log = log;
        this.monitorService = monitorService;
        this.providers = providers.ToList();
    }

    public async Task<DeviceDetailsModel?> GetAsync(string deviceKey, TimeSpan maxAge,
        CancellationToken cancellationToken = default)
    {
        if (cache.TryGetValue(deviceKey, out var cached) &&
            DateTimeOffset.UtcNow - cached.At < maxAge)
            return cached.Model;

        return await EnrichAsync(deviceKey, cancellationToken);
    }

    public Task<DeviceDetailsModel?> RefreshAsync(string deviceKey, CancellationToken cancellationToken = default)
    {
        return EnrichAsync(deviceKey, cancellationToken);
    }

    private Task<DeviceDetailsModel?> EnrichAsync(string deviceKey, CancellationToken cancellationToken)
    {
        // If an enrichment is already running for this device we attach to its task
        // instead of running a second one, so every caller gets the same result.
        Task<DeviceDetailsModel?> current;
        TaskCompletionSource<DeviceDetailsModel?> newTcs;
        // Retries if another caller adds its task between the lookup and TryAdd; the next pass
        // then returns that caller's task.
        do
        {
            if (inFlight.TryGetValue(deviceKey, out current!))
                return current;

            newTcs = new TaskCompletionSource<DeviceDetailsModel?>(TaskCreationOptions.RunContinuationsAsynchronously);
        } while (!inFlight.TryAdd(deviceKey, newTcs.Task));

        // Not awaited: the outcome, value or exception, reaches callers only through newTcs.
        _ = RunEnrichmentAsync(deviceKey, newTcs);
        return newTcs.Task;
    }

    private async Task RunEnrichmentAsync(string deviceKey, TaskCompletionSource<DeviceDetailsModel?> tcs)
    {
        try
        {
            tcs.TrySetResult(await EnrichCoreAsync(deviceKey));
        }
        catch (Exception ex)
        {
            tcs.TrySetException(ex);
        }
        finally
        {
            // Removes the entry only while it still holds this run's task, so the next call for
            // the key starts a fresh enrichment.
            inFlight.TryRemove(new KeyValuePair<string, Task<DeviceDetailsModel?>>(deviceKey, tcs.Task));
        }
    }

    private async Task<DeviceDetailsModel?> EnrichCoreAsync(string deviceKey)
    {
        var device = monitorService.DetectedDevices.FirstOrDefault(d => d.Key == deviceKey);
        if (device is null)
            return null;

        // OrderByDescending is stable, so among equal priorities the provider registered first
        // wins.
        var provider = providers
            .Where(p => p.CanHandle(device))
            .OrderByDescending(p => p.Priority)
            .FirstOrDefault();

        if (provider is null)
        {
            log.LogWarning("No device details provider for {Key}", deviceKey);
            return null;
        }

        var model = await provider.GetDetailsAsync(device, CancellationToken.None);

        cache[deviceKey] = new CacheEntry(model, DateTimeOffset.UtcNow);
        return model;
    }

    private readonly record struct CacheEntry(DeviceDetailsModel Model, DateTimeOffset At);
}
