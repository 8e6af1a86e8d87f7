/*
 * Converts between business entities and web models, in both directions, for monitored devices,
 * music shows, OSC bindings and clients, outputs, output events, peripheral devices and presets.
 * Each pair has an outbound method ending in ToWeb and an inbound method named after the entity.
 * Most of them fill a caller-supplied target in place, or create one when none is given, and
 * return it. The web side carries enums as upper-case strings, and the inbound methods parse them
 * case-insensitively. On unknown text an inbound method may keep the old value, fall back to a
 * default, or throw. Id fields are written only outbound, so an inbound call never changes the
 * identity of the target.
 */
namespace JalneTec.RalriTia.WebModel
{
    #region Using Directives

    using JalneTec.RalriTia.BusinessObject;
    using JalneTec.WelvaLio.Contract;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    #endregion

    public static partial class Transform
    {
        #region Transformation Methods

        /// <summary>
        /// Extension method on the entity. Besides the editable settings, it also copies runtime
        /// state (Status, LastSeenUtc, LastCheckUtc, LastError, ConsecutiveFailures), which the
        /// inbound MonitoredDevice never writes back.
        /// </summary>
        public static MonitoredDeviceModel MonitoredDeviceToWeb(this MonitoredDeviceInfo source, MonitoredDeviceModel target = null)
        {
            if (target == null)
            {
                target = new MonitoredDeviceModel();
            }

            target.MonitoredDeviceId = source.MonitoredDeviceId;
            target.Name = source.Name;
            target.DeviceKey = source.DeviceKey;
            // Enum names are upper-cased with culture-sensitive ToUpper, so "Network" becomes
            // "NETWORK"; inbound parsing ignores case and reverses this.
            target.DeviceType = source.DeviceType.ToString().ToUpper();
            target.ConnectionType = source.ConnectionType.ToString().ToUpper();
            target.IPAddress = source.IPAddress;
            target.MacAddress = source.MacAddress;
            target.SerialNumber = source.SerialNumber;
            target.DevicePath = source.DevicePath;
            target.CheckMethod = source.CheckMethod.ToString().ToUpper();
            target.CheckIntervalSeconds = source.CheckIntervalSeconds;
            target.Enabled = source.Enabled;
            target.ExposeViaTunnel = source.ExposeViaTunnel;
            target.Status = source.Status.ToString().ToUpper();
            target.LastSeenUtc = source.LastSeenUtc;
            target.LastCheckUtc = source.LastCheckUtc;
            target.LastError = source.LastError;
            target.ConsecutiveFailures = source.ConsecutiveFailures;

            return target;
        }

        /// <summary>
        /// Copies only the editable settings. MonitoredDeviceId and the runtime status fields stay
        /// as they are on the target, so an existing entity keeps its identity and health history.
        /// </summary>
        public static MonitoredDeviceInfo MonitoredDevice(MonitoredDeviceModel source, MonitoredDeviceInfo target = null)
        {
            if (target == null)
            {
                target = new MonitoredDeviceInfo();
            }

            target.Name = source.Name;
            target.DeviceKey = source.DeviceKey;

            // If the text is null or names no member, TryParse fails and the target keeps its
            // current value, which on a new target is the enum default. The same holds for the
            // connection type and the check method below.
            if (Enum.TryParse(source.DeviceType, true, out PeripheralDeviceTypes deviceType))
            {
                target.DeviceType = deviceType;
            }

            if (Enum.TryParse(source.ConnectionType, true, out PeripheralDeviceConnections connectionType))
            {
                target.ConnectionType = connectionType;
            }

            target.IPAddress = source.IPAddress;
            target.MacAddress = source.MacAddress;
            target.SerialNumber = source.SerialNumber;
            target.DevicePath = source.DevicePath;

            if (Enum.TryParse(source.CheckMethod, true, out MonitoredDeviceCheckMethods checkMethod))
            {
                target.CheckMethod = checkMethod;
            }

            target.CheckIntervalSeconds = source.CheckIntervalSeconds;
            target.Enabled = source.Enabled;
            target.ExposeViaTunnel = source.ExposeViaTunnel;

            // The UI sends the plaintext device password; only a one-way hash is ever stored.
            if (source.Password != null)
            {
                // Three cases: a null password leaves the stored hash as it is, an empty one
                // clears it, and any other value replaces it with a new hash.
                if (source.Password.Length == 0)
                {
                    target.Password = null;
                }
                else
                {
                    // SHA-256 gives 32 bytes, which Base64 writes as 44 characters ending in one
                    // '='. Swapping '+' and '/' for '-' and '_' and trimming the padding leaves a
                    // 43-character URL-safe string.
                    byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(source.Password));
                    target.Password = Convert.ToBase64String(hash)
                        .Replace('+', '-').Replace('/', '_').TrimEnd('=');
                }
            }

