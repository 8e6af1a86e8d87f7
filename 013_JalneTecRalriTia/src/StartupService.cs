/*
 * Runs the device application's startup as a hosted service and sets up its matching shutdown.
 * StartAsync flushes early logs, records host statistics and a crash marker, then resolves
 * managers from the service provider and starts them in a fixed order: config and backup restore,
 * IO and outputs, database, storage cache, audio, servers, control surfaces, scripts and plugins.
 * The same method registers the shutdown callback, whose steps RunShutdownStep times one by one,
 * and the SIGTERM and configuration-reload hooks that trigger it. Satellite units skip most
 * server-side steps and link to a main unit instead. A failing step is mostly logged and skipped;
 * an exception escaping the main sequence is logged as critical rather than rethrown.
 */
using Common;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia
{
    /// <summary>
    /// Starts the Service
    /// </summary>
    public class StartupService : IHostedService
    {
        readonly ILogger log;
        readonly IServiceProvider serviceProvider;
        static JsonSerializerSettings jsonSettings;

        public StartupService(ILogger<StartupService> logger, IServiceProvider serviceProvider)
        {
            log = logger;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Created by the static constructor. The background host-info job in StartAsync fills in
        /// AppCommitId.
        /// </summary>
        public static BusinessObject.ReleaseData ReleaseData;
        /// <summary>
        /// Created by the static constructor. StartAsync logs its ProcessId next to the operating
        /// system's pid.
        /// </summary>
        public static Common.BalenaInfoEnricher BalenaInfoEnricherInstance;
        public static Common.DebugLogEnricher DebugLogEnricherInstance;

        public static BusinessObject.Release SavedRelease;

        /// <summary>
        /// Held in a field so the SIGTERM handler stays registered for the life of this service.
        /// PosixSignalRegistration stops handling the signal once it is disposed.
        /// </summary>
        PosixSignalRegistration sigTermRegistration;

        /// <summary>
        /// Called on start
        /// </summary>
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // One stopwatch times the whole startup. LogStartupStep reports both the time since
            // the previous step and the running total.
            var startupWatch = Stopwatch.StartNew();
            var lastStartupStepMs = 0L;
            // Local function that captures lastStartupStepMs, so consecutive calls measure
            // back-to-back intervals. Example: calls at 300 ms and 1100 ms log the second step as
            // 800 ms (1100 ms total).
            void LogStartupStep(string stepName)
            {
                var elapsedMs = startupWatch.ElapsedMilliseconds;
                log.LogDebug("Startup step {StartupStep} completed in {StepDuration:N0} ms ({TotalDuration:N0} ms total)", stepName, elapsedMs - lastStartupStepMs, elapsedMs);
                lastStartupStepMs = elapsedMs;
            }

            // Log anything buffered before the loggers were ready, so it reaches the log files
            Startup.FlushDeferredLogs(log);
            // Both buffers are flushed before any other logging, so the messages they hold keep
            // their place ahead of the startup entries.
            Logging.EarlyRendererLogBuffer.Flush(log);

            log.LogInformation("Process Id: {ProcessId}   Pid: {OsPid}", BalenaInfoEnricherInstance.ProcessId, Process.GetCurrentProcess().Id);

            // Environment logging - helps identify which system is running
            var platformEnv = PlatformEnvironment.Current;
            log.LogInformation("Platform Environment: {Environment} (Platform: {Platform}, Deployment: {Deployment}, Production: {IsProduction})",
                platformEnv.Description, platformEnv.Platform, platformEnv.Deployment, platformEnv.IsProduction);

            LogSystemStartupStats();

            // The _system folder is created up front so that both markers below, and the
            // clean-shutdown marker written by the shutdown callback, have a folder to live in.
            var flagFolder = Path.Combine(ConfigManager.DataFolder, "_system");
            Directory.CreateDirectory(flagFolder);
            var flagFile = Path.Combine(flagFolder, "InitialLaunch.txt");
            var cleanShutdownFile = Path.Combine(ConfigManager.DataFolder, "_system", "CleanShutdown.txt");
            // Detect whether the previous shutdown ended gracefully - a missing marker is a
            // likely sign of a crash or an abrupt power loss
            if (File.Exists(flagFile))
            {
                // The clean marker is deleted once it has been seen, so a later run that crashes
                // leaves no marker and the next start warns. The shutdown callback writes the
                // marker only after the plugin and storage steps, so a hang in a later shutdown
                // step still counts as clean.
                if (File.Exists(cleanShutdownFile))
                    File.Delete(cleanShutdownFile);
                else
                    log.LogWarning("Previous shutdown was not clean");
            }
            else
                await File.WriteAllTextAsync(flagFile, DateTime.UtcNow.ToString("u"));

            // Report a native crash reported by the previous run
            Logging.PreviousRunStderr.Report(log);

            // Everything from here to the end of startup shares one catch. An exception that
            // reaches it skips every remaining step, including the deferred database backup.
            try
            {
                var configManager = serviceProvider.GetRequiredService<IConfigManager>();
                // Counted before any other config work, so the count includes starts that fail
                // later on.
                configManager.IncrementStartupCount();

                var mainApp = serviceProvider.GetRequiredService<ILifetimeControl>();

                // Registers the ordered shutdown sequence. Each step goes through RunShutdownStep,
                // so one failing step is logged and the next still runs. Order matters: plugins
                // and storage stop first, then port operations and timers, and hardware managers
                // are disposed last. Logging is flushed before the final shutdown event and Exit.
                mainApp.RegisterShutdownEvent(() =>
                {
                    var shutdownWatch = Stopwatch.StartNew();
                    log.LogInformation("Shutdown sequence starting");

                    // Task.Run wraps the async Shutdown and Wait blocks this callback until it
                    // finishes. A failure surfaces from Wait as an AggregateException, which
                    // RunShutdownStep catches.
                    RunShutdownStep("PluginManager", shutdownWatch, () => Task.Run(serviceProvider.GetRequiredService<IPluginManager>().Shutdown).Wait());
                    RunShutdownStep("StorageManager", shutdownWatch, () => Task.Run(serviceProvider.GetRequiredService<IStorageManager>().Shutdown).Wait());
                    RunShutdownStep("Clean shutdown marker", shutdownWatch, () => File.WriteAllText(cleanShutdownFile, DateTime.UtcNow.ToString("u")));

                    RunShutdownStep("PortOperationManager", shutdownWatch, () => serviceProvider.GetRequiredService<PortOperationManager>().Dispose());
                    // Stop the master timers (DMX output tick and CueEngine) before disposing hardware, so a tick can't
                    // touch a disposed OutputThread mid-Dispose
                    RunShutdownStep("Master timers", shutdownWatch, () =>
                    {
                        // Disposes every registered IHighAccuracyTimer that also implements
                        // IDisposable and skips the rest.
                        foreach (var masterTimer in serviceProvider.GetRequiredService<IEnumerable<IHighAccuracyTimer>>())
                            (masterTimer as IDisposable)?.Dispose();
                    });

                    mainApp.SetSystemShuttingDown();

                    RunShutdownStep("ControlSurfaceManager", shutdownWatch, () =>
                    {
                        var controlSurfaceManager = serviceProvider.GetRequiredService<IControlSurfaceManager>();
                        // Disposal is given at most 5 s. Wait returns false on timeout, and
                        // shutdown then moves on while the dispose task keeps running in the
                        // background.
                        if (!Task.Run(async () => await controlSurfaceManager.DisposeAsync()).Wait(TimeSpan.FromSeconds(5)))
                            log.LogWarning("ControlSurfaceManager dispose did not finish within 5 s, continuing shutdown");
                    });
                    // SPI, I2C and the Audio GPIO are released after the timers above have stopped
                    RunShutdownStep("IoManager", shutdownWatch, () => serviceProvider.GetRequiredService<IIoManager>().Dispose());
                    log.LogInformation("Shutdown sequence completed in {TotalDuration:N0} ms", shutdownWatch.ElapsedMilliseconds);

                    var uptime = ProcessUptime.Elapsed;
                    log.LogInformation("Application uptime at shutdown: {AppUptime} ({AppUptimeSeconds:N0} s)",
                        uptime.ToString(@"d\.hh\:mm\:ss"), uptime.TotalSeconds);
                    // Flushes the Serilog sinks before Exit, so the shutdown timing and uptime
                    // lines above reach the log files.
                    Serilog.Log.CloseAndFlush();
                    mainApp.SetSystemShutdownEvent();
                    mainApp.Exit();
                });

                // SIGTERM (sent by Docker/systemd) triggers the graceful shutdown path
                try
                {
                    // Create throws on platforms without POSIX signal support. The catch turns
                    // that into a warning, and shutdown is then reached only through the other
                    // triggers.
                    sigTermRegistration = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
                    {
                        log.LogInformation("SIGTERM received, running graceful shutdown");
                        mainApp.Shutdown("SIGTERM");
                    });
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to register SIGTERM handler: {Message}", ex.Message);
                }

                var configuration = serviceProvider.GetRequiredService<IConfiguration>();
                // ChangeToken.OnChange takes a fresh reload token after each change, so every
                // configuration reload, not just the first, leads to a shutdown.
                ChangeToken.OnChange(() => configuration.GetReloadToken(), () =>
                {
                    log.LogWarning("Change token, shutting down");
                    mainApp.Shutdown("configuration change token");
                });

                var storageManager = serviceProvider.GetRequiredService<IStorageManager>();

                // Perform a pending factory reset before anything else touches the config or databases
                var factoryResetManager = serviceProvider.GetRequiredService<IFactoryResetManager>();
                // Read before TryExecutePending, so the first-start restore below is skipped
                // whenever a reset was pending, even if running it failed and factoryResetExecuted
                // is false.
                var factoryResetPending = factoryResetManager.IsPending;
                var factoryResetExecuted = factoryResetManager.TryExecutePending();

                // If it is the first start, and no reset was performed, try to load previous config from cloud
                if (configManager.FirstStart && !factoryResetPending)
                {
                    log.LogWarning("First start, attempting to restore backup");
                    try
                    {
                        var restoreFolder = configManager.CurrentHostConfig.RestoreFolder;
                        var restoreFile = string.Empty;
                        // The newest FullBackup-*.zip by creation time wins. With no match,
                        // FirstOrDefault returns null, and IsNullOrEmpty treats that the same as a
                        // missing folder.
                        if (Directory.Exists(restoreFolder))
                        {
                            var files = Directory.GetFiles(restoreFolder, "FullBackup-*.zip");
                            restoreFile = files.OrderByDescending(x => new FileInfo(x).CreationTimeUtc).FirstOrDefault();
                        }
                        if (!string.IsNullOrEmpty(restoreFile))
                        {
                            log.LogWarning("Restoring backup from {BackupFilename}", restoreFile);

                            await storageManager.RestoreBackup(restoreFile);
                            // GetFiles searches only the top level, so this recursively deletes
                            // the restore folder itself once the restore has succeeded. A failed
                            // restore throws before this line and leaves the folder in place.
                            Directory.Delete(Path.GetDirectoryName(restoreFile), true);

                            // Reloads the host and output config that the restore replaced, and
                            // clears cached icons that may point to images from before the
                            // restore.
                            configManager.LoadHostConfig(false);
                            configManager.LoadOutputConfig(false);
                            IconHelper.ClearImageCache();

                            log.LogWarning("Backup restored");
                        }
                        else
                            log.LogWarning("No backup available for this device");
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to restore backup: {Message}", ex.Message);
                    }
                }

                log.LogInformation("Re-save config");
                // Saved on every start, whether or not a restore happened, so the files on disk
                // match the config now in memory.
                configManager.SaveHostConfig();
                configManager.SaveOutputConfig();

                LogStartupStep("Config load and first-start check");

                // A satellite takes its audio and digital outputs from the main unit. A failure to
                // connect is only a warning, so startup goes on without the link.
                if (configManager.RunsAsSatellite)
                {
                    log.LogWarning("Running as a Satellite Unit of {MainUnit}, DMX outputs disabled", configManager.CurrentHostConfig.MainUnitAddress);
                    // Audio analysis is fingerprinting fed from the main unit, not a local input
                    serviceProvider.GetRequiredService<IAudioTriggerManager>().DisableAnalysis();
                    // Hydrate and apply any digital output states the main unit already has
                    serviceProvider.GetRequiredService<IExtConnManager>().FollowMainUnitDigitalOutputs();

                    // Start the Main Unit link
                    try
                    {
                        var mainUnitStatus = await configManager.ConnectToMainUnit();
                        log.LogInformation("Main Unit {MainUnit} link at startup: {Status}{Reason}", configManager.CurrentHostConfig.MainUnitAddress, mainUnitStatus, configManager.MainUnitLastError == null ? string.Empty : $" ({configManager.MainUnitLastError})");
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to start the Main Unit link: {Message}", ex.Message);
                    }
                }

                log.LogDebug("Initialize IO Manager");
                var ioManager = serviceProvider.GetRequiredService<IIoManager>();

                ioManager.SetupExternalDisplay(configManager.CurrentHostConfig.ExternalDisplay);

                configManager.SessionManager = serviceProvider.GetService<ISessionManager>();
                configManager.IoManager = ioManager;
                // The machine name is set first, so if the API call below throws, the device keeps
                // that name.
                configManager.DeviceName = ApplicationPaths.MachineName;
                try
                {
                    // Get device name from API
                    configManager.DeviceName = await ioManager.GetDeviceName();
                    log.LogDebug("Got device name {DeviceName}", configManager.DeviceName);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to get device name: {Message}", ex.Message);
                }

                log.LogDebug("Update Managers");
                // Runs after SessionManager, IoManager and DeviceName are assigned, since those
                // are the values it hands on.
                configManager.UpdateManagers();

                log.LogInformation("Current culture {CurrentCulture}", CultureInfo.DefaultThreadCurrentCulture);

                log.LogDebug("Initialize Outputs");
                configManager.InitializeOutputs();
                LogStartupStep("Initialize outputs");

                try
                {
                    // The issues are stored on the config manager before logging. Each is logged
                    // at the level matching its severity: None falls in with Warning, and Debug
                    // entries log the issue name instead of its description.
                    var issues = await ioManager.VerifyGlobalConfig();
                    await configManager.SetConfigIssues(issues);
                    foreach (var issue in issues)
                    {
                        switch (issue.Severity)
                        {
                            case IssueSeverities.Error:
                                log.LogError("Global config issue {IssueCode}: {IssueDescription}", issue.Code, issue.ErrorDescription);
                                break;
                            case IssueSeverities.Warning:
                            case IssueSeverities.None:
                                log.LogWarning("Global config issue {IssueCode}: {IssueDescription}", issue.Code, issue.ErrorDescription);
                                break;
                            case IssueSeverities.Normal:
                                log.LogInformation("Global config issue {IssueCode}: {IssueDescription}", issue.Code, issue.ErrorDescription);
                                break;
                            case IssueSeverities.Debug:
                                log.LogDebug("Global config issue {IssueCode}: {IssueName}", issue.Code, issue.Name);
                                break;
                            default:
                                log.LogWarning("Global config issue {IssueCode}: {IssueDescription}", issue.Code, issue.ErrorDescription);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to verify global config: {Message}", ex.Message);
                }

                LogStartupStep("Output tests and config issues");

                // Only Item1 of the license check is used; false raises the no-license config
                // issue. Output config is saved again afterwards.
                if (!configManager.ValidateLicense().Item1)
                    configManager.RaiseNoLicenseIssue();
                configManager.SaveOutputConfig();

                var outputManager = serviceProvider.GetRequiredService<IOutputManager>();

                log.LogInformation("Initialize database");
                var dataManager = serviceProvider.GetRequiredService<IDataManager>();
                var apiClient = serviceProvider.GetRequiredService<WebServiceClient>();
                var backupManager = serviceProvider.GetRequiredService<IBackupManager>();

                var deferAutoDatabaseBackup = false;
                try
                {
                    // Automatic backups older than one month before today are purged before a new
                    // one may be created.
                    backupManager.DeleteOldAutoBackups(DateTime.Today.AddMonths(-1));

                    // Starts as true so that when the migration check throws, the backup is still
                    // taken before the database is migrated.
                    var hasPendingMigrations = true;
                    try
                    {
                        hasPendingMigrations = await dataManager.HasPendingMigrationsAsync();
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to check for pending migrations, backing up before the migration: {Message}", ex.Message);
                    }

                    if (hasPendingMigrations)
                    {
                        CreateAutoDbBackup(dataManager, backupManager);
                    }
                    else
                    {
                        log.LogDebug("No pending migrations, deferring the automatic database backup until startup completes");
                        // With nothing to migrate, the copy waits until the end of StartAsync,
                        // when StartDeferredAutoDbBackup runs it in the background.
                        deferAutoDatabaseBackup = true;
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to backup and purge old backups: {Message}", ex.Message);
                }

                static bool IsJalneTecBoard(StreamPortInfo x) =>
                    Regex.IsMatch(x.DeviceId, @"^DMX Core 100(?::\d+)? @ .+");

                static (string DeviceId, string PortId) Detail(StreamPortInfo x) => (x.DeviceId, x.PortId);

                // The filtered boards are passed to InitializeDatabase below as (DeviceId, PortId)
                // pairs.
                var storageDevices = outputManager.ListOutputs().Where(IsJalneTecBoard).ToList();

                // Detect the newer board (DMX Core 100:2) - has an audio channel
                if (storageDevices.Any(x => x.DeviceId.StartsWith("DMX Core 100:2 @")))
                {
                    // Set before the audio manager starts, which reads HasAudioBoard. The one-wire
                    // device check below can also set it.
                    configManager.CurrentHostConfig.HasAudioBoard = true;
                }

                // Initialize the database on this thread so we wait for it to complete
                await dataManager.InitializeDatabase(storageDevices.Select(Detail), configManager.CurrentHostConfig);
                log.LogInformation("Initialize database...done");

                LogStartupStep("Initialize database");

                // The factory-reset audit is written only after the database exists. The audit
                // sequence is advanced in the database folder before the entry is added.
                if (factoryResetExecuted)
                {
                    factoryResetManager.AdvanceAuditSequence(configManager.CurrentHostConfig.DatabaseFolder);
                    await dataManager.AddAudit(AuditTypes.FactoryReset, AuditSources.Device, null, null, "Factory reset completed");
                }

                // Recover admin login via marker file in data directory
                var resetMarkerPath = Path.Combine(ConfigManager.DataFolder, "reset-admin-login.txt");
                if (File.Exists(resetMarkerPath))
                {
                    try
                    {
                        // The marker is deleted before the reset is tried, so a failed reset is
                        // logged but not retried on the next start.
                        File.Delete(resetMarkerPath);
                        var reset = await dataManager.ResetAdminLogin("1111", AuditSources.System);
                        if (reset)
                            log.LogWarning("Admin login reset to factory default PIN via reset-admin-login.txt marker file");
                        else
                            log.LogError("Admin login reset via marker file failed: no enabled admin user found");
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to process reset-admin-login.txt marker file: {Message}", ex.Message);
                    }
                }

                // Awaited before the config-issue refresh and the database check further down,
                // which come after it in this sequence.
                await storageManager.InitializeCache();
                LogStartupStep("Storage cache");

                await SnapConfigIssueHelper.RefreshAsync(storageManager, configManager, log);

                // Update device types
                if (ioManager.OneWireDeviceIds != null)
                {
                    foreach (var deviceId in ioManager.OneWireDeviceIds)
                    {
                        var details = await dataManager.GetDeviceDetails(deviceId);
                        // The API is asked only when no details are stored or the stored type is
                        // Unknown. Known types skip the network call.
                        if (details == null || details.Type == DeviceDetailTypes.Unknown)
                        {
                            try
                            {
                                var type = await apiClient.GetDeviceDetails(deviceId);
                                if (!string.IsNullOrEmpty(type))
                                {
                                    // Any non-empty reply replaces the details. Only "AUDIO" sets
                                    // a type; other replies are logged, but the record with the
                                    // default type is still saved.
                                    details = new DeviceDetails() { DeviceId = deviceId };
                                    switch (type)
                                    {
                                        case "AUDIO":
                                            details.Type = DeviceDetailTypes.Audio;
                                            break;
                                        default:
                                            log.LogWarning("Unknown device type for id {DeviceId}: {DeviceType}", deviceId, type);
                                            break;
                                    }
                                    await dataManager.UpdateDeviceDetails(details);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.LogError(ex, "Failed to get device details from API: {Message}", ex.Message);
                            }
                        }

                        // Details stay null only when nothing was stored and the API gave no
                        // usable answer; such devices are not logged. An Audio type found here
                        // also marks the host as having an audio board.
                        if (details != null)
                        {
                            if (details.Type == DeviceDetailTypes.Audio)
                            {
                                configManager.CurrentHostConfig.HasAudioBoard = true;
                            }
                            log.LogInformation("Device id {DeviceId} type {DeviceType}", deviceId, details.Type);
                        }
                    }
                }

                var audioManager = serviceProvider.GetRequiredService<IAudioManager>();
                // Audio starts disabled when the config disables it or when there is no lighting
                // license. It runs after the board and one-wire checks, which may set
                // HasAudioBoard.
                audioManager.Initialize(configManager.CurrentHostConfig.DisableAudio || !configManager.HasLightingLicense, configManager.CurrentHostConfig.AudioDeviceId, configManager.CurrentHostConfig.GetAudioFrequency(), configManager.CurrentHostConfig.HasAudioBoard);
                LogStartupStep("Audio manager");

                await storageManager.CheckDatabase();

                // Audit log entry for app start
                await dataManager.AddAudit(AuditTypes.ApplicationStart, AuditSources.Device, null, null, null);

                // The linked-unit server starts only on a main unit holding the LinkedUnits
                // license. A satellite never hosts one.
                if (!configManager.RunsAsSatellite && LicenseTiers.IsLicensed(configManager, LicensedFeature.LinkedUnits))
                {
                    _ = await serviceProvider.GetRequiredService<ILinkedUnitServerHost>().StartServer();
                }
                LogStartupStep("Linked Units host");

                if (!configManager.RunsAsSatellite)
                {
                    // Soft-deleted files are purged after 3 days, but deleted records only after
                    // one month.
                    storageManager.DeleteOldDeletedFiles(DateTime.Today.AddDays(-3));
                    await storageManager.DeleteOldDeletedRecords(DateTime.Today.AddMonths(-1));

                    // Warm the waveform peaks cache while the app is settling
                    storageManager.StartWaveformPeaksPreGeneration(TimeSpan.FromSeconds(30));
                }

                if (!configManager.RunsAsSatellite)
                {
                    await storageManager.UpgradeExtCtrlPages();

                    if (configManager.HasLightingLicense)
                    {
                        log.LogDebug("Initialize Server");
                        // The fixture state returned by the server is passed directly into the
                        // fixture manager. Music Mode is restored only after the fixtures exist,
                        // and routing is applied last.
                        var fixtureState = await storageManager.InitializeServer();

                        log.LogDebug("Initialize Fixture Manager");
                        await serviceProvider.GetRequiredService<IFixtureManager>().InitializeFixtures(fixtureState);
                        LogStartupStep("Fixture manager");

                        await serviceProvider.GetRequiredService<IMusicModeManager>().RestoreAsync(storageManager.SavedMusicModeState);

                        LogStartupStep("Music Mode");

                        // Apply stream routing config from JSON files
                        log.LogDebug("Apply routing config");
                        await storageManager.ApplyRoutingConfig();
                        LogStartupStep("Stream routing");
                    }
                    else
                    {
                        log.LogDebug("Initialize Control Values");
                        await storageManager.InitializeControlValues();
                        LogStartupStep("Control Values");
                    }

                    // Back up the machine settings to the cloud (fire-and-forget)
                    _ = Task.Run(serviceProvider.GetRequiredService<IMessageServer>().BackupSettingsToCloud);

                    log.LogDebug("Initialize OSC");
                    var oscServer = serviceProvider.GetRequiredService<OscServer>();
                    var id = configManager.CurrentHostConfig.OscPort;
                    // Start returns false when the UDP port can't be bound. That becomes a warning
                    // config issue rather than an error, and status routing is set up only on a
                    // port that was bound.
                    if (!oscServer.Start(id))
                        configManager.AddConfigIssue(new ConfigIssue("OSC_PORT_IN_USE", "OSC listener",
                            $"Unable to bind UDP port {id} for OSC. The port may already be in use by another application. You can change the OSC port in System Settings.",
                            IssueSeverities.Warning));
                    else
                        await oscServer.InitializeStatusRoutingAsync();
                    LogStartupStep("OSC server");
                }

                if (!configManager.RunsAsSatellite)
                {
                    try
                    {
                        log.LogDebug("Initialize Device Monitor");
                        // The service is cast to its concrete type to reach StartAsync. Any
                        // failure, the cast included, is logged, and startup continues.
                        await ((DeviceMonitorService)serviceProvider.GetRequiredService<IDeviceMonitorService>()).StartAsync();
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to start device monitor service: {Message}", ex.Message);
                    }
                }

                LogStartupStep("Device monitor");

                // Registered once, from here on. Socket, WebSocket and cancelled-task exceptions
                // are dropped; any other unobserved task exception is logged with its inner
                // exception.
                TaskScheduler.UnobservedTaskException += (s, e) =>
                {
                    var ex = e.Exception.InnerException;
                    if (ex is WebSocketException || ex is SocketException || ex is TaskCanceledException)
                    {
                        // Do nothing
                    }
                    else
                    {
                        log.LogError(ex, "Unhandled Task exception: {Message}", ex.Message);
                    }
                };


                 // Runs in the background without being awaited, so a slow host or license query
                 // does not hold up startup. Errors in the first part are caught and logged, and
                 // the mDNS step after it still runs.
                 _ = Task.Run(async () =>
                 {
                     try
                     {
                         log.LogDebug("Get host info");
                         var hostInfo = await ioManager.GetHostInfo();
                         ReleaseData.AppCommitId = hostInfo.AppCommitId;
                         configManager.DeviceTags = hostInfo.Tags;

                        // Re-fetch license from server to detect capability changes (e.g. audio)
                        try { await configManager.UpdateLicenseOnline(); }
                        catch (Exception ex) { log.LogWarning(ex, "Failed to refresh license on startup: {Message}", ex.Message); }

                        configManager.EvaluateLicenseNag();
                        // Copies the demo-license state to the output manager only after the
                        // online license refresh just above.
                        outputManager.DemoLicense = configManager.HasDemoLicense;

                        // Hardware tags are built from the DMX serial outputs' port id,
                        // manufacturer and model.
                        var outputs = outputManager.GetOutputs(StreamPortTypes.DmxSerial);
                        await ioManager.SetHardwareTags(outputs.Select(x => (x.PortId, x.Manufacturer, x.Model)));

                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to run background startup job: {Message}", ex.Message);
                    }

                    // Advertise OSC via mDNS so Max/MSP and other tools can discover this device
                    if (!configManager.RunsAsSatellite && serviceProvider.GetRequiredService<OscServer>().IsRunning)
                    {
                        var mdns = serviceProvider.GetRequiredService<MdnsService>();
                        var deviceName = configManager.DeviceName;
                        // The port is narrowed from the host config's int to ushort for the
                        // advertisement.
                        mdns.AdvertiseOsc(deviceName, (ushort)configManager.CurrentHostConfig.OscPort);
                    }

                }, CancellationToken.None);

                storageManager.GenerateNewVncPassword();
                storageManager.SetNtpServer();

                // Control surfaces (USB)
                try
                {
                    var controlSurfaceManager = serviceProvider.GetRequiredService<IControlSurfaceManager>();
                    // Scanning is enabled before the first scan is awaited. An error in either is
                    // logged and does not stop startup.
                    controlSurfaceManager.EnableScanning();
                    await controlSurfaceManager.ScanDevices();
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to start Control Surface manager: {Message}", ex.Message);
                }

                LogStartupStep("Control surface scan");

                if (!configManager.RunsAsSatellite)
                {
                    // Initialize and start MQTT
                    var mqttManager = serviceProvider.GetRequiredService<IMqttManager>();
                    // MQTT is connected in the background. An external broker that is enabled and
                    // has a server set takes priority; otherwise only the Balena deployment
                    // connects to the local broker, and other deployments don't connect at all.
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            var hostConfig = configManager.CurrentHostConfig;
                            var availTopic = MqttDeviceTopics.DeviceAvailability(configManager.CurrentHardwareId);

                            if (hostConfig.ExternalMqttEnabled && !string.IsNullOrWhiteSpace(hostConfig.ExternalMqttServer))
                            {
                                // Connect to external MQTT broker
                                await mqttManager.Connect(hostConfig.ExternalMqttUsername, hostConfig.ExternalMqttPassword, hostConfig.ExternalMqttServer, hostConfig.ExternalMqttPort, availTopic);
                            }
                            else if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Balena)
                            {
                                // Configure local Mosquitto and connect via internal broker (Balena only)
                                var internalMqttPassword = RandomNumberGenerator.GetInt32(10000000, 99999999).ToString();

                                mqttManager.UpdateMosquittoPassword("admin", $"mqtt_{configManager.DeviceName}");
                                mqttManager.UpdateMosquittoPassword("internal", internalMqttPassword);
                                mqttManager.UpdateMosquittoPassword("client", "123456");
                                // The passwords are written and the broker signalled before
                                // connecting, so the connect below uses the password just
                                // generated.
                                mqttManager.SendSIGHUPToMosquitto();

                                await mqttManager.Connect("internal", internalMqttPassword, "localhost", 1883, availTopic);
                            }
                            // Local deployment without external MQTT: do not connect (no local Mosquitto)
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to set up MQTT connection: {Message}", ex.Message);
                        }

                    }, CancellationToken.None);
                }

                ioManager.UserActivity();

                // Set only after the startup steps above have run.
                storageManager.UpdateExternalDisplay = true;

                // Initialize the scheduler once the system is running
                if (!configManager.RunsAsSatellite && configManager.HasLightingLicense)
                {
                    // The subscription reacts to every Running value the stream emits, not only
                    // the first, and starts InitializeScheduler each time. Subscribe has no
                    // handlers and the returned tasks are not awaited.
                    serviceProvider.GetRequiredService<ILifetimeControl>().RunningState
                        .Where(x => x == ILifetimeControl.RunningStates.Running)
                        .Select(async _ =>
                        {
                            log.LogInformation("Initialize scheduler");
                            await storageManager.InitializeScheduler();
                        })
                        .Subscribe();
                }

                if (!configManager.RunsAsSatellite)
                {
                    var scriptManager = serviceProvider.GetRequiredService<IScriptManager>();

                    // Scripts are initialized before the Initialize event is fired, so handlers
                    // exist when it arrives.
                    await scriptManager.Initialize();

                    scriptManager.FireEvent(ScriptEventTypes.Initialize, null);

                    LogStartupStep("Script manager");
                }

                // Runs on satellites too, as the last startup step.
                await serviceProvider.GetRequiredService<IPluginManager>().Initialize();
                LogStartupStep("Plugin manager");

                log.LogInformation("Startup sequence completed in {TotalDuration:N0} ms", startupWatch.ElapsedMilliseconds);

                // Reached only when every step above has succeeded; if any exception jumps to the
                // catch below, this backup is not started.
                if (deferAutoDatabaseBackup)
                    StartDeferredAutoDbBackup(dataManager, backupManager);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so StartAsync completes and the host keeps
                // running in a partly started state. The console line keeps a record even if
                // logging is broken.
                log.LogCritical(ex, "Failed to start after {TotalDuration:N0} ms: {Message}", startupWatch.ElapsedMilliseconds, ex.Message);
                Console.WriteLine($"Failed to start: {ex.ToString()}");
            }
        }

        /// <summary>
        /// Backs up the database before it is migrated. Deferred until after startup
        /// completes whenever there are no migrations to worry about, so application
        /// startup is not held up by the copy.
        /// </summary>
        static void CreateAutoDbBackup(IDataManager dataManager, IBackupManager backupManager)
        {
            // A null path means there was no database copy to back up, so no backup is created.
            var backupPath = dataManager.BackupDatabase(Path.Combine(Path.GetTempPath(), "db-autobackup"));
            if (backupPath == null)
                return;

            backupManager.CreateBackup(new BusinessObject.BackupInfo(), BusinessObject.BackupTypes.Automatic, "AutoDbBackup",
                [new BackupFile(BackupParts.Database, backupPath, string.Empty)]);
            // The temp directory holding the copy is deleted recursively once the copy has been
            // packaged into the automatic backup.
            Directory.Delete(Path.GetDirectoryName(backupPath), true);
        }

        /// <summary>
        /// Takes the automatic database backup in the background once startup has completed.
        /// Cancelled by shutdown during startup; a backup already in flight at shutdown is
        /// allowed to finish rather than being aborted midway.
        /// </summary>
        void StartDeferredAutoDbBackup(IDataManager dataManager, IBackupManager backupManager)
        {
            // ApplicationStopping is used when the host lifetime service is registered; otherwise
            // the token can never cancel.
            var stoppingToken = serviceProvider.GetService<IHostApplicationLifetime>()?.ApplicationStopping
                ?? CancellationToken.None;

            _ = Task.Run(async () =>
            {
                try
                {
                    // The token is honoured only during this 10 s delay. Cancellation here throws
                    // OperationCanceledException and skips the backup, while CreateAutoDbBackup
                    // itself takes no token and runs to the end once started.
                    await Task.Delay(TimeSpan.FromSeconds(10), stoppingToken);

                    var sw = Stopwatch.StartNew();
                    CreateAutoDbBackup(dataManager, backupManager);
                    log.LogDebug("Deferred automatic database backup completed in {Duration:N0} ms", sw.ElapsedMilliseconds);
                }
                catch (OperationCanceledException)
                {
                    log.LogDebug("Shutting down, skipped the deferred automatic database backup");
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to create the deferred automatic database backup: {Message}", ex.Message);
                }
            }, CancellationToken.None);
        }

        /// <summary>
        /// Runs a shutdown step, logging its duration and any failure. Every step is wrapped and its
        /// duration logged, so the last step logged before the process disappears is the offender.
        /// </summary>
        void RunShutdownStep(string stepName, Stopwatch shutdownWatch, Action step)
        {
            // Durations are the difference between two readings of the shared shutdown stopwatch.
            // Example: a step starting at 1200 ms and ending at 1450 ms logs 250 ms.
            var stepStart = shutdownWatch.ElapsedMilliseconds;
            try
            {
                step();
                log.LogInformation("Shutdown step {ShutdownStep} completed in {StepDuration:N0} ms", stepName, shutdownWatch.ElapsedMilliseconds - stepStart);
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so the caller moves on to its next
                // step.
                log.LogError(ex, "Shutdown step {ShutdownStep} failed after {StepDuration:N0} ms: {Message}", stepName, shutdownWatch.ElapsedMilliseconds - stepStart, ex.Message);
            }
        }

        /// <summary>
        /// Logs host resource statistics at startup - best-effort, never throws.
        /// </summary>
        void LogSystemStartupStats()
        {
            var info = SystemStartupStats.Collect(ConfigManager.DataFolder);

            var cpuInfo = CpuDiagnostics.Collect();
            // Values the collectors couldn't read are logged as "unknown", "unavailable" or "n/a"
            // rather than null.
            log.LogInformation("System stats: OS {OsDescription} ({OsArchitecture}), CPU {CpuModel} x{ProcessorCount}, hypervisor {Hypervisor}, {RuntimeVersion}, memory {AvailableMemoryMb:N0}/{TotalMemoryMb:N0} MB available, swap used {SwapUsedMb:N0}/{SwapTotalMb:N0} MB, data drive {DataDriveFreeMb:N0}/{DataDriveTotalMb:N0} MB free, OS uptime {SystemUptime}",
                info.OsDescription, info.OsArchitecture, info.CpuModel ?? "unknown", info.ProcessorCount, cpuInfo.Hypervisor ?? "unknown",
                cpuInfo.RuntimeVersion, info.AvailableMemoryMb, info.TotalMemoryMb, info.SwapUsedMb,
                info.SwapTotalMb, info.DataDriveFreeMb, info.DataDriveTotalMb, info.SystemUptime);
            log.LogDebug("CPU details: instruction sets {InstructionSets}; runtime overrides {RuntimeOverrides}; CPU flags {CpuFlags}",
                cpuInfo.InstructionSets, cpuInfo.RuntimeOverrides, cpuInfo.CpuFlags ?? "unavailable");

            var hw = HardwareProfile.Collect(ConfigManager.DataFolder);
            log.LogDebug("Hardware profile: board {BoardModel}, CPU {HardwareCpuModel}, LSE atomics {CpuHasLse}",
                hw.BoardModel ?? "unknown", hw.CpuModel ?? "unknown",
                hw.CpuHasLse?.ToString() ?? "n/a");

            // Each warning is checked on its own, so up to three can appear. The total > 0 guards
            // skip memory and disk checks whose totals read as 0. Example: 350 MB available of
            // 1024 MB warns; any total with 0 MB skips the memory check.
            if (info.TotalMemoryMb > 0 && info.AvailableMemoryMb < 400)
                log.LogWarning("Low available memory at startup: {AvailableMemoryMb:N0} MB of {TotalMemoryMb:N0} MB - expect severe slowdowns and process stalls", info.AvailableMemoryMb, info.TotalMemoryMb);
            if (info.SwapUsedMb > 512)
                log.LogWarning("Heavy swap usage at startup: {SwapUsedMb:N0} MB of {SwapTotalMb:N0} MB in use - the system is likely memory-starved", info.SwapUsedMb, info.SwapTotalMb);
            if (info.DataDriveTotalMb > 0 && info.DataDriveFreeMb < 500)
                log.LogWarning("Low free space on data drive at startup: {DataDriveFreeMb:N0} MB free of {DataDriveTotalMb:N0} MB", info.DataDriveFreeMb, info.DataDriveTotalMb);
        }

        /// <summary>
        /// Called on shutdown
        /// </summary>
        public Task StopAsync(CancellationToken cancellationToken)
        {
            // Nothing is stopped here. Shutdown work runs in the callback registered with
            // ILifetimeControl in StartAsync.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs before the class is first used, so the public static fields read and written in
        /// StartAsync exist by then.
        /// </summary>
        static StartupService()
        {
            // Enums are written as upper-case names, and the true argument still accepts integer
            // values. ObjectCreationHandling.Replace makes deserialization replace existing
            // collections and objects rather than add to them.
            jsonSettings = new JsonSerializerSettings { Converters = new List<JsonConverter>(1) { new StringEnumConverter(new UpperCaseNamingStrategy(), true) }, ObjectCreationHandling = ObjectCreationHandling.Replace };
            ReleaseData = new ReleaseData();
            BalenaInfoEnricherInstance = new BalenaInfoEnricher();
            DebugLogEnricherInstance = new DebugLogEnricher();
        }
    }
}
