using UnitsNet;
using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Haukcode.Reactive.Linq;
using System.Globalization;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    /// <summary>
    /// Setters only, for IoManager and SessionManager, so the two managers can be wired in after
    /// construction without a constructor cycle.
    /// </summary>
    public interface IConfigManager
    {
        /// <summary>
        /// The setter may be given null, so members that use the IO manager cannot assume it is
        /// present.
        /// </summary>
        IIoManager? IoManager { set; }
        ISessionManager? SessionManager { set; }

        /// <summary>
        /// Replaced as a whole by UpdateHostConfig or LoadHostConfig; SaveHostConfig writes it to
        /// HostConfigFilename.
        /// </summary>
        HostConfig CurrentHostConfig { get; }
        string GetProductFileName();
        string ProductName { get; }
        string ManufacturerName { get; }
        string SupportUrl { get; }
        /// <summary>
        /// Same pattern as the host config: LoadOutputConfig, UpdateOutputConfig and
        /// SaveOutputConfig act on this object and OutputConfigFilename.
        /// </summary>
        OutputConfig CurrentOutputConfig { get; }
        string OutputConfigFilename { get; }
        string HostConfigFilename { get; }
        string DeviceName { get; set; }

        /// <summary>
        /// True on the device's first run, so first-start setup steps can be gated on it.
        /// </summary>
        bool FirstStart { get; }

        /// <summary>
        /// Currently activated version has an (accepted) license for JalneTec 100.
        /// </summary>
        bool HasLightingLicense { get; }

        /// <summary>
        /// UI toggle: true while the demo capability is activated.
        /// Cleared on lighting activation so demo data is not free-for-all.
        /// </summary>
        bool HasDemoLicense { get; }

        /// <summary>
        /// Device has an activated JalneTec appliance registered.
        /// </summary>
        bool IsApplianceAssociated { get; }

        /// <summary>
        /// Capability ids (e.g. "appliance", "lighting", "purchased-pool", "demo") from the accepted license.
        /// </summary>
        HashSet<string> LicenseFeatures { get; }

        /// <summary>
        /// granted by a writable golden anchor with no license submitted — the resting state, NOT a real capability.
        /// </summary>
        bool IsBasicLicense { get; }

        /// <summary>
        /// Accepted license carries a (purchased, non-expiring) white-label capability.
        /// </summary>
        bool HasWhiteLabelLicense { get; }

        /// <summary>
        /// White-label currently in effect: licensed, opted-in, and not lapsed/deactivated.
        /// </summary>
        bool IsWhiteLabelActive { get; }

        /// <summary>
        /// Tags from the accepted license, to be applied to the managed network devices (routers etc.).
        /// Key = system tag name, value = device token — some need raw value (n8n), others a token — depends e.g. credentials.
        /// </summary>
        IDictionary<string, string> DeviceTags { get; set; }

        /// <summary>
        /// Replace the set of currently known configuration issues and broadcast it to all browsers.
        /// </summary>
        Task SetConfigIssues(IList<ConfigIssue> configIssues);

        /// <summary>
        /// Add a single configuration issue (e.g. discovered while re-verifying the output configuration).
        /// </summary>
        void AddConfigIssue(ConfigIssue configIssue);

        /// <summary>
        /// Remove a single configuration issue by its code (e.g. once the corresponding problem was fixed).
        /// </summary>
        void RemoveConfigIssue(string code);

        /// <summary>
        /// Retrigger the resident no-license issue when the acceptance state misrepresents a valid license
        /// (e.g. still unsubmitted after re-verification keeps it benign, or a real license fell through with
        /// no other submitted license to take over). Rationale: verification results are cached, so a card
        /// hot-swap that cannot resolve to a secondary license must not silently leave the previous
        /// verification as the acceptance source.
        /// </summary>
        void RaiseNoLicenseIssue();

        /// <summary>
        /// Record whether network outputs exist in the output configuration. Used to resolve the
        /// existence portion of the no-license issue (severity keeps following the acceptance state).
        /// </summary>
        void SetNetworkOutputsConfigured(bool configured);

        /// <summary>
        /// Read-only view; change it only through SetConfigIssues, AddConfigIssue and
        /// RemoveConfigIssue so the browsers get the update.
        /// </summary>
        IReadOnlyList<ConfigIssue> ConfigIssues { get; }
        /// <summary>
        /// When updateManagers is true, the loaded settings are also pushed to the managers, as
        /// UpdateManagers does.
        /// </summary>
        void LoadHostConfig(bool updateManagers);
        void SaveHostConfig();
        /// <summary>
        /// Replaces the in-memory host config; call SaveHostConfig to persist it.
        /// </summary>
        void UpdateHostConfig(HostConfig value);

        /// <summary>
        /// updateManagers works as in LoadHostConfig.
        /// </summary>
        void LoadOutputConfig(bool updateManagers);
        void SaveOutputConfig();
        void UpdateOutputConfig(OutputConfig value);

        /// <summary>
        /// Async because the settings are read from the hardware side.
        /// </summary>
        Task<NetworkInterfaceSettings> GetNetworkInterfaceSettings(); 

        /// <summary>
        /// Update the state of all managers according to the new settings etc.
        /// </summary>
        void UpdateManagers();

        /// <summary>
        /// Builds the outputs from CurrentOutputConfig, so load or update that config first.
        /// </summary>
        void InitializeOutputs();

        /// <summary>
        /// Current SigNet state for the Network panel (configured/lease/remote). Null off Linux.
        /// </summary>
        SigNetStatus GetSigNetStatus();

        /// <summary>
        /// Onboard the appliance on a SigNet network (first user: 802.1X-authorize the update port;
        /// requires network restart). Returns a short outcome message, e.g. registration failure text.
        /// </summary>
        string OnboardSigNet(string passphrase);

        /// <summary>
        /// Leave SigNet (config-only; restart to apply). The appliance stays registered.
        /// </summary>
        void OffboardSigNet();

        /// <summary>
        /// Re-apply the auto network if the detected network changed (signet joined/lost while
        /// the app runs). Returns true when settings changed and need a network restart.
        /// </summary>
        bool ReconfigureIfNetworkChanged();

        /// <summary>
        /// First step of the main unit/client authentication (login & password).
        /// Returns Ok if no second step is needed, otherwise NeedsTotp.
        /// </summary>
        Task<AuthenticationStatuses> ConnectToMainUnit();

        /// <summary>True when the effective role routes show data to the main unit (Satellite or Main Unit).</summary>
        bool RoutesToMainUnit { get; }

        /// <summary>
        /// True when the configured FunctionRole is Satellite (the unit doubles as a main-unit client).
        /// Kept for backward compatibility; prefer <see cref="RoutesToMainUnit"/>.
        /// </summary>
        bool RunsAsSatellite { get; }
        /// <summary>
        /// True when this unit presents itself as a lighting unit (hosts the playback layers, its own
        /// triggers/control values and DMX shows). Mirrors PanelModel.IsLightingUnit.
        /// </summary>
        bool ShowsLighting { get; }
        /// <summary>Restart-pending markers for the Linked Units card; nulled at the next start.</summary>
        JalneTec.RalriTia.BusinessObject.LinkedUnitsRestartPending LinkedUnitsRestartPending { get; }
        /// <summary>Last route/commit error from a (re)connect attempt ("" on success.</summary>
        string MainUnitLastError { get; }
        /// <summary>Device-type mismatch (Satellite expects kind:client) — shown in the chip.</summary>
        string MainUnitVersionWarning { get; }
        /// <summary>Caught route-commit exception (debug detail, also logged).</summary>
        string MainUnitCommitError { get; }
        /// <summary>True/false once checked, null when not tested.</summary>
        bool? MainUnitConnected { get; }
        /// <summary>Web UI URL of the main unit (for the deep link), derived from the target address.</summary>
        string MainUnitWebUrl { get; }

        /// <summary>Drop the main-unit connection (keeps address and password).</summary>
        Task DisconnectFromMainUnit();

        /// <summary>Apply a changed main-unit address, given the previously configured server.</summary>
        Task<AuthenticationStatuses> CommitMainUnitAddress(string previousServer);

        /// <summary>
        /// Fired with true when the web UI server password was changed via the configuration,
        /// so an in-process FdfServer can be restarted to pick it up.
        /// </summary>
        IObservable<bool> ConfigUpdated { get; }

        /// <summary>
        /// Full sACN source name of this device.
        /// </summary>
        string FullAcnSourceName { get; }

        /// <summary>
        /// True when any of the current configuration issues is serious.
        /// </summary>
        bool HasSeriousConfigIssues { get; }

        /// <summary>
        /// Short version of the current software version.
        /// </summary>
        string GetCurrentVersion(bool includeReleaseDate = false, CultureInfo? cultureInfo = null);

        /// <summary>
        /// Updates the license by contacting the JalneTec server.
        /// </summary>
        /// <returns>True when the license was updated successfully.</returns>
        Task<bool> UpdateLicenseOnline();

        /// <summary>
        /// Clears the license by contacting the JalneTec server.
        /// </summary>
        /// <returns>True when the license was cleared successfully.</returns>
        bool ClearLicense();

        /// <summary>
        /// Checks the license file on the device for validity.
        /// </summary>
        /// <returns>Valid flag and license signature payload.</returns>
        (bool IsValid, LicenseSignaturePayload Payload) ValidateLicense();

        /// <summary>
        /// Hardware identity that the license is bound to; compare it with the license payload when
        /// validating.
        /// </summary>
        string CurrentHardwareId { get; }

        /// <summary>
        /// Recovery secret used to locate activated appliances via the web license service.
        /// </summary>
        string RecoverySecret { get; }

        /// <summary>
        /// Increment operation counter.
        /// Helper.
        /// </summary>
        void IncrementStartupCount();

        /// <summary>
        /// Evaluate if license nag screen needs to be activated.
        /// Relies on internal state and the counters are to be updated
        /// with the respective methods.
        /// </summary>
        void EvaluateLicenseNag();

        /// <summary>
        /// True whenever license nag state has been (re-)evaluated.
        /// </summary>
        IObservable<bool> LicenseNagRequested { get; }

        /// <summary>
        /// True whenever license state changed and activation state might have been affected.
        /// </summary>
        IObservable<bool> LicenseActivated { get; }
    }
}