            return target;
        }

        /// <summary>
        /// Fills the shared entity fields through DataEntityToWeb with the given time zone, then
        /// the show's own fields. The nested zones, looks and effect presets are rebuilt as new
        /// model lists and materialized at once with ToList.
        /// </summary>
        public static MusicShowModel MusicShowToWeb(TimeZoneInfo timeZoneInfo, MusicShow source, MusicShowModel target = null)
        {
            if (target == null)
            {
                target = new MusicShowModel();
            }

            DataEntityToWeb(source, target, timeZoneInfo);
            target.MusicShowId = source.MusicShowId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Description = source.Description;
            target.CrossfadeMS = source.CrossfadeMS;
            target.PaletteGroupCode = source.PaletteGroupCode;
            target.Brightness = source.Brightness;
            target.Excitement = source.Excitement;
            target.Background = source.Background;
            // Role and Band are upper-cased invariantly. On effect presets, State and Band are
            // nullable, and the ?. keeps a missing value as null instead of turning it into text.
            target.Zones = source.Zones.Select(z => new MusicZoneModel
            {
                ZoneCode = z.ZoneCode,
                Role = z.Role.ToString().ToUpperInvariant(),
                AllowBlinder = z.AllowBlinder,
                AllowStrobe = z.AllowStrobe,
                AllowMusicBlackout = z.AllowMusicBlackout,
                BlackoutOnSilence = z.BlackoutOnSilence,
                Looks = z.Looks.Select(l => new MusicLookModel
                {
                    Name = l.Name,
                    Band = l.Band.ToString().ToUpperInvariant(),
                    PresetCode = l.PresetCode,
                    EffectCode = l.EffectCode,
                    PaletteCode = l.PaletteCode,
                    PaletteFromGroup = l.PaletteFromGroup,
                    Brightness = l.Brightness,
                    Background = l.Background,
                    EnergyToSpeed = l.EnergyToSpeed,
                    EnergyToAmount = l.EnergyToAmount
                }).ToList(),
                EffectPresets = z.EffectPresets.Select(e => new MusicEffectPresetModel
                {
                    State = e.State?.ToString().ToUpperInvariant(),
                    Band = e.Band?.ToString().ToUpperInvariant(),
                    PresetCode = e.PresetCode
                }).ToList(),
                MoverPresetCodes = z.MoverPresetCodes.ToList(),
                MoverDwellSeconds = z.MoverDwellSeconds
            }).ToList();

            return target;
        }

