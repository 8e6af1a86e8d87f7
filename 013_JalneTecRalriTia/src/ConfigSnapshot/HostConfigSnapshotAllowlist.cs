using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// Which HostConfig properties belong in the snapshot, decided by a test that diffs HostConfig's
/// public properties against Allowed plus Denied: a property added to HostConfig anywhere is
/// unclassified until someone decides it's shareable (allowlist) or not.
/// </summary>
public static class HostConfigSnapshotAllowlist
{
    /// <summary>Safe to share across hosts.</summary>
    public static readonly IReadOnlyList<string> Allowed =
    [
        // Identity & presentation
        nameof(HostConfig.DeviceNickname),
        nameof(HostConfig.ShowName),
        nameof(HostConfig.DisplayNameInsteadOfCode),
        nameof(HostConfig.DisplayTimeZone),
        nameof(HostConfig.Culture),
        nameof(HostConfig.Location),
        nameof(HostConfig.OverrideHostName),
        nameof(HostConfig.WhiteLabelEnabled),
        // Show behavior & UI
        nameof(HostConfig.EnableMultiZonePlayback),
        nameof(HostConfig.ConcurrentSoundPlayback),
        nameof(HostConfig.ReentrantPlayback),
        nameof(HostConfig.CustomMenuOnly),
        nameof(HostConfig.AdminLockDown),
        nameof(HostConfig.StatusDisplayOnly),
        nameof(HostConfig.RecordOnlyForAdmin),
        nameof(HostConfig.StoreRecordingsCompressed),
        nameof(HostConfig.HideFixtureFeature),
        nameof(HostConfig.MusicFeature),
        nameof(HostConfig.MusicModeUsed),
        nameof(HostConfig.HideLinkedUnits),
        nameof(HostConfig.HidePanelFunctionality),
        nameof(HostConfig.StopOutputAvailableWhenLockDown),
        nameof(HostConfig.ScenePanelAvailableToGuests),
        // Network & integrations toggles (credentials listed under Denied)
        nameof(HostConfig.OscPort),
        nameof(HostConfig.LocalHttpPort),
        nameof(HostConfig.LocalHttpsPort),
        nameof(HostConfig.McpServerEnabled),
        nameof(HostConfig.IntegrationApiEnabled),
        nameof(HostConfig.TunnelConnectionEnabled),
        nameof(HostConfig.TunnelProxyEnabled),
        nameof(HostConfig.InternetPassthroughEnabled),
        nameof(HostConfig.NetworkDiscoveryEnabled),
        nameof(HostConfig.ExperimentalFeatures),
        nameof(HostConfig.SigNetScope),
        nameof(HostConfig.ExternalMqttEnabled),
        nameof(HostConfig.ExternalMqttServer),
        nameof(HostConfig.ExternalMqttPort),
        nameof(HostConfig.ExternalMqttUsername),
        // Audio device config (per-unit devices/backlight listed under Denied)
        nameof(HostConfig.DisableAudio),
        nameof(HostConfig.AudioFrequency),
        nameof(HostConfig.HasAudioBoard),
        // System software policy
        nameof(HostConfig.CustomNtpServer),
        nameof(HostConfig.PluginUpdatePolicy),
        nameof(HostConfig.IncludePrereleasePlugins),
        nameof(HostConfig.ReleaseChannel),
        nameof(HostConfig.LockScreenSeconds),
        nameof(HostConfig.HoldToConfirmMS),
        // Device input & display
        nameof(HostConfig.UseUpDownForPinInput),
        nameof(HostConfig.WrapNavigationKnob),
        nameof(HostConfig.KnobAcceleration),
        nameof(HostConfig.DisplayHostName),
        nameof(HostConfig.HideOnScreenClock),
        nameof(HostConfig.FullScreen),
        nameof(HostConfig.CloseToTray),
        nameof(HostConfig.ExternalDisplay),
        nameof(HostConfig.InstallerName)
    ];

