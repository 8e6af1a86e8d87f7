/*
 * Runs one plugin update check at a time. CheckAsync reads the host config once and gets the
 * catalog: a forced check refreshes it, and otherwise a catalog up to six hours old is reused. It
 * then records LastCheck and LastError. Only under AUTO does it walk the installed plugins and
 * update each one that is behind. CheckInProgress reads the same semaphore that CheckAsync holds.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Checks the plugin feeds for newer versions of the installed plugins. Under the AUTO update
/// policy it installs the newest compatible version of each plugin that has not opted out; under
/// NOTIFY it only refreshes the catalog the settings page shows; under OFF only a forced check
/// runs. One check runs at a time; a second request while one runs returns at once.
/// </summary>
public class PluginUpdateService
{
    private static readonly TimeSpan CatalogMaxAge = TimeSpan.FromHours(6);

    private readonly ILogger<PluginUpdateService> log;
    private readonly IConfigManager configManager;
    private readonly IStorageManager storageManager;
    private readonly IPluginManager pluginManager;
    private readonly PluginFeedClient feedClient;
    private readonly SemaphoreSlim checkLock = new(1, 1);

    public PluginUpdateService(ILogger<PluginUpdateService> log, IConfigManager configManager, IStorageManager storageManager,
        IPluginManager pluginManager, PluginFeedClient feedClient)
    {
        this.log = log;
        this.configManager = configManager;
        this.storageManager = storageManager;
        this.pluginManager = pluginManager;
        this.feedClient = feedClient;
    }

    public DateTimeOffset? LastCheck { get; private set; }

    public string? LastError { get; private set; }

    /// <summary>
    /// CurrentCount is 0 only while a CheckAsync call holds the semaphore.
    /// </summary>
    public bool CheckInProgress => checkLock.CurrentCount == 0;

    public async Task CheckAsync(bool force, CancellationToken cancellationToken = default)
    {
        var hostConfig = configManager.CurrentHostConfig;
        // A forced check runs even under the OFF policy.
        if (!force && hostConfig.PluginUpdatePolicy == PluginUpdatePolicies.Off)
            return;
        // A zero timeout tries the semaphore without waiting. Taking it before the try block means
        // finally never releases a slot this call did not take.
        if (!await checkLock.WaitAsync(0, cancellationToken))
            return;

        try
        {
            var catalog = force
                ? await feedClient.RefreshAsync(cancellationToken)
                : await feedClient.GetCatalogAsync(CatalogMaxAge, cancellationToken);
            // These are set only after the catalog arrives, so a failed fetch keeps the previous
            // LastCheck.
            LastCheck = DateTimeOffset.UtcNow;
            LastError = null;

            // NOTIFY, and a forced check under OFF, stop once the catalog is refreshed.
            if (hostConfig.PluginUpdatePolicy != PluginUpdatePolicies.Auto)
                return;

            foreach (var installed in await storageManager.ListInstalledPlugins())
            {
                // A plugin without a package id cannot be found in the catalog.
                if (string.IsNullOrEmpty(installed.PackageId) || installed.AutoUpdate == false)
                    continue;
                var latest = catalog.FindPackage(installed.PackageId)?.LatestCompatible(pluginManager.HostSdkVersion, hostConfig.IncludePrereleasePlugins);
                // The plugin is skipped when there is no compatible release, when the installed
                // version does not parse, or when the latest is not newer. For example, installed
                // 1.2.0 against latest 1.2.0 is skipped, while latest 1.3.0 goes on to an update.
                if (latest == null || !PluginPackageVersion.TryParse(installed.Version, out var current) || latest.ParsedVersion <= current!)
                    continue;

                log.LogInformation("Updating plugin {PluginCode} from {Current} to {Latest}", installed.Code, installed.Version, latest.Version);
                try
                {
                    // The update is requested by plugin code, and the manager chooses what it
                    // installs.
                    await pluginManager.UpdateFromRegistryAsync(installed.Code);
                }
                catch (Exception ex)
                {
                    // One failed update is logged, and the loop goes on to the next plugin.
                    log.LogWarning(ex, "Plugin {PluginCode} update failed: {Message}", installed.Code, ex.Message);
                }
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation passes through without setting LastError. Any other failure records its
            // message and is rethrown.
            LastError = ex.Message;
            throw;
        }
        finally
        {
            checkLock.Release();
        }
    }
}
