/*
 * Central configuration and licensing service. It loads the host and output configuration JSON
 * from the data folder, validates it, and keeps one long-lived instance of each that callers read
 * and update in place. UpdateManagers pushes those settings into the port operation, output, I/O
 * and session managers. InitializeOutputs tears down and rebuilds the network, Sig-Net, virtual
 * and serial DMX outputs under a shared lock, with later rebuilds driven by network changes and
 * USB hotplug. It also verifies the cached license token against this device's hardware id and
 * derives license flags from it. A severity-ordered list of config issues is maintained and
 * announced through ConfigUpdated.
 */
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using Newtonsoft.Json.Linq;
using Serilog;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Haukcode.Network;
using Haukcode.SigNet;
using Haukcode.SigNet.Keys;
using DeviceId;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// One instance is expected per process: the constructor publishes itself through the static
    /// Current property, and the white-label subject and its last published value are static as
    /// well. The IoManager and SessionManager setters must be called before UpdateManagers or
    /// output initialization, which read them.
    /// </summary>
    public class ConfigManager : IConfigManager
    {
        /// <summary>
        /// Static so white-label state can be observed before any instance exists; a buffer of one
        /// replays the latest value to late subscribers.
        /// </summary>
        private static readonly ReplaySubject<bool> whiteLabelActiveSubject = new ReplaySubject<bool>(1);
        /// <summary>
        /// Last value pushed into the subject, null until the first publish, so that first publish
        /// always goes out and later ones only go out on a change.
        /// </summary>
        private static bool? lastPublishedWhiteLabelActive;

        private readonly JsonSerializerSettings jsonSettings;
        private readonly Microsoft.Extensions.Logging.ILogger log;
        private readonly ILoggerFactory loggerFactory;
        private readonly HostConfig hostConfig;
        private readonly OutputConfig outputConfig;
        private SigNetStateStore? signetState;
        private SigNetKeys? signetKeys;
        private SigNetBeacon? signetBeacon;
        private readonly PortOperationManager portOperationManager;
        private readonly IOutputManager outputManager;
        private ISessionManager? sessionManager;
        private IIoManager? ioManager;
        /// <summary>
        /// These three dependencies are resolved from the service provider on first use of Value,
        /// not in the constructor; several properties check IsValueCreated so they report nothing
        /// instead of forcing the transport into existence.
        /// </summary>
        private Lazy<ILinkedUnitClientTransport> connectionTransport;
        private Lazy<ILocalOperations> localOperations;
        private Lazy<IDeviceMonitorService?> deviceMonitorService;
        private readonly ISubject<bool> configUpdatedSubject;
        private readonly ISubject<bool> licenseNagRequestedSubject;
        /// <summary>
        /// Captured once after the first host config load; later config edits change
        /// hostConfig.IsSatellite but not this, which is how a pending role change is detected.
        /// </summary>
        private readonly bool startedAsSatellite;
        /// <summary>
        /// Main Unit address that has passed a connection check, set from the loaded config and
        /// after a successful commit, and cleared when the configured address is emptied;
        /// SaveHostConfig passes it when serializing.
        /// </summary>
        private string? verifiedMainUnitAddress;
        private readonly ISubject<bool> licenseActivatedSubject;
        private bool firstStart;
        /// <summary>
        /// Null until the first issue is set; readers go through ConfigIssues, which turns null
        /// into an empty list. Every assignment stores a list already sorted by severity.
        /// </summary>
        private IReadOnlyList<ConfigIssue>? configIssues;
        /// <summary>
        /// Set by every InitializeOutputsCore run, including satellite and unlicensed runs, so a
        /// null value means outputs were never initialized and both the network-change check and
        /// the serial reconcile skip work.
        /// </summary>
        private string? lastBindAddressFingerprint;
        private IDisposable? artNetIdentifySubscription;
        /// <summary>
        /// Limits the self-heal in ReconfigureIfNetworkChanged to one output rebuild per unchanged
        /// bind address; it is reset when the outputs report operational again or the address
        /// changes.
        /// </summary>
        private bool networkRepairAttempted;
        /// <summary>
        /// Tracks which protocols failed to bind their UDP port, so each conflict issue can be
        /// cleared once that protocol's output is created again.
        /// </summary>
        private readonly OutputPortConflicts outputPortConflicts;
        private const int SacnPort = 5568;
        private const int ArtNetPort = 6454;
        private const int KiNetPort = 6038;
        private const int Tpm2NetPort = 65506;
        private const int SigNetPort = 5683;
        private const ushort SigNetProductVariant = 100;
        private readonly WebServiceClient webServiceClient;
        private readonly IServiceProvider services;
        /// <summary>
        /// Output test retry policy: up to three attempts, 300 ms apart, and only for transient
        /// network errors.
        /// </summary>
        private const int OutputTestAttempts = 3;
        private const int OutputTestRetryDelayMs = 300;
        /// <summary>
        /// Self-heal re-checks run every 5 s for the first 60 s, then every 30 s while macOS Local
        /// Network access looks blocked.
        /// </summary>
        private const int OutputTestSelfHealDurationSeconds = 60;
        private const int OutputTestSelfHealIntervalSeconds = 5;
        private const int OutputTestSlowSelfHealIntervalSeconds = 30;
        private const string LocalNetworkAccessIssueCode = "LOCAL_NETWORK_ACCESS";
        private const int SenderThreadCount = 3;
        private bool basicLicense;
        public readonly string[] LicensePublicKeys;
        private const string NoNetworkIssueCode = "NO_NETWORK";
        /// <summary>
        /// Null means unknown; NetworkRequired treats unknown like configured, so a missing network
        /// raises the critical issue until told otherwise.
        /// </summary>
        private bool? networkOutputsConfigured;
        /// <summary>
        /// Serializes full output rebuilds against the serial hotplug reconcile, since both add and
        /// remove outputs on the same output manager.
        /// </summary>
        private readonly object serialOutputsLock;
        /// <summary>
        /// Each USB plug event pushes a Unit here; the throttled subscription in WireSerialHotplug
        /// turns bursts into a single reconcile.
        /// </summary>
        private readonly Subject<Unit> serialDeviceListChanged;
        /// <summary>
        /// Port names seen at the last full serial setup or reconcile; a reconcile only probes
        /// ports missing from this set or whose output was just removed.
        /// </summary>
        private HashSet<string>? knownSerialPorts;
        private IDisposable? serialHotplugSubscription;

        /// <summary>
        /// Loads the host and output configuration from the data folder. A unit whose host
        /// configuration file does not exist yet is on its first start; one configured with a Main
        /// Unit address starts as a satellite, and stays one until it restarts.
        /// </summary>
        public ConfigManager(ILoggerFactory loggerFactory, PortOperationManager portOperationManager, IOutputManager outputManager,
            WebServiceClient webServiceClient, IServiceProvider services)
        {
            // The constructor only loads files and wires fields; ioManager and sessionManager stay
            // null until their setters run.
            this.loggerFactory = loggerFactory;
            log = loggerFactory.CreateLogger<ConfigManager>();
            this.portOperationManager = portOperationManager;
            this.outputManager = outputManager;
            this.webServiceClient = webServiceClient;
            this.services = services;
            // The same serializer settings are used for every load, save and in-place copy of the
            // configs, so all of them read and write the same JSON shape.
            jsonSettings = JsonSettings.GetDatabaseSerializerSettings();
            hostConfig = new HostConfig(DataFolder);
            outputConfig = new OutputConfig();
            configUpdatedSubject = new Subject<bool>();
            licenseNagRequestedSubject = new Subject<bool>();
            licenseActivatedSubject = new Subject<bool>();
            outputPortConflicts = new OutputPortConflicts();
            serialOutputsLock = new object();
            serialDeviceListChanged = new Subject<Unit>();
            // The program ships no licence signing key, so no token verifies.
            LicensePublicKeys = [];
            // Resolved lazily; the Main Unit transport is only created when a satellite connects
            // or a commit runs.
            connectionTransport = new Lazy<ILinkedUnitClientTransport>(() => services.GetRequiredService<ILinkedUnitClientTransport>());
            localOperations = new Lazy<ILocalOperations>(() => services.GetRequiredService<ILocalOperations>());
            deviceMonitorService = new Lazy<IDeviceMonitorService?>(() => services.GetService<IDeviceMonitorService>());

            // Checked before loading, because loading creates the config folders and may write the
            // file.
            firstStart = !File.Exists(HostConfigFilename);
            // Loads with false because UpdateManagers needs the I/O manager, which is only
            // supplied later through the IoManager setter.
            LoadHostConfig(false);
            LoadOutputConfig(false);
            // Read after loading so it reflects the role stored in the host config file at
            // start-up.
            startedAsSatellite = hostConfig.IsSatellite;
            // Exposes this instance to static callers; a later construction would replace it.
            Current = this;
        }

        /// <summary>
        /// Pushes the current white-label state when it changes (license token or host-config toggle).
        /// </summary>
        private void PublishWhiteLabelState()
        {
            var whiteLabelActive = IsWhiteLabelActive;
            // Compares against the static last value; on the first call it is null, so the current
            // state is always published once.
            if (lastPublishedWhiteLabelActive == whiteLabelActive)
                return;

            lastPublishedWhiteLabelActive = whiteLabelActive;
            whiteLabelActiveSubject.OnNext(whiteLabelActive);
        }
        /// <summary>
        /// Write-only; assigning an I/O manager also re-wires the USB serial hotplug subscription
        /// to that manager's plug events.
        /// </summary>
        public IIoManager IoManager
        {
            set
            {
                ioManager = value;
                WireSerialHotplug(value);
            }
        }
        public ISessionManager SessionManager
        {
            set
            {
                sessionManager = value;
            }
        }
        public static readonly string AcnSourceName = "DMX Core 100";

        /// <summary>
        /// The nickname if one is set, otherwise the machine name; used in the Art-Net, sACN and
        /// Sig-Net identities.
        /// </summary>
        private string DeviceNameId
        {
            get
            {
                return !string.IsNullOrEmpty(CurrentHostConfig.DeviceNickname) ? CurrentHostConfig.DeviceNickname : ApplicationPaths.MachineName;
            }
        }

        /// <summary>
        /// Combines the possibly white-labelled product name with the device name, e.g. product
        /// "Stage Box" and nickname "Left" give "Stage Box - Left".
        /// </summary>
        public string FullAcnSourceName
        {
            get
            {
                return $"{ProductName} - {DeviceNameId}";
            }
        }

        public static string DataFolder { get { return ApplicationPaths.DataFolder; } }

        public HostConfig CurrentHostConfig
        {
            get
            {
                return hostConfig;
            }
        }

        public OutputConfig CurrentOutputConfig
        {
            get
            {
                return outputConfig;
            }
        }

        /// <summary>
        /// Set by the constructor; null until a ConfigManager has been constructed.
        /// </summary>
        public static IConfigManager? Current { get; private set; }

        /// <summary>
        /// Safe to render the white-label product branding - true when the license token carries the
        /// <c>WHITELABEL</c> capability AND the host config toggle is on.
        /// </summary>
        public bool IsWhiteLabelActive => HasWhiteLabelLicense && hostConfig.WhiteLabelEnabled;

        /// <summary>
        /// Replays the latest published white-label state to each new subscriber because the
        /// backing subject keeps one value.
        /// </summary>
        public static IObservable<bool> WhiteLabelActive => whiteLabelActiveSubject.AsObservable();

        // Resolves to the configured white-label value only when the white-label identity is active; the stock values otherwise (matches IsWhiteLabelActive).
        private string WhiteLabelValueOr(string? configured, string stock) => IsWhiteLabelActive && !string.IsNullOrWhiteSpace(configured) ? configured! : stock;
        /// <summary>
        /// With white label active and a configured product name "Stage Box", returns "Stage Box";
        /// with the toggle off, a missing capability, or a blank name, returns the stock name.
        /// </summary>
        public string ProductName => WhiteLabelValueOr(hostConfig.ProductName, "DMX Core 100");
        public string ManufacturerName => WhiteLabelValueOr(hostConfig.ManufacturerName, "Northwind Lighting Supply");
        public string SupportUrl => WhiteLabelValueOr(hostConfig.SupportUrl, ShortlinkUrlHelper.HelpUrl);

        /// <summary>
        /// Both config files live in the host config's ConfigFolder, not directly in the data
        /// folder.
        /// </summary>
        public string HostConfigFilename => Path.Combine(hostConfig.ConfigFolder, "host-config.json");

        public string OutputConfigFilename => Path.Combine(hostConfig.ConfigFolder, "output-config.json");

        public string DeviceName { get; set; } = string.Empty;

        public string ReleaseVersion { get; set; } = string.Empty;

        public string? ReleaseChannel { get; set; }

        public string? ReleaseDistribution { get; set; }

        /// <summary>
        /// Builds the display version from the startup release data, optionally followed by the
        /// release date in the given culture's short date format.
        /// </summary>
        public string GetCurrentVersion(bool includeReleaseDate = false, CultureInfo? cultureInfo = null)
        {
            // Without a culture the default UI culture is used, which UpdateManagers sets from the
            // host config.
            if (cultureInfo == null)
                cultureInfo = CultureInfo.DefaultThreadCurrentUICulture;

            var version = StartupService.ReleaseData.FullVersion; // Proper version if using the build script

            // When no release version is set but a commit id is, the version becomes the first
            // eight characters of the commit id followed by the Version value in parentheses.
            if (string.IsNullOrEmpty(StartupService.ReleaseData.Version) && !string.IsNullOrEmpty(StartupService.ReleaseData.AppCommitId))
                version = $"{StartupService.ReleaseData.AppCommitId?.Substring(0, 8)} ({StartupService.ReleaseData.Version})";

            // The date is appended only when asked for and known, giving "<version> released
            // <short date>".
            if (StartupService.ReleaseData.Date != null && includeReleaseDate)
                return version + " released " + StartupService.ReleaseData.Date.Value.ToString("d", cultureInfo);

            return version;
        }

        public bool FirstStart
        {
            get
            {
                return firstStart;
            }
        }

        public IObservable<bool> ConfigUpdated => configUpdatedSubject.AsObservable();

        public IObservable<bool> LicenseNagRequested => licenseNagRequestedSubject.AsObservable();

        public IObservable<bool> LicenseActivated => licenseActivatedSubject.AsObservable();

        /// <summary>
        /// Picks the id built by the highest-numbered device id version; GetHardwareId fills
        /// version 1, so this is the version 1 id.
        /// </summary>
        public string CurrentHardwareId => GetHardwareId().Item2.OrderByDescending(x => x.Key).First().Value.HardwareId;

        /// <summary>
        /// Reads the license file on each access; null when no license file exists.
        /// </summary>
        public string? RecoverySecret => ReadLicense()?.RecoverySecret;

        /// <summary>
        /// Counts this start in the persisted startup count (not on appliances).
        /// </summary>
        public void IncrementStartupCount()
        {
            if (PlatformEnvironment.Current.IsBalena)
                return;

            try
            {
                // Read and increment are not atomic; a failure in either is swallowed and the
                // count stays as it was.
                var startupCount = ReadStartupCount();
                File.WriteAllText(StartupCountFile, JsonConvert.SerializeObject(new { Count = startupCount + 1 }));
            }
            catch
            {
                // The startup count is best effort only
            }
        }

        /// <summary>
        /// Requests the license nag once the app has been started at least three times without a valid license.
        /// </summary>
        public void EvaluateLicenseNag()
        {
            if (PlatformEnvironment.Current.IsBalena)
                return;

            if (startedAsSatellite)
                return;

            try
            {
                // ReadStartupCount turns a missing or corrupt file into 0, so the nag needs three
                // recorded starts and a license that fails validation.
                if (ReadStartupCount() >= 3 && !ValidateLicense().IsValid)
                    licenseNagRequestedSubject.OnNext(true);
            }
            catch
            {
                // The nag is best effort only
            }
        }

        /// <summary>
        /// Lives in the system folder next to the license file and certificates.
        /// </summary>
        private static string StartupCountFile => Path.Combine(DataFolder, "_system", "startup_count.json");

        /// <summary>
        /// Reads the persisted startup count, 0 when it is missing or unreadable.
        /// </summary>
        private static int ReadStartupCount()
        {
            try
            {
                if (!File.Exists(StartupCountFile))
                    return 0;

                // Deserialized as a string-to-int map, matching the anonymous Count object written
                // by IncrementStartupCount.
                var data = JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(StartupCountFile));
                return data?.GetValueOrDefault("Count") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        public bool HasLightingLicense { get; private set; } = false;

        public bool HasWhiteLabelLicense { get; private set; } = false;

        public bool HasDemoLicense { get; private set; } = false;

        public bool IsApplianceAssociated { get; private set; } = true;

        public HashSet<string> LicenseFeatures { get; private set; } = new HashSet<string>();

        /// <summary>
        /// A satellite never reports itself as basic, whatever its own license says.
        /// </summary>
        public bool IsBasicLicense
        {
            get
            {
                return basicLicense && !startedAsSatellite;
            }
        }        

        public IDictionary<string, string> DeviceTags { get; set; } = new Dictionary<string, string>();

        #region IConfigManager - config issues

        /// <summary>
        /// Empty rather than null before any issue has been recorded.
        /// </summary>
        public IReadOnlyList<ConfigIssue> ConfigIssues
        {
            get
            {
                return this.configIssues ?? [];
            }
        }

        /// <summary>
        /// Only Error and Critical issues count as serious; Warning, Info and Unknown do not.
        /// </summary>
        public bool HasSeriousConfigIssues
        {
            get
            {
                return ConfigIssues.Any(issue => issue.Severity == IssueSeverities.Error || issue.Severity == IssueSeverities.Critical);
            }
        }

        #endregion IConfigManager - config issues

        #region IConfigManager - host/output config persistence

        /// <summary>
        /// Returns null, not an empty string, when the file is missing or unreadable; read errors
        /// are logged and not rethrown.
        /// </summary>
        public string ReadHostConfigContent()
        {
            try
            {
                if (File.Exists(HostConfigFilename))
                {
                    return File.ReadAllText(HostConfigFilename);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to read host config");
            }
            return null!;
        }

        /// <summary>
        /// Loads the host config into the existing instance, applies demo and appliance host-name
        /// rules, validates, persists the config when legacy URLs were found, and re-derives
        /// license state from the cached token; with updateManagers the settings are also pushed
        /// into the managers.
        /// </summary>
        public void LoadHostConfig(bool updateManagers)
        {
            log.LogInformation("Host config file: {hostConfigFilename}", HostConfigFilename);

            var content = ReadHostConfigContent();

            var legacyHostUrls = false;
            var legacyMarketingUrl = false;
            try
            {
                // PopulateObject only mutates the fields present in the file - unset host config settings keep their defaults.
                if (!string.IsNullOrEmpty(content))
                {
                    // The legacy URL checks run only when the file had content, so a first start
                    // never triggers the rewrite below.
                    JsonConvert.PopulateObject(content, hostConfig, jsonSettings);
                    legacyHostUrls = ShortlinkUrlHelper.IsLegacyVbyIoSupportUrl(hostConfig.SupportUrl);
                    legacyMarketingUrl = ShortlinkUrlHelper.IsLegacyMarketingUrl(hostConfig.ProductUrl);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to read host config");
            }

            // A Main Unit address read from disk counts as verified, since it was saved as part of
            // an earlier commit or edit.
            verifiedMainUnitAddress = hostConfig.MainUnitAddress;

            if (ApplicationPaths.IsDemoMode)
            {
                // Demo builds hide the host name and the on-screen clock.
                hostConfig.DisplayHostName = false;
                hostConfig.HideOnScreenClock = true;
                log.LogInformation("Demo mode: hiding the host name and the on-screen clock");
            }

            log.LogTrace("Host config: {@hostConfig}", hostConfig);

            // All working folders are created on every load, so a changed folder setting exists
            // before anything writes to it.
            Directory.CreateDirectory(hostConfig.ConfigFolder);
            Directory.CreateDirectory(hostConfig.CueFolder);
            Directory.CreateDirectory(hostConfig.SoundFolder);
            Directory.CreateDirectory(hostConfig.ImageFolder);
            Directory.CreateDirectory(hostConfig.VisualizerFolder);
            Directory.CreateDirectory(hostConfig.TransferFolder);

            // Applies only on an appliance deployment with an override host name set.
            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.IsBalena && !string.IsNullOrEmpty(hostConfig.OverrideHostName))
            {
                // A machine name equal to the first seven characters of the device UUID is the
                // appliance's default name, so the override is cleared; any other machine name
                // becomes the override.
                if (Environment.MachineName == BalenaManager.GetDeviceUUID().Substring(0, 7))
                {
                    log.LogInformation("Resetting the override host name since this device is using the default name");
                    hostConfig.OverrideHostName = null;
                }
                else if (hostConfig.OverrideHostName != Environment.MachineName)
                {
                    log.LogInformation("Setting the override host name to {HostName}", Environment.MachineName);
                    hostConfig.OverrideHostName = Environment.MachineName;
                }
            }

            // Validation runs after the file, demo and host-name changes, so it checks the final
            // values.
            hostConfig.Validate(log);

            // Persist the migrated URLs so the next load reads the current hosts.
            if (legacyHostUrls || legacyMarketingUrl)
            {
                if (legacyHostUrls)
                    log.LogInformation("Migrated SupportUrl from shortlinks.example to {SupportUrl}", hostConfig.SupportUrl);
                if (legacyMarketingUrl)
                    log.LogInformation("Migrated ProductUrl from product-site.example to {ProductUrl}", hostConfig.ProductUrl);
                try
                {
                    // Writes the whole validated config, not just the URLs; a failure is logged
                    // and loading continues.
                    File.WriteAllText(HostConfigFilename, JsonConvert.SerializeObject(hostConfig, Formatting.Indented, jsonSettings));
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to persist migrated host URLs");
                }
            }

            // The license is re-validated on every host config load, so license flags and the
            // white-label state follow the token on disk.
            var licensePayload = ValidateLicense();
            SetLicense(licensePayload.Payload);
            // With no license file or no flag, the unit counts as associated.
            IsApplianceAssociated = ReadLicense()?.Associated ?? true;

            if (updateManagers)
            {
                UpdateManagers();
            }
        }

        /// <summary>
        /// Validates, serializes, writes only when the text differs from the file, and always
        /// raises ConfigUpdated; write failures are logged and rethrown.
        /// </summary>
        public void SaveHostConfig()
        {
            hostConfig.Validate(log);

            var currentContent = ReadHostConfigContent();
            var serializedContent = JsonConvert.SerializeObject(hostConfig, Formatting.Indented, jsonSettings);
            // The serialized text is adjusted using the configured and verified Main Unit
            // addresses before it is compared and written.
            serializedContent = VerifiedMainUnitAddress.ForFile(serializedContent, hostConfig.MainUnitAddress, verifiedMainUnitAddress);

            // The address we held a proof for is gone, so whatever was proven before no
            // longer belongs to what gets written, restarted into or redirected to.
            if (string.IsNullOrEmpty(hostConfig.MainUnitAddress))
                verifiedMainUnitAddress = null;

            try
            {
                // Skipping identical content avoids rewriting the file when nothing changed.
                if (serializedContent != currentContent)
                {
                    File.WriteAllText(HostConfigFilename, serializedContent);
                }

                // Raised even when nothing was written, so subscribers refresh after every save
                // call.
                configUpdatedSubject.OnNext(true);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to store host config");
                throw;
            }
        }

        /// <summary>
        /// Copies a caller's host config into the shared instance and applies it to the managers;
        /// it does not write the file, which SaveHostConfig does.
        /// </summary>
        public void UpdateHostConfig(HostConfig value)
        {
            value.Validate(log);

            // Round-tripping through JSON copies values onto the existing object, so every holder
            // of CurrentHostConfig sees the change without being handed a new instance.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(value, Formatting.Indented, jsonSettings), hostConfig, jsonSettings);

            // The white-label toggle may have changed here, while the license did not.
            PublishWhiteLabelState();

            UpdateManagers();
        }

        /// <summary>
        /// Like ReadHostConfigContent: null when the file is missing or unreadable.
        /// </summary>
        public string ReadOutputConfigContent()
        {
            try
            {
                if (File.Exists(OutputConfigFilename))
                {
                    return File.ReadAllText(OutputConfigFilename);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to read Output config");
            }
            return null!;
        }

        /// <summary>
        /// Loads the output config into the existing instance and validates it; the saved file is
        /// never rewritten here.
        /// </summary>
        public void LoadOutputConfig(bool updateOperationManager)
        {
            log.LogInformation("Output config file: {OutputConfigFilename}", OutputConfigFilename);

            var content = ReadOutputConfigContent();

            try
            {
                // PopulateObject only mutates the fields present in the file - unset output settings keep their defaults.
                if (!string.IsNullOrEmpty(content))
                {
                    // Parse errors are logged and the instance keeps whatever values it held
                    // before.
                    JsonConvert.PopulateObject(content, outputConfig, jsonSettings);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to read Output config");
            }

            log.LogTrace("Output config: {@OutputConfig}", outputConfig);

            // Runs even when the file was missing or unreadable, so defaults are validated too.
            outputConfig.Validate(log);

            if (updateOperationManager)
            {
                UpdateManagers();
            }
        }

        /// <summary>
        /// Same write-if-changed pattern as SaveHostConfig, but it does not raise ConfigUpdated.
        /// </summary>
        public void SaveOutputConfig()
        {
            outputConfig.Validate(log);

            var currentContent = ReadOutputConfigContent();
            var serializedContent = JsonConvert.SerializeObject(outputConfig, Formatting.Indented, jsonSettings);

            try
            {
                // Compares against the current file text, so an unchanged config causes no write.
                if (serializedContent != currentContent)
                {
                    File.WriteAllText(OutputConfigFilename, serializedContent);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to store Output config");
                throw;
            }
        }

        /// <summary>
        /// Copies the caller's output config into the shared instance through JSON, applies it to
        /// the managers, then updates the file player master dimmer.
        /// </summary>
        public void UpdateOutputConfig(OutputConfig value)
        {
            value.Validate(log);

            // Round-trip copy keeps the same OutputConfig instance that other code holds.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(value, Formatting.Indented, jsonSettings), outputConfig, jsonSettings);

            // Runs before the dimmer update; the dimmer is only set when a storage manager can be
            // resolved, using the server's current master dimmer or full level (1) when cues are
            // not dimmed.
            UpdateManagers();
            // Master dimmer on cues takes effect as it is saved, with the dimmer as it stands.
            if (services.GetService(typeof(IStorageManager)) is IStorageManager storageManager)
                portOperationManager.FilePlayerMasterDimmer = outputConfig.MasterDimmerAppliedToCues ? storageManager.CurrentServerState.MasterDimmer : 1d;
        }

        #endregion IConfigManager - host/output config persistence

        #region IConfigManager - managers

        /// <summary>
        /// Pushes every host and output setting into the running managers; needs ioManager to be
        /// set and may rebuild outputs when any are down.
        /// </summary>
        public void UpdateManagers()
        {
            // Assume all will be loaded on same thread!
            CultureInfo cultureInfo = hostConfig.CultureInfo;
            // Default cultures apply to threads created from now on, so the configured culture
            // drives formatting in later work.
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;

            portOperationManager.EndOfDataOperation = outputConfig.EndOfDataOperation;
            portOperationManager.MergeMode = outputConfig.MergeMode;
            portOperationManager.FixtureControlPriority = outputConfig.FixtureControlPriority;

            // Frequency in Hz becomes a period in milliseconds: 40 Hz gives 1000 / 40 = 25 ms, 30
            // Hz about 33.3 ms.
            portOperationManager.SetOutputPeriodMS(new Milliseconds(1000 / (double)outputConfig.OutputFrequency));

            var streamSettings = portOperationManager.StreamRouter;

            streamSettings.InputLossTimeoutMS = outputConfig.InputLossTimeoutMS;
            streamSettings.InputLossOperation = outputConfig.InputLossOperation;
            streamSettings.InputPriority = outputConfig.InputPriority;
            streamSettings.OverrideInputPriority = outputConfig.OverrideInputPriority;

            outputManager.SendPriority = outputConfig.SendPriority;
            outputManager.OptimizeSend = outputConfig.OptimizeSend;

            // Maps the config enum onto the output contract enum; a value not listed leaves the
            // output manager's current setting unchanged.
            switch (outputConfig.SerialPassthruFunction)
            {
                case OutputConfig.SerialPassthruFunctions.None:
                    outputManager.SerialPassthruFunction = JalneTec.WelvaLio.Contract.SerialPassthruFunctions.None;
                    break;
                case OutputConfig.SerialPassthruFunctions.FromAToB:
                    outputManager.SerialPassthruFunction = JalneTec.WelvaLio.Contract.SerialPassthruFunctions.FromAToB;
                    break;
                case OutputConfig.SerialPassthruFunctions.FromBToA:
                    outputManager.SerialPassthruFunction = JalneTec.WelvaLio.Contract.SerialPassthruFunctions.FromBToA;
                    break;
            }

            // Outputs are only rebuilt when at least one is not operational, so a settings change
            // with healthy outputs keeps the existing output instances.
            if (!outputManager.AllOutputsOperational)
            {
                InitializeOutputs();
            }

            ioManager.BacklightBrightness = hostConfig.BacklightBrightness;
            // Front LED brightness is stored as a percentage and passed as a fraction: 50 becomes
            // 0.5.
            ioManager.FrontPanelLedBrightness = hostConfig.FrontLedBrightness / 100f;
            ioManager.BacklightDuration1 = TimeSpan.FromSeconds(hostConfig.BacklightDurationSeconds1);
            ioManager.BacklightDuration2 = TimeSpan.FromSeconds(hostConfig.BacklightDurationSeconds2);

            sessionManager?.UpdateAdminLockDown();
            sessionManager?.UpdateCustomMenuOnly();

            // Re-emits the current operation status so listeners pick up the new settings.
            portOperationManager.OperationStatus.OnNextCurrent();
        }

        #endregion IConfigManager - managers

        #region IConfigManager - network/outputs

        /// <summary>
        /// Re-creates the network outputs when the bind address changed, or once when the bind address
        /// is unchanged but the network outputs are not operational.
        /// </summary>
        public bool ReconfigureIfNetworkChanged()
        {
            if (lastBindAddressFingerprint == null) // no InitializeOutputs has run yet - nothing to compare against
                return false;

            // Reads the current first bind address; the no-network issue is brought up to date
            // before any decision is made.
            var bindAddress = Utils.GetFirstBindAddress();
            var fingerprint = GetBindAddressFingerprint(bindAddress);
            UpdateNoNetworkConfigIssue(bindAddress.Address);
            // Same address, mask and MAC as the last initialization means no rebind is needed;
            // only the self-heal path below can rebuild.
            if (fingerprint == lastBindAddressFingerprint)
            {
                // Self-heal: with an unchanged bind address, re-create the outputs only when a
                // network output is reported non-operational.
                if (AnyNetworkOutputNotOperational(bindAddress.Address))
                {
                    if (networkRepairAttempted) // spam guard: don't tear outputs down on every event while the network stays down
                    {
                        log.LogDebug("Network output(s) still non-operational after repair attempt, waiting for a network change");
                        return false;
                    }

                    log.LogWarning("Network bind address unchanged but network output(s) are non-operational, re-initializing outputs");
                    // Example: the first event with an unchanged address and a down Art-Net output
                    // rebuilds once; later events return false until the outputs report
                    // operational (flag reset below) or the address changes.
                    networkRepairAttempted = true;
                    InitializeOutputs();
                    portOperationManager.OperationStatus.OnNextCurrent();

                    return true;
                }

                // Outputs are healthy again, so a future outage may trigger one more repair.
                networkRepairAttempted = false;
                log.LogDebug("Network change event with no effective bind address change, skipping reconfiguration");
                return false;
            }

            this.log.LogInformation("Network bind address changed to {IpAddress}, re-initializing outputs", bindAddress.Address);
            // A real address change always rebuilds and re-arms the one-shot repair.
            networkRepairAttempted = false;
            InitializeOutputs();
            portOperationManager.OperationStatus.OnNextCurrent();

            return true;
        }

        // True when a network output that needs a live network is not reported operational, i.e. work worth repairing.
        private bool AnyNetworkOutputNotOperational(IPAddress? bindIpAddress)
        {
            // Without an address, as a satellite, or without a lighting license no network outputs
            // exist, so nothing is reported as needing repair.
            if (bindIpAddress is null || startedAsSatellite || !HasLightingLicense)
                return false;

            // Checks only sACN, Art-Net, KiNet and TPM2.net; Sig-Net and virtual outputs are not
            // part of the repair decision.
            return !outputManager.IsOutputTypeOperational(StreamPortTypes.sACN)
                || !outputManager.IsOutputTypeOperational(StreamPortTypes.ArtNet)
                || !outputManager.IsOutputTypeOperational(StreamPortTypes.KiNet)
                || !outputManager.IsOutputTypeOperational(StreamPortTypes.TPM2net);
        }

        /// <summary>
        /// Joins address, subnet mask and hex MAC with "|", e.g. "address|mask|0011AABBCCDD", with
        /// an empty last field when no MAC is known; any change in one of the three counts as a
        /// network change.
        /// </summary>
        private static string GetBindAddressFingerprint((IPAddress? Address, IPAddress? SubnetMask, byte[]? MacAddress) bindAddress)
            => $"{bindAddress.Address}|{bindAddress.SubnetMask}|{(bindAddress.MacAddress is null ? string.Empty : Convert.ToHexString(bindAddress.MacAddress))}";

        /// <summary>
        /// Rebuilds every output; the first run only creates them, while later runs also re-apply
        /// output mappings in the background, and every run re-attaches the timecode clock.
        /// </summary>
        public void InitializeOutputs()
        {
            // The first initialization has no fingerprint yet; only a re-bind refreshes the output mappings.
            var isRebind = lastBindAddressFingerprint != null;
            // Held for the whole rebuild so a serial hotplug reconcile cannot add or remove serial
            // outputs halfway through.
            lock (serialOutputsLock)
            {
                // Don't flow this caller's execution context into the outputs created here.
                // Serialized against the serial-hotplug reconcile.
                if (ExecutionContext.IsFlowSuppressed())
                {
                    InitializeOutputsCore();
                }
                else
                {
                    // SuppressFlow throws when flow is already suppressed, which is why the
                    // already-suppressed case calls the core directly.
                    using (ExecutionContext.SuppressFlow())
                    {
                        InitializeOutputsCore();
                    }
                }
            }

            // The re-init replaced the output instances, so re-apply the output mappings.
            if (isRebind)
                RefreshOutputMappingsAfterRebuild();

            // Re-attach the timecode clock to the (re)created outputs.
            AttachTimecodeClock();
        }

        /// <summary>
        /// Optional service; without a timecode clock registered, nothing is attached.
        /// </summary>
        private void AttachTimecodeClock()
        {
            if (services.GetService(typeof(ITimecodeClock)) is ITimecodeClock timecodeClock)
                timecodeClock.AttachToOutputs();
        }

        /// <summary>
        /// Runs after a rebuild because the new output instances lack the mappings and routing the
        /// storage manager applied to the old ones.
        /// </summary>
        private void RefreshOutputMappingsAfterRebuild()
        {
            // Runs in the background and returns immediately; errors are logged, never surfaced to
            // the caller.
            _ = Task.Run(async () => // fire and forget: must not block the rebuild
            {
                try
                {
                    if (services.GetService(typeof(IStorageManager)) is not IStorageManager storageManager)
                    {
                        log.LogWarning("Unable to refresh output mappings after rebuilding the outputs: no storage manager");
                        return;
                    }

                    // Mappings are refreshed before routing is applied, and each awaited step
                    // finishes before the next starts.
                    await storageManager.RefreshOutputMappings();
                    await storageManager.ApplyRoutingConfig();
                    log.LogInformation("Re-applied output mappings after rebuilding the outputs");
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to re-apply output mappings after rebuilding the outputs: {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Disposes all outputs and any beacon, then creates outputs according to role, license and
        /// bind address; each protocol is created separately so one failure does not stop the rest.
        /// </summary>
        private void InitializeOutputsCore()
        {
            var bindAddress = Utils.GetFirstBindAddress();
            // Recorded before any early return, so satellite and unlicensed runs still count as
            // initialized.
            lastBindAddressFingerprint = GetBindAddressFingerprint(bindAddress);
            // Every output is disposed first, including serial ones, which SetUsbSerial recreates
            // below.
            outputManager.DisposeAllOutputs();

            // Dispose unconditionally so a removed interface can never leave a stale beacon behind.
            signetBeacon?.Dispose();
            signetBeacon = null;

            // A satellite skips network outputs entirely, so any stale port-conflict issues are
            // cleared first.
            if (startedAsSatellite)
            {
                // Satellites only open the I/O module (no network outputs).
                foreach (var code in outputPortConflicts.Clear())
                    RemoveConfigIssue(code);

                try
                {
                    log.LogDebug("Opening the I/O module for its digital inputs and outputs only (Satellite Unit)");
                    // The serial streams are created with output disabled on a satellite (see
                    // TryInitUsbSerial), so only the module's I/O side is used.
                    SetUsbSerial();
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to open the I/O module: {Message}", ex.Message);
                }

                return;
            }

            // Without a lighting license nothing is streamed.
            if (!HasLightingLicense)
            {
                // Unlicensed units get no outputs at all, not even serial ones.
                foreach (var code in outputPortConflicts.Clear())
                    RemoveConfigIssue(code);

                return;
            }

            // Create Network interfaces
            if (bindAddress.Address == null)
            {
                // Adapter details are only logged here to help diagnose why no bind address was
                // found.
                foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    log.LogDebug("Available adapter: {AdapterName} - {AdapterDescription}, Type: {AdapterType}", adapter.Name, adapter.Description, adapter.NetworkInterfaceType);
                }
            }

            log.LogInformation("Binding to IP {IpAddress}", bindAddress.Address);

            // Network outputs need a local address to bind to; without one only the serial outputs
            // below are created.
            if (bindAddress.Address != null)
            {
                // Bind stream senders to localAddress
                var localAddress = bindAddress.Address!;

                // The sACN source id and full source name come from the host config, so changing
                // them takes effect on the next rebuild.
                TryCreateNetworkOutput("sACN", SacnPort, () => outputManager.SetOutput(
                    new AcnStream(loggerFactory, hostConfig.AcnSourceId, FullAcnSourceName, localAddress, outputConfig.SendPriority, bindAddress.MacAddress, 3, SacnPort)));

                TryCreateNetworkOutput("Art-Net", ArtNetPort, () =>
                {
                    var artNetStream = new ArtNetStream(loggerFactory, localAddress, bindAddress.SubnetMask, DeviceNameId, $"{ProductName} {DeviceNameId}", bindAddress.MacAddress, 3, ArtNetPort, $"{ProductName} {GetCurrentVersion(false)}");
                    // Replacing the subscription keeps only one Art-Net identify handler; the
                    // previous stream was disposed above.
                    artNetIdentifySubscription?.Dispose();
                    // An Art-Net identify request toggles the I/O module's blink; nothing happens
                    // while no I/O manager is set.
                    artNetIdentifySubscription = artNetStream.IdentifyRequests.Subscribe(on =>
                    {
                        log.LogInformation("Identify {State} requested over Art-Net", on ? "on" : "off");
                        ioManager?.SetBlink(on);
                    });
                    outputManager.SetOutput(artNetStream);
                });

                TryCreateNetworkOutput("KiNet", KiNetPort, () => outputManager.SetOutput(
                    new KiNetStream(loggerFactory, localAddress, bindAddress.SubnetMask, bindAddress.MacAddress, 3)));

                TryCreateNetworkOutput("TPM2.net", Tpm2NetPort, () => outputManager.SetOutput(
                    new Tpm2NetStream(loggerFactory, localAddress, bindAddress.MacAddress)));

                // Sig-Net is created only when its feature is enabled in the host config.
                if (SigNetFeature.IsEnabled(CurrentHostConfig))
                    CreateSigNetOutput(localAddress, bindAddress.MacAddress);

                // Create output for any virtual protocols
                try
                {
                    // Plugin registrations may repeat a port type name; one virtual output is
                    // created per distinct name, compared case-insensitively.
                    foreach (var registration in outputManager.ListVirtualProtocols().Select(x => x.PortTypeName).Distinct(StringComparer.OrdinalIgnoreCase))
                    {
                        log.LogDebug("Creating Virtual output for plugin port type {PortTypeName}", registration);
                        outputManager.SetOutput(new VirtualStream(loggerFactory, StreamPortTypes.Virtual, registration));
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to create output: {Message}", ex.Message);
                }
            }
            else
            {
                // No address means no network outputs, so conflicts from an earlier run no longer
                // apply.
                foreach (var code in outputPortConflicts.Clear())
                    RemoveConfigIssue(code);
            }

            // Create any USB devices
            try
            {
                log.LogDebug("Creating USB Serial output");
                // Serial outputs are created for licensed non-satellite units with or without a
                // network.
                SetUsbSerial();
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to create output: {Message}", ex.Message);
            }

            foreach (var output in outputManager.ListOutputs())
            {
                log.LogInformation("Output: {OutputInstanceId} - {OutputDescription}", output.OutputInstanceId, output.Description);
            }

            // Virtual outputs are set up after every other output exists.
            outputManager.SetupVirtualOutputs();
        }

        /// <summary>
        /// Creates the Sig-Net output for an onboarded deployment, or beacons while it is not onboarded yet.
        /// </summary>
        private void CreateSigNetOutput(IPAddress localAddress, byte[]? macAddress)
        {
            try
            {
                // The state store is created once and then reused across rebuilds.
                var signetStore = GetSigNetState();

                // The previous keys are disposed before loading, so each rebuild holds one key
                // set.
                signetKeys?.Dispose();
                signetKeys = signetStore.LoadKeys();

                // No keys means not onboarded: only a beacon is created and the Sig-Net output is
                // skipped.
                if (signetKeys is null)
                {
                    log.LogInformation("Sig-Net not onboarded, beaconing as {Tuid}", signetStore.Tuid);
                    // The beacon is disposed on the next rebuild in InitializeOutputsCore.
                    signetBeacon = new SigNetBeacon(signetStore.Tuid, BuildSigNetDeviceInfo(), localAddress, SigNetPort);
                    return;
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to load the Sig-Net state: {Message}", ex.Message);
                return;
            }

            // Captured into locals so the creation lambda uses exactly the keys and identity
            // loaded in this run.
            var keys = signetKeys;
            var state = GetSigNetState();
            var tuid = state.Tuid;
            var deviceInfo = BuildSigNetDeviceInfo();

            // A missing MAC is replaced by six zero bytes; port conflicts are reported like the
            // other protocols.
            TryCreateNetworkOutput("Sig-Net", SigNetPort, () => outputManager.SetOutput(new SigNetStream(
                loggerFactory, keys, tuid, deviceInfo, state,
                localAddress, outputConfig.SendPriority, macAddress ?? new byte[6],
                CurrentHostConfig.SigNetScope, 3, SigNetPort)));
        }

        /// <summary>
        /// The device identity the beacon and the Sig-Net output announce: the possibly
        /// white-labelled product name, the device name and the current version, as a receiver and
        /// control receiver.
        /// </summary>
        private SigNetDeviceInfo BuildSigNetDeviceInfo()
            => new SigNetDeviceInfo(SoemCode.Create(1860, SigNetProductVariant), ProductName, DeviceNameId)
            {
                FirmwareVersion = GetCurrentVersion(false),
                Roles = SigNetRoles.Receiver | SigNetRoles.ControlReceiver
            };

        private SigNetStateStore GetSigNetState()
        {
            // Created on first use and cached; protected data goes through a data protection
            // provider whose keys are kept under the system folder.
            return signetState ??= new SigNetStateStore(
                hostConfig.ConfigFolder, log, CurrentHardwareId, PlatformEnvironment.Current.IsBalena,
                null,
                DataProtectionProvider.Create(
                    new DirectoryInfo(Path.Combine(DataFolder, "_system", "DataProtection")),
                    builder => builder.SetApplicationName("RalriTia")));
        }

        /// <summary>
        /// When the feature is off the status reports disabled, not onboarded, no TUID and session
        /// 0, without creating the state store.
        /// </summary>
        public SigNetStatus GetSigNetStatus()
        {
            if (!SigNetFeature.IsEnabled(CurrentHostConfig))
                return new SigNetStatus(false, false, null, 0, CurrentHostConfig.SigNetScope);

            var state = GetSigNetState();
            return new SigNetStatus(true, state.IsOnboarded, state.Tuid.ToString(), state.LoadSessionId(), CurrentHostConfig.SigNetScope);
        }

        /// <summary>
        /// Returns null on success and a user-facing message on failure.
        /// </summary>
        public string OnboardSigNet(string passphrase)
        {
            // Sig-Net is off while the experimental flag is.
            if (!SigNetFeature.IsEnabled(CurrentHostConfig))
                return "Sig-Net is an experimental feature: turn on Experimental Features in Settings > Advanced first.";

            // A null passphrase is validated as an empty string instead of being passed through.
            var result = GetSigNetState().Onboard(passphrase ?? string.Empty);
            if (result != PassphraseValidationResult.Valid)
                return PassphraseValidator.GetMessage(result);

            // Rebuilding replaces the beacon with a real Sig-Net output now that keys exist.
            InitializeOutputs();
            return null!;
        }

        /// <summary>
        /// Does nothing while the feature is off; otherwise removes onboarding and rebuilds so the
        /// unit falls back to beaconing.
        /// </summary>
        public void OffboardSigNet()
        {
            if (!SigNetFeature.IsEnabled(CurrentHostConfig))
                return;

            GetSigNetState().Offboard();
            InitializeOutputs();
        }

        /// <summary>
        /// Runs a single network output's creation, turning a UDP port bind conflict into a config issue
        /// that is cleared once the output can be created again.
        /// </summary>
        private void TryCreateNetworkOutput(string protocol, int port, Action create)
        {
            try
            {
                log.LogDebug("Creating {Protocol} output", protocol);
                create();

                // A successful create clears a conflict recorded on an earlier run, if any.
                var clearedCode = outputPortConflicts.Remove(protocol);
                if (clearedCode != null)
                {
                    log.LogInformation("{Protocol} output created, UDP port {Port} is available again; clearing the port-in-use issue", protocol, port);
                    RemoveConfigIssue(clearedCode);
                }
            }
            catch (Exception ex) when (OutputPortConflicts.IsPortInUse(ex))
            {
                // The first conflict for a protocol is logged as an error, repeats only at debug
                // level; the issue is re-added each time, replacing the earlier one with the same
                // code.
                if (outputPortConflicts.Add(protocol, port))
                    log.LogError(ex, "Failed to create {Protocol} output, UDP port {Port} is in use by another application: {Message}", protocol, port, ex.Message);
                else
                    log.LogDebug("{Protocol} output still unavailable, UDP port {Port} is in use by another application", protocol, port);

                // Other failures are only logged and produce no config issue.
                AddConfigIssue(OutputPortConflicts.BuildIssue(protocol, port));
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to create {Protocol} output: {Message}", protocol, ex.Message);
            }
        }

        /// <summary>
        /// Opens the configured serial port first, then optionally probes every other port, so the
        /// configured one gets its output before probing.
        /// </summary>
        private void SetUsbSerial()
        {
            // Captured before the config can be cleared below, so a configured port that failed to
            // open is skipped by the probe loop rather than tried twice.
            var configuredName = outputConfig.SerialPortName;
            if (!string.IsNullOrEmpty(outputConfig.SerialPortName))
            {
                // A configured port that does not open is dropped from the config, leaving the
                // probe free to pick a new one.
                if (!TryInitUsbSerial(outputConfig.SerialPortName))
                    outputConfig.SerialPortName = null;
            }

            var ports = ioManager.ListSerialPorts();
            // Records every listed port, internal ones included, as the baseline for the hotplug
            // reconcile.
            knownSerialPorts = ports.Select(x => x.PortName).ToHashSet(StringComparer.Ordinal);

            // Probing opens every other serial port; it can be turned off in the host config.
            if (!hostConfig.DisableSerialProbe)
            {
                // Every other port whose probe succeeds gets an output, but only the first success
                // while no port is configured becomes the configured port.
                foreach (var port in ports)
                {
                    if (port.PortName == configuredName)
                        continue;

                    log.LogDebug("Available serial port: {PortName} - {Description}", port.PortName, port.Description);

                    // Detection: the first device that answers a probe becomes the configured port.
                    if (TryInitUsbSerial(port.PortName) && outputConfig.SerialPortName == null)
                        outputConfig.SerialPortName = port.PortName;
                }
            }
        }

        /// <summary>
        /// Creates and registers a serial DMX stream; any failure to open or register returns
        /// false.
        /// </summary>
        private bool TryInitUsbSerial(string serialPortName)
        {
            try
            {
                // Output is disabled on a satellite, so the stream there is opened without sending
                // DMX.
                var stream = new DmxSerialStream(loggerFactory, serialPortName) { OutputEnabled = !startedAsSatellite };
                outputManager.SetOutput(stream);
                return true;
            }
            catch (Exception ex)
            {
                // The internal I/O-module port exists on every board; its absence is expected.
                if (serialPortName.StartsWith("/dev/ttyAMA", StringComparison.Ordinal))
                    log.LogInformation("No module on internal serial port {SerialPort}: {Message}", serialPortName, ex.Message);
                else
                    log.LogWarning("Failed to initialize USB Serial device on port {SerialPort}: {Message}", serialPortName, ex.Message);
            }

            // Reached only after a logged failure.
            return false;
        }

        /// <summary>
        /// Needs ioManager to be set.
        /// </summary>
        public Task<NetworkInterfaceSettings> GetNetworkInterfaceSettings() => ioManager.GetNetworkSettings();

        /// <summary>
        /// Opens the link to the configured Main Unit.
        /// </summary>
        public async Task<AuthenticationStatuses> ConnectToMainUnit()
        {
            // Accessing Value creates the transport on first use.
            var transport = connectionTransport.Value;
            // Connects to whatever address the host config holds now, which may not be saved or
            // verified yet.
            await transport.Connect(hostConfig.MainUnitAddress);

            // Wait until the result is known rather than polling for it.
            if (!await transport.WaitForVerdict(TimeSpan.FromSeconds(25)))
                return AuthenticationStatuses.UnableToConnect;

            return transport.AuthenticationStatus;
        }

        /// <summary>True when this process started as a Satellite Unit.</summary>
        public bool RunsAsSatellite => startedAsSatellite;

        /// <summary>
        /// What this unit can actually show: its own lighting license, or the Main Unit's when it
        /// runs as a Satellite Unit.
        /// </summary>
        public bool ShowsLighting
        {
            get
            {
                if (!startedAsSatellite)
                    return HasLightingLicense;

                // A satellite shows lighting only once the transport exists and reports that the
                // Main Unit has a lighting license.
                return connectionTransport.IsValueCreated && connectionTransport.Value.ServerHasLightingLicense;
            }
        }

        /// <inheritdoc />
        public bool RoutesToMainUnit => startedAsSatellite && hostConfig.IsSatellite;

        /// <inheritdoc />
        public LinkedUnitsRestartPending LinkedUnitsRestartPending =>
            startedAsSatellite == hostConfig.IsSatellite ? LinkedUnitsRestartPending.None :
            hostConfig.IsSatellite ? LinkedUnitsRestartPending.ToSatellite : LinkedUnitsRestartPending.ToStandalone;

        /// <summary>
        /// Warning about the connected Main Unit's version. Null when not connected or unknown.
        /// </summary>
        public string? MainUnitVersionWarning
            => connectionTransport.IsValueCreated && connectionTransport.Value.Connected.Value == true
                ? connectionTransport.Value.VersionWarning
                : null;

        /// <summary>
        /// Null when the transport was never created; otherwise its last recorded error, which may
        /// be null.
        /// </summary>
        public string? MainUnitLastError
            => connectionTransport.IsValueCreated ? connectionTransport.Value.LastError.Value : null;

        /// <inheritdoc />
        public string? MainUnitCommitError { get; private set; }

        /// <summary>
        /// Null means no connection was ever attempted in this process.
        /// </summary>
        public bool? MainUnitConnected
            => connectionTransport.IsValueCreated ? connectionTransport.Value.Connected.Value : null;

        public string? MainUnitWebUrl
            => connectionTransport.IsValueCreated ? connectionTransport.Value.MainUnitWebUrl : null;

        /// <summary>
        /// Drops the live Main Unit connection without changing any configured values.
        /// </summary>
        public Task DisconnectFromMainUnit()
            => connectionTransport.IsValueCreated ? connectionTransport.Value.Disconnect() : Task.CompletedTask;

        /// <summary>
        /// Delay before an appliance shuts down after its license file is removed.
        /// </summary>
        private const int RestartAfterLicenseRemovalSeconds = 5;

        #endregion IConfigManager - network/outputs

        #region IConfigManager - updates

        /// <summary>
        /// Verifies a newly configured Main Unit address and saves it, or reverts to the previous
        /// address; returns the resulting authentication status.
        /// </summary>
        public async Task<AuthenticationStatuses> CommitMainUnitAddress(string? previousServer)
        {
            // A satellite signs in here with its own admin PIN when the Main Unit is unreachable,
            // so refuse the change while that PIN is still the factory default.
            var selfLogin = hostConfig.IsSatellite;
            // The PIN check only applies when the config now names a Main Unit.
            if (selfLogin)
                selfLogin = await localOperations.Value.LocalAdminUsesDefaultPin();
            if (selfLogin)
            {
                // The rejected address is replaced by the previous one and saved before the error
                // is thrown, so the file never keeps it.
                hostConfig.MainUnitAddress = previousServer;
                SaveHostConfig();

                throw new UserFacingException(
                    "this unit's admin PIN is still the factory default. Set this unit's own admin PIN under Users first; it signs you in here when the Main Unit is unreachable");
            }

            // Cleared so a stale error from an earlier commit is not shown.
            MainUnitCommitError = null;
            // The three callbacks connect and record the last error when the Main Unit is
            // unreachable, mark the address verified and save it, and reconnect to the restored
            // previous address.
            var result = await MainUnitAddressCommit.Run(
                hostConfig,
                previousServer,
                async () =>
                {
                    var verdict = await ConnectToMainUnit();
                    if (!MainUnitAddressCommit.IsReachable(verdict))
                        MainUnitCommitError = MainUnitLastError;
                    return verdict;
                },
                () =>
                {
                    verifiedMainUnitAddress = hostConfig.MainUnitAddress;
                    SaveHostConfig();
                },
                async () =>
                {
                    var reverted = await ConnectToMainUnit();
                    log.LogInformation("Reconnected to previous Main Unit {Server}: {Status}", hostConfig.MainUnitAddress, reverted);
                });

            // Only a unit that started standalone and is now configured as a satellite
            // disconnects; a running satellite keeps its new link.
            if (!startedAsSatellite && hostConfig.IsSatellite && MainUnitAddressCommit.IsReachable(result))
            {
                // The switch to Satellite mode takes effect at the next restart; close the link until then.
                await DisconnectFromMainUnit();
                log.LogInformation("Main Unit {Server} verified ({Status}); this unit switches to Satellite mode at the next restart", hostConfig.MainUnitAddress, result);
            }

            return result;
        }

        #endregion IConfigManager - updates

        #region License

        /// <summary>
        /// Flattens a verified payload into one feature set: listed features, add-on codes and the
        /// base license code; a null payload yields an empty set.
        /// </summary>
        private void SetLicense(LicenseSignaturePayload? licensePayload)
        {
            HashSet<string> features = new HashSet<string>();
            if (licensePayload is not null)
            {
                log.LogInformation("Setting license features. Base={BaseLicense}, AddOns={AddOnLicense}, Features={Features}",
                    licensePayload.BaseLicenseCode,
                    string.Join(",", licensePayload.AddOns.Select(x => x.Code)),
                    string.Join(",", licensePayload.Features));

                foreach (string feature in licensePayload.Features)
                    features.Add(feature);

                foreach (var feature in licensePayload.AddOns)
                    features.Add(feature.Code);

                // The base license code becomes a feature as well, e.g. base "STANDARD" with
                // add-on "WHITELABEL" gives {"STANDARD", "WHITELABEL"} plus any listed features.
                features.Add(licensePayload.BaseLicenseCode);
            }
            SetLicense(features);
        }

        /// <summary>
        /// Derives the license flags from a feature set, replacing LicenseFeatures and publishing
        /// the white-label state.
        /// </summary>
        private void SetLicense(IEnumerable<string> features)
        {
            log.LogInformation("Setting license features = {Features}", string.Join(",", features));
            // Lighting is on by default and only a QSYS feature turns it off, so an empty feature
            // set still has lighting, but as a demo.
            HasLightingLicense = true;
            HasWhiteLabelLicense = false;

            // Every license is a demo license until its features prove otherwise.
            HasDemoLicense = true;

            // Used as the lookup set for every flag below, not only for white label.
            var whiteLabelAllowed = features.ToHashSet();

            if (whiteLabelAllowed.Contains("QSYS"))
                HasLightingLicense = false; // No local DMX

            if (whiteLabelAllowed.Contains("WHITELABEL"))
                HasWhiteLabelLicense = true;

            if (whiteLabelAllowed.Contains("STANDARD") || whiteLabelAllowed.Contains("BASIC") || whiteLabelAllowed.Contains("FULL"))
                HasDemoLicense = false;

            // STANDARD is left out of the visible features; with no tier feature "Unlicensed" is
            // added, so an empty set yields {"Unlicensed"}.
            LicenseFeatures = features.Where(f => f != "STANDARD").ToHashSet();

            if (HasDemoLicense)
                LicenseFeatures.Add("Unlicensed");

            // The basic tier is decided from the full set, STANDARD included.
            basicLicense = LicenseTiers.IsBasic(whiteLabelAllowed);

            log.LogInformation("Demo License: {DemoLicense}, Basic License: {BasicLicense}", HasDemoLicense, basicLicense);

            // Runs last so the published state reflects the new white-label license flag.
            PublishWhiteLabelState();
        }

        /// <summary>
        /// Reads the web server ports straight from the host config file before the config manager
        /// exists, falling back to 8000 and 8001.
        /// </summary>
        public static (int HttpPort, int HttpsPort) GetConfiguredWebServerPorts()
        {
            var httpPort = 8000;
            var httpsPort = 8001;

            try
            {
                // Reads from the settings folder under the data folder, independent of any loaded
                // host config.
                var hostConfigFile = Path.Combine(DataFolder, "settings", "host-config.json");
                if (File.Exists(hostConfigFile))
                {
                    var json = JObject.Parse(File.ReadAllText(hostConfigFile));
                    httpPort = json.Value<int?>("LocalHttpPort") ?? httpPort;
                    httpsPort = json.Value<int?>("LocalHttpsPort") ?? httpsPort;
                }
            }
            catch
            {
                // Running before host configuration is loaded; keep the shipped defaults.
            }

            // A value outside 1..65535 falls back to the default: 0 or 70000 become 8000 for HTTP.
            if (httpPort < 1 || httpPort > 65535)
                httpPort = 8000;

            if (httpsPort < 1 || httpsPort > 65535)
                httpsPort = 8001;

            return (httpPort, httpsPort);
        }

        /// <summary>
        /// Loads the system certificate and key pair from PEM files; null when either file is
        /// missing, and parse errors propagate.
        /// </summary>
        public static X509Certificate2? LoadSystemCertificate()
        {
            var certificatePath = Path.Combine(DataFolder, "_system", "ralritia.crt");
            var privateKeyPath = Path.Combine(DataFolder, "_system", "ralritia.key");
            if (File.Exists(certificatePath) && File.Exists(privateKeyPath))
            {
                // The PEM-loaded certificate is exported to PKCS#12 and re-imported, so the
                // returned certificate carries its private key in a form usable for TLS.
                using var certificateWithoutKey = X509Certificate2.CreateFromPemFile(certificatePath, privateKeyPath);
                // The temporary certificate is disposed on return, while the re-imported one is
                // handed to the caller.
                return X509CertificateLoader.LoadPkcs12(certificateWithoutKey.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.DefaultKeySet);
            }

            return null;
        }

        /// <summary>
        /// Returns the existing certificate when it loads, otherwise writes a new self-signed one
        /// and loads that; null when generation fails.
        /// </summary>
        public static X509Certificate2? LoadOrCreateSystemCertificate()
        {
            try
            {
                var certificate = LoadSystemCertificate();
                if (certificate != null)
                    return certificate;
            }
            catch (Exception ex)
            {
                // A certificate that fails to load is regenerated, overwriting the old files.
                Log.Debug(ex, "Unable to load existing system certificate, regenerating");
            }

            try
            {
                var certificateFolder = Path.Combine(DataFolder, "_system");
                var certificatePath = Path.Combine(certificateFolder, "ralritia.crt");
                var privateKeyPath = Path.Combine(certificateFolder, "ralritia.key");
                Directory.CreateDirectory(certificateFolder);

                // A 2048-bit RSA key signs a SHA-256 request whose subject is the machine name.
                using var rsa = RSA.Create(2048);
                var request = new CertificateRequest(
                    $"CN={Environment.MachineName}",
                    rsa,
                    HashAlgorithmName.SHA256,
                    RSASignaturePadding.Pkcs1);

                // Marked as an end-entity certificate for key encipherment and digital signatures,
                // with one enhanced key usage.
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature, false));
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                    new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") },
                    false));

                // Names covered: localhost, the machine name when it is a valid DNS name, and the
                // IPv4 and IPv6 loopback addresses.
                var sanBuilder = new SubjectAlternativeNameBuilder();
                sanBuilder.AddDnsName("localhost");
                try
                {
                    // Machine names that are not valid DNS names are left out instead of failing
                    // the whole certificate.
                    sanBuilder.AddDnsName(Environment.MachineName);
                }
                catch (ArgumentException ex)
                {
                    Log.Warning(ex, "Machine name {MachineName} is not a valid DNS name, omitting it from the certificate SAN", Environment.MachineName);
                }
                sanBuilder.AddIpAddress(IPAddress.Loopback);
                sanBuilder.AddIpAddress(IPAddress.IPv6Loopback);
                request.CertificateExtensions.Add(sanBuilder.Build());

                // Backdated by a day to tolerate clock skew; valid for ten years from that point.
                var notBefore = DateTimeOffset.UtcNow.AddDays(-1);
                var notAfter = notBefore.AddYears(10);

                using var selfSignedCertificate = request.CreateSelfSigned(notBefore, notAfter);

                File.WriteAllText(certificatePath, selfSignedCertificate.ExportCertificatePem());
                File.WriteAllText(privateKeyPath, rsa.ExportPkcs8PrivateKeyPem());

                // Reloaded from disk so the returned certificate is built the same way as on later
                // starts.
                return LoadSystemCertificate();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Unable to generate system certificate");
                return null;
            }
        }

        /// <summary>
        /// Only a Linux appliance has a known external storage mount point; every other platform
        /// returns null.
        /// </summary>
        public static string? GetExternalStorageMountPoint()
        {
            // Use RuntimeInformation to detect Windows, macOS, or other platforms
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // On Balena devices external storage is mounted under /mnt
                if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.IsBalena)
                {
                    return "/mnt";
                }
                return null;
            }
            return null;  // Return null for other platforms (e.g., Windows or macOS)
        }

        /// <summary>
        /// Builds versioned device ids: version 1 combines the machine name with platform hardware
        /// details. Returns the manager's default id, the per-version ids with their component
        /// values as tags, and the manager for validating ids.
        /// </summary>
        public static (string, Dictionary<int, LicenseDeviceId>, DeviceId.DeviceIdManager) GetHardwareId()
        {
            var result = new Dictionary<int, LicenseDeviceId>();
            DeviceId.DeviceIdBuilder? version1 = null;

            // The builder is captured so its components can be read back as tags after the id is
            // built.
            var deviceIdManager = new DeviceId.DeviceIdManager()
                .AddBuilder(1, builder =>
                {
                    version1 = builder;
                    builder.AddMachineName()
                           .OnWindows(windows => windows
                               .AddProcessorId()
                               .AddMotherboardSerialNumber())
                           .OnLinux(linux =>
                           {
                               // On an appliance the machine id is left out, so version 1 there
                               // relies on CPU info and motherboard serial.
                               if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.IsBalena)
                               {
                                   linux
                                   .AddMachineId();
                               }

                               linux
                               .AddCpuInfo()
                               .AddMotherboardSerialNumber();
                           })
                           .OnMac(mac => mac.AddPlatformSerialNumber());
                });

            // Each version's id, with the components it was made from as its tags.
            result[1] = new LicenseDeviceId
            {
                HardwareId = deviceIdManager.GetDeviceId(1),
                Tags = version1!.Components.ToDictionary(x => x.Key, x => x.Value.GetValue() ?? string.Empty)
            };

            // Item3 is the manager used to validate license hardware ids against every registered
            // version.
            return (deviceIdManager.GetDeviceId(), result, deviceIdManager);
        }


        /// <summary>
        /// The license file shares the system folder with the startup count and certificates.
        /// </summary>
        public string LicenseFolder => Path.Combine(ApplicationPaths.DataFolder, "_system");

        /// <summary>
        /// Returns null when no license file exists; malformed JSON throws here, unlike
        /// ValidateLicense, which catches it.
        /// </summary>
        public LicenseStoreData? ReadLicense()
        {
            Directory.CreateDirectory(LicenseFolder);
            var filename = Path.Combine(LicenseFolder, "license.slic");

            LicenseStoreData? licenseData = null;

            if (File.Exists(filename))
            {
                // The file holds the license store data as plain JSON, token included.
                licenseData = JsonConvert.DeserializeObject<LicenseStoreData>(File.ReadAllText(filename));
            }

            return licenseData;
        }

        /// <summary>
        /// Reads the license file and validates it.
        /// </summary>
        public (bool IsValid, LicenseSignaturePayload? Payload) ValidateLicense()
        {
            var licenseData = ReadLicense();
            return ValidateLicense(licenseData);
        }

        // HWID of the last logged mismatch, so repeated renewal polls don't log the same line every run.
        private string? lastWarnedLicenseHwid;

        /// <summary>
        /// Valid only when a token exists, verifies against the license public keys, and names a
        /// hardware id this device matches; every failure, exceptions included, returns invalid
        /// with no payload.
        /// </summary>
        private (bool IsValid, LicenseSignaturePayload? Payload) ValidateLicense(LicenseStoreData? licenseData)
        {
            try
            {
                log.LogDebug("Validate License");

                // A missing file or empty token is invalid without any log entry.
                if (licenseData is null || string.IsNullOrEmpty(licenseData.Token))
                    return (false, null);

                if (!JwtVerifier.TryVerify(licenseData.Token, LicensePublicKeys, out var payload, out var error))
                {
                    log.LogWarning("License token failed verification: {Error}", error);
                    return (false, null);
                }

                // The hardware id is checked against all id versions the manager knows, not only
                // the current one.
                if (!GetHardwareId().Item3.Validate(payload.HardwareId))
                {
                    // Logs a mismatch only when the hardware id differs from the last one warned
                    // about, so repeated polls with the same token stay quiet.
                    if (payload.HardwareId != lastWarnedLicenseHwid)
                    {
                        lastWarnedLicenseHwid = payload.HardwareId;
                        log.LogWarning("License token HWID {Hwid} does not match this device", payload.HardwareId);
                    }
                    return (false, null);
                }

                log.LogInformation("Valid license: tier={Tier}, features=[{Features}], addons=[{AddOns}]",
                    payload.BaseLicenseCode,
                    string.Join(",", payload.Features),
                    string.Join(",", payload.AddOns.Select(a => a.Code)));

                return (true, payload);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to validate license: {Message}", ex.Message);
                return (false, null);
            }
        }

        /// <summary>
        /// Fetches the license for this device, replaces or removes the cached file, re-applies the
        /// license flags and issues, and returns whether the token changed.
        /// </summary>
        public async Task<bool> UpdateLicenseOnline()
        {
            log.LogInformation("Updating license online");

            var currentLicenseData = ReadLicense();

            var hardwareDetails = GetHardwareId();
            // Uses the entry with the highest version number, the same one CurrentHardwareId
            // reports.
            var latestDetails = hardwareDetails.Item2.First(x => x.Key == hardwareDetails.Item2.Max(v => v.Key)).Value;

            // Attach the installed update channel to the device tags.
            if (services.GetService(typeof(IVelopackUpdateService)) is IVelopackUpdateService updateService && updateService.IsInstalled)
                latestDetails.Tags["chan"] = updateService.GetEffectiveChannel(hostConfig.ReleaseChannel);

            // The role provider is refreshed first so the request reports the current linked-unit
            // role, standalone when no provider exists.
            var roleProvider = services.GetService<LinkedUnitRoleProvider>();
            if (roleProvider != null)
                await roleProvider.RefreshAsync();

            // An unknown board is sent as null rather than as its enum name.
            var boardReading = services.GetService<IIoManager>()?.HardwareBoard ?? HardwareBoardTypes.Unknown;

            LicenseStoreData? licenseData = await webServiceClient.GetLicense(latestDetails.HardwareId, latestDetails.Tags, roleProvider?.Current ?? LinkedUnitRoleInfo.Standalone, HardwareProfile.Collect(DataFolder), boardReading == HardwareBoardTypes.Unknown ? null : boardReading.ToString());

            Directory.CreateDirectory(LicenseFolder);
            var filename = Path.Combine(LicenseFolder, "license.slic");

            // A returned license overwrites the cache; no license deletes an existing cache and,
            // on appliances, schedules a restart.
            if (licenseData != null)
            {
                await File.WriteAllTextAsync(filename, JsonConvert.SerializeObject(licenseData, Formatting.Indented));
            }
            else if (File.Exists(filename))
            {
                File.Delete(filename);
                log.LogInformation("Cloud returned no license for this device - removed local license cache");
                ScheduleRestartForLicenseRemoval();
            }

            // Validates what the service returned, not the file, so a null response sets the
            // license to an empty feature set.
            var (IsValid, Payload) = ValidateLicense(licenseData);
            SetLicense(Payload);
            IsApplianceAssociated = licenseData?.Associated ?? true;

            if (IsValid)
            {
                RemoveConfigIssue("NO_LICENSE");
            }
            else
            {
                RaiseNoLicenseIssue();
            }

            // Compares raw token strings; for example a token that appears where there was none
            // counts as changed.
            bool changed = !string.Equals(currentLicenseData?.Token, licenseData?.Token);

            // Subscribers are only told about a changed token that also validates.
            if (changed && IsValid)
            {
                licenseActivatedSubject.OnNext(true);
                log.LogInformation("License updated online - notifying subscribers");
            }
            // Returns true for any changed token, including one that was removed or failed
            // validation.
            return changed;
        }

        /// <summary>
        /// Deletes the cached license, resets the license state to unlicensed and raises the
        /// no-license issue; returns whether a file was removed.
        /// </summary>
        public bool ClearLicense()
        {
            Directory.CreateDirectory(LicenseFolder);
            var filename = Path.Combine(LicenseFolder, "license.slic");

            // The license state is reset even when no file existed, but a restart is only
            // scheduled when one was deleted.
            var removed = File.Exists(filename);
            if (removed)
            {
                File.Delete(filename);
                log.LogInformation("Local license cache deleted on portal request");
            }

            // An empty feature set leaves lighting on with demo status and features
            // {"Unlicensed"}.
            SetLicense([]);
            IsApplianceAssociated = true;
            RaiseNoLicenseIssue();

            if (removed)
            {
                ScheduleRestartForLicenseRemoval();
            }

            return removed;
        }

        /// <summary>
        /// Only appliances shut down automatically, after a five second delay in the background;
        /// elsewhere the need to restart is only logged.
        /// </summary>
        private void ScheduleRestartForLicenseRemoval()
        {
            if (!PlatformEnvironment.Current.IsBalena)
            {
                log.LogInformation("License removed - restart the app to fully apply (auto-restart only runs on appliances).");
                return;
            }

            log.LogInformation("License removed - restarting the app in {Delay}s to reload clean state", RestartAfterLicenseRemovalSeconds);
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(RestartAfterLicenseRemovalSeconds));
                    // Resolved after the delay; without a lifetime control the restart is skipped
                    // with a warning.
                    var lifetimeControl = services.GetService(typeof(ILifetimeControl)) as ILifetimeControl;
                    if (lifetimeControl == null)
                    {
                        log.LogWarning("Cannot auto-restart after license removal - ILifetimeControl unavailable");
                        return;
                    }
                    lifetimeControl.Shutdown("license removed, restarting to reload clean state");
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to restart the app after license removal");
                }
            });
        }
        #endregion License
        /// <summary>
        /// Satellites never carry the no-license issue; any existing one is removed instead.
        /// </summary>
        public void RaiseNoLicenseIssue()
        {
            if (startedAsSatellite)
            {
                RemoveConfigIssue("NO_LICENSE");
                return;
            }

            // A warning, not an error, so it does not count as a serious config issue; its link
            // carries this device's hardware id.
            AddConfigIssue(new ConfigIssue("NO_LICENSE", "No active license", "This device is not licensed. Register for a free demo license to keep using it.", IssueSeverities.Warning)
            {
                Url = ShortlinkUrlHelper.BuildShortlinkUrl("r/register", CurrentHardwareId, "web"),
            });
        }

        /// <summary>
        /// Falls back to a fixed name when the product name is empty and strips spaces otherwise,
        /// e.g. "Stage Box" gives "StageBox".
        /// </summary>
        public string GetProductFileName()
        {
            if (string.IsNullOrEmpty(ProductName))
                return "RalriTia";

            return ProductName.Replace(" ", "");
        }

        #region Config issues

        /// <summary>
        /// Replaces the whole issue list: the caller's issues plus no-network, port conflicts,
        /// failed output tests, offline monitored devices and a possible macOS Local Network issue;
        /// issues added earlier and not passed in are dropped.
        /// </summary>
        public async Task SetConfigIssues(IList<ConfigIssue> configIssues)
        {
            // Copied so the caller's list is not modified.
            var issues = configIssues.ToList();

            var bindIpAddress = Utils.GetFirstBindAddress().Address;
            // Severity depends on whether network outputs are configured, through NetworkRequired.
            if (bindIpAddress == null)
                issues.Add(BuildNoNetworkIssue(NetworkRequired));

            // Port conflicts from the last output rebuild are carried into the new list.
            issues.AddRange(outputPortConflicts.Issues);

            // Outputs that failed with a transient network error, re-checked later by the
            // self-heal task.
            var transientFailures = new List<StreamPortInfo>();
            foreach (var output in outputManager.ListOutputs())
            {
                log.LogDebug("Testing output {PortType}", output.PortType);
                var testWatch = Stopwatch.StartNew();
                // Outputs are tested one after another, so a slow retrying output delays the rest.
                var error = await TestOutputWithRetry(output, OutputTestAttempts, OutputTestRetryDelayMs);
                log.LogDebug("Output {PortType} test completed in {TestDuration:N0} ms", output.PortType, testWatch.ElapsedMilliseconds);

                if (error != null)
                {
                    log.LogWarning(error, "Port {PortType} failed test: {Message}", output.PortType, error.Message);
                    issues.Add(new ConfigIssue
                    {
                        Code = OutputErrorCode(output),
                        Name = $"Output {output.Description} operational",
                        ErrorDescription = $"Error when testing the output port for {output.Description}: {error.Message}",
                        Severity = IssueSeverities.Critical
                    });

                    // Unreachable networks may recover by themselves, so these get re-checked later
                    if (IsTransientNetworkError(error))
                        transientFailures.Add(output);
                }
            }

            try
            {
                // Monitoring is optional; errors while reading devices only log a warning.
                var monitorService = deviceMonitorService.Value;
                if (monitorService != null)
                {
                    foreach (var device in monitorService.MonitoredDevices)
                    {
                        // Only enabled devices that are offline raise an issue; the location is
                        // the IP address, else the device path, else nothing.
                        if (device.Enabled && device.Status == PeripheralDeviceStatuses.Offline)
                        {
                            var lastSeen = device.LastSeenUtc.HasValue ? device.LastSeenUtc.Value.ToString("g") : "never";
                            var location = !string.IsNullOrEmpty(device.IPAddress) ? $" ({device.IPAddress})" : !string.IsNullOrEmpty(device.DevicePath) ? $" ({device.DevicePath})" : string.Empty;

                            issues.Add(new ConfigIssue
                            {
                                Code = "DEVICE_OFFLINE_" + device.DeviceKey,
                                Name = "Device Offline: " + device.Name,
                                ErrorDescription = $"{device.Name}{location} has not responded since {lastSeen}",
                                Severity = IssueSeverities.Error
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Error checking monitored devices for config issues");
            }

            // On macOS an unreachable network with an address that is up means Local Network access is turned off
            var localNetworkBlocked = transientFailures.Count > 0 && bindIpAddress != null && OperatingSystem.IsMacOS();
            // Requires a transient failure while the unit has an address, and only on macOS.
            if (localNetworkBlocked)
            {
                log.LogWarning("Network outputs have no route to send on although {IpAddress} is up, macOS Local Network access is likely turned off for this app", bindIpAddress);
                issues.Add(BuildLocalNetworkAccessIssue(ProductName));
            }

            // Published before the self-heal starts so the UI shows failures right away.
            this.configIssues = OrderIssues(issues);
            configUpdatedSubject.OnNext(true);

            // Self-heal runs only for transient failures; other test failures stay until the next
            // full check.
            if (transientFailures.Count > 0)
                ScheduleOutputSelfHeal(transientFailures, localNetworkBlocked);
        }

        /// <summary>
        /// A blank product name falls back to the stock product name in the message text.
        /// </summary>
        internal static ConfigIssue BuildLocalNetworkAccessIssue(string productName)
        {
            var name = string.IsNullOrWhiteSpace(productName) ? "DMX Core 100" : productName;

            return new ConfigIssue
            {
                Code = LocalNetworkAccessIssueCode,
                Name = "Local Network Access Blocked",
                ErrorDescription = $"macOS is not letting {name} send to the local network, so no lighting data reaches your devices. Open System Settings > Privacy & Security > Local Network and turn on {name}. Output starts within a minute, without a restart.",
                Severity = IssueSeverities.Critical
            };
        }

        private static string OutputErrorCode(StreamPortInfo output) => OutputErrorCode(output.PortType);

        /// <summary>
        /// One code per port type, so repeated failures of the same type replace rather than pile
        /// up.
        /// </summary>
        private static string OutputErrorCode(StreamPortTypes portType) => $"OUTPUT_ERROR_{portType}";

        /// <summary>
        /// Walks the inner exception chain, so a wrapped socket error with a network-down,
        /// network-unreachable, host-down or host-unreachable code still counts as transient.
        /// </summary>
        private static bool IsTransientNetworkError(Exception ex)
        {
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (current is SocketException { SocketErrorCode: SocketError.NetworkDown or SocketError.NetworkUnreachable or SocketError.HostDown or SocketError.HostUnreachable })
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null on success or when the output no longer exists, otherwise the last error;
        /// only transient errors are retried.
        /// </summary>
        private async Task<Exception?> TestOutputWithRetry(StreamPortInfo output, int attempts, int delayMs)
        {
            Exception? lastError = null;

            for (int attempt = 1; attempt <= attempts; attempt++)
            {
                try
                {
                    // The output is looked up again on each attempt, since it may be removed
                    // between tries.
                    var stream = outputManager.GetOutput(output.OutputInstanceId);
                    if (stream == null)
                        return null;

                    await stream.TestPort();
                    return null;
                }
                catch (Exception ex)
                {
                    lastError = ex;
                    // A non-transient error stops at once; with 3 attempts and 300 ms delay a
                    // persistent transient error costs three tests and 600 ms of waiting.
                    if (!IsTransientNetworkError(ex) || attempt == attempts)
                        break;

                    log.LogDebug("Output {PortType} test failed (attempt {Attempt}/{Attempts}): {Message}; retrying in {DelayMs}ms", output.PortType, attempt, attempts, ex.Message, delayMs);
                    await Task.Delay(delayMs);
                }
            }

            return lastError;
        }

        /// <summary>
        /// Re-tests failed port types in the background and clears each recovered port's issue, and
        /// the Local Network issue on the first recovery.
        /// </summary>
        private void ScheduleOutputSelfHeal(IReadOnlyList<StreamPortInfo> outputs, bool localNetworkBlocked)
        {
            // Works on port types, not instances, so an output rebuilt in the meantime is still
            // re-tested through its current instance.
            var pending = outputs.Select(x => x.PortType).Distinct().ToList();
            log.LogInformation("Scheduling output self-heal re-check for {Count} port(s): {Ports}", pending.Count, string.Join(", ", pending));

            _ = Task.Run(async () =>
            {
                // The fast window starts when the task starts: about twelve checks at 5 s in the
                // first 60 s.
                var fastUntil = DateTime.UtcNow.AddSeconds(OutputTestSelfHealDurationSeconds);

                while (pending.Count > 0)
                {
                    // After the window the loop continues at 30 s only while Local Network access
                    // is still considered blocked; otherwise it ends with failures left standing.
                    var fast = DateTime.UtcNow < fastUntil;

                    // After the fast window only a blocked Local Network access keeps being re-checked, at a slower pace
                    if (!fast && !localNetworkBlocked)
                        break;

                    await Task.Delay(TimeSpan.FromSeconds(fast ? OutputTestSelfHealIntervalSeconds : OutputTestSlowSelfHealIntervalSeconds));

                    // Iterates backwards so removing an entry does not shift ones yet to be
                    // checked.
                    for (int i = pending.Count - 1; i >= 0; i--)
                    {
                        var portType = pending[i];
                        try
                        {
                            var info = outputManager.ListOutputs().FirstOrDefault(x => x.PortType == portType);
                            var stream = info == null ? null : outputManager.GetOutput(info.OutputInstanceId);
                            // An output type that no longer exists is dropped without clearing its
                            // issue.
                            if (stream == null)
                            {
                                pending.RemoveAt(i);
                                continue;
                            }

                            await stream.TestPort();

                            log.LogInformation("Output {PortType} recovered; clearing config issue", portType);
                            RemoveConfigIssue(OutputErrorCode(portType));
                            pending.RemoveAt(i);

                            // The first recovery clears the Local Network issue, which also ends
                            // the slow re-check phase.
                            if (localNetworkBlocked)
                            {
                                log.LogInformation("Network outputs can send again, clearing the Local Network access issue");
                                RemoveConfigIssue(LocalNetworkAccessIssueCode);
                                localNetworkBlocked = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            log.LogDebug("Output {PortType} still failing self-heal re-check: {Message}", portType, ex.Message);
                        }
                    }
                }

                if (pending.Count > 0)
                    log.LogInformation("Output self-heal window elapsed; {Count} port(s) still reporting an error", pending.Count);
            });
        }

        // A satellite always needs the network; otherwise only when network outputs are (or may be) configured.
        private bool NetworkRequired => startedAsSatellite || networkOutputsConfigured != false;

        /// <summary>
        /// A missing network is only a warning when nothing needs it and critical otherwise; both
        /// use the same code, so one replaces the other.
        /// </summary>
        internal static ConfigIssue BuildNoNetworkIssue(bool networkRequired)
        {
            if (!networkRequired)
            {
                return new ConfigIssue
                {
                    Code = NoNetworkIssueCode,
                    Name = "No Network Connection",
                    ErrorDescription = "Not connected to a network. The unit works standalone with its DMX outputs; connect a network to use the web UI, network outputs and remote control.",
                    Severity = IssueSeverities.Warning
                };
            }

            return new ConfigIssue
            {
                Code = NoNetworkIssueCode,
                Name = "No Network Interface",
                ErrorDescription = "No network interface with a valid IP address was found. This is required for network communication and streaming. Please check your network settings.",
                Severity = IssueSeverities.Critical
            };
        }

        /// <summary>
        /// Records whether network outputs are configured and re-rates an existing no-network issue
        /// to match.
        /// </summary>
        public void SetNetworkOutputsConfigured(bool configured)
        {
            // Repeated calls with the same value do nothing.
            if (networkOutputsConfigured == configured)
                return;

            networkOutputsConfigured = configured;

            // Re-raise a standing no-network issue with the matching severity
            var hasNoNetworkIssue = configIssues?.Any(x => string.Equals(x.Code, NoNetworkIssueCode, StringComparison.OrdinalIgnoreCase)) ?? false;
            // Only re-raises when the issue already exists; it never creates a no-network issue.
            if (hasNoNetworkIssue)
                AddConfigIssue(BuildNoNetworkIssue(NetworkRequired));
        }

        /// <summary>
        /// Adds the no-network issue when there is no address and it is missing; removes it once an
        /// address appears.
        /// </summary>
        private void UpdateNoNetworkConfigIssue(IPAddress? bindAddress)
        {
            var hasNoNetworkIssue = configIssues?.Any(x => string.Equals(x.Code, NoNetworkIssueCode, StringComparison.OrdinalIgnoreCase)) ?? false;

            if (bindAddress == null)
            {
                if (!hasNoNetworkIssue)
                    AddConfigIssue(BuildNoNetworkIssue(NetworkRequired));

                return;
            }

            if (hasNoNetworkIssue)
            {
                log.LogInformation("Network address {IpAddress} is available now; clearing the no-network issue", bindAddress);
                RemoveConfigIssue(NoNetworkIssueCode);
            }
        }

        /// <summary>
        /// Adds or replaces an issue by code and republishes; a null issue is ignored.
        /// </summary>
        public void AddConfigIssue(ConfigIssue configIssue)
        {
            // Logging below is skipped when an issue with the same code, severity and description
            // already exists, but the list is still rebuilt and ConfigUpdated still fires.
            if (configIssue == null)
                return;

            var current = configIssues ?? [];

            // Only log an issue when it is new or has changed
            if (!current.Any(x => x.Code == configIssue.Code && x.Severity == configIssue.Severity && x.ErrorDescription == configIssue.ErrorDescription))
            {
                if (configIssue.Severity == IssueSeverities.Error || configIssue.Severity == IssueSeverities.Critical)
                    log.LogWarning("Config issue [{Code}] {Name}: {Description}", configIssue.Code, configIssue.Name, configIssue.ErrorDescription);
                else
                    log.LogInformation("Config issue [{Code}] {Name}: {Description}", configIssue.Code, configIssue.Name, configIssue.ErrorDescription);
            }

            // Existing issues with the same code, compared case-sensitively, are replaced by the
            // new one.
            configIssues = OrderIssues(current.Where(x => x.Code != configIssue.Code).Append(configIssue));
            configUpdatedSubject.OnNext(true);
        }

        /// <summary>
        /// Removes every issue whose code matches ignoring case; blank codes are ignored, and
        /// ConfigUpdated fires even when nothing matched.
        /// </summary>
        public void RemoveConfigIssue(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                return;

            var current = configIssues ?? [];
            configIssues = OrderIssues(current.Where(x => !string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase)));
            configUpdatedSubject.OnNext(true);
        }

        // Most severe issues first
        private static IReadOnlyList<ConfigIssue> OrderIssues(IEnumerable<ConfigIssue> issues)
        {
            // OrderBy is stable, so issues of equal severity keep their order, e.g. [Warning A,
            // Critical B, Warning C] becomes [Critical B, Warning A, Warning C]; unknown enum
            // values go last.
            return issues.OrderBy(issue => issue.Severity switch
            {
                IssueSeverities.Critical => 0,
                IssueSeverities.Error => 1,
                IssueSeverities.Unknown => 2,
                IssueSeverities.Warning => 3,
                IssueSeverities.Info => 4,
                _ => int.MaxValue
            }).ToList();
        }

        #endregion Config issues

        #region Serial hotplug

        /// <summary>
        /// Settle time after a USB serial device change before the serial outputs are reconciled,
        /// so a burst of plug events collapses into one reconcile.
        /// </summary>
        private static readonly TimeSpan SerialSettleDelay = TimeSpan.FromSeconds(1.5);

        /// <summary>
        /// Disposes any earlier wiring first, so only the latest I/O manager's plug events trigger
        /// reconciles.
        /// </summary>
        private void WireSerialHotplug(IIoManager ioManager)
        {
            // Disposing the composite ends both the plug subscription and the throttled reconcile
            // subscription.
            serialHotplugSubscription?.Dispose();

            // Sustained cable churn only restarts the settle window; one reconcile runs after the
            // list stops changing.
            var listSettled = serialDeviceListChanged.Throttle(SerialSettleDelay).Subscribe(_ =>
                Task.Run(ReconcileSerialOutputs));

            // Every plug event restarts the 1.5 s settle window; the reconcile runs on the thread
            // pool once events stop for that long.
            var plugged = ioManager.DevicePlug.Subscribe(_ =>
                serialDeviceListChanged.OnNext(Unit.Default));

            // Kept so the next IoManager assignment can undo this wiring.
            serialHotplugSubscription = new CompositeDisposable(listSettled, plugged);
        }

        /// <summary>
        /// Brings the serial DMX outputs in line with the ports present now: outputs that stopped
        /// operating are removed, and only newly appeared (or just removed) ports are probed.
        /// </summary>
        private void ReconcileSerialOutputs()
        {
            // Runs on the thread pool; any failure is logged and the outputs stay as they were.
            try
            {
                bool changed;
                // Takes the same lock as InitializeOutputs, so a rebuild and a reconcile never
                // modify outputs at the same time.
                using (ExecutionContext.SuppressFlow())
                {
                    lock (serialOutputsLock)
                    {
                        changed = ReconcileSerialOutputsCore();
                    }
                }

                // Mappings and status are refreshed outside the lock, and only when an output was
                // added or removed.
                if (changed)
                {
                    RefreshOutputMappingsAfterRebuild();
                    portOperationManager.OperationStatus.OnNextCurrent();
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to update the serial DMX outputs after a USB change: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Removes non-operational serial outputs and probes only new or just-vacated hotplug
        /// ports; returns whether outputs changed.
        /// </summary>
        private bool ReconcileSerialOutputsCore()
        {
            // Before the first full initialization there are no outputs to reconcile.
            if (lastBindAddressFingerprint == null) // never initialized
                return false;

            // Internal ports are left out, so they are never probed here and drop out of
            // knownSerialPorts after a reconcile.
            var availablePorts = ioManager.ListSerialPorts().Select(x => x.PortName)
                .Where(IsHotplugCandidate)
                .ToHashSet(StringComparer.Ordinal);

            var changed = false;
            var continuing = new HashSet<string>(StringComparer.Ordinal);
            var gone = new HashSet<string>(StringComparer.Ordinal);

            // Each serial output is kept when its stream still operates; otherwise it is removed
            // and its port recorded as gone.
            foreach (var output in outputManager.ListOutputs().Where(x => x.PortType == StreamPortTypes.DmxSerial))
            {
                var stream = outputManager.GetOutput(output.OutputInstanceId);
                if (stream == null)
                    continue;

                // Outputs are matched to ports by port id, the device name without its "/dev/"
                // prefix.
                if (stream.Operational)
                {
                    continuing.Add(stream.PortId);
                    continue;
                }

                log.LogInformation("Serial DMX device {DeviceId} on {PortId} is gone, removing its output", stream.DeviceId, stream.PortId);
                // Removed here so a replugged device gets a fresh output through the probe below.
                outputManager.RemoveOutput(output.OutputInstanceId);
                gone.Add(stream.PortId);
                changed = true;
            }

            // Only ports without a live output that are new, or whose output was just removed, get a probe.
            foreach (var appeared in availablePorts.Order(StringComparer.Ordinal))
            {
                // Example: "/dev/ttyUSB0" maps to "ttyUSB0"; a port with a live output under that
                // id is left alone.
                if (continuing.Contains(ToPortId(appeared)))
                    continue;

                // A port seen before with no output and nothing removed is skipped, so a non-DMX
                // device is probed once, not on every plug event.
                if (knownSerialPorts.Contains(appeared) && !gone.Contains(ToPortId(appeared)))
                    continue;

                // With probing disabled only the configured port is reopened.
                if (hostConfig.DisableSerialProbe && appeared != outputConfig.SerialPortName)
                    continue;

                log.LogDebug("Probing serial port {PortName} after a USB change", appeared);
                if (TryInitUsbSerial(appeared))
                {
                    log.LogInformation("Serial DMX device found on {PortName} after a USB change", appeared);
                    changed = true;
                }
            }

            // The new baseline holds only hotplug candidates, so ports that vanished are probed
            // again when they return.
            knownSerialPorts = availablePorts;
            return changed;
        }

        /// <summary>
        /// The internal /dev/ttyAMAx ports are fixed and never hotplug candidates.
        /// </summary>
        internal static bool IsHotplugCandidate(string portName) => !portName.StartsWith("/dev/ttyAMA", StringComparison.Ordinal);

        // The port id the outputs are stamped with ("/dev/ttyAMA3" -> "ttyAMA3").
        internal static string ToPortId(string portName)
            => portName.StartsWith("/dev/", StringComparison.Ordinal) ? portName[5..] : portName;

        #endregion


    }
}