        /// <summary>
        /// Inbound parsing here is strict: an unknown role, band or state throws ArgumentException
        /// from ParseMusicEnum. The scalar fields are assigned before Zones, so if parsing throws,
        /// the target already holds the new Code, Name and the other scalar values.
        /// </summary>
        public static MusicShow MusicShow(MusicShowModel source, MusicShow target = null)
        {
            if (target == null)
            {
                target = new MusicShow();
            }

            // Trims surrounding spaces and turns null into an empty string, so "  Jazz " is stored
            // as "Jazz".
            target.Code = source.Code?.Trim() ?? string.Empty;
            target.Name = source.Name?.Trim() ?? string.Empty;
            target.Description = source.Description;
            target.CrossfadeMS = source.CrossfadeMS;
            target.PaletteGroupCode = source.PaletteGroupCode;
            target.Brightness = source.Brightness;
            target.Excitement = source.Excitement;
            target.Background = source.Background;
            // A null collection at any level becomes an empty list. Zones is replaced wholesale,
            // never merged with the zones already on the target.
            target.Zones = (source.Zones ?? new List<MusicZoneModel>()).Select(z => new MusicZone
            {
                ZoneCode = z.ZoneCode,
                Role = ParseMusicEnum<MusicZoneRoles>(z.Role, "role"),
                AllowBlinder = z.AllowBlinder,
                AllowStrobe = z.AllowStrobe,
                AllowMusicBlackout = z.AllowMusicBlackout,
                BlackoutOnSilence = z.BlackoutOnSilence,
                Looks = (z.Looks ?? new List<MusicLookModel>()).Select(l => new MusicLook
                {
                    Name = l.Name,
                    Band = ParseMusicEnum<MusicEnergyBands>(l.Band, "band"),
                    PresetCode = l.PresetCode,
                    EffectCode = l.EffectCode,
                    PaletteCode = l.PaletteCode,
                    PaletteFromGroup = l.PaletteFromGroup,
                    Brightness = l.Brightness,
                    Background = l.Background,
                    EnergyToSpeed = l.EnergyToSpeed,
                    EnergyToAmount = l.EnergyToAmount
                }).ToList(),
                EffectPresets = (z.EffectPresets ?? new List<MusicEffectPresetModel>()).Select(e => new MusicEffectPreset
                {
                    State = !string.IsNullOrWhiteSpace(e.State) ? ParseMusicEnum<MusicStates>(e.State, "state") : null,
                    Band = !string.IsNullOrWhiteSpace(e.Band) ? ParseMusicEnum<MusicEnergyBands>(e.Band, "band") : null,
                    PresetCode = e.PresetCode
                }).ToList(),
                MoverPresetCodes = (z.MoverPresetCodes ?? new List<string>()).ToList(),
                MoverDwellSeconds = z.MoverDwellSeconds
            }).ToList();

            return target;
        }

        /// <summary>
        /// Trims the text and parses it ignoring case. Enum.IsDefined also rejects numeric text
        /// such as "42", which TryParse would accept even when no member has that value. Null,
        /// blank or unknown input throws; a null value gives a message such as "Unknown role ''".
        /// </summary>
        private static T ParseMusicEnum<T>(string value, string what) where T : struct, Enum
        {
            if (!string.IsNullOrWhiteSpace(value)
                && Enum.TryParse(value.Trim(), true, out T parsed)
                && Enum.IsDefined(parsed))
            {
                return parsed;
            }

            throw new ArgumentException($"Unknown {what} '{value}'");
        }

        /// <summary>
        /// Copies the OSC address path and the argument index unchanged.
        /// </summary>
        public static OscBindingModel OscBindingToWeb(OscBinding source, OscBindingModel target = null)
        {
            if (target == null)
            {
                target = new OscBindingModel();
            }

            target.AddressPath = source.AddressPath;
            target.ArgIndex = source.ArgIndex;

            return target;
        }

        /// <summary>
        /// Mirror of OscBindingToWeb, with the same two fields and no conversion.
        /// </summary>
        public static OscBinding OscBinding(OscBindingModel source, OscBinding target = null)
        {
            if (target == null)
            {
                target = new OscBinding();
            }

            target.AddressPath = source.AddressPath;
            target.ArgIndex = source.ArgIndex;

            return target;
        }

        /// <summary>
        /// Copies the client settings one to one, including the OscClientId, which the inbound
        /// OscClient does not write back.
        /// </summary>
        public static OscClientModel OscClientToWeb(OscClient source, OscClientModel target = null)
        {
            if (target == null)
            {
                target = new OscClientModel();
            }

            target.OscClientId = source.OscClientId;
            target.Name = source.Name;
            target.SourceIp = source.SourceIp;
            target.AnySource = source.AnySource;
            target.FeedbackPort = source.FeedbackPort;
            target.SendStatusUpdates = source.SendStatusUpdates;
            target.FeedbackTimeoutHours = source.FeedbackTimeoutHours;
            target.Enabled = source.Enabled;

            return target;
        }