    /// <summary>
    /// Never exported and excluded from the allowlist. The PIN, the VNC password and the MQTT
    /// password are represented in host-config.json by a "configured" boolean instead
    /// (e.g. screenUnlockConfigured).
    /// </summary>
    public static readonly IReadOnlySet<string> Secrets = new HashSet<string>
    {
        nameof(HostConfig.ScreenUnlockPin),        // → "screenUnlockConfigured" boolean
        nameof(HostConfig.FixedVncPassword),       // → "vncPasswordConfigured" boolean
        nameof(HostConfig.ExternalMqttPassword),   // → "externalMqttHasPassword" boolean
        nameof(HostConfig.JwtKey),                 // generated crypto key, per host
        nameof(HostConfig.ClientKey),              // generated
        nameof(HostConfig.LicenseString),          // per-hardware license
        nameof(HostConfig.InstanceId)              // per-host identity
    };

    /// <summary>
    /// The remaining HostConfig properties, kept out of the snapshot: machine identity, per-unit
    /// hardware, and installer-specific branding.
    /// </summary>
    public static readonly IReadOnlySet<string> Denied = new HashSet<string>(Secrets)
    {
        // Machine identity / addressing
        nameof(HostConfig.AcnSourceId),                 // random per host
        nameof(HostConfig.AutoLogonUserId),             // local user id
        nameof(HostConfig.QSysDspServer),               // per-site network address
        nameof(HostConfig.SymetrixServer),
        nameof(HostConfig.TunnelServerUrl),
        nameof(HostConfig.MainUnitAddress),
        nameof(HostConfig.SatelliteModeDisabled),
        nameof(HostConfig.IsSatellite),                 // per-unit mode
        // Operational state & local paths & addresses
        nameof(HostConfig.PluginFeeds),                 // per-site feeds, infra
        nameof(HostConfig.DataFolder),
        nameof(HostConfig.RestoreFolder),
        nameof(HostConfig.ConfigFolder),
        nameof(HostConfig.CueFolder),
        nameof(HostConfig.SoundFolder),
        nameof(HostConfig.DatabaseFolder),
        nameof(HostConfig.BackupFolder),
        nameof(HostConfig.ImageFolder),
        nameof(HostConfig.PanelImageCacheFolder),
        nameof(HostConfig.VisualizerFolder),
        nameof(HostConfig.TransferFolder),
        nameof(HostConfig.RecordTempFolder),
        nameof(HostConfig.CultureInfo),                 // derived from Culture; becomes stale on another host
        nameof(HostConfig.LocationCoordinates),         // derived from Location; becomes stale on another host
        nameof(HostConfig.DisplayTimeZoneInfo),         // derived from DisplayTimeZone; becomes stale on another host
        nameof(HostConfig.CurrentTime),                 // a live clock, not config
        // Branding (per installer/white-label)
        nameof(HostConfig.InstallerInfo1),
        nameof(HostConfig.InstallerInfo2),
        nameof(HostConfig.WhiteLabelLocked),
        nameof(HostConfig.ProductName),
        nameof(HostConfig.ProductUrl),
        nameof(HostConfig.Copyright),
        nameof(HostConfig.ManufacturerName),
        nameof(HostConfig.ManufacturerUrl),
        nameof(HostConfig.SupportUrl),
        nameof(HostConfig.ShowCustomSampleLinks),
        nameof(HostConfig.ShowProductNameWhenIdle),
        // Launch-prompt state
        nameof(HostConfig.OnboardingDismissed),              // per-unit
        nameof(HostConfig.AlwaysDisplayPlayDetailsOnHomePage),
        // Per-unit hardware & device wiring
        nameof(HostConfig.LogoAnimationPauseSeconds),
        nameof(HostConfig.DefaultPlayerControlVisible),
        nameof(HostConfig.DisableSerialProbe),
        nameof(HostConfig.AudioDeviceId),
        nameof(HostConfig.AudioInputDeviceId),
        nameof(HostConfig.BacklightBrightness),
        nameof(HostConfig.FrontLedBrightness),
        nameof(HostConfig.BacklightDurationSeconds1),
        nameof(HostConfig.BacklightDurationSeconds2),
        nameof(HostConfig.BackButtonLast),
        nameof(HostConfig.BackButtonFocusFirst),
        // Other output paths
        nameof(HostConfig.ExternalControlType),
        nameof(HostConfig.UnoSettings)                  // device-specific
    };
}
