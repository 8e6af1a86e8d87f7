/*
 * Maps application features to Lucide icon names, and turns configured icon references into Lucide
 * names. The feature constants are plain strings. Exists checks a name against the keys of
 * LucideIcons.Geometry, and ResolveName builds on it in stages: first the raw reference, then a
 * Core UI "cil"/"cis" name through CoreUiAliases, then the lowercased name, and last a file name
 * with its image extension and size/theme suffix removed, looked up in TouchscreenAliases and then
 * StreamDeckAliases. The alias tables and regex helpers are static and shared by every call, and
 * the code here only reads them. StreamDeckNames exposes the Stream Deck table's keys.
 */
using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Panels.Icons;

/// <summary>
/// Stable Lucide icon names for the application's features.
/// Pure names, usable from core code, Stream Deck assets, and panel scenes.
/// </summary>
public static partial class AppIcons
{
    // ==================== Consoles ====================

    public const string Dashboard = "gauge";
    /// <summary>
    /// These are const fields, so their values are copied into each referencing assembly at compile
    /// time, and changing one means rebuilding those callers. Values are not unique across the
    /// class: Presets and PanelWidgetSceneTile are both "sparkles", for example, so a name alone
    /// cannot tell you which feature it came from.
    /// </summary>
    public const string Presets = "sparkles";
    public const string ScenePanel = "layout-grid";
    public const string Effects = "wand-sparkles";
    public const string ColorPalettes = "palette";
    public const string MusicShows = "list-music";
    public const string Cues = "clapperboard";
    public const string Sounds = "audio-lines";
    public const string Timelines = "chart-gantt";
    public const string Schedules = "calendar-clock";
    public const string FixtureControl = "spotlight";
    public const string Faders = "sliders-vertical";
    public const string Visualizer = "scan-eye";
    public const string SurfaceOperator = "gamepad-2";

    // ==================== Lighting Modes ====================

    public const string MusicMode = "audio-waveform";
    public const string Blinder = "sun";
    public const string Strobe = "flashlight";
    public const string Tempo = "metronome";
    public const string CustomMenu = "layout-list";
    public const string Favorites = "star";
    public const string AmbientPresets = "lamp";
    public const string LightingSetup = "sliders-horizontal";

    // ==================== Patching and Control ====================

    public const string Inputs = "import";
    public const string Outputs = "radio-tower";
    public const string Protocol = "network";
    public const string Routing = "route";
    /// <summary>
    /// Fixtures uses "lightbulb", while FixtureControl above uses "spotlight" and Blackout below
    /// uses "lightbulb-off".
    /// </summary>
    public const string Fixtures = "lightbulb";
    public const string FixtureProfiles = "library";
    public const string Zones = "square-dashed";
    public const string CueFadeMasks = "blend";
    public const string ChannelRules = "list-checks";
    public const string ControlIntegrations = "plug";
    public const string InputTriggers = "zap";
    public const string OutputEvents = "send";
    public const string ControlSurfaces = "keyboard";
    public const string Panels = "layout-dashboard";
    public const string ControlValues = "variable";
    public const string OscClients = "antenna";
    public const string LinkedUnits = "link";
    public const string Mqtt = "rss";
    public const string Scripts = "code";
    public const string Plugins = "puzzle";

    // ==================== Settings ====================

    public const string Device = "settings";
    public const string DeviceSystem = "cpu";
    public const string Network = "router";
    public const string Touchscreen = "tablet-smartphone";
    public const string Installer = "id-card";
    public const string WhiteLabel = "paintbrush";
    public const string Utilities = "wrench";
    public const string Backup = "archive-restore";
    public const string LocalBackup = "hard-drive-download";
    public const string CloudBackup = "cloud-upload";
    public const string FileExplorer = "folder-open";
    public const string Folder = "folder";
    public const string UsbDrive = "usb";
    public const string SdCard = "memory-stick";
    public const string UserManagement = "user";
    public const string Users = "users";
    public const string Roles = "shield";
    public const string ApiKeys = "key-round";
    public const string About = "info";
    public const string Help = "circle-help";
    /// <summary>
    /// Settings has the same value as Device, so callers comparing icon strings cannot tell these
    /// two apart.
    /// </summary>
    public const string Settings = "settings";

    // ==================== Actions ====================