        /// <summary>
        /// Copies every field except OscClientId, so the target keeps its identity.
        /// </summary>
        public static OscClient OscClient(OscClientModel source, OscClient target = null)
        {
            if (target == null)
            {
                target = new OscClient();
            }

            target.Name = source.Name;
            target.SourceIp = source.SourceIp;
            target.AnySource = source.AnySource;
            target.FeedbackPort = source.FeedbackPort;
            target.SendStatusUpdates = source.SendStatusUpdates;
            target.FeedbackTimeoutHours = source.FeedbackTimeoutHours;
            target.Enabled = source.Enabled;

            return target;
        }

        /// <summary>
        /// Converts the output for the UI. SubPort becomes a letter, the channel offset becomes
        /// 1-based, and the protocol comes from either the plugin id or the built-in enum.
        /// </summary>
        public static OutputModel OutputToWeb(Output source, OutputModel target = null)
        {
            if (target == null)
            {
                target = new OutputModel();
            }

            target.OutputId = source.OutputId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.StartCosmosId = source.StartCosmosId;
            target.OutputInstanceId = source.OutputInstanceId;
            target.Destination = source.Destination;
            target.DestinationAddress = source.DestinationAddress;
            target.StartUniverseId = source.StartUniverseId;
            target.UniverseCount = source.UniverseCount;
            target.PortId = source.PortId;
            target.DeviceId = source.DeviceId;

            // Plugin transports (DMXNetwork, ...) are stored as plugin protocol ids; built-in ones as the enum name.
            target.OutputProtocol = source.PluginProtocol?.ToUpper() ?? source.OutputProtocol?.ToString().ToUpper();

            // Maps SubPort 1 to 26 onto the letters 'A' to 'Z' by adding 64, so 1 becomes "A" and
            // 3 becomes "C". A value of 0, a negative value or anything above 26 becomes an empty
            // string.
            if (source.SubPort > 0 && source.SubPort <= 26)
            {
                target.SubPort = new string((char)(source.SubPort + 64), 1);
            }
            else
            {
                target.SubPort = string.Empty;
            }

            // Engine channels are 0-based internally; the UI presents them 1-based.
            target.StartChannel = source.ChannelOffset + 1;

            // A ChannelOffset of 0 is shown as StartChannel 1, and 511 as 512.
            target.ZoneId = source.ZoneId;

            target.SendSync = source.SendSync;
            target.SendPriority = source.SendPriority;

            // Builds a new dictionary, so edits to the model's options do not reach the entity's
            // dictionary. A null Options stays null.
            target.Options = source.Options != null ? new Dictionary<string, string>(source.Options) : null;

            // These source-tracking fields go outbound only; the inbound Output never writes them.
            target.SourceDeviceKey = source.SourceDeviceKey;
            target.SourceSelector = source.SourceSelector;
            target.SourceCreatedUtc = source.SourceCreatedUtc;

            return target;
        }

