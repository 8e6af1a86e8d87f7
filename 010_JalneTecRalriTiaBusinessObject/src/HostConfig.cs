/*
 * Holds the host's settings with their defaults, stored through Newtonsoft.Json attributes, while
 * NotLogged keeps passwords, keys and the PIN out of destructured logs. The DisplayTimeZone and
 * Location setters keep the derived DisplayTimeZoneInfo and LocationCoordinates in step. The time
 * helpers read that zone and fall back to UTC when it is null. Validate repairs whatever values
 * are present when it runs: it resets unknown or out-of-range values, clamps others, generates
 * missing keys and fixes the theme entry. Every folder path is built under DataFolder, which the
 * constructor creates.
 */
using JalneTec.RalriTia.Common;
using Destructurama.Attributed;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using TimeZoneConverter;

namespace JalneTec.RalriTia.BusinessObject;

public class HostConfig
{
    // Bounds for the hold-to-confirm duration.
    public const int HoldToConfirmMSMin = 250;
    public const int HoldToConfirmMSMax = 10000;
    /// <summary>
    /// The data folder is created at once (Directory.CreateDirectory does nothing if it already
    /// exists), and the zone is assigned through its setter, so DisplayTimeZoneInfo is filled from
    /// the start.
    /// </summary>
    public HostConfig(string dataFolder)
    {
        DataFolder = dataFolder;
        Directory.CreateDirectory(DataFolder);
        DisplayTimeZone = "Central Standard Time";
    }

    public string ExternalMqttServer { get; set; } = "";
    public int ExternalMqttPort { get; set; } = 1883;
    public string ExternalMqttUsername { get; set; } = "";

    [NotLogged]
    public string ExternalMqttPassword { get; set; } = "";

    /// <summary>
    /// PIN for the screen unlock. Empty string means not configured.
    /// </summary>
    [NotLogged]
    [JsonProperty("UnlockPin")]
    public string ScreenUnlockPin { get; set; } = "";

    /// <summary>
    /// Hold-to-confirm duration (ms) for dangerous actions. Clamped
    /// to <see cref="HoldToConfirmMSMin"/>..<see cref="HoldToConfirmMSMax"/>.
    /// </summary>
    public int HoldToConfirmMS { get; set; } = 1500;

    public string InstallerName { get; set; } = "Example Lighting Supply";
    public string InstallerInfo1 { get; set; } = "Phone: (555) 010-0100";
    public string InstallerInfo2 { get; set; } = "https://lighting-supply.example";
    /// <summary>
    /// Each new instance gets a random GUID in "n" format, 32 hex digits with no hyphens.
    /// </summary>
    [NotLogged]
    public string InstanceId { get; set; } = Guid.NewGuid().ToString("n");
    /// <summary>
    /// Also a fresh random value for each new instance, unlike the fixed defaults around it.
    /// </summary>
    public Guid AcnSourceId { get; set; } = Guid.NewGuid();
    public string SigNetScope { get; set; } = "local";
    public bool ShowProductNameWhenIdle { get; set; } = true;

    public bool DisplayHostName { get; set; } = true;
    public string ProductName { get; set; } = "DMX Core 100";
    public string ProductUrl { get; set; } = ShortlinkUrlHelper.WwwUrl;
    public string Copyright { get; set; } = "Example Lighting Supply";
    public string ManufacturerName { get; set; } = "Example Lighting Supply";
    public string ManufacturerUrl { get; set; } = "https://lighting-supply.example/collections/controllers";
    public bool ShowCustomSampleLinks { get; set; } = true;
    public string SupportUrl { get; set; } = ShortlinkUrlHelper.HelpUrl;
    public string ShowName { get; set; } = string.Empty;
    [NotLogged]
    public string FixedVncPassword { get; set; } = "";
    public bool DefaultPlayerControlVisible { get; set; } = true;
    public int? LogoAnimationPauseSeconds { get; set; } = 20;

    [NotLogged]
    public string LicenseString { get; set; } = string.Empty;
    public bool TunnelConnectionEnabled { get; set; } = true;

    public bool TunnelProxyEnabled { get; set; } = true;

    public string ReleaseChannel { get; set; } = string.Empty;