    public const string Record = "circle-dot";
    /// <summary>
    /// OutputOn and Shutdown share "power", and the Touchscreen aliases "poweron", "shutdown" and
    /// "start" all resolve to it too.
    /// </summary>
    public const string OutputOn = "power";
    public const string OutputOff = "power-off";
    public const string Blackout = "lightbulb-off";
    public const string Stop = "square";
    public const string Play = "play";
    public const string Pause = "pause";

    // ==================== Device Operations ====================

    public const string DeviceOperations = "server-cog";
    /// <summary>
    /// Upgrades equals the common Update. Reinitialize uses "refresh-ccw", while Reboot and the
    /// common Refresh use "refresh-cw", so those differ only in arrow direction.
    /// </summary>
    public const string Upgrades = "circle-arrow-up";
    public const string Reinitialize = "refresh-ccw";
    public const string RestartServices = "rotate-cw";
    public const string Reboot = "refresh-cw";
    public const string Shutdown = "power";
    public const string DeviceMonitor = "monitor-cog";
    public const string ConfigStatus = "clipboard-check";
    public const string License = "badge-check";

    // ==================== Alarms ====================

    public const string Snooze = "alarm-clock-off";
    public const string Alarm = "alarm-clock";

    // ==================== Local ====================

    public const string Lock = "lock";
    /// <summary>
    /// Keypad shares "grid-3x3" with DesignerGrid and with the "keypad" Touchscreen alias.
    /// </summary>
    public const string Keypad = "grid-3x3";
    public const string Dimmer = "sun-medium";
    /// <summary>
    /// FadeIn and FadeOut hold the same values that the "fadein" and "fadeout" Touchscreen aliases
    /// map to.
    /// </summary>
    public const string FadeIn = "chart-no-axes-column-increasing";
    public const string FadeOut = "chart-no-axes-column-decreasing";

    // ==================== Common ====================

    public const string Add = "plus";
    public const string Back = "undo-2";
    public const string Menu = "menu";
    public const string User = "user-round";
    public const string Admin = "user-round-cog";
    public const string LoggedOut = "user-round-x";
    public const string Item = "circle";
    public const string None = "ban";
    public const string Delete = "trash-2";
    public const string Confirm = "check";
    public const string Cancel = "x";
    /// <summary>
    /// Current reuses Record's "circle-dot", so the two render identically.
    /// </summary>
    public const string Current = "circle-dot";
    public const string Edit = "pencil";
    public const string Refresh = "refresh-cw";
    public const string Search = "search";
    public const string Crop = "crop";
    public const string Split = "split";
    public const string Sort = "list-ordered";
    public const string AlignLeft = "align-left";
    public const string Quantize = "magnet";
    public const string Loop = "repeat";
    public const string List = "list";
    public const string Clear = "eraser";
    public const string Globe = "globe";
    public const string Wifi = "wifi";
    public const string WifiSecured = "wifi-lock";
    public const string Cloud = "cloud";
    public const string Update = "circle-arrow-up";
    /// <summary>
    /// RestartPending and Release both use "rotate-ccw", as does DesignerResetToTheme further down.
    /// </summary>
    public const string RestartPending = "rotate-ccw";
    public const string Release = "rotate-ccw";
    public const string Previous = "chevron-left";
    public const string Next = "chevron-right";
    public const string Speaker = "volume-2";
    public const string Unreachable = "unlink";

    // ==================== Status ====================

    public const string Success = "circle-check";
    /// <summary>
    /// Info equals About, and Unknown equals Help ("circle-help").
    /// </summary>
    public const string Info = "info";
    public const string Warning = "triangle-alert";
    public const string Critical = "circle-alert";
    public const string Unknown = "circle-help";

    // ==================== Keyboard ====================

    public const string Keyboard = "keyboard";
    /// <summary>
    /// Backspace uses the Lucide name "delete", not the "trash-2" used by the Delete constant.
    /// </summary>
    public const string Backspace = "delete";
    public const string Enter = "corner-down-left";
    public const string Arrow = "arrow-right";
    public const string Image = "image";
    public const string Transfer = "arrow-left-right";
    public const string Shift = "arrow-big-up";

    // ==================== System ====================

    public const string AuditLog = "history";
    public const string OutputMonitor = "activity";
    public const string ChannelTester = "mouse-pointer-click";
    public const string Statistics = "chart-column";
    public const string RemoteScreen = "screen-share";
    public const string SystemStatus = "heart-pulse";