        /// <summary>
        /// Inbound conversion. OutputId and the source-tracking fields are left untouched. The
        /// protocol is split into an enum or a plugin id, the SubPort letter becomes a number, and
        /// the channel becomes 0-based.
        /// </summary>
        public static Output Output(OutputModel source, Output target = null)
        {
            if (target == null)
            {
                target = new Output();
            }

            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.StartCosmosId = source.StartCosmosId;
            target.Destination = source.Destination;
            target.DestinationAddress = source.DestinationAddress;
            target.OutputInstanceId = source.OutputInstanceId;
            target.StartUniverseId = source.StartUniverseId;
            target.UniverseCount = source.UniverseCount;
            target.PortId = source.PortId;
            target.DeviceId = source.DeviceId;

            // Built-in transports resolve to the enum (plugin protocol cleared); anything else is stored
            // as a plugin protocol id (e.g. DMXNetwork) for a discovery plugin to handle.
            if (Enum.TryParse(source.OutputProtocol, true, out OutputProtocols protocol))
            {
                target.OutputProtocol = protocol;
                target.PluginProtocol = null;
            }
            else if (!string.IsNullOrEmpty(source.OutputProtocol))
            {
                // The plugin id is stored exactly as sent, not trimmed or case-normalized; only
                // the outbound side upper-cases it.
                target.OutputProtocol = null;
                target.PluginProtocol = source.OutputProtocol;
            }
            else
            {
                // A null or empty protocol clears both fields.
                target.OutputProtocol = null;
                target.PluginProtocol = null;
            }

            // Reverses the letter mapping: "C" is char 67, minus 64 gives 3. Text that is empty or
            // longer than one character leaves the target's current SubPort in place.
            if (!string.IsNullOrEmpty(source.SubPort) && source.SubPort.Length == 1)
            {
                target.SubPort = source.SubPort[0] - 64;
            }

            // UI presents channels 1-based; the engine works 0-based internally.
            target.ChannelOffset = Math.Max(0, source.StartChannel - 1);

            target.ZoneId = source.ZoneId;

            target.SendSync = source.SendSync;
            target.SendPriority = source.SendPriority;

            // Empty options are stored as null, while outbound keeps an empty dictionary as it is.
            // So {} sent in becomes null, and later reads back as null.
            target.Options = source.Options is { Count: > 0 } ? new Dictionary<string, string>(source.Options) : null;

            return target;
        }

        /// <summary>
        /// Fills the shared entity fields through DataEntityToWeb first. The event type is
        /// upper-cased, and a missing satellite unit id is shown as 0.
        /// </summary>
        public static OutputEventModel OutputEventToWeb(TimeZoneInfo timeZoneInfo, OutputEvent source, OutputEventModel target = null)
        {
            if (target == null)
            {
                target = new OutputEventModel();
            }

            DataEntityToWeb(source, target, timeZoneInfo);
            target.OutputEventId = source.OutputEventId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Type = source.Type.ToString().ToUpper();
            target.Destination = source.Destination;
            target.Address = source.Address;
            target.Payload = source.Payload;
            target.Port = source.Port;
            target.UniverseId = source.UniverseId;
            target.Channel = source.Channel;
            target.PluginName = source.PluginName;
            target.PulseWidthMS = source.PulseWidthMS;
            target.Inverted = source.Inverted;
            target.IgnoreBlackout = source.IgnoreBlackout;
            // A null SatelliteUnitApiId becomes 0; the inbound method maps 0 back to null.
            target.SatelliteUnitApiId = source.SatelliteUnitApiId ?? default(int);

            return target;
        }

        /// <summary>
        /// Enum.Parse throws for a null or unknown Type. Because Name, Code and Enabled are
        /// assigned before that line, a failed call leaves the target partly updated.
        /// </summary>
        public static OutputEvent OutputEvent(OutputEventModel source, OutputEvent target = null)
        {
            if (target == null)
            {
                target = new OutputEvent();
            }

            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.Type = Enum.Parse<OutputEventTypes>(source.Type, true);
            target.Destination = source.Destination;
            target.Address = source.Address;
            target.Port = source.Port;
            target.Payload = source.Payload;
            target.UniverseId = source.UniverseId;
            target.Channel = source.Channel;
            target.PluginName = source.PluginName;
            target.PulseWidthMS = source.PulseWidthMS;
            target.Inverted = source.Inverted;
            target.IgnoreBlackout = source.IgnoreBlackout;

            // Zero or negative means no satellite unit and is stored as null; 7 is stored as 7.
            target.SatelliteUnitApiId = source.SatelliteUnitApiId <= 0 ? default(int?) : source.SatelliteUnitApiId;

            return target;
        }

