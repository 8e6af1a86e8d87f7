/*
 * Manages plugin packages on disk and runs them in-process. Uploaded or registry packages live
 * under the data folder's plugins root, and built-in ones sit under the application folder.
 * Installs are first extracted into a "<code>.pending" folder. Failed deletions leave a ".delete"
 * marker in the live folder. Both are applied at startup or on reload. Each enabled plugin is
 * copied into a numbered shadow folder, loaded into its own load context, instantiated,
 * initialized through a PluginHost under a timeout and tracked in an in-memory list. Public
 * operations serialize on an async semaphore, the list has its own lock for readers, and once
 * started, subscriptions forward cue start/stop changes, settings updates and MQTT reconnects to
 * running plugins.
 */
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Reactive.Disposables;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.PluginSdk;
using MQTTnet.Protocol;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Loads, initializes, updates and deletes plugins.
    /// </summary>
    public class PluginManager : IPluginManager
    {
        /// <summary>
        /// Caps a plugin's InitializeAsync; on expiry the wait throws, LoadPlugin catches it and
        /// the entry stays FAILED with the exception message as its error.
        /// </summary>
        private static readonly TimeSpan InitializeTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Caps each plugin's ShutdownAsync in StopPlugin; on expiry the exception is only logged
        /// as a warning and the host is still disposed.
        /// </summary>
        private static readonly TimeSpan ShutdownTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Staging folders are named "&lt;code&gt;.pending", e.g. "my-plugin.pending"; every suffix
        /// test uses OrdinalIgnoreCase, and folder enumeration never loads them as plugins.
        /// </summary>
        private const string PendingSuffix = ".pending";
        /// <summary>
        /// Written into a live plugin folder when DeletePluginAsync cannot remove it; while
        /// present, GetStatuses reports PENDING_DELETE, and the next ApplyPendingOperations deletes
        /// the folder and its registration.
        /// </summary>
        private const string DeleteMarkerFileName = ".delete";
        /// <summary>
        /// The leading dot makes every folder scan in Initialize and ApplyPendingOperations skip
        /// the shadow-copy tree instead of treating it as a plugin.
        /// </summary>
        private const string ShadowRootName = ".shadow";
        /// <summary>
        /// Compared against every HResult along an exception's inner chain in
        /// DescribeLoadException; unchecked is needed because the hex literal is above
        /// int.MaxValue.
        /// </summary>
        private const int ApplicationControlBlockedHResult = unchecked((int)0x800711C7);

        /// <summary>
        /// Command-line switch (-no-plugins) to start without loading any plugins, so a plugin
        /// that crashes the host can be recovered over SSH.
        /// </summary>
        public static bool DisablePlugins { get; set; }

        /// <summary>
        /// One entry per plugin folder that got past manifest checks, whether RUNNING, FAILED or
        /// DISABLED; guarded by pluginsLock, and readers work on copies from SnapshotPlugins.
        /// </summary>
        private readonly List<LoadedPlugin> plugins = new List<LoadedPlugin>();
        private readonly object pluginsLock = new object();
        /// <summary>
        /// Serializes every state-changing operation and is held across awaits, which a plain lock
        /// cannot do. It is not reentrant, so a method holding it must not call another method that
        /// waits on it; InstallFromRegistryAsync calls ReloadPluginAsync only after
        /// StageUploadAsync has released it.
        /// </summary>
        private readonly SemaphoreSlim managerLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guards only the swap of lastPlayingCues in DiffPlayingCues; status updates may arrive on
        /// any thread.
        /// </summary>
        private readonly object cueLock = new object();
        private readonly ILogger<PluginManager> log;
        private readonly IServiceProvider serviceProvider;
        private readonly ILoggerFactory loggerFactory;
        /// <summary>
        /// These three subscriptions are created together in StartManagerSubscriptions; a non-null
        /// operationStatusSubscription doubles as its "already started" flag.
        /// </summary>
        private IDisposable operationStatusSubscription;
        private IDisposable settingsUpdatedSubscription;
        private IDisposable mqttConnectionSubscription;
        /// <summary>
        /// Incremented with Interlocked so each shadow copy in a session gets its own numbered
        /// folder; it restarts at 1 each run, which is harmless because SweepShadowCopies empties
        /// the tree before loading.
        /// </summary>
        private int shadowCounter = 0;
        /// <summary>
        /// Maps internal id to cue code for the top-level cues in the previous status update;
        /// replaced, never mutated, so a snapshot taken under cueLock stays stable.
        /// </summary>
        private Dictionary<int, string> lastPlayingCues = new Dictionary<int, string>();

        // Plugins are a licensed feature, not part of the Basic license.
        private bool Licensed
        {
            get
            {
                // When no IConfigManager is registered, the license check is skipped and plugins
                // count as licensed.
                var config = serviceProvider.GetService<IConfigManager>();
                return config == null || LicenseTiers.IsLicensed(config, LicensedFeature.PluginLaunch);
            }
        }

        /// <summary>
        /// True under the -no-plugins switch or without the license; SetPluginEnabledAsync and
        /// InstallFromRegistryAsync then only persist their change and load nothing.
        /// </summary>
        private bool LoadingBlocked => DisablePlugins || !Licensed;

        public PluginManager(ILogger<PluginManager> log, IServiceProvider serviceProvider,
            ILoggerFactory loggerFactory)
        {
            this.log = log;
            this.serviceProvider = serviceProvider;
            this.loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Holds uploaded and registry plugins, their ".pending" staging folders and the ".shadow"
        /// tree.
        /// </summary>
        private static string PluginsRoot => Path.Combine(ConfigManager.DataFolder, "plugins");

        /// <summary>
        /// Version of the assembly that defines IPlugin, used for registry compatibility checks and
        /// messages; 0.0 stands in when the assembly has no version.
        /// </summary>
        public Version HostSdkVersion => typeof(IPlugin).Assembly.GetName().Version ?? new Version(0, 0);

        /// <summary>
        /// Built-in plugins shipped with the application; DeletePluginAsync refuses them, and an
        /// uploaded folder of the same name replaces them.
        /// </summary>
        private static string BuiltInPluginsRoot =>
            Path.Combine(ApplicationPaths.BaseApplicationFolder, "plugins");

        private static string ShadowRoot => Path.Combine(PluginsRoot, ShadowRootName);

        /// <summary>
        /// Loads every built-in and installed plugin, applying the staged installs and deletions
        /// from the previous run first.
        /// </summary>
        public async Task Initialize()
        {
            if (DisablePlugins)
            {
                log.LogWarning("Plugin loading disabled by -no-plugins switch");
                return;
            }

            if (!Licensed)
            {
                log.LogInformation("Plugins are not loaded: not included in the Basic license");
                return;
            }

            // The switch and license checks return before the lock, so nothing is swept, applied
            // or subscribed when loading is blocked.
            await managerLock.WaitAsync();
            try
            {
                Directory.CreateDirectory(PluginsRoot);
                // Order matters here: old shadow copies are swept before any plugin is loaded from
                // a new one, and pending operations run before enumeration, so staged installs are
                // already live folders and marked deletions are gone.
                SweepShadowCopies();
                await ApplyPendingOperations();

                if (Directory.Exists(BuiltInPluginsRoot))
                {
                    foreach (var dir in Directory.GetDirectories(BuiltInPluginsRoot))
                    {
                        // An uploaded folder of the same name wins. This check tests the exact
                        // folder name with Directory.Exists, while ResolvePluginDirectory matches
                        // names case-insensitively.
                        if (Directory.Exists(Path.Combine(PluginsRoot, Path.GetFileName(dir))))
                        {
                            log.LogInformation("Built-in plugin {PluginCode} is overridden by an uploaded version", Path.GetFileName(dir));
                            continue;
                        }

                        await LoadPluginSafe(dir, isBuiltIn: true);
                    }
                }

                foreach (var dir in Directory.GetDirectories(PluginsRoot))
                {
                    var folder = Path.GetFileName(dir);
                    // Skips ".shadow" and any staging folder still left after
                    // ApplyPendingOperations.
                    if (folder.StartsWith('.') || folder.EndsWith(PendingSuffix, StringComparison.OrdinalIgnoreCase))
                        continue;

                    await LoadPluginSafe(dir, isBuiltIn: false);
                }

                // Runs after the first load pass; on a later Initialize the guard inside prevents
                // duplicate subscriptions.
                StartManagerSubscriptions();

                // Only entries with a host count as running; FAILED and DISABLED entries are left
                // out of the count and the list.
                var running = SnapshotPlugins().Where(x => x.Host != null).ToList();
                log.LogInformation("Plugin manager started with {Count} running plugin(s): {Plugins}",
                    running.Count, string.Join(", ", running.Select(x => x.Code)));
            }
            finally
            {
                managerLock.Release();
            }
        }

        private void StartManagerSubscriptions()
        {
            if (operationStatusSubscription != null)
                return;

            var operationManager = serviceProvider.GetRequiredService<PortOperationManager>();
            // Every operation status update is diffed into cue start and stop events for the
            // plugins.
            operationStatusSubscription = operationManager.OperationStatus.Subscribe(DiffPlayingCues);

            var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
            settingsUpdatedSubscription = storageManager.InstalledPluginSettingsUpdated.Subscribe(code =>
            {
                // Codes that match no entry, or entries without a running host, are ignored
                // through the null-conditionals.
                var plugin = FindPlugin(code);
                plugin?.Host?.NotifySettingsChanged();
            });

            // The availability of every running plugin is re-published whenever the app (re)connects.
            var mqttManager = serviceProvider.GetRequiredService<IMqttManager>();
            mqttConnectionSubscription = mqttManager.ConnectionChanged.Subscribe(connected =>
            {
                if (!connected)
                    return;
                // Faulted hosts are skipped. The publishes are not awaited, which is acceptable
                // because PublishPluginAvailability catches and logs its own failures.
                foreach (var plugin in SnapshotPlugins().Where(x => x.Host is { Faulted: false }))
                    _ = PublishPluginAvailability(plugin.Code, true);
            });
        }

        /// <summary>
        /// Publishes "online" or "offline" as a retained message, so later subscribers see the last
        /// state. It does nothing while disconnected, and any exception is only logged at debug
        /// level, so callers may discard the returned task.
        /// </summary>
        private async Task PublishPluginAvailability(string pluginCode, bool online)
        {
            try
            {
                var mqttManager = serviceProvider.GetRequiredService<IMqttManager>();
                if (!mqttManager.IsConnected)
                    return;
                var configManager = serviceProvider.GetRequiredService<IConfigManager>();
                var topic = MqttDeviceTopics.PluginAvailability(configManager.CurrentHardwareId, pluginCode);
                await mqttManager.Publish(topic, online ? "online" : "offline", retain: true,
                    MqttQualityOfServiceLevel.AtLeastOnce);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to publish availability for plugin {PluginCode}: {Message}", pluginCode, ex.Message);
            }
        }

        /// <summary>
        /// Stops every plugin.
        /// </summary>
        public async Task Shutdown()
        {
            // Called before waiting on managerLock, so it takes effect even while another
            // operation still holds the lock.
            serviceProvider.GetRequiredService<PluginOutputRegistry>().SuspendMappingRefresh();
            await managerLock.WaitAsync();
            try
            {
                // Disposed first, so no cue events, settings notifications or reconnect publishes
                // reach plugins that are being stopped.
                operationStatusSubscription?.Dispose();
                settingsUpdatedSubscription?.Dispose();
                mqttConnectionSubscription?.Dispose();

                foreach (var plugin in SnapshotPlugins())
                    await StopPlugin(plugin, attemptUnload: false);

                lock (pluginsLock)
                {
                    plugins.Clear();
                }
            }
            finally
            {
                managerLock.Release();
            }
        }

        public async Task<PluginRuntimeStatus> ReloadPluginAsync(string code)
        {
            // Whitespace-only codes are rejected the same way as null.
            if (string.IsNullOrWhiteSpace(code))
                throw new ArgumentNullException(nameof(code));

            if (DisablePlugins)
                throw new InvalidOperationException("Plugin loading is disabled by the -no-plugins switch");
            if (!Licensed)
                throw new LicenseNotIncludedException();

            await managerLock.WaitAsync();
            try
            {
                // Any entry is stopped and removed, whatever its state, so a FAILED or DISABLED
                // entry is replaced by a fresh load.
                var existing = FindPlugin(code);
                if (existing != null)
                {
                    await StopPlugin(existing, attemptUnload: true);
                    RemovePlugin(existing);
                }

                // A staged (pending) install of an existing plugin is applied before loading.
                await ApplyPendingOperationsFor(code);

                // Prefers an uploaded folder over a built-in one; a pending install just applied
                // above has become the uploaded folder.
                var dir = ResolvePluginDirectory(code, out var isBuiltIn);
                if (dir == null)
                    throw new InvalidOperationException($"No plugin '{code}' is installed");

                // LoadPluginSafe never throws; the outcome is read back from the status list
                // below.
                await LoadPluginSafe(dir, isBuiltIn);

                // The fallback covers loads that add no entry, such as a folder without a usable
                // manifest or a plugin skipped on a Satellite Unit.
                var status = GetStatuses().FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase))
                             ?? new PluginRuntimeStatus { Code = code, State = "FAILED", Error = "Plugin failed to load (see log)" };
                log.LogInformation("Plugin {PluginCode} reloaded (state {State})", code, status.State);
                return status;
            }
            finally
            {
                managerLock.Release();
            }
        }

        public async Task SetPluginEnabledAsync(string code, bool enabled)
        {
            if (string.IsNullOrWhiteSpace(code))
                throw new ArgumentNullException(nameof(code));

            var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
            // The flag is persisted before the LoadingBlocked check and before taking the lock, so
            // it is saved even when plugins are not running and applies at the next start.
            await storageManager.SetInstalledPluginEnabled(code, enabled);

            if (LoadingBlocked)
                return; // plugins are not running, so there is nothing to load or unload now

            await managerLock.WaitAsync();
            try
            {
                var existing = FindPlugin(code);

                if (!enabled)
                {
                    if (existing != null)
                    {
                        // Only a plugin with an instance or host is stopped. The entry stays in
                        // the list as DISABLED, so it still appears in statuses.
                        if (existing.Instance != null || existing.Host != null)
                        {
                            await StopPlugin(existing, attemptUnload: true);
                            log.LogInformation("Plugin {PluginCode} disabled and stopped", code);
                        }
                        existing.State = "DISABLED";
                        existing.Error = null;
                    }
                    return;
                }

                if (existing is { Host: not null })
                    return; // already running, nothing to do

                // The stale entry is dropped, so LoadPluginSafe adds a fresh one; LoadPlugin then
                // reads the persisted Enabled flag through RegisterInstalledPlugin.
                if (existing != null)
                {
                    // a non-running entry (disabled or previously failed) is re-resolved fresh
                    RemovePlugin(existing);
                }

                var dir = ResolvePluginDirectory(code, out var isBuiltIn);
                if (dir == null)
                    return; // the package folder no longer exists
                await LoadPluginSafe(dir, isBuiltIn);
                log.LogInformation("Plugin {PluginCode} enabled", code);
            }
            finally
            {
                managerLock.Release();
            }
        }

        /// <summary>
        /// Builds one status per list entry, then one per staging folder. The state comes from the
        /// entry, is overridden to FAULTED when the host is faulted, and then to PENDING_DELETE
        /// when a delete marker exists. For example, a faulted plugin with a marker shows
        /// PENDING_DELETE.
        /// </summary>
        public IReadOnlyList<PluginRuntimeStatus> GetStatuses()
        {
            var result = new List<PluginRuntimeStatus>();
            foreach (var plugin in SnapshotPlugins())
            {
                var host = plugin.Host;
                var state = plugin.State;
                if (host is { Faulted: true })
                    state = "FAULTED";
                // Checked on disk on every call, so a deletion deferred by DeletePluginAsync shows
                // at once.
                if (File.Exists(Path.Combine(plugin.Directory, DeleteMarkerFileName)))
                    state = "PENDING_DELETE";

                // The host's own log-level setting is appended to the plugin's declared settings.
                // Entries without Info or host report no settings, no triggers and a fault count
                // of zero.
                result.Add(new PluginRuntimeStatus
                {
                    Code = plugin.Code,
                    Name = plugin.Name,
                    Version = plugin.Version,
                    State = state,
                    Error = plugin.Error,
                    FaultCount = host?.FaultCount ?? 0,
                    Settings = plugin.Info != null
                        ? plugin.Info.Settings.Append(PluginHost.LogLevelSettingDescriptor).ToArray()
                        : Array.Empty<PluginSettingDescriptor>(),
                    Triggers = plugin.Info?.Triggers ?? Array.Empty<PluginTriggerDescriptor>(),
                    BuiltIn = plugin.IsBuiltIn,
                    Connected = host?.ConnectionState,
                    ConnectionDetail = host?.ConnectionDetail,
                    UsesMqtt = host?.UsesMqtt ?? false
                });
            }

            // Packages staged for install/update show as pending until they are applied.
            if (Directory.Exists(PluginsRoot))
            {
                foreach (var dir in Directory.GetDirectories(PluginsRoot, "*" + PendingSuffix))
                {
                    // Strips the suffix, e.g. "my-plugin.pending" gives "my-plugin".
                    var code = Path.GetFileName(dir)[..^PendingSuffix.Length];
                    var existing = result.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
                    if (existing != null)
                    {
                        // A pending install overrides an entry's state unless a pending delete is
                        // already shown.
                        if (existing.State != "PENDING_DELETE")
                            existing.State = "PENDING_INSTALL";
                        continue;
                    }
                    // The name and version come from the staged manifest; an unreadable manifest
                    // leaves them null but still lists the code.
                    var manifest = TryReadManifest(dir);
                    result.Add(new PluginRuntimeStatus
                    {
                        Code = code,
                        Name = manifest?.Name,
                        Version = manifest?.Version,
                        State = "PENDING_INSTALL"
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves a package and version from the feed catalog, downloads it, stages it through
        /// StageUploadAsync with the same validation as a manual upload, records the registry link,
        /// then reloads the plugin unless loading is blocked.
        /// </summary>
        public async Task<PluginRuntimeStatus> InstallFromRegistryAsync(string packageId, string version = null)
        {
            if (string.IsNullOrWhiteSpace(packageId))
                throw new ArgumentNullException(nameof(packageId));

            var feedClient = serviceProvider.GetRequiredService<PluginFeedClient>();
            var configManager = serviceProvider.GetRequiredService<IConfigManager>();

            var catalog = await feedClient.GetCatalogAsync(TimeSpan.FromHours(1));
            var package = catalog.FindPackage(packageId)
                          ?? throw new InvalidOperationException($"Package {packageId} was not found on the configured plugin feed(s)");

            // The prerelease preference affects only the automatic choice; an explicit version is
            // taken even if it is a prerelease.
            var includePrerelease = configManager.CurrentHostConfig.IncludePrereleasePlugins;
            PluginCatalogVersion catalogVersion;
            if (!string.IsNullOrWhiteSpace(version))
            {
                // An explicit version must match a catalog entry exactly, ignoring case, and must
                // also pass the host compatibility check below.
                catalogVersion = package.Versions.FirstOrDefault(x => string.Equals(x.Version, version, StringComparison.OrdinalIgnoreCase))
                                 ?? throw new InvalidOperationException($"{packageId} has no version {version}");
                // an explicit pin is refused, not silently served, when the feed says it is incompatible with this host
                if (!catalogVersion.IsCompatibleWithHost(HostSdkVersion))
                    throw new InvalidOperationException(
                        $"{packageId} {version} requires plugin SDK {catalogVersion.SdkRange}, this device has {HostSdkVersion.Major}.{HostSdkVersion.Minor}");
            }
            else
            {
                // With no version given, the latest version compatible with this host's SDK is
                // chosen, or the call fails when there is none.
                catalogVersion = package.LatestCompatible(HostSdkVersion, includePrerelease)
                                 ?? throw new InvalidOperationException($"No version of {packageId} is compatible with plugin SDK {HostSdkVersion.Major}.{HostSdkVersion.Minor} on this device");
            }

            using (var download = await feedClient.DownloadAsync(package, catalogVersion))
            {
                StagedPluginInfo staged;
                // The downloaded file is read while the download object is still alive, since the
                // using block ends only after staging and reload.
                await using (var stream = File.OpenRead(download.DmxPluginPath))
                    staged = await StageUploadAsync(stream, source: "REGISTRY");

                var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
                // Registered again with the catalog's PackageId, which UpdateFromRegistryAsync
                // later reads to find the package to update from.
                await storageManager.RegisterInstalledPlugin(new InstalledPlugin
                {
                    Code = staged.Code,
                    Name = staged.Name ?? staged.Code,
                    Version = staged.Version,
                    PackageId = package.PackageId,
                    Source = "REGISTRY"
                });
                // Clears the recorded available version for this code after the install.
                await storageManager.SetInstalledPluginAvailableVersion(staged.Code, null);

                log.LogInformation("Installed plugin {PluginCode} {Version} from registry package {PackageId} {PackageVersion} (hash verified: {Verified})",
                    staged.Code, staged.Version, package.PackageId, catalogVersion.Version, download.HashVerified);

                // When blocked, the staged folder waits for a later Initialize or reload that runs
                // with loading allowed.
                if (LoadingBlocked)
                    return new PluginRuntimeStatus { Code = staged.Code, Name = staged.Name, Version = staged.Version, State = "PENDING_INSTALL" };

                // applies the staged install and starts the plugin immediately, no restart needed
                return await ReloadPluginAsync(staged.Code);
            }
        }

        public async Task<PluginRuntimeStatus> UpdateFromRegistryAsync(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                throw new ArgumentNullException(nameof(code));

            var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
            // The installed record is matched by code, ignoring case.
            var installed = (await storageManager.ListInstalledPlugins())
                .FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"No plugin '{code}' is installed");

            // Only a record with a PackageId can be updated from the registry.
            if (string.IsNullOrEmpty(installed.PackageId))
                throw new InvalidOperationException($"Plugin '{code}' is not linked to a registry package (it was uploaded manually from a package built before registry support)");

            // installs the latest compatible version of the recorded package
            return await InstallFromRegistryAsync(installed.PackageId, version: null);
        }

        /// <summary>
        /// Copies the package to a temp file, hashes it, validates its manifest and entry assembly,
        /// then, under the lock, extracts it into "&lt;id&gt;.pending" and registers it. The live
        /// folder and any running plugin are untouched until ApplyPendingOperationsFor moves the
        /// staging folder in.
        /// </summary>
        public async Task<StagedPluginInfo> StageUploadAsync(Stream packageStream, string source = "UPLOAD")
        {
            // The finally below deletes the temp file on success and on every validation failure.
            var tempFile = Path.GetTempFileName();
            try
            {
                await using (var fs = File.Create(tempFile))
                    await packageStream.CopyToAsync(fs);

                string packageHash;
                await using (var hashStream = File.OpenRead(tempFile))
                packageHash = Convert.ToHexString(await SHA256.HashDataAsync(hashStream));

                using var archive = await ZipFile.OpenReadAsync(tempFile);
                // manifest.json must be an entry at the archive root.
                var manifestEntry = archive.GetEntry("manifest.json")
                                    ?? throw new InvalidOperationException("The package does not contain a manifest.json");

                PluginManifest manifest;
                await using (var manifestStream = await manifestEntry.OpenAsync())
                using (var reader = new StreamReader(manifestStream))
                    manifest = JsonConvert.DeserializeObject<PluginManifest>(await reader.ReadToEndAsync());

                if (manifest == null || string.IsNullOrWhiteSpace(manifest.Id) || string.IsNullOrWhiteSpace(manifest.EntryAssembly))
                    throw new InvalidOperationException("manifest.json is missing id or entryAssembly");
                // Limiting ids to ASCII letters, digits and dashes keeps separators and dots out,
                // so an id cannot escape the plugins root, start with a dot or end in ".pending".
                // "my-plugin" passes; "../x" and "a.b" do not.
                if (manifest.Id.Any(c => !char.IsAsciiLetterOrDigit(c) && c != '-'))
                    throw new InvalidOperationException("Plugin id must be alphanumeric with dashes");
                // The entry assembly must exist under exactly the path named in the manifest.
                if (archive.GetEntry(manifest.EntryAssembly) == null)
                    throw new InvalidOperationException($"The package does not contain the entry assembly {manifest.EntryAssembly}");

                // The lock covers only the disk and storage changes, so parsing and validation do
                // not block other operations.
                await managerLock.WaitAsync();
                try
                {
                    Directory.CreateDirectory(PluginsRoot);
                    var staging = Path.Combine(PluginsRoot, manifest.Id + PendingSuffix);
                    // An earlier staging of the same id is replaced, so the newest upload wins.
                    if (Directory.Exists(staging))
                        Directory.Delete(staging, recursive: true);
                    await ZipFile.ExtractToDirectoryAsync(tempFile, staging);

                    var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
                    await storageManager.RegisterInstalledPlugin(new InstalledPlugin
                    {
                        Code = manifest.Id,
                        Name = manifest.Name ?? manifest.Id,
                        Version = manifest.Version,
                        PackageHash = packageHash,
                        PackageId = manifest.PackageId,
                        Source = source
                    });
                }
                finally
                {
                    managerLock.Release();
                }

                log.LogInformation("Staged plugin {PluginId} {Version} (hash {Hash})", manifest.Id, manifest.Version, packageHash);
                return new StagedPluginInfo { Code = manifest.Id, Name = manifest.Name, Version = manifest.Version, PackageHash = packageHash };
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Returns true when the folder and registration are gone, or false when locked files defer
        /// the deletion to the next startup.
        /// </summary>
        public async Task<bool> DeletePluginAsync(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                throw new ArgumentNullException(nameof(code));

            await managerLock.WaitAsync();
            try
            {
                var loaded = FindPlugin(code);
                // The built-in check looks only at the loaded entry, so it applies only to a
                // built-in plugin in the list.
                if (loaded is { IsBuiltIn: true })
                    throw new InvalidOperationException("Built-in plugins are part of the product install and cannot be deleted; disable it instead");

                var liveDir = Path.Combine(PluginsRoot, code);
                // Rejects codes that resolve outside the plugins root or below a subfolder, such
                // as ".." or "a/b".
                if (!IsDirectChild(PluginsRoot, liveDir))
                    throw new ArgumentException($"'{code}' is not a valid plugin code", nameof(code));
                var stagingDir = liveDir + PendingSuffix;
                // The staging folder is removed first, so a pending install is not applied after
                // the delete.
                if (Directory.Exists(stagingDir))
                    Directory.Delete(stagingDir, recursive: true);

                if (loaded != null)
                    await StopPlugin(loaded, attemptUnload: true);

                if (Directory.Exists(liveDir))
                {
                    try
                    {
                        Directory.Delete(liveDir, recursive: true);
                    }
                    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                    {
                        // files still locked: finish on next startup
                        await File.WriteAllTextAsync(Path.Combine(liveDir, DeleteMarkerFileName), DateTime.UtcNow.ToString("u"));
                        // The marker makes GetStatuses show PENDING_DELETE and lets the next
                        // ApplyPendingOperations finish the job. The registration and list entry
                        // are kept until then.
                        log.LogWarning(ex, "Plugin {PluginCode} folder could not be deleted; marked for deletion on next restart", code);
                        return false;
                    }
                }

                var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
                // The registration is removed only after the folder is gone.
                await storageManager.DeleteInstalledPlugin(code);

                if (loaded != null)
                    RemovePlugin(loaded);

                log.LogInformation("Plugin {PluginCode} deleted", code);
                return true;
            }
            finally
            {
                managerLock.Release();
            }
        }

        // --- folder enumeration, install application and deletion ---

        private async Task ApplyPendingOperations()
        {
            // Applies a pending install for every "<code>.pending" folder and a pending deletion
            // for every live folder holding a delete marker; dot-folders are skipped.
            foreach (var dir in Directory.GetDirectories(PluginsRoot))
            {
                var folder = Path.GetFileName(dir);
                if (folder.StartsWith('.'))
                    continue;

                if (folder.EndsWith(PendingSuffix, StringComparison.OrdinalIgnoreCase))
                    await ApplyPendingOperationsFor(folder[..^PendingSuffix.Length]);
                else if (File.Exists(Path.Combine(dir, DeleteMarkerFileName)))
                    await ApplyPendingOperationsFor(folder);
            }
        }

        private async Task ApplyPendingOperationsFor(string code)
        {
            // The same direct-child check as DeletePluginAsync keeps the code from resolving
            // outside the plugins root.
            var liveDir = Path.Combine(PluginsRoot, code);
            if (!IsDirectChild(PluginsRoot, liveDir))
                throw new ArgumentException($"'{code}' is not a valid plugin code", nameof(code));
            var stagingDir = liveDir + PendingSuffix;

            // A staging folder takes precedence. It replaces the live folder, and a delete marker
            // inside the old live folder is removed with it, so a reinstall cancels a pending
            // delete.
            if (Directory.Exists(stagingDir))
            {
                // An exception here, for example from locked files, propagates to the caller.
                if (Directory.Exists(liveDir))
                    Directory.Delete(liveDir, recursive: true);
                Directory.Move(stagingDir, liveDir);
                log.LogInformation("Applied staged plugin install for {PluginCode}", code);
            }
            else if (File.Exists(Path.Combine(liveDir, DeleteMarkerFileName)))
            {
                Directory.Delete(liveDir, recursive: true);
                var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
                await storageManager.DeleteInstalledPlugin(code);
                log.LogInformation("Applied pending deletion of plugin {PluginCode}", code);
            }
        }

        /// <summary>
        /// Returns null when manifest.json is missing or cannot be read or parsed.
        /// </summary>
        private static PluginManifest TryReadManifest(string pluginDir)
        {
            try
            {
                var manifestPath = Path.Combine(pluginDir, "manifest.json");
                return File.Exists(manifestPath) ? JsonConvert.DeserializeObject<PluginManifest>(File.ReadAllText(manifestPath)) : null;
            }
            catch
            {
                return null;
            }
        }

        // --- loading ---

        private async Task LoadPluginSafe(string pluginDir, bool isBuiltIn)
        {
            // Never throws. Any failure from LoadPlugin is turned into a FAILED entry with a
            // readable error.
            try
            {
                await LoadPlugin(pluginDir, isBuiltIn);
            }
            catch (Exception ex)
            {
                var description = DescribeLoadException(ex);
                log.LogError(ex, "Failed to load plugin from {PluginDir}: {Message}", pluginDir, description);
                // LoadPlugin may already have added an entry before throwing, for example from
                // GetTypes or CreateInstance. The newest entry for this folder is updated instead
                // of adding a duplicate. Otherwise a new entry uses the folder name as its code.
                var existing = FindPluginByDirectory(pluginDir);
                if (existing != null)
                {
                    existing.State = "FAILED";
                    existing.Error = description;
                }
                else
                {
                    AddPlugin(new LoadedPlugin
                    {
                        Code = Path.GetFileName(pluginDir),
                        State = "FAILED",
                        Error = description,
                        Directory = pluginDir,
                        IsBuiltIn = isBuiltIn
                    });
                }
            }
        }

        /// <summary>
        /// Checks the whole inner-exception chain for the Application Control HResult first, then
        /// takes the first loader message of a ReflectionTypeLoadException, and otherwise uses the
        /// top-level message.
        /// </summary>
        internal static string DescribeLoadException(Exception ex)
        {
            // Files blocked by Smart App Control / an Application Control policy fail with this HRESULT.
            for (var inner = ex; inner != null; inner = inner.InnerException)
            {
                if (inner.HResult == ApplicationControlBlockedHResult)
                {
                    // The file name is used only when the exception is a FileLoadException with a
                    // non-empty FileName; otherwise the message says "one of its files".
                    var fileName = inner is FileLoadException { FileName.Length: > 0 } fle ? Path.GetFileName(fle.FileName) : null;
                    return "Windows blocked this plugin: "
                           + (fileName ?? "one of its files")
                           + " is not allowed by an Application Control policy (Smart App Control on Windows 11, or a policy set by your organization)";
                }
            }

            if (ex is ReflectionTypeLoadException rtle)
            {
                // The first non-null loader exception's message is more specific than the
                // aggregate message.
                var loaderMessage = rtle.LoaderExceptions.FirstOrDefault(x => x != null)?.Message;
                if (!string.IsNullOrEmpty(loaderMessage))
                    return loaderMessage;
            }

            return ex.Message;
        }

        /// <summary>
        /// Validates the manifest, records an entry, checks the SDK, the entry assembly and the
        /// enabled flag, shadow-copies the package, loads and matches the IPlugin type, and
        /// initializes it with a PluginHost. Any early return leaves the entry FAILED with an
        /// error, or DISABLED.
        /// </summary>
        private async Task LoadPlugin(string pluginDir, bool isBuiltIn)
        {
            var manifestPath = Path.Combine(pluginDir, "manifest.json");
            // No entry is added for a folder without a manifest, so it is absent from statuses.
            if (!File.Exists(manifestPath))
            {
                log.LogWarning("Skipping {PluginDir}: no manifest.json", pluginDir);
                return;
            }

            var manifestJson = await File.ReadAllTextAsync(manifestPath);
            var manifest = JsonConvert.DeserializeObject<PluginManifest>(manifestJson);
            if (manifest == null || string.IsNullOrWhiteSpace(manifest.Id) || string.IsNullOrWhiteSpace(manifest.EntryAssembly))
            {
                log.LogWarning("Skipping {PluginDir}: manifest.json is missing id or entryAssembly", pluginDir);
                return;
            }

            // Satellite Unit hosts only run plugins whose manifest says runsOnSatelliteUnit.
            if (!manifest.RunsOnSatelliteUnit && serviceProvider.GetService<IConfigManager>()?.RunsAsSatellite == true)
            {
                log.LogInformation("Plugin {Plugin} not loaded: this unit runs as a Satellite Unit, and plugins run on the Main Unit unless their manifest says runsOnSatelliteUnit", manifest.Id);
                return;
            }

            // Added as FAILED first, so every early return or later exception leaves a visible
            // FAILED entry; only full success sets RUNNING.
            var entry = new LoadedPlugin
            {
                Code = manifest.Id,
                Name = manifest.Name,
                Version = manifest.Version,
                State = "FAILED",
                Directory = pluginDir,
                IsBuiltIn = isBuiltIn
            };
            AddPlugin(entry);

            var sdkVersion = typeof(IPlugin).Assembly.GetName().Version;
            // Only major.minor are compared, and a minimum that Version.TryParse rejects, such as
            // a bare "2", skips the check. For example, a minimum of "1.4" against host 1.3.x is
            // refused, while "1.3.9" against 1.3.x loads.
            if (!string.IsNullOrWhiteSpace(manifest.MinSdkVersion)
                && Version.TryParse(manifest.MinSdkVersion, out var requiredSdk)
                && sdkVersion != null
                && new Version(requiredSdk.Major, Math.Max(0, requiredSdk.Minor)) > new Version(sdkVersion.Major, sdkVersion.Minor))
            {
                entry.Error = $"Requires SDK {manifest.MinSdkVersion} but host has {sdkVersion}";
                log.LogWarning("Skipping plugin {PluginId}: {Error}", manifest.Id, entry.Error);
                return;
            }

            var assemblyPath = Path.Combine(pluginDir, manifest.EntryAssembly);
            if (!File.Exists(assemblyPath))
            {
                entry.Error = $"Entry assembly {manifest.EntryAssembly} not found";
                log.LogWarning("Skipping plugin {PluginId}: {Error}", manifest.Id, entry.Error);
                return;
            }

            // register the plugin in settings first so it shows up in Settings > Plugins even when it
            // fails to initialize or is disabled
            var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
            // The returned record carries the persisted Enabled flag checked below.
            var registered = await storageManager.RegisterInstalledPlugin(new InstalledPlugin
            {
                Code = manifest.Id,
                Name = manifest.Name ?? manifest.Id,
                Version = manifest.Version,
                PackageId = manifest.PackageId
            });
            // A disabled plugin gets no shadow copy and no load context.
            if (!registered.Enabled)
            {
                entry.State = "DISABLED";
                log.LogInformation("Plugin {PluginId} is disabled; not loading", manifest.Id);
                return;
            }

            // The copy goes to .shadow/<id>/<n>, and the assemblies are loaded from there.
            var shadowDir = CreateShadowCopy(pluginDir, manifest.Id);
            entry.ShadowDirectory = shadowDir;
            var assemblyToLoad = Path.Combine(shadowDir, manifest.EntryAssembly);

            // A plugin that bundles native libraries is loaded into a non-collectible context.
            var collectible = !PluginLoadContext.ContainsNativeLibraries(shadowDir);
            var loadContext = new PluginLoadContext(assemblyToLoad, collectible);
            entry.LoadContext = loadContext;
            var entryAssembly = loadContext.LoadFromAssemblyPath(assemblyToLoad);

            // Picks the first concrete class implementing IPlugin. A type-load failure in GetTypes
            // surfaces through LoadPluginSafe and DescribeLoadException.
            var pluginType = entryAssembly.GetTypes()
                .FirstOrDefault(t => typeof(IPlugin).IsAssignableFrom(t) && t != null && t.IsClass && !t.IsAbstract);
            if (pluginType == null)
            {
                entry.Error = $"No {nameof(IPlugin)} implementation found in {manifest.EntryAssembly}";
                log.LogWarning("Skipping plugin {PluginId}: {Error}", manifest.Id, entry.Error);
                BeginUnload(entry);
                return;
            }

            // Needs a public parameterless constructor; an exception here is handled by
            // LoadPluginSafe.
            var instance = (IPlugin)Activator.CreateInstance(pluginType);
            var info = instance.Info;
            // The plugin's own Id must equal the manifest id, ignoring case; otherwise its context
            // is unloaded and the entry stays FAILED.
            if (!string.Equals(info.Id, manifest.Id, StringComparison.OrdinalIgnoreCase))
            {
                entry.Error = $"PluginInfo.Id '{info.Id}' does not match manifest id '{manifest.Id}'";
                log.LogWarning("Skipping plugin at {PluginDir}: {Error}", pluginDir, entry.Error);
                BeginUnload(entry);
                return;
            }

            // From here on, the name and version reported are the plugin's own values, not the
            // manifest's.
            entry.Info = info;
            entry.Name = info.Name;
            entry.Version = info.Version;

            var host = new PluginHost(loggerFactory.CreateLogger("Plugin." + info.Id), serviceProvider, info.Id)
            {
                PluginDisplayName = info.Name
            };
            try
            {
                // Seeding happens before InitializeSettings, so a seeded record is already stored
                // when the host initializes settings.
                await SeedLegacySettings(info, storageManager);
                await host.InitializeSettings(info.Settings);
                // The linked token cancels when the host's lifetime ends or after
                // InitializeTimeout. WaitAsync stops the wait even if the plugin ignores the
                // token.
                using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(host.LifetimeToken);
                timeoutCts.CancelAfter(InitializeTimeout);
                await instance.InitializeAsync(host, timeoutCts.Token).WaitAsync(timeoutCts.Token);
            }
            catch (Exception ex)
            {
                entry.Error = ex.Message;
                log.LogError(ex, "Plugin {PluginId} failed to initialize and is skipped: {Message}", info.Id, ex.Message);
                // On failure the host is disposed and the context unloaded, and the entry keeps
                // the FAILED state with the exception message.
                host.Dispose();
                BeginUnload(entry);
                return;
            }

            // Instance and Host are set only after success; other methods treat a non-null Host as
            // a running plugin.
            entry.Instance = instance;
            entry.Host = host;
            entry.State = "RUNNING";
            // announces the plugin as offline when it stops by itself
            host.OnStopped = () => _ = PublishPluginAvailability(info.Id, false);
            _ = PublishPluginAvailability(info.Id, true);
            log.LogInformation("Plugin {PluginId} {Version} initialized ({Name})", info.Id, info.Version, info.Name);
        }

        private async Task StopPlugin(LoadedPlugin plugin, bool attemptUnload = true)
        {
            // Only an initialized plugin is shut down; for other entries only the references are
            // cleared or unloaded.
            if (plugin.Instance != null && plugin.Host != null)
            {
                try
                {
                    // Clearing OnStopped first means the offline message below is the only one
                    // published for a deliberate stop.
                    plugin.Host.OnStopped = null;
                    await PublishPluginAvailability(plugin.Code, false);
                    using var timeoutCts = new CancellationTokenSource(ShutdownTimeout);
                    await plugin.Instance.ShutdownAsync(timeoutCts.Token).WaitAsync(timeoutCts.Token);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Plugin {PluginCode} failed to shut down cleanly: {Message}", plugin.Code, ex.Message);
                }
                finally
                {
                    // The host is disposed even after a failed or timed-out shutdown.
                    plugin.Host.Dispose();
                }
            }

            if (attemptUnload)
            {
                BeginUnload(plugin);
            }
            else
            {
                // Without unloading, the references are cleared but the context stays loaded;
                // Shutdown uses this path.
                plugin.LoadContext = null;
                plugin.Instance = null;
                plugin.Host = null;
                plugin.Info = null;
            }
        }

        /// <summary>
        /// Releases the references to a plugin, unloads its load context and waits in the background
        /// for the context to be collected; once it is, the shadow copy is deleted. A context that
        /// stays reachable is left loaded for the session.
        /// </summary>
        private void BeginUnload(LoadedPlugin plugin)
        {
            // Copied into locals so the background task needs nothing from the entry.
            var code = plugin.Code;
            var shadowDir = plugin.ShadowDirectory;
            var weakRef = PrepareUnload(plugin);
            if (weakRef == null)
                return;
            // Up to five rounds of full collection and finalizers, with a one-second pause after
            // each round in which the context is still alive, so the wait is at most about five
            // seconds plus collection time.
            Task.Run(async () =>
            {
                for (int attempt = 0; attempt < 5 && weakRef.IsAlive; attempt++)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    if (weakRef.IsAlive)
                        await Task.Delay(TimeSpan.FromSeconds(1));
                }

                if (!weakRef.IsAlive)
                {
                    log.LogDebug("Old load context for plugin {PluginCode} was collected", code);
                    if (shadowDir != null)
                    {
                        // The shadow folder is deleted only after collection, when its assemblies
                        // should no longer hold the files open.
                        try { Directory.Delete(shadowDir, recursive: true); }
                        catch { /* still locked; the startup sweep removes it */ }
                    }
                }
                else
                {
                    log.LogDebug("Old load context for plugin {PluginCode} is still alive after unload; leaked for this session (bounded, expected when a rooted reference remains)", code);
                }
            });
        }

        /// <summary>
        /// NoInlining keeps the strong local reference to the context in this method's own frame.
        /// Once it returns, only the WeakReference points at the context, so the caller's checks
        /// measure whether it was collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private WeakReference PrepareUnload(LoadedPlugin plugin)
        {
            var loadContext = plugin.LoadContext;
            // Fields are cleared before Unload, so the entry itself no longer roots the context.
            plugin.LoadContext = null;
            plugin.Instance = null;
            plugin.Host = null;
            plugin.Info = null;
            if (loadContext == null)
                return null;
            if (!loadContext.IsCollectible)
            {
                log.LogDebug("Plugin {PluginCode} was loaded non-collectible (native libraries); its assemblies stay in memory", plugin.Code);
                return null;
            }
            var weakRef = new WeakReference(loadContext);
            loadContext.Unload();
            return weakRef;
        }

        /// <summary>
        /// Copies the package folder to .shadow/&lt;code&gt;/&lt;n&gt;/ under the plugins folder and returns
        /// the copy path, so the plugin runs from a copy and does not lock its package folder.
        /// </summary>
        private string CreateShadowCopy(string pluginDir, string code)
        {
            // For example, the third shadow copy of "my-plugin" in a session goes to
            // plugins/.shadow/my-plugin/3.
            var shadowDir = Path.Combine(ShadowRoot, code, Interlocked.Increment(ref shadowCounter).ToString());
            CopyDirectory(pluginDir, shadowDir);
            return shadowDir;
        }

        /// <summary>
        /// Copies recursively, overwriting existing files; the target folders are created as
        /// needed.
        /// </summary>
        internal static void CopyDirectory(string sourceDir, string targetDir)
        {
            Directory.CreateDirectory(targetDir);
            foreach (var file in Directory.GetFiles(sourceDir))
                File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)), overwrite: true);
            foreach (var subdir in Directory.GetDirectories(sourceDir))
                CopyDirectory(subdir, Path.Combine(targetDir, Path.GetFileName(subdir)));
        }

        /// <summary>
        /// Deletes leftover shadow copies from the previous run. Run before loading starts, so no
        /// assembly lock should remain (a locked leftover is skipped and retried next startup).
        /// </summary>
        private void SweepShadowCopies()
        {
            // Deletes the whole .shadow tree. A failure is only logged at debug level, and
            // leftovers are retried at the next startup.
            if (!Directory.Exists(ShadowRoot))
                return;
            try
            {
                Directory.Delete(ShadowRoot, recursive: true);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to sweep plugin shadow copies: {Message}", ex.Message);
            }
        }

        // An uploaded folder beats a built-in folder of the same code, matched case-insensitively.
        private static string ResolvePluginDirectory(string code, out bool isBuiltIn)
        {
            // isBuiltIn comes out true also when neither root has the folder and null is returned.
            var uploaded = FindDirectoryIgnoreCase(PluginsRoot, code);
            if (uploaded != null)
            {
                isBuiltIn = false;
                return uploaded;
            }

            isBuiltIn = true;
            return FindDirectoryIgnoreCase(BuiltInPluginsRoot, code);
        }

        private static string FindDirectoryIgnoreCase(string root, string name)
        {
            if (!Directory.Exists(root))
                return null;
            // The exact-name path is tried first, guarded by IsDirectChild. The fallback scan
            // compares names only within the root, so it cannot escape it.
            var direct = Path.Combine(root, name);
            if (IsDirectChild(root, direct) && Directory.Exists(direct))
                return direct;
            return Directory.GetDirectories(root)
                .FirstOrDefault(dir => string.Equals(Path.GetFileName(dir), name, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsDirectChild(string root, string path)
        {
            // Example: with root "/data/plugins", code "foo" gives parent "/data/plugins" and
            // passes, "../x" gives "/data" and "a/b" gives "/data/plugins/a" and both fail, and an
            // empty code gives parent "/data" and fails.
            var parent = Path.GetDirectoryName(Path.GetFullPath(path));
            return string.Equals(parent, Path.TrimEndingDirectorySeparator(Path.GetFullPath(root)), StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns a copy, so callers can iterate and await without holding pluginsLock.
        /// </summary>
        private List<LoadedPlugin> SnapshotPlugins()
        {
            lock (pluginsLock)
            {
                return plugins.ToList();
            }
        }

        private LoadedPlugin FindPlugin(string code)
        {
            lock (pluginsLock)
            {
                // The first entry whose code matches, ignoring case.
                return plugins.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
            }
        }

        private LoadedPlugin FindPluginByDirectory(string pluginDir)
        {
            lock (pluginsLock)
            {
                // the newest entry for a directory
                return plugins.LastOrDefault(x => string.Equals(x.Directory, pluginDir, StringComparison.OrdinalIgnoreCase));
            }
        }

        private void AddPlugin(LoadedPlugin plugin)
        {
            lock (pluginsLock)
            {
                plugins.Add(plugin);
            }
        }

        private void RemovePlugin(LoadedPlugin plugin)
        {
            lock (pluginsLock)
            {
                plugins.Remove(plugin);
            }
        }

        /// <summary>
        /// Seeds the plugin's first settings record from the matching legacy host-config server
        /// address, copied over not moved.
        /// </summary>
        private async Task SeedLegacySettings(PluginInfo info, IStorageManager storageManager)
        {
            // Only two plugin ids map to legacy host-config server fields; every other id has
            // nothing to seed and returns.
            var legacyServer = info.Id.ToLowerInvariant() switch
            {
                "symetrix" => serviceProvider.GetRequiredService<IConfigManager>().CurrentHostConfig.SymetrixServer,
                "qsys" => serviceProvider.GetRequiredService<IConfigManager>().CurrentHostConfig.QSysDspServer,
                _ => null
            };
            if (string.IsNullOrWhiteSpace(legacyServer))
                return;
            try
            {
                var existing = await storageManager.GetInstalledPluginSettingsJson(info.Id);
                // Any stored settings prevent seeding, so the copy happens only for a plugin's
                // first record, and the host-config value stays where it was.
                if (!string.IsNullOrEmpty(existing))
                    return; // configured settings already exist, nothing to seed
                log.LogInformation("Seeding {PluginId} plugin server address from host config: {Server}", info.Id, legacyServer);
                // Stored as a one-key JSON object under "server-address".
                await storageManager.SaveInstalledPluginSettingsJson(info.Id,
                    JsonConvert.SerializeObject(new Dictionary<string, string> { ["server-address"] = legacyServer }));
            }
            catch (Exception ex)
            {
                // A seeding failure is logged and does not stop the plugin from initializing.
                log.LogWarning(ex, "Failed to seed {PluginId} plugin settings: {Message}", info.Id, ex.Message);
            }
        }

        /// <summary>
        /// Computes cue start and stop events from the operation status stream and dispatches
        /// them to loaded plugins.
        /// </summary>
        private void DiffPlayingCues(OperationStatus status)
        {
            // Collects only top-level cues, skipping children, keyed by internal id; a repeated id
            // keeps the last code.
            var current = new Dictionary<int, string>();
            foreach (var playing in status.Playing.Values)
            {
                if (playing.Type == PlayingDataTypes.Cue && !playing.Child)
                    current[playing.InternalId] = playing.Code;
            }

            Dictionary<int, string> previous;
            // Only the swap is locked; the dispatch below runs outside cueLock.
            lock (cueLock)
            {
                previous = lastPlayingCues;
                lastPlayingCues = current;
            }

            // Example: previous {1:"A", 2:"B"} and current {2:"B", 3:"C"} dispatch a start for C
            // and a stop for A. Because keys are internal ids, the same cue code under a new id
            // produces a stop and a start.
            foreach (var pair in current)
            {
                if (!previous.ContainsKey(pair.Key))
                    DispatchCueEvent(started: true, cueCode: pair.Value);
            }
            foreach (var pair in previous)
            {
                if (!current.ContainsKey(pair.Key))
                    DispatchCueEvent(started: false, cueCode: pair.Value);
            }
        }

        private void DispatchCueEvent(bool started, string cueCode)
        {
            // Every entry with a host receives the event, faulted or not.
            foreach (var plugin in SnapshotPlugins())
                plugin.Host?.DispatchCueEvent(started, cueCode);
        }

        /// <summary>
        /// State holds "RUNNING", "FAILED" or "DISABLED". Instance, Host, Info and LoadContext are
        /// set only while a plugin is loaded and are cleared by StopPlugin or PrepareUnload.
        /// </summary>
        private class LoadedPlugin
        {
            public required string Code { get; init; }
            public required string State { get; set; }
            public string Name { get; set; }
            public string Version { get; set; }
            public string Error { get; set; }
            public IPlugin Instance { get; set; }
            public PluginHost Host { get; set; }
            public PluginInfo Info { get; set; }
            public required string Directory { get; init; }
            public string ShadowDirectory { get; set; }
            public PluginLoadContext LoadContext { get; set; }
            public bool IsBuiltIn { get; init; }
        }

        /// <summary>
        /// Deserialized from manifest.json by Newtonsoft.Json, which matches JSON names to these
        /// properties case-insensitively by default, so "entryAssembly" fills EntryAssembly.
        /// </summary>
        private class PluginManifest
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Version { get; set; }
            public string EntryAssembly { get; set; }
            public string MinSdkVersion { get; set; }
            public string Author { get; set; }
            public string PackageId { get; set; }
            public bool RunsOnSatelliteUnit { get; set; }
        }
    }
}