    // ==================== Panel Widget Type Icons ====================
    // Icons for the Panel Designer widget palette.

    public const string PanelWidgetButton = "square";
    /// <summary>
    /// Several widget palette values repeat console icons: PanelWidgetValueDisplay matches
    /// Dashboard ("gauge") and PanelWidgetSchedule matches Schedules ("calendar-clock").
    /// </summary>
    public const string PanelWidgetSceneTile = "sparkles";
    public const string PanelWidgetIntensitySlider = "sliders-horizontal";
    public const string PanelWidgetTunableWhite = "thermometer";
    public const string PanelWidgetColorControl = "palette";
    public const string PanelWidgetToggle = "toggle-right";
    public const string PanelWidgetSegmented = "columns-3";
    public const string PanelWidgetValueDisplay = "gauge";
    public const string PanelWidgetDPad = "gamepad-2";
    public const string PanelWidgetCueTransport = "circle-play";
    public const string PanelWidgetSchedule = "calendar-clock";
    public const string PanelWidgetStatusChip = "badge";
    public const string PanelWidgetLabel = "type";
    public const string PanelWidgetImage = "image";
    public const string PanelWidgetIcon = "smile";
    public const string PanelWidgetClock = "clock";
    public const string PanelWidgetGroupCard = "square-dashed";
    public const string PanelWidgetTabs = "panel-top";
    public const string PanelWidgetNav = "navigation";
    public const string PanelWidgetLockKeypad = "keyboard";
    public const string PanelWidgetBrowser = "list";

    // ==================== Panel Designer Chrome ====================

    public const string DesignerUndo = "undo-2";
    /// <summary>
    /// DesignerDelete equals the common Delete ("trash-2"), but DesignerBack is "arrow-left" while
    /// the common Back is "undo-2".
    /// </summary>
    public const string DesignerRedo = "redo-2";
    public const string DesignerDelete = "trash-2";
    public const string DesignerDuplicate = "copy";
    public const string DesignerPaste = "clipboard-paste";
    public const string DesignerAlignLeft = "align-start-vertical";
    public const string DesignerAlignCenter = "align-center-vertical";
    public const string DesignerAlignRight = "align-end-vertical";
    public const string DesignerAlignTop = "align-start-horizontal";
    public const string DesignerAlignMiddle = "align-center-horizontal";
    public const string DesignerAlignBottom = "align-end-horizontal";
    public const string DesignerDistributeHorizontal = "align-horizontal-distribute-center";
    public const string DesignerDistributeVertical = "align-vertical-distribute-center";
    public const string DesignerGroup = "group";
    public const string DesignerUngroup = "ungroup";
    public const string DesignerBringToFront = "bring-to-front";
    public const string DesignerSendToBack = "send-to-back";
    public const string DesignerLock = "lock";
    public const string DesignerUnlock = "lock-open";
    public const string DesignerVisible = "eye";
    public const string DesignerHidden = "eye-off";
    public const string DesignerGrid = "grid-3x3";
    public const string DesignerSnap = "magnet";
    public const string DesignerZoomIn = "zoom-in";
    public const string DesignerZoomOut = "zoom-out";
    public const string DesignerZoomFit = "maximize";
    public const string DesignerPage = "file";
    public const string DesignerLayer = "layers";
    public const string DesignerPopup = "panels-top-left";
    public const string DesignerAddPage = "file-plus";
    public const string DesignerSave = "save";
    public const string DesignerOpenPanel = "external-link";
    public const string DesignerLive = "play";
    public const string DesignerPreviewWindow = "picture-in-picture-2";
    public const string DesignerResetToTheme = "rotate-ccw";
    public const string DesignerScreenshot = "camera";
    public const string DesignerLint = "list-checks";
    public const string DesignerUnitClass = "monitor";
    public const string DesignerTabletClass = "tablet";
    public const string DesignerPhoneClass = "smartphone";
    public const string DesignerEdit = "pencil";
    public const string DesignerBack = "arrow-left";
    public const string DesignerTemplate = "layout-template";

    /// <summary>
    /// Returns false for null instead of passing it to the lookup. Otherwise the result is whether
    /// LucideIcons.Geometry has the name as a key, so both the constants above and ResolveName's
    /// results can be checked with it.
    /// </summary>
    public static bool Exists(string name) => name is not null && LucideIcons.Geometry.ContainsKey(name);