        /// <summary>
        /// Extension method that always builds a new model, with no target parameter. A null
        /// IPAddress stays null, and any other value is written as text. Family comes from
        /// DeviceFamily.Of applied to the whole device.
        /// </summary>
        public static PeripheralDeviceModel PeripheralDeviceToWeb(this PeripheralDevice source)
        {
            PeripheralDeviceModel target = new PeripheralDeviceModel();

            target.Key = source.Key;
            target.UniqueId = source.UniqueId;
            target.Description = source.Description;
            target.DeviceType = source.Type.ToString().ToUpper();
            target.Family = DeviceFamily.Of(source);
            target.ConnectionType = source.Connection.ToString().ToUpper();
            target.IPAddress = source.IPAddress?.ToString();
            target.MacAddress = source.MacAddress;
            target.SerialNumber = source.SerialNumber;
            target.DevicePath = source.DevicePath;
            target.ShortName = source.ShortName;
            target.LongName = source.LongName;
            target.Manufacturer = source.Manufacturer;
            target.ProductName = source.ProductName;
            target.ModelName = source.ModelName;
            target.InUse = source.InUse;

            return target;
        }

        /// <summary>
        /// Fills the shared entity fields, then the preset fields. Each entry's modifiers are
        /// flattened through BuildEntryModifiers, and its excluded categories are expanded to
        /// names.
        /// </summary>
        public static PresetModel PresetToWeb(TimeZoneInfo timeZoneInfo, Preset source, PresetModel target = null)
        {
            if (target == null)
            {
                target = new PresetModel();
            }

            DataEntityToWeb(source, target, timeZoneInfo);
            target.PresetId = source.PresetId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.OnlyAdmin = source.OnlyAdmin;
            target.Favorite = source.Favorite;
            target.ReleaseAtEnd = source.ReleaseAtEnd;
            target.IsAmbient = source.IsAmbient;
            target.AvailableAsScene = source.AvailableAsScene;
            target.SceneSortOrder = source.SceneSortOrder;
            target.SceneColor = source.SceneColor;
            target.Dimmer = source.Dimmer;
            // The palette stop is sent only together with a palette code. When the code is null or
            // empty, both code and stop are null.
            target.Entries = source.Entries.Select(e => new PresetEntryModel
            {
                ScopeType = e.ScopeType.ToString().ToUpperInvariant(),
                ScopeCode = e.ScopeCode,
                ExcludeCategories = ExpandModifierCategories(e.ExcludeCategories),
                Modifiers = BuildEntryModifiers(e),
                EffectCode = e.EffectCode,
                EffectDimmer = e.EffectDimmer,
                ColorPaletteCode = string.IsNullOrEmpty(e.ColorPaletteCode) ? null : e.ColorPaletteCode,
                ColorPaletteStop = string.IsNullOrEmpty(e.ColorPaletteCode) ? null : e.ColorPaletteStop
            }).ToList();

            return target;
        }