    /// <summary>
    /// Backing field for Location; its setter turns null into empty, so this is never null.
    /// </summary>
    private string location = string.Empty;
    public bool NetworkDiscoveryEnabled { get; set; } = true;
    public byte BacklightBrightness { get; set; } = 80;
    public byte FrontLedBrightness { get; set; } = 30;
    public int BacklightDurationSeconds1 { get; set; } = 60;
    public int BacklightDurationSeconds2 { get; set; } = 120;
    public int OscPort { get; set; } = 8000;
    public int LocalHttpPort { get; set; } = 8000;
    public int LocalHttpsPort { get; set; } = 8001;
    public Panels.PanelKnobAcceleration KnobAcceleration { get; set; } = Panels.PanelKnobAcceleration.Normal;
    public bool RecordOnlyForAdmin { get; set; } = true;
    public bool HideLinkedUnits { get; set; } = true;

    public bool BackButtonFocusFirst { get; set; } = true;
    public Dictionary<string, string> UnoSettings { get; set; } = [];

    public List<string> PluginFeeds { get; set; } = [];

    /// <summary>NOTIFY | AUTO | OFF. See <see cref="PluginUpdatePolicies"/>.</summary>
    public string PluginUpdatePolicy { get; set; } = PluginUpdatePolicies.Notify;

    /// <summary>
    /// True only when a main unit address is set and satellite mode is not switched off; an empty
    /// address means stand-alone even when the flag is false.
    /// </summary>
    public bool IsSatellite => !string.IsNullOrEmpty(MainUnitAddress) && !SatelliteModeDisabled;
    public bool SatelliteModeDisabled { get; set; }
    public string? MainUnitAddress { get; set; }

    /// <summary>
    /// These setter-only properties carry old JSON key names and forward their values into the
    /// current properties when read; having no getter, they are never written back.
    /// </summary>
    [JsonProperty("RemoteControlServer")]
    private string? LegacyRemoteControlServer { set => MainUnitAddress = value; }

    [JsonProperty("DisableRemoteClient")]
    private bool LegacyDisableRemoteClient { set => SatelliteModeDisabled = value; }

    [JsonProperty("HideRemoteControlFeature")]
    private bool LegacyHideRemoteControlFeature { set => HideLinkedUnits = value; }

    public string? QSysDspServer { get; set; }
    public string? SymetrixServer { get; set; }

    /// <summary>
    /// Master enable for the External MQTT bridge. Default off.
    /// </summary>
    public bool ExternalMqttEnabled { get; set; } = false;

    /// <summary>
    /// Left null by the constructor; Validate fills it with a random key when it is empty.
    /// </summary>
    [NotLogged]
    public string ClientKey { get; set; }
    public bool CustomMenuOnly { get; set; }
    public bool ScenePanelAvailableToGuests { get; set; } = false;
    public bool UseUpDownForPinInput { get; set; }
    public bool WrapNavigationKnob { get; set; } = false;
    public int LockScreenSeconds { get; set; }
    public string? CustomNtpServer { get; set; }
    public bool ExperimentalFeatures { get; set; }
    public int? AutoLogonUserId { get; set; }
    public bool AdminLockDown { get; set; }
    public bool StatusDisplayOnly { get; set; }
    public bool WhiteLabelEnabled { get; set; }
    public bool WhiteLabelLocked { get; set; }
    public bool DisplayNameInsteadOfCode { get; set; }
    public bool StoreRecordingsCompressed { get; set; }
    public bool HidePanelFunctionality { get; set; }
    public bool HideFixtureFeature { get; set; }

    /// <summary>
    /// How the Music nav item appears: automatically (audio input present or
    /// Music Mode started), always, or never.
    /// </summary>
    public MusicFeatureModes MusicFeature { get; set; } = MusicFeatureModes.Auto;

    /// <summary>
    /// Sticky flag for <see cref="MusicFeatureModes.Auto"/>: set once Music Mode is used.
    /// </summary>
    public bool MusicModeUsed { get; set; }

    /// <summary>
    /// Opt-in multi-zone playback. Off by default.
    /// </summary>
    public bool EnableMultiZonePlayback { get; set; }

    /// <summary>
    /// Resolves the effective zone target for playback. Returns
    /// <paramref name="zoneId"/> when multi-zone is enabled, otherwise null.
    /// </summary>
    public int? PlaybackZoneId(int? zoneId) =>
        EnableMultiZonePlayback ? zoneId : null;

    public bool InternetPassthroughEnabled { get; set; }
    public bool StopOutputAvailableWhenLockDown { get; set; }
    public BackButtonNavOptions BackButtonLast { get; set; }
    public ExternalControlTypes ExternalControlType { get; set; }

    [NotLogged]
    public string? JwtKey { get; set; }
    public bool IncludePrereleasePlugins { get; set; }

    /// <summary>
    /// Set only by the DisplayTimeZone setter, and null when the zone name cannot be resolved,
    /// which switches the time helpers to plain UTC.
    /// </summary>
    [JsonIgnore, NotLogged] public TimeZoneInfo? DisplayTimeZoneInfo { get; private set; }