    /// <summary>The Stream Deck alias names.</summary>
    public static IEnumerable<string> StreamDeckNames => StreamDeckAliases.Keys;

    /// <summary>
    /// Resolves a configured icon reference to an absolute Lucide name. Accepts an absolute
    /// Lucide name, a Lucide name with a size/theme suffix, or a Core UI, Touchscreen, or
    /// Stream Deck path or file name. Returns null for anything else (uploads, URLs, unknown).
    /// </summary>
    public static string ResolveName(string value)
    {
        // A null reference is treated like an empty one, and surrounding whitespace is dropped, so
        // " play " is looked up as "play".
        var trimmed = (value ?? string.Empty).Trim();
        // Empty text, text with a forward or back slash, and text with a scheme separator are
        // rejected before any lookup. So "icons/play.png" gives null even though "play.png" alone
        // would resolve; only bare names are mapped.
        if (trimmed.Length == 0
            || trimmed.IndexOfAny(['/', '\\']) >= 0
            || trimmed.Contains("://", StringComparison.Ordinal))
        {
            return null;
        }
        // An exact hit is returned as given, keeping the caller's casing, before any alias table
        // is consulted. A valid Lucide name therefore wins over an alias with the same spelling.
        if (Exists(trimmed))
        {
            return trimmed;
        }

        // The Core UI check runs on the text before lowercasing. Its prefix match is
        // case-sensitive, and the camel-case form is recognized by its uppercase letters, so
        // lowercasing first would hide names like "cilMediaPlay".
        var coreUi = CoreUiName().Match(trimmed);
        if (coreUi.Success)
        {
            // Inserts a hyphen before each uppercase letter after the first character, then
            // lowercases, so both spellings reach one key. For example, "cilMediaPlay" gives
            // "MediaPlay", then "Media-Play", then "media-play"; "cis-media-play" gives
            // "media-play" directly.
            var key = CamelHump().Replace(coreUi.Groups[1].Value, "-$1").ToLowerInvariant();
            // Once the Core UI pattern matches, the result comes only from CoreUiAliases. An
            // unknown name such as "cil-foo" returns null without trying the other tables. No
            // extension is stripped on this path, so "cil-play.png" looks up "play.png" and gets
            // null.
            return CoreUiAliases.GetValueOrDefault(key);
        }

        // Lowercasing also puts the name in the form that the ordinal extension check below
        // expects.
        var name = trimmed.ToLowerInvariant();
        if (Exists(name))
        {
            return name;
        }
        // Records that the reference was a file name rather than a bare icon name. Once this is
        // set, the final fallback will not return a raw Lucide name, so only alias hits count.
        var fromImage = false;
        // Because of the break, only the first matching extension is removed, so "a.svg.png"
        // becomes "a.svg". Ordinal matching is enough here because the name is already lowercase,
        // so "PLAY.PNG" is handled.
        foreach (var extension in ImageExtensions)
        {
            if (name.EndsWith(extension, StringComparison.Ordinal))
            {
                name = name[..^extension.Length];
                fromImage = true;
                break;
            }
        }
        // The suffix pattern can match the empty string at the end, so Length > 0 separates a real
        // suffix from none. Index > 0 keeps a name that is only a suffix, such as "72x72", from
        // being cut to nothing. For example, "play_72x72_dark" matches "_72x72_dark" at index 4
        // and becomes "play".
        var suffix = SizeAndThemeSuffix().Match(name);
        if (suffix.Length > 0 && suffix.Index > 0)
        {
            name = name[..suffix.Index];
            fromImage = true;
        }
        // Touchscreen names are tried before Stream Deck names. The keys the two tables share
        // (alarm, color, lock, loop, mute, record, settings, stop) map to the same Lucide name in
        // both, so this order does not change results as the tables stand. For example,
        // "Reboot.png" lowercases, loses ".png" and maps to "refresh-cw".
        if (TouchscreenAliases.TryGetValue(name, out var touchscreen))
        {
            return touchscreen;
        }
        // For example, "Play_72x72_dark.PNG" is lowercased, loses ".png" and then "_72x72_dark",
        // and resolves through this table to "play".
        if (StreamDeckAliases.TryGetValue(name, out var streamDeck))
        {
            return streamDeck;
        }
        // Reaching this line means no alias matched. A name that came from a file name yields null
        // even if the stripped text is a Lucide name, so "sparkles.png" gives null here whatever
        // "sparkles" alone would give, while "star.png" resolves only because "star" is a Stream
        // Deck alias.
        return fromImage || !Exists(name) ? null : name;
    }