        /// <summary>
        /// Rebuilds the entries from the model. Each entry gets its scope, excluded categories,
        /// effect and modifiers, and a palette only when the entry ends up with a color modifier.
        /// PresetId stays on the target.
        /// </summary>
        public static Preset Preset(PresetModel source, Preset target = null)
        {
            if (target == null)
            {
                target = new Preset();
            }

            target.Name = source.Name;
            target.Code = source.Code;
            target.OnlyAdmin = source.OnlyAdmin;
            target.Favorite = source.Favorite;
            target.ReleaseAtEnd = source.ReleaseAtEnd;
            target.IsAmbient = source.IsAmbient;
            target.AvailableAsScene = source.AvailableAsScene;
            target.SceneSortOrder = source.SceneSortOrder;
            // Blank or whitespace-only text means no scene color, stored as null; any other value
            // is trimmed.
            target.SceneColor = string.IsNullOrWhiteSpace(source.SceneColor) ? null : source.SceneColor.Trim();
            // Values in range pass through unchanged; out-of-range values are clamped: 1.7 becomes
            // 1.0 and -0.2 becomes 0.0. NaN and infinities are not finite and become 1.0.
            target.Dimmer = double.IsFinite(source.Dimmer)
                ? Math.Clamp(source.Dimmer, 0.0, 1.0)
                : 1.0;
            target.Entries = source.Entries.Select(em => {
                PresetScopeType scopeType;
                // A missing or unrecognized scope type falls back to Attribute instead of failing.
                if (!Enum.TryParse(em.ScopeType, true, out scopeType))
                {
                    scopeType = PresetScopeType.Attribute;
                }

                PresetEntry e = new PresetEntry
                {
                    ScopeType = scopeType,
                    ScopeCode = em.ScopeCode,
                    ExcludeCategories = ParseModifierCategories(em.ExcludeCategories),
                    EffectCode = em.EffectCode,
                    EffectDimmer = em.EffectDimmer
                };

                // Modifiers are applied before the palette check below, because that check reads
                // e.ColorModifier as it stands after this step.
                if (em.Modifiers != null)
                {
                    ApplyModifierListToEntry(em.Modifiers, e);
                }

                // The palette is kept only with a non-blank code and a color modifier on the
                // entry. Otherwise ColorPaletteCode and ColorPaletteStop are not set here.
                if (!string.IsNullOrWhiteSpace(em.ColorPaletteCode) && e.ColorModifier != null)
                {
                    e.ColorPaletteCode = em.ColorPaletteCode.Trim();
                    // A missing stop becomes 0, and a negative stop such as -3 is raised to 0.
                    e.ColorPaletteStop = Math.Max(0, em.ColorPaletteStop ?? 0);
                }

                return e;
            }).ToList();

            return target;
        }

        /// <summary>
        /// Represents the selection as one flag per category, in the fixed display order.
        /// An empty or complete selection becomes none of the categories.
        /// </summary>
        private static string[] ExpandModifierCategories(ModifierCategory categories)
        {
            // Checked by equality before the flag test, so a complete selection and an empty one
            // both give an empty array.
            if (categories == ModifierCategory.All || categories == ModifierCategory.None)
            {
                return Array.Empty<string>();
            }

            // The output order follows AllCategoryFlags, not the bit order of the value. Each
            // selected flag is written by its enum name.
            return AllCategoryFlags.Where(c => categories.HasFlag(c)).Select(c => c.ToString()).ToArray();
        }

        /// <summary>
        /// Reverses ExpandModifierCategories: a null or empty array means None, and each recognized
        /// name is OR-ed into the result.
        /// </summary>
        private static ModifierCategory ParseModifierCategories(string[] values)
        {
            if (values == null || values.Length == 0)
            {
                return ModifierCategory.None;
            }

            ModifierCategory categories = ModifierCategory.None;
            foreach (string value in values)
            {
                // Names that fail to parse are skipped without error. A repeated name changes
                // nothing, since OR-ing the same flag twice has no effect.
                if (Enum.TryParse(value, true, out ModifierCategory category))
                {
                    categories |= category;
                }
            }

            return categories;
        }

        /// <summary>
        /// Flattens the entry into one modifier list for the UI.
        /// </summary>
        private static List<FixtureModifierModel> BuildEntryModifiers(PresetEntry entry)
        {
            // Modifiers are listed in a fixed order: intensity first, then the color entries, then
            // the custom ones.
            List<FixtureModifierModel> modifiers = new List<FixtureModifierModel>();

            if (entry.IntensityModifier != null)
            {
                // The enum name gives Type "Intensity", and upper-casing it gives Id "INTENSITY".
                modifiers.Add(new FixtureModifierModel
                {
                    Id = FixtureFunctions.Intensity.ToString().ToUpper(),
                    Name = "Intensity",
                    Type = FixtureFunctions.Intensity.ToString(),
                    Value = entry.IntensityModifier.Intensity
                });
            }

            if (entry.ColorModifier != null)
            {
                modifiers.AddRange(ColorModifierToModifierList(entry.ColorModifier));
            }

            if (entry.CustomModifier != null)
            {
                modifiers.AddRange(CustomModifierToModifierList(entry.CustomModifier));
            }

            // Returns null instead of an empty list when the entry has no intensity, color or
            // custom modifier.
            return modifiers.Count > 0 ? modifiers : null;
        }
        #endregion
    }
}
