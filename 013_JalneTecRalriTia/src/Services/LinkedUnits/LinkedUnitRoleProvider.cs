/*
 * Works out this unit's Linked Units role and publishes it through a subject that starts out as
 * standalone. RefreshAsync runs one caller at a time under refreshLock. On first use it sets up
 * the subscriptions, then either notes that the unit runs as a Satellite or asks storage whether
 * any approved Satellite Unit exists. Publish then builds the role record and pushes it only when
 * it differs from the current one. On a Satellite, each value from the transport's Main Unit
 * identity stream also triggers Publish, and any role change leads to a license refresh once ten
 * quiet seconds have passed.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// Holds the Linked Units role this unit is in and keeps it current: whether approved
/// Satellite Units of its own make it a Main Unit, and which Main Unit a Satellite is
/// connected to.
/// </summary>
public sealed class LinkedUnitRoleProvider : IDisposable
{
    public const string MainRole = "MAIN";
    public const string SatelliteRole = "SATELLITE";

    private readonly ILogger log;
    private readonly IConfigManager configManager;
    private readonly IServiceProvider serviceProvider;

    /// <summary>
    /// Seeded with Standalone, so Current has a value before the first refresh completes.
    /// </summary>
    private readonly BehaviorSubject<LinkedUnitRoleInfo> current =
        new BehaviorSubject<LinkedUnitRoleInfo>(LinkedUnitRoleInfo.Standalone);

    private static readonly TimeSpan PhoneHomeDelay = TimeSpan.FromSeconds(10);

    private readonly SemaphoreSlim refreshLock = new SemaphoreSlim(1, 1);

    private IDisposable? identitySubscription;
    private IDisposable? phoneHomeSubscription;

    /// <summary>
    /// Changes only on a non-Satellite refresh that succeeds; if the storage query throws, the
    /// previous value stays and Publish reuses it.
    /// </summary>
    private bool approvedSatelliteUnits;

    public LinkedUnitRoleInfo Current => current.Value;

    /// <summary>
    /// Skip(1) hides the initial Standalone seed, and DistinctUntilChanged compares records by
    /// value, so publishing an equal role emits nothing.
    /// </summary>
    public IObservable<LinkedUnitRoleInfo> Changed =>
        current.Skip(1).DistinctUntilChanged();

    public LinkedUnitRoleProvider(ILogger<LinkedUnitRoleProvider> logger,
        IConfigManager configManager, IServiceProvider serviceProvider)
    {
        log = logger;
        this.configManager = configManager;
        this.serviceProvider = serviceProvider;
    }

    public async Task RefreshAsync()
    {
        await refreshLock.WaitAsync();
        try
        {
            if (phoneHomeSubscription == null)
            {
                // Throttle waits until ten seconds pass with no further change, so a burst of
                // changes gives a single license refresh, and Concat runs those refreshes one
                // after another instead of overlapping.
                phoneHomeSubscription = Changed
                    .Throttle(PhoneHomeDelay)
                    .Select(_ => Observable.FromAsync(PhoneHomeAsync))
                    .Concat()
                    .Subscribe();
            }

            if (configManager.RunsAsSatellite)
            {
                if (identitySubscription == null)
                {
                    var transport = serviceProvider.GetService<ILinkedUnitClientTransport>();
                    if (transport != null)
                    {
                        // The Uuid arriving during the handshake afterwards is the news,
                        // not the role itself changing.
                        identitySubscription = transport.MainUnitIdentity
                            .Subscribe(_ => Publish());
                    }
                }

                // A Satellite's role comes from its transport identity, not from any Satellite
                // Units in storage.
                approvedSatelliteUnits = false;
            }
            else
            {
                var apis = await serviceProvider
                    .GetRequiredService<IStorageManager>()
                    .ListSatelliteUnitApis();

                approvedSatelliteUnits = apis.Any(x => x.IsSatelliteUnit && x.Approved);
            }
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Could not work out the Linked Units role: {Message}", ex.Message);
        }
        finally
        {
            refreshLock.Release();
        }

        // Runs after the lock is released and even when the lookup failed, so the published role
        // reflects whatever was last known.
        Publish();
    }

    private void Publish()
    {
        LinkedUnitRoleInfo next;
        if (configManager.RunsAsSatellite)
        {
            var identity = serviceProvider.GetService<ILinkedUnitClientTransport>()?.MainUnitIdentity.Value;
            next = new LinkedUnitRoleInfo(SatelliteRole,
                identity?.Uuid,
                identity?.Name,
                identity?.HardwareId);
        }
        else
        {
            next = approvedSatelliteUnits
                ? new LinkedUnitRoleInfo(MainRole, null, null)
                : LinkedUnitRoleInfo.Standalone;
        }

        // Record equality: for example, a Satellite whose Main Unit identity arrives again with
        // the same Uuid, name and hardware ID yields an equal record, and nothing is published.
        if (next == current.Value)
        {
            return;
        }

        log.LogDebug("Linked Units role: {Role} (Main Unit {MainUnitName} {MainUnitUuid})",
            next.Role ?? "standalone",
            next.MainUnitName,
            next.MainUnitUuid);

        current.OnNext(next);
    }

    private async Task PhoneHomeAsync()
    {
        // Catching here keeps a failed refresh from reaching the phone-home subscription as an
        // error, which would end it.
        try
        {
            log.LogDebug("Linked Units role changed to {Role}: refreshing the license so the cloud sees it",
                Current.Role ?? "standalone");

            await configManager.UpdateLicenseOnline();
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "License refresh after a Linked Units role change failed: {Message}",
                ex.Message);
        }
    }

    public void Dispose()
    {
        // The subscriptions are released before the subject they listen to is disposed.
        phoneHomeSubscription?.Dispose();
        identitySubscription?.Dispose();
        current.Dispose();
        refreshLock.Dispose();
    }
}