    /// <summary>
    /// Current time in the display zone, or UTC when no zone resolved.
    /// </summary>
    [JsonIgnore]
    public DateTime CurrentTime =>
        DisplayTimeZoneInfo != null
            ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, DisplayTimeZoneInfo)
            : DateTime.UtcNow;

    /// <summary>
    /// Treats input as UTC and shifts it into the display zone; without a zone it is returned
    /// unchanged.
    /// </summary>
    public DateTime GetDisplayDateTime(DateTime input)
    {
        return DisplayTimeZoneInfo != null 
            ? TimeZoneInfo.ConvertTimeFromUtc(input, DisplayTimeZoneInfo) 
            : input;
    }

    /// <summary>
    /// Formats with the "g" pattern (short date and short time); when DefaultThreadCurrentUICulture
    /// is null, the current culture is used instead.
    /// </summary>
    public string GetDisplayDateTimeText(DateTime input)
    {
        return GetDisplayDateTime(input)
            .ToString("g", CultureInfo.DefaultThreadCurrentUICulture);
    }
    
    /// <summary>
    /// Inverse of GetDisplayDateTime: it reads input as display-zone time and converts it to UTC.
    /// Without a zone the clock value stays the same and only its Kind is set to Utc.
    /// </summary>
    public DateTime GetUtcDateTime(DateTime input)
    {
        return DisplayTimeZoneInfo != null
            ? TimeZoneInfo.ConvertTimeToUtc(input, DisplayTimeZoneInfo)
            : DateTime.SpecifyKind(input, DateTimeKind.Utc);
    }
    
    /// <summary>
    /// Accepts 1 to 32 characters, each an ASCII letter, a digit, '-', '.', '_' or '~'. For example
    /// "site-1.a" passes, "my scope" fails on the space, and an empty string fails outright.
    /// </summary>
    private static bool IsValidSigNetScope(string scope)
    {
        if (string.IsNullOrEmpty(scope) || scope.Length > 32) return false;
        return scope.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '.' or '_' or '~');
    }

    public void Validate(Microsoft.Extensions.Logging.ILogger log)
    {
        // The default is assigned through the setter, so DisplayTimeZoneInfo is refreshed as well.
        if (!TZConvert.TryGetTimeZoneInfo(DisplayTimeZone, out var tzi))
        {
            log.LogWarning("Invalid timezone {Timezone}", DisplayTimeZone);
            DisplayTimeZone = "Central Standard Time";
        }

        // A non-empty Location that its setter could not parse is cleared, which leaves
        // LocationCoordinates null.
        if (!string.IsNullOrWhiteSpace(Location) && LocationCoordinates == null)
        {
            log.LogWarning("Invalid location {Location}", Location);
            Location = string.Empty;
        }

        // The array lookup is case-sensitive, so "auto" in lower case is reset to NOTIFY.
        if (!PluginUpdatePolicies.All.Contains(PluginUpdatePolicy))
        {
            log.LogWarning("Invalid plugin update policy {Policy}", PluginUpdatePolicy);
            PluginUpdatePolicy = PluginUpdatePolicies.Notify;
        }

        // This text is turned into null, which the log message treats as the first available
        // device.
        if (AudioDeviceId == "First Available")
        {
            log.LogWarning("Resetting the audio device {AudioDeviceId} to the first available device", AudioDeviceId);
            AudioDeviceId = null;
        }

        // Keys are created only when missing, from 128 random bytes, giving a 172-character Base64
        // string; an existing key is kept.
        if (string.IsNullOrEmpty(JwtKey))
        {
            JwtKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(128));
        }

        if (string.IsNullOrEmpty(ClientKey))
        {
            ClientKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(128));
        }

        // Brightness is clamped to 27..100; for example 10 becomes 27 and 200 becomes 100.
        if (BacklightBrightness < 27)
        {
            BacklightBrightness = 27;
        }

        if (BacklightBrightness > 100)
        {
            BacklightBrightness = 100;
        }

        // Negative durations become 0; positive values are left as they are.
        if (BacklightDurationSeconds1 < 0)
        {
            BacklightDurationSeconds1 = 0;
        }

        if (BacklightDurationSeconds2 < 0)
        {
            BacklightDurationSeconds2 = 0;
        }

        if (!IsValidSigNetScope(SigNetScope))
        {
            log.LogWarning("Invalid Sig-Net scope {Scope}", SigNetScope);
            SigNetScope = "local";
        }

        // Clamp hold-to-confirm values into the supported range.
        if (HoldToConfirmMS < HoldToConfirmMSMin)
        {
            HoldToConfirmMS = HoldToConfirmMSMin;
        }

        if (HoldToConfirmMS > HoldToConfirmMSMax)
        {
            HoldToConfirmMS = HoldToConfirmMSMax;
        }

        // Each port is range-checked on its own first, so the clash check below compares values
        // that are already corrected.
        if (LocalHttpPort < 1 || LocalHttpPort > 65535)
        {
            LocalHttpPort = 8000;
        }

        if (LocalHttpsPort < 1 || LocalHttpsPort > 65535)
        {
            LocalHttpsPort = 8001;
        }

        // HTTPS moves one port away from HTTP: both at 8000 gives HTTPS 8001, while both at 65535
        // gives HTTPS 65534 so it stays in range.
        if (LocalHttpsPort == LocalHttpPort)
        {
            LocalHttpsPort = LocalHttpPort == 65535 ? LocalHttpPort - 1 : LocalHttpPort + 1;
        }

        // The PIN is trimmed before it is checked; one that fails the check is cleared to empty,
        // meaning not configured.
        if (!string.IsNullOrEmpty(ScreenUnlockPin))
        {
            ScreenUnlockPin = ScreenUnlockPin.Trim();
            if (!ScreenUnlockPin.Any(x => char.IsNumber(x))
                || ScreenUnlockPin.Length != 4)
            {
                ScreenUnlockPin = string.Empty;
            }
        }

        // A blank channel is left alone; any other name not found in the known channel list,
        // ignoring case, is cleared.
        if (!string.IsNullOrWhiteSpace(ReleaseChannel)
            && !Common.Consts.VelopackChannels.Contains(ReleaseChannel, StringComparer.OrdinalIgnoreCase))
        {
            ReleaseChannel = string.Empty;
        }

        // An out-of-range MQTT port falls back to 1883.
        if (ExternalMqttPort < 1 || ExternalMqttPort > 65535)
        {
            ExternalMqttPort = 1883;
        }

        // Runs after the port check. Enabling the bridge without a server is logged and turned
        // off, while the other MQTT fields stay as they are.
        if (ExternalMqttEnabled && string.IsNullOrWhiteSpace(ExternalMqttServer))
        {
            log.LogWarning("External MQTT is enabled but no server is configured; treating as disabled");
            ExternalMqttEnabled = false;
        }

        // Old stored links are swapped for the helper's current ones; other custom links are kept.
        if (ShortlinkUrlHelper.IsLegacyVbyIoSupportUrl(SupportUrl))
        {
            SupportUrl = ShortlinkUrlHelper.HelpUrl;
        }

        if (ShortlinkUrlHelper.IsLegacyMarketingUrl(ProductUrl))
        {
            ProductUrl = ShortlinkUrlHelper.WwwUrl;
        }

        // A missing key leaves currentTheme null; that, or any value other than exactly "Dark" or
        // "Light" (case-sensitive), becomes "Dark".
        UnoSettings.TryGetValue("CurrentTheme", out var currentTheme);
        
        if (currentTheme != "Dark" && currentTheme != "Light")
        {
            currentTheme = "Dark";
        }
        
        // Written back every time, so the entry always exists after Validate.
        UnoSettings["CurrentTheme"] = currentTheme;
    }

    public string? AudioDeviceId { get; set; }
    public string? AudioInputDeviceId { get; set; }

    /// <summary>
    /// Backing field for DisplayTimeZone; the constructor sets it through the property.
    /// </summary>
    private string displayTimeZone;
    public string DisplayTimeZone
    {
        get => displayTimeZone;
        // The name is stored even when it does not resolve; TryGetTimeZoneInfo then yields null,
        // which clears DisplayTimeZoneInfo until Validate resets the name.
        set
        {
            displayTimeZone = value;
            TZConvert.TryGetTimeZoneInfo(value, out var tz);
            DisplayTimeZoneInfo = tz;
        }
    }

    /// <summary>
    /// Coordinates for the host installation as "lat,long" in decimal degrees;
    /// empty if not set.
    /// </summary>
    public string Location {
        get => location;
        // Null is stored as empty, and the coordinates are parsed again on every assignment, so
        // LocationCoordinates always matches the text.
        set
        {
            location = value ?? string.Empty;
            LocationCoordinates = ParseLocation(location);
        }
    }

    /// <summary>
    /// Parsed form of <see cref="Location"/>: (latitude, longitude) in decimal
    /// degrees, or null if Location is empty or malformed.
    /// </summary>
    [JsonIgnore, NotLogged]
    public (double Latitude, double Longitude)? LocationCoordinates { get; private set; }

    /// <summary>
    /// Example: "41.9, -87.6" gives (41.9, -87.6). "41.9;-87.6" has only one part and "100,0" has a
    /// latitude above 90, so both give null.
    /// </summary>
    public static (double Latitude, double Longitude)? ParseLocation(string? input)
    {
        if (string.IsNullOrWhiteSpace(input)) return null;
        var parts = input.Split(',');
        if (parts.Length != 2) return null;
        // Invariant culture keeps '.' as the decimal mark, which leaves the comma free to act as
        // the separator.
        if (!double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)) return null;
        if (!double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon)) return null;
        if (lat < -90 || lat > 90 || lon < -180 || lon > 180) return null;
        return (lat, lon);
    }

    /// <summary>
    /// Set once by the constructor and kept out of JSON; every folder below is built from it.
    /// </summary>
    [JsonIgnore]
    public string DataFolder { get; }

    /// <summary>
    /// Runtime-only flag. Not persisted.
    /// </summary>
    [JsonIgnore]
    public bool HasAudioBoard { get; set; }

    /// <summary>
    /// Paths are only combined here; apart from DataFolder, this class does not create these
    /// folders.
    /// </summary>
    [JsonIgnore] public string RestoreFolder => Path.Combine(DataFolder, "restore");
    [JsonIgnore] public string ConfigFolder => Path.Combine(DataFolder, "settings");
    [JsonIgnore] public string CueFolder => Path.Combine(DataFolder, "cues");
    [JsonIgnore] public string SoundFolder => Path.Combine(DataFolder, "sounds");
    [JsonIgnore] public string DatabaseFolder => Path.Combine(DataFolder, "db");
    [JsonIgnore] public string BackupFolder => Path.Combine(DataFolder, "backup");
    [JsonIgnore] public string ImageFolder => Path.Combine(DataFolder, "images");
    [JsonIgnore] public string PanelImageCacheFolder => Path.Combine(DataFolder, "cache", "panel-images");
    [JsonIgnore] public string VisualizerFolder => Path.Combine(DataFolder, "visualizer");
    [JsonIgnore] public string TransferFolder => Path.Combine(DataFolder, "transfer");
    [JsonIgnore] public string RecordTempFolder => Path.Combine(DataFolder, "record-temp");

    public bool DisableSerialProbe { get; set; }
    public bool DisableAudio { get; set; }
    public AudioFrequencies AudioFrequency { get; set; }
    public ExternalDisplays ExternalDisplay { get; set; }

    /// <summary>
    /// Maps the enum to a rate in Hz; any value other than the three listed ones gives 44100.
    /// </summary>
    public int GetAudioFrequency()
    {
        return AudioFrequency switch
        {
            AudioFrequencies.Rate48kHz => 48000,
            AudioFrequencies.Rate96kHz => 96000,
            AudioFrequencies.Rate192kHz => 192000,
            _ => 44100,
        };
    }

    public string? DeviceNickname { get; set; }
    public string? OverrideHostName { get; set; }
    public bool McpServerEnabled { get; set; }
    public bool IntegrationApiEnabled { get; set; }
    public bool HideOnScreenClock { get; set; } = false;
    public bool FullScreen { get; set; }
    public bool CloseToTray { get; set; }
    public bool OnboardingDismissed { get; set; }
    public bool AlwaysDisplayPlayDetailsOnHomePage { get; set; }

    /// <summary>
    /// Ignored by both JSON serializers, so only the Culture name is stored; it defaults to en-US.
    /// </summary>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore, NotLogged] public CultureInfo CultureInfo { get; set; } = new("en-US");
    
    /// <summary>
    /// Reads the culture's name, and rebuilds CultureInfo on set; an unknown name makes the
    /// CultureInfo constructor throw.
    /// </summary>
    public string Culture
    {
        get => CultureInfo.Name;
        set => CultureInfo = new CultureInfo(value);
    }

    public bool ConcurrentSoundPlayback { get; set; }
    public bool ReentrantPlayback { get; set; }
    public string? TunnelServerUrl { get; set; }

    public enum BackButtonNavOptions { First, Last, Both }

    public enum MusicFeatureModes
    {
        [Description("Auto (shown with an audio input, once Music Mode is used, or with a Music Show)")]
        Auto,
        [Description("Show")]
        Show,
        [Description("Hide")]
        Hide,
    }

    public enum ExternalControlTypes
    {
        None,
        [Description("Q-Sys")]
        QSys,
        Symetrix
    }
}