    /// <summary>
    /// Matches "cil" or "cis" at the start, followed by either a hyphen or an uppercase letter that
    /// the lookahead leaves in place; group 1 is the rest. So "cil-bell" and "cilBell" match, while
    /// "circle", "cisco" and "CIL-bell" do not.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("^ci[ls](?:-|(?=[A-Z]))(.+)$")]
    private static partial System.Text.RegularExpressions.Regex CoreUiName();

    /// <summary>
    /// The lookbehind needs one character before the capital, so the first letter never gets a
    /// leading hyphen: "MediaPlay" becomes "Media-Play", not "-Media-Play". Digits are left alone,
    /// so "Loop1" gives "loop1", which CoreUiAliases lists alongside "loop-1".
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("(?<=.)([A-Z])")]
    private static partial System.Text.RegularExpressions.Regex CamelHump();

    /// <summary>
    /// Anchored at the end, this matches an optional size such as "72x72" (with an optional leading
    /// underscore), then an optional "_dark" or "_light". Both parts are optional, so the pattern
    /// succeeds on every input, often with an empty match. For example, "icon_light" and
    /// "icon144x144" both lose their suffix and become "icon".
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("(?:_?\\d+x\\d+)?(?:_(?:dark|light))?$")]
    private static partial System.Text.RegularExpressions.Regex SizeAndThemeSuffix();

    /// <summary>Usual image extensions, stripped when resolving icon references.</summary>
    private static readonly string[] ImageExtensions = [".png", ".jpg", ".jpeg", ".webp", ".svg"];

    /// <summary>Touchscreen UI file names to Lucide names.</summary>
    private static readonly Dictionary<string, string> TouchscreenAliases =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["about"] = "info",
            ["add"] = "plus",
            ["admin"] = "user-round-cog",
            ["alarm"] = "alarm-clock",
            ["cloudbackup"] = "cloud-upload",
            ["color"] = "palette",
            ["cues"] = "clapperboard",
            ["custommenu"] = "layout-list",
            ["default"] = "circle",
            ["deviceop"] = "server-cog",
            ["dimmer"] = "sun-medium",
            ["fadein"] = "chart-no-axes-column-increasing",
            ["fadeout"] = "chart-no-axes-column-decreasing",
            ["fileexplorer"] = "folder-open",
            ["fixture"] = "spotlight",
            ["folder"] = "folder",
            ["help"] = "circle-help",
            ["input"] = "import",
            ["keypad"] = "grid-3x3",
            ["localbackup"] = "hard-drive-download",
            ["lock"] = "lock",
            ["loggedout"] = "user-round-x",
            ["loop"] = "repeat",
            ["mapping"] = "route",
            ["masking"] = "blend",
            ["mute"] = "volume-x",
            ["outputconfig"] = "radio-tower",
            ["outputevent"] = "send",
            ["patterns"] = "wand-sparkles",
            ["peripherals"] = "monitor-cog",
            ["poweroff"] = "power-off",
            ["poweron"] = "power",
            ["presets"] = "sparkles",
            ["reboot"] = "refresh-cw",
            ["record"] = "circle-dot",
            ["reinit"] = "refresh-ccw",
            ["remote"] = "link",
            ["restart"] = "rotate-cw",
            ["schedule"] = "calendar-clock",
            ["sdcard"] = "memory-stick",
            ["settings"] = "settings",
            ["shutdown"] = "power",
            ["snooze"] = "alarm-clock-off",
            ["sounds"] = "audio-lines",
            ["start"] = "power",
            ["stop"] = "square",
            ["timeline"] = "chart-gantt",
            ["trigger"] = "zap",
            ["upgrades"] = "circle-arrow-up",
            ["usbflash"] = "usb",
            ["userred"] = "user-round-cog",
            ["userwhite"] = "user-round",
            ["utilities"] = "wrench",
            ["zone"] = "square-dashed"
        };

    /// <summary>Stream Deck UI file names to Lucide names.</summary>
    private static readonly Dictionary<string, string> StreamDeckAliases =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["play"] = "play",
            ["pause"] = "pause",
            ["stop"] = "square",
            ["record"] = "circle-dot",
            ["next"] = "step-forward",
            ["previous"] = "step-back",
            ["fast-forward"] = "fast-forward",
            ["rewind"] = "rewind",
            ["loop"] = "repeat",
            ["loop-once"] = "repeat-1",
            ["reload"] = "refresh-cw",
            ["sync"] = "refresh-ccw",
            ["volume-up"] = "volume-2",
            ["volume-down"] = "volume-1",
            ["mute"] = "volume-x",
            ["music"] = "music",
            ["mic"] = "mic",
            ["equalizer"] = "sliders-vertical",
            ["announce"] = "megaphone",
            ["light"] = "lightbulb",
            ["sun"] = "sun",
            ["moon"] = "moon",
            ["color"] = "palette",
            ["drop"] = "droplet",
            ["contrast"] = "contrast",
            ["fire"] = "flame",
            ["bolt"] = "zap",
            ["snowflake"] = "snowflake",
            ["blur"] = "circle-dashed",
            ["star"] = "star",
            ["heart"] = "heart",
            ["power"] = "power",
            ["lock"] = "lock",
            ["unlock"] = "lock-open",
            ["home"] = "house",
            ["settings"] = "settings",
            ["check"] = "check",
            ["close"] = "x",
            ["plus"] = "plus",
            ["minus"] = "minus",
            ["up"] = "arrow-up",
            ["down"] = "arrow-down",
            ["left"] = "arrow-left",
            ["right"] = "arrow-right",
            ["speed"] = "gauge",
            ["layers"] = "layers",
            ["grid"] = "grid-3x3",
            ["warning"] = "triangle-alert",
            ["info"] = "info",
            ["bell"] = "bell",
            ["flag"] = "flag",
            ["clock"] = "clock",
            ["alarm"] = "alarm-clock",
            ["calendar"] = "calendar",
            ["movie"] = "film",
            ["tv"] = "tv",
            ["screen"] = "monitor",
            ["restaurant"] = "utensils",
            ["spa"] = "flower-2",
            ["pool"] = "waves-ladder"
        };

    /// <summary>Core UI names (kebab form, leading "cil"/"cis" prefix removed) to Lucide names.</summary>
    private static readonly Dictionary<string, string> CoreUiAliases =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["account-logout"] = "log-out",
            ["address-card"] = "id-card",
            ["alarm"] = "alarm-clock",
            ["applications-settings"] = "settings-2",
            ["apps"] = "grid-2x2",
            ["arrow-bottom"] = "arrow-down",
            ["arrow-circle-right"] = "circle-arrow-right",
            ["arrow-left"] = "arrow-left",
            ["arrow-right"] = "arrow-right",
            ["arrow-thick-from-bottom"] = "arrow-up-from-line",
            ["arrow-thick-left"] = "arrow-left",
            ["arrow-top"] = "arrow-up",
            ["asterisk-circle"] = "asterisk",
            ["audio"] = "audio-lines",
            ["audio-spectrum"] = "audio-waveform",
            ["ban"] = "ban",
            ["bar-chart"] = "chart-column",
            ["basket"] = "shopping-basket",
            ["beach-access"] = "palmtree",
            ["bell"] = "bell",
            ["blur"] = "circle-dashed",
            ["bolt"] = "zap",
            ["book"] = "book-open",
            ["briefcase"] = "briefcase",
            ["broadcast-tower"] = "radio-tower",
            ["brush"] = "paintbrush",
            ["bullhorn"] = "megaphone",
            ["calculator"] = "calculator",
            ["calendar"] = "calendar",
            ["chart-pie"] = "chart-pie",
            ["check"] = "check",
            ["check-circle"] = "circle-check",
            ["chevron-bottom"] = "chevron-down",
            ["chevron-left"] = "chevron-left",
            ["chevron-right"] = "chevron-right",
            ["chevron-top"] = "chevron-up",
            ["circle"] = "circle",
            ["clipboard"] = "clipboard",
            ["clock"] = "clock",
            ["cloud"] = "cloud",
            ["cloud-download"] = "download",
            ["cloud-upload"] = "upload",
            ["code"] = "code",
            ["color-palette"] = "palette",
            ["comment-square"] = "message-square",
            ["contrast"] = "contrast",
            ["copy"] = "copy",
            ["cursor"] = "mouse-pointer-2",
            ["cursor-move"] = "move",
            ["devices"] = "monitor-smartphone",
            ["dial"] = "gauge",
            ["dollar"] = "dollar-sign",
            ["drop"] = "droplet",
            ["envelope-closed"] = "mail",
            ["envelope-open"] = "mail-open",
            ["equalizer"] = "sliders-vertical",
            ["euro"] = "euro",
            ["external-link"] = "external-link",
            ["featured-playlist"] = "list-music",
            ["file"] = "file",
            ["file-add"] = "plus",
            ["file-code"] = "file-code",
            ["filter"] = "filter",
            ["fire"] = "flame",
            ["flag-alt"] = "flag",
            ["folder"] = "folder",
            ["fullscreen"] = "maximize",
            ["functions"] = "sigma",
            ["globe-alt"] = "globe",
            ["grid"] = "grid-3x3",
            ["group"] = "users-round",
            ["heart"] = "heart",
            ["history"] = "history",
            ["home"] = "house",
            ["info"] = "info",
            ["input"] = "import",
            ["input-antenna"] = "antenna",
            ["justify-center"] = "align-center",
            ["key"] = "key-round",
            ["keyboard"] = "keyboard",
            ["lan"] = "network",
            ["laptop"] = "laptop",
            ["layers"] = "layers",
            ["library"] = "library",
            ["lightbulb"] = "lightbulb",
            ["link"] = "link",
            ["link-broken"] = "unlink",
            ["list"] = "list",
            ["location-pin"] = "map-pin",
            ["lock-locked"] = "lock",
            ["lock-unlocked"] = "lock-open",
            ["loop"] = "repeat",
            ["loop1"] = "repeat-1",
            ["loop-1"] = "repeat-1",
            ["magnifying-glass"] = "search",
            ["map"] = "map",
            ["media-pause"] = "pause",
            ["media-play"] = "play",
            ["media-play-circle"] = "circle-play",
            ["media-record"] = "circle-dot",
            ["media-skip-backward"] = "rewind",
            ["media-skip-forward"] = "fast-forward",
            ["media-step-backward"] = "step-back",
            ["media-step-forward"] = "step-forward",
            ["media-stop"] = "square",
            ["menu"] = "menu",
            ["mic"] = "mic",
            ["microchip"] = "cpu",
            ["minus"] = "minus",
            ["moon"] = "moon",
            ["move"] = "move",
            ["movie"] = "film",
            ["music-note"] = "music",
            ["notes"] = "notebook-pen",
            ["options"] = "sliders-horizontal",
            ["pencil"] = "pencil",
            ["people"] = "users",
            ["plus"] = "plus",
            ["power-standby"] = "power",
            ["puzzle"] = "puzzle",
            ["qr-code"] = "qr-code",
            ["recycle"] = "recycle",
            ["reload"] = "refresh-cw",
            ["remote-control"] = "gamepad-2",
            ["resize-width"] = "move-horizontal",
            ["restaurant"] = "utensils",
            ["restore"] = "archive-restore",
            ["router"] = "router",
            ["rss"] = "rss",
            ["save"] = "save",
            ["screen-desktop"] = "monitor",
            ["screen-mirroring"] = "screen-share",
            ["send"] = "send",
            ["settings"] = "settings",
            ["shield-alt"] = "shield",
            ["sitemap"] = "workflow",
            ["snowflake"] = "snowflake",
            ["spa"] = "flower-2",
            ["speech"] = "speech",
            ["speedometer"] = "gauge",
            ["star"] = "star",
            ["sun"] = "sun",
            ["swap-horizontal"] = "arrow-left-right",
            ["sync"] = "refresh-ccw",
            ["tablet"] = "tablet",
            ["task"] = "list-checks",
            ["timeline"] = "chart-gantt",
            ["toggle-on"] = "toggle-right",
            ["trash"] = "trash-2",
            ["tv"] = "tv",
            ["user"] = "user",
            ["user-female"] = "user",
            ["user-follow"] = "user-plus",
            ["view-module"] = "layout-grid",
            ["volume-high"] = "volume-2",
            ["volume-low"] = "volume-1",
            ["volume-off"] = "volume-x",
            ["warning"] = "triangle-alert",
            ["window-maximize"] = "maximize-2",
            ["x"] = "x",
            ["x-circle"] = "circle-x",
            ["zoom-in"] = "zoom-in",
            ["zoom-out"] = "zoom-out"
        };
}
