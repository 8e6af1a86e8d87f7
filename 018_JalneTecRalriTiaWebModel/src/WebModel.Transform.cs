/*
 * Converts between business objects and the web models sent to and from the client, covering
 * releases, roles, schedules, scripts, sounds and a family of slimmer search-list models. Private
 * helpers also flatten color and custom preset modifiers into one list of modifier models, and
 * write such a list back onto a preset entry. Each public method takes an optional target, creates
 * one when none is given, fills it and returns it, so a caller can update an instance it already
 * holds. Going to the web, enums become upper-case strings. Coming back, those strings are parsed
 * case-insensitively, and values that fail to parse are dropped or replaced with a default.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JalneTec.RalriTia.WebModel
{
    public static partial class Transform
    {

        /// <summary>
        /// Lazily yields one model per color channel, always all nine in this fixed order, even
        /// when a channel's value is zero. Because this is an iterator, color is not read until the
        /// result is enumerated. Id is the upper-cased enum name, so CoolWhite gives "COOLWHITE".
        /// Name is spaced display text, such as "Cool White". Type keeps the enum name as written,
        /// which is what ApplyModifierListToEntry parses to map the value back to the same channel.
        /// </summary>
        private static IEnumerable<FixtureModifierModel> ColorModifierToModifierList(JalneTec.RalriTia.BusinessObject.ColorModifier color)
        {
            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.Red.ToString().ToUpper(),
                Name = "Red",
                Type = nameof(FixtureFunctions.Red),
                Value = color.Red
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.Green.ToString().ToUpper(),
                Name = "Green",
                Type = nameof(FixtureFunctions.Green),
                Value = color.Green
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.Blue.ToString().ToUpper(),
                Name = "Blue",
                Type = nameof(FixtureFunctions.Blue),
                Value = color.Blue
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.Amber.ToString().ToUpper(),
                Name = "Amber",
                Type = nameof(FixtureFunctions.Amber),
                Value = color.Amber
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.White.ToString().ToUpper(),
                Name = "White",
                Type = nameof(FixtureFunctions.White),
                Value = color.White
            };

            // Id, Name and Type all differ here: "COOLWHITE", "Cool White" and "CoolWhite". Code
            // that matches on Id must use the run-together upper-case form, not the display name.
            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.CoolWhite.ToString().ToUpper(),
                Name = "Cool White",
                Type = nameof(FixtureFunctions.CoolWhite),
                Value = color.CoolWhite
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.WarmWhite.ToString().ToUpper(),
                Name = "Warm White",
                Type = nameof(FixtureFunctions.WarmWhite),
                Value = color.WarmWhite
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.UltraViolet.ToString().ToUpper(),
                Name = "Ultra Violet",
                Type = nameof(FixtureFunctions.UltraViolet),
                Value = color.UltraViolet
            };

            yield return new FixtureModifierModel()
            {
                Id = FixtureFunctions.Lime.ToString().ToUpper(),
                Name = "Lime",
                Type = nameof(FixtureFunctions.Lime),
                Value = color.Lime
            };
        }

        /// <summary>
        /// Yields one model per entry of custom.Values, in that collection's enumeration order,
        /// using the key as Id, Name and Type alike. When the list goes back through
        /// ApplyModifierListToEntry, a key that parses as a FixtureFunctions name is routed by that
        /// function's category. Any other key is stored back under the same key, because Id equals
        /// the key.
        /// </summary>
        private static IEnumerable<FixtureModifierModel> CustomModifierToModifierList(JalneTec.RalriTia.BusinessObject.CustomModifier custom)
        {
            foreach (var item in custom.Values)
            {
                yield return new FixtureModifierModel()
                {
                    Id = item.Key,
                    Name = item.Key,
                    Type = item.Key,
                    Value = item.Value
                };
            }
        }

        /// <summary>
        /// Writes each modifier onto the entry, creating the intensity, color or custom
        /// sub-modifier only when an item first needs it. An empty list therefore leaves the entry
        /// unchanged. Items are applied in list order, so when two items hit the same slot the
        /// later one wins. For example, two intensity items with 40 and then 70 leave Intensity at
        /// 70. A parsed function whose category matches none of the three cases is skipped without
        /// any change.
        /// </summary>
        private static void ApplyModifierListToEntry(List<FixtureModifierModel> modifierList, JalneTec.RalriTia.BusinessObject.PresetEntry entry)
        {
            // The routing decision is made from item.Type, but values stored in CustomModifier are
            // keyed by item.Id. For lists built by the two helpers above, these differ only in
            // case and spacing for color items.
            foreach (var item in modifierList)
            {
                // Try to parse as FixtureFunctions
                if (Enum.TryParse<FixtureFunctions>(item.Type, true, out var function))
                {
                    // Use category to determine modifier type
                    switch (function.GetCategory())
                    {
                        // Every intensity-category function writes the same single Intensity
                        // field, so several such items overwrite one another.
                        case ModifierCategory.Intensity:
                            entry.IntensityModifier ??= new LightIntensityModifier();
                            entry.IntensityModifier.Intensity = item.Value;
                            break;

                        case ModifierCategory.Color:
                            entry.ColorModifier ??= new ColorModifier();
                            // SetValue receives the parsed function, which picks the channel. The
                            // parse is case-insensitive, so a Type of "coolwhite" still lands on
                            // CoolWhite.
                            entry.ColorModifier.SetValue(function, item.Value);
                            break;

                        case ModifierCategory.Gobo:
                            // Gobo values are stored in CustomModifier
                            entry.CustomModifier ??= new CustomModifier();
                            // Gobo functions share CustomModifier with unknown types, keyed by Id,
                            // so a gobo item and a custom item with the same Id overwrite each
                            // other.
                            entry.CustomModifier.SetValue(item.Id, item.Value);
                            break;
                    }
                }
                else
                {
                    // Unknown function type, store as custom
                    entry.CustomModifier ??= new CustomModifier();
                    // Falls back to storing by Id. For items from CustomModifierToModifierList, Id
                    // is the original key, so the key comes back unchanged.
                    entry.CustomModifier.SetValue(item.Id, item.Value);
                }
            }
        }

        #region Release

        /// <summary>
        /// Copies release fields. Null KnownIssues and ReleaseNotes become empty strings, so the
        /// client always receives text.
        /// </summary>
        public static ReleaseModel ReleaseToWeb(Release source, ReleaseModel target = null, CultureInfo cultureInfo = null)
        {
            if (target == null) target = new ReleaseModel();

            target.Id = source.Id;
            target.Commit = source.Commit;
            target.ReleaseDate = source.ReleaseDate;
            target.KnownIssues = source.KnownIssues ?? string.Empty;
            target.ReleaseNotes = source.ReleaseNotes ?? string.Empty;
            target.Version = source.Version;
            target.IsCurrent = source.IsCurrent;
            target.Channel = source.Channel;
            // The "d" format is the culture's short date pattern, for example 3/4/2024 in en-US
            // and 04.03.2024 in de-DE. A null cultureInfo makes ToString use the current culture.
            // A missing ReleaseDate gives an empty string instead of null.
            target.ReleaseDateText = source.ReleaseDate?.ToString("d", cultureInfo) ?? string.Empty;
            target.DisplayVersion = source.GetDisplayVersion(cultureInfo);

            return target;
        }

        /// <summary>
        /// Maps the release summary and converts each release into a fresh ReleaseModel, passing
        /// the same culture so every date text in the list uses one format.
        /// </summary>
        public static ReleaseInfoModel ReleaseInfoToWeb(ReleaseInfo source, ReleaseInfoModel target = null, CultureInfo cultureInfo = null)
        {
            if (target == null) target = new ReleaseInfoModel();

            target.CurrentVersion = source.CurrentVersion;
            // A new list is built on each call, so any releases already on an existing target are
            // replaced, not merged.
            target.Releases = source.Releases.Select(x => ReleaseToWeb(x, null, cultureInfo)).ToList();
            target.Managed = source.Managed;
            target.CurrentChannel = source.CurrentChannel;
            target.AutoUpgrade = source.AutoUpgrade;
            target.Source = source.Source;
            target.TargetVersion = source.TargetVersion;
            target.PortalFetchedAt = source.PortalFetchedAt;

            return target;
        }
        #endregion


        #region Role

        /// <summary>
        /// Calls DataEntityToWeb first, then copies role fields. Each permission is sent as its
        /// upper-cased enum name. A null permission set becomes an empty array, so the client never
        /// sees null.
        /// </summary>
        public static RoleModel RoleToWeb(TimeZoneInfo timeZoneInfo, Role source, RoleModel target = null)
        {
            if (target == null) target = new RoleModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.RoleId = source.RoleId;
            target.Name = source.Name;
            target.IsAdmin = source.IsAdmin;
            target.Permissions = source.Permissions?.Select(p => p.ToString().ToUpper()).ToArray() ?? Array.Empty<string>();

            return target;
        }

        /// <summary>
        /// Rebuilds the role from the web model. RoleId is never assigned, so an existing target
        /// keeps its id and a new one keeps its default.
        /// </summary>
        public static Role Role(RoleModel source, Role target = null)
        {
            if (target == null) target = new Role();

            target.Name = source.Name;
            target.IsAdmin = source.IsAdmin;

            // Permissions are always replaced with a new set, so permissions already on the target
            // are dropped, not merged. A null input list therefore leaves the role with no
            // permissions.
            target.Permissions = new HashSet<UserPermissions>();
            if (source.Permissions != null)
            {
                foreach (var permStr in source.Permissions)
                {
                    // The parse is case-insensitive, so the upper-case names produced by RoleToWeb
                    // parse back. Unrecognised strings are silently skipped, and duplicates
                    // collapse because the target is a HashSet.
                    if (Enum.TryParse<UserPermissions>(permStr, true, out var perm))
                    {
                        target.Permissions.Add(perm);
                    }
                }
            }

            return target;
        }


        #endregion


        #region Schedule

        /// <summary>
        /// Calls DataEntityToWeb, then copies schedule fields. Time modes and days are sent as
        /// upper-case enum names, and the action is converted into a new model.
        /// </summary>
        public static ScheduleModel ScheduleToWeb(TimeZoneInfo timeZoneInfo, Schedule source, ScheduleModel target = null)
        {
            if (target == null) target = new ScheduleModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.ScheduleId = source.ScheduleId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.StartTime = source.StartTime;
            target.EndTime = source.EndTime;
            target.StartTimeMode = source.StartTimeMode.ToString().ToUpper();
            target.StartTimeOffsetMinutes = source.StartTimeOffsetMinutes;
            target.EndTimeMode = source.EndTimeMode.ToString().ToUpper();
            target.EndTimeOffsetMinutes = source.EndTimeOffsetMinutes;
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.Days = source.Days.Select(x => x.ToString().ToUpper()).ToHashSet();
            // An empty day set is shown to the client as all seven days. If the client sends those
            // seven back, Schedule stores all seven days, not an empty set.
            if (source.Days.Count == 0)
            {
                target.Days = new HashSet<string> {
                    DayOfWeek.Monday.ToString().ToUpper(),
                    DayOfWeek.Tuesday.ToString().ToUpper(),
                    DayOfWeek.Wednesday.ToString().ToUpper(),
                    DayOfWeek.Thursday.ToString().ToUpper(),
                    DayOfWeek.Friday.ToString().ToUpper(),
                    DayOfWeek.Saturday.ToString().ToUpper(),
                    DayOfWeek.Sunday.ToString().ToUpper()
                };
            }
            target.Favorite = source.Favorite;

            // The action is always converted into a new model, even when target already has one.
            target.Action = TriggerActionToWeb(source.Action, null);

            return target;
        }

        /// <summary>
        /// Rebuilds a schedule from the web model. ScheduleId is never assigned, so the target's
        /// identity is kept.
        /// </summary>
        public static Schedule Schedule(ScheduleModel source, Schedule target = null)
        {
            if (target == null) target = new Schedule();

            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.StartTime = source.StartTime;
            target.EndTime = source.EndTime;
            // A missing or unknown mode string falls back to Absolute instead of failing. The same
            // fallback applies to EndTimeMode.
            target.StartTimeMode = Enum.TryParse<ScheduleTimeModes>(source.StartTimeMode, true, out var stm) ? stm : ScheduleTimeModes.Absolute;
            // Offsets are limited to plus or minus 720 minutes, which is twelve hours. For
            // example, 900 becomes 720 and -1000 becomes -720.
            target.StartTimeOffsetMinutes = Math.Clamp(source.StartTimeOffsetMinutes, -720, 720);
            target.EndTimeMode = Enum.TryParse<ScheduleTimeModes>(source.EndTimeMode, true, out var etm) ? etm : ScheduleTimeModes.Absolute;
            target.EndTimeOffsetMinutes = Math.Clamp(source.EndTimeOffsetMinutes, -720, 720);
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;

            // Unknown day names are skipped, and the resulting set replaces the target's days
            // outright.
            var days = new HashSet<DayOfWeek>();
            foreach (var dayString in source.Days)
            {
                if (Enum.TryParse<DayOfWeek>(dayString, true, out var day)) { days.Add(day); }
            }
            target.Days = days;
            target.Favorite = source.Favorite;

            // An existing action object is kept and updated in place. A new TriggerActionBase is
            // created only when the target has none, before TriggerAction fills it.
            target.Action ??= new TriggerActionBase();
            TriggerAction(source.Action, target.Action);

            return target;
        }

        #endregion

        #region Script

        /// <summary>
        /// Calls DataEntityToWeb, then copies script fields. RunOn events become upper-case names,
        /// keeping their order and any duplicates.
        /// </summary>
        public static ScriptModel ScriptToWeb(TimeZoneInfo timeZoneInfo, Script source, ScriptModel target = null)
        {
            if (target == null) target = new ScriptModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.ScriptId = source.ScriptId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Description = source.Description;
            target.Source = source.Source;
            target.TimeoutSeconds = source.TimeoutSeconds;
            target.RunOn = source.RunOn.Select(x => x.ToString().ToUpper()).ToList();

            return target;
        }

        /// <summary>
        /// Rebuilds a script from the web model. ScriptId is never assigned, so an existing target
        /// keeps its id.
        /// </summary>
        public static Script Script(ScriptModel source, Script target = null)
        {
            if (target == null) target = new Script();

            target.Name = source.Name;
            target.Code = source.Code;
            target.Enabled = source.Enabled;
            target.Description = source.Description;
            target.Source = source.Source;
            target.TimeoutSeconds = source.TimeoutSeconds;

            // RunOn is rebuilt as a new list. Event names that fail the case-insensitive parse are
            // dropped, and duplicates are kept because this is a List, not a set.
            var runOn = new List<ScriptEventTypes>();
            foreach (var eventString in source.RunOn)
            {
                if (Enum.TryParse<ScriptEventTypes>(eventString, true, out var eventType)) { runOn.Add(eventType); }
            }
            target.RunOn = runOn;

            return target;
        }
        #endregion

        #region Search models

        /// <summary>
        /// Builds the slim model used in channel-rule lists. The rule type is sent upper-cased, and
        /// Description is copied into DescriptionText.
        /// </summary>
        public static SearchChannelRuleModel SearchChannelRuleToWeb(ChannelRule source, SearchChannelRuleModel target = null)
        {
            if (target == null) target = new SearchChannelRuleModel();

            target.ChannelRuleId = source.ChannelRuleId;
            target.Name = source.Name;
            target.RuleType = source.RuleType.ToString().ToUpper();
            target.CosmosId = source.CosmosId;
            target.Enabled = source.Enabled;
            target.DescriptionText = source.Description;

            return target;
        }

        /// <summary>
        /// Kind is turned into readable text by Humanizer instead of the upper-case enum name used
        /// elsewhere.
        /// </summary>
        public static SearchControlValueModel SearchControlValueToWeb(ControlValue source, SearchControlValueModel target = null)
        {
            if (target == null) target = new SearchControlValueModel();

            target.ControlValueId = source.ControlValueId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Kind = source.Kind.Humanize();
            target.DescriptionText = source.DescriptionText;
            // When Drives is null, the whole ?. chain yields null, so both drive fields are null,
            // not empty strings.
            target.DrivesTarget = source.Drives?.Target.ToString().ToUpper();
            target.DrivesTargetCode = source.Drives?.TargetCode;

            return target;
        }

        /// <summary>
        /// DurationMS is unwrapped to its InternalValue. HasSound is true only when a SoundId is
        /// set.
        /// </summary>
        public static SearchCueModel SearchCueToWeb(Cue source, SearchCueModel target = null)
        {
            if (target == null) target = new SearchCueModel();

            target.CueId = source.CueId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.DurationMS = source.DurationMS.InternalValue;
            target.DurationText = source.DurationText;
            target.HasSound = source.SoundId.HasValue;
            target.CueType = source.CueType.ToString().ToUpper();
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;

            return target;
        }

        /// <summary>
        /// Builds the slim model for fade-mask lists, copying Description into DescriptionText.
        /// </summary>
        public static SearchCueFadeMaskModel SearchCueFadeMaskToWeb(CueFadeMask source, SearchCueFadeMaskModel target = null)
        {
            if (target == null) target = new SearchCueFadeMaskModel();

            target.CueFadeMaskId = source.CueFadeMaskId;
            target.CosmosId = source.CosmosId;
            target.Enabled = source.Enabled;
            target.DescriptionText = source.Description;

            return target;
        }

        /// <summary>
        /// An extension method on Effect. The generator name is upper-cased with invariant culture.
        /// Affects comes from EffectGenerator.GetAffects for that generator, rendered with
        /// ToString.
        /// </summary>
        public static SearchEffectModel SearchEffectToWeb(this Effect source, SearchEffectModel target = null)
        {
            if (target == null) target = new SearchEffectModel();

            target.EffectId = source.EffectId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Generator = source.Generator.ToString().ToUpperInvariant();
            target.Affects = EffectGenerator.GetAffects(source.Generator).ToString();

            return target;
        }

        /// <summary>
        /// The profile name comes from the caller, not from source. Leaving it as null gives a null
        /// ProfileName on the model.
        /// </summary>
        public static SearchFixtureInstanceModel SearchFixtureInstanceToWeb(FixtureInstance source, string profileName = null, SearchFixtureInstanceModel target = null)
        {
            if (target == null) target = new SearchFixtureInstanceModel();

            target.FixtureInstanceId = source.FixtureInstanceId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.CosmosId = source.CosmosId;
            target.StartChannel = source.StartChannel;
            target.Copies = source.Copies;
            target.ZoneName = source.ZoneName;
            target.ProfileName = profileName;
            target.FixtureProfileId = source.FixtureProfileId;
            target.Personality = source.Personality;

            return target;
        }

        /// <summary>
        /// Port type is sent both as an upper-case name and as display text. Input and output texts
        /// come from the mapping's display helpers.
        /// </summary>
        public static SearchInputMappingModel SearchInputMappingToWeb(InputMapping source, IEnumerable<string> blockedOutputs = null, SearchInputMappingModel target = null)
        {
            if (target == null) target = new SearchInputMappingModel();

            target.InputMappingId = source.InputMappingId;
            target.PortType = source.PortType.ToString().ToUpper();
            target.PortTypeText = source.PortType.GetInputPortTypeDisplay();
            target.InputText = source.GetDisplayUniverse();
            target.OutputText = source.GetDisplayCosmos();
            target.Enabled = source.Enabled;
            // Copies blockedOutputs into a new list, so later changes to the caller's sequence do
            // not affect the model. A null argument gives an empty list.
            target.BlockedOutputs = blockedOutputs != null ? blockedOutputs.ToList() : new List<string>();

            return target;
        }

        /// <summary>
        /// Builds the slim model for input-trigger lists, with the trigger type humanized for
        /// display.
        /// </summary>
        public static SearchInputTriggerModel SearchInputTriggerToWeb(InputTrigger source, SearchInputTriggerModel target = null)
        {
            if (target == null) target = new SearchInputTriggerModel();

            target.InputTriggerId = source.InputTriggerId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Type = source.Type.Humanize();
            target.DescriptionText = source.DescriptionText;

            return target;
        }

        /// <summary>
        /// ZoneCode comes from the caller, not from the fixture, and is null when no code is
        /// passed.
        /// </summary>
        public static SearchLightFixtureModel SearchLightFixtureToWeb(FixtureInstance source, string zoneCode = null, SearchLightFixtureModel target = null)
        {
            if (target == null) target = new SearchLightFixtureModel();

            target.FixtureInstanceId = source.FixtureInstanceId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.ZoneCode = zoneCode;

            return target;
        }

        /// <summary>
        /// The status is passed in by the caller and feeds both the description and the error flag.
        /// </summary>
        public static SearchOutputModel SearchOutputToWeb(Output source, OutputStatuses status, SearchOutputModel target = null)
        {
            if (target == null) target = new SearchOutputModel();

            target.OutputId = source.OutputId;
            target.Name = source.Name;
            target.Code = source.Code;
            // A plugin port type string, when present, takes precedence. Otherwise the built-in
            // OutputType is humanized.
            target.Type = source.PluginPortType ?? source.OutputType.Humanize();
            target.Enabled = source.Enabled;
            target.DescriptionText = source.GetDescriptionText(status);
            // Only an enabled output can be in error. A disabled output is never flagged, whatever
            // its status.
            target.InError = source.Enabled && status != OutputStatuses.Operational;

            return target;
        }

        /// <summary>
        /// Builds the slim model for output-event lists, with the event type humanized.
        /// </summary>
        public static SearchOutputEventModel SearchOutputEventToWeb(OutputEvent source, SearchOutputEventModel target = null)
        {
            if (target == null) target = new SearchOutputEventModel();

            target.OutputEventId = source.OutputEventId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Type = source.Type.Humanize();
            target.DescriptionText = source.DescriptionText;

            return target;
        }

        /// <summary>
        /// Builds the slim model for preset lists, including the ambient and scene flags.
        /// </summary>
        public static SearchPresetModel SearchPresetToWeb(Preset source, SearchPresetModel target = null)
        {
            if (target == null) target = new SearchPresetModel();

            target.PresetId = source.PresetId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Description = source.Description;
            target.IsAmbient = source.IsAmbient;
            target.AvailableAsScene = source.AvailableAsScene;

            return target;
        }

        /// <summary>
        /// An extension method that copies only the role's id and name.
        /// </summary>
        public static SearchRoleModel SearchRoleToWeb(this Role source, SearchRoleModel target = null)
        {
            if (target == null) target = new SearchRoleModel();

            target.RoleId = source.RoleId;
            target.Name = source.Name;

            return target;
        }

        /// <summary>
        /// Type uses the action type's plain ToString, not the upper-cased form used for other
        /// enums in these models. source.Action is dereferenced, so it must be set.
        /// </summary>
        public static SearchScheduleModel SearchScheduleToWeb(Schedule source, SearchScheduleModel target = null)
        {
            if (target == null) target = new SearchScheduleModel();

            target.ScheduleId = source.ScheduleId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.DescriptionText = source.Description;
            target.Type = source.Action.Type.ToString();
            target.Enabled = source.Enabled;

            return target;
        }

        /// <summary>
        /// A null description is sent as an empty string.
        /// </summary>
        public static SearchScriptModel SearchScriptToWeb(Script source, SearchScriptModel target = null)
        {
            if (target == null) target = new SearchScriptModel();

            target.ScriptId = source.ScriptId;
            target.Code = source.Code;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Description = source.Description ?? string.Empty;

            return target;
        }

        /// <summary>
        /// Builds the slim model for sound lists. Duration is unwrapped to its InternalValue, and
        /// the used-by summary text comes from the sound itself.
        /// </summary>
        public static SearchSoundModel SearchSoundToWeb(Sound source, SearchSoundModel target = null)
        {
            if (target == null) target = new SearchSoundModel();

            target.SoundId = source.SoundId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.DurationText = source.DurationText;
            target.DurationMS = source.DurationMS.InternalValue;
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;
            target.UsedByText = source.GetUsedByText();
            target.Channels = source.Channels;
            target.AudioRouting = source.AudioRouting;

            return target;
        }

        /// <summary>
        /// An extension method. The timecode chase mode is sent upper-cased, along with the stream
        /// id.
        /// </summary>
        public static SearchTimelineModel SearchTimelineToWeb(this Timeline source, SearchTimelineModel target = null)
        {
            if (target == null) target = new SearchTimelineModel();

            target.TimelineId = source.TimelineId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.DurationText = source.DurationText;
            target.TimecodeChaseMode = source.TimecodeChaseMode.ToString().ToUpper();
            target.TimecodeStreamId = source.TimecodeStreamId;

            return target;
        }

        /// <summary>
        /// RoleName is null when the user has no role. The auth method is sent upper-cased.
        /// </summary>
        public static SearchUserModel SearchUserToWeb(this User source, SearchUserModel target = null)
        {
            if (target == null) target = new SearchUserModel();

            target.UserId = source.UserId;
            target.Name = source.Name;
            target.RoleName = source.Role?.Name;
            target.Enabled = source.Enabled;
            target.AuthMethod = source.WebAuthMethod.ToString().ToUpper();
            target.DefaultPin = source.UsesDefaultPin;

            return target;
        }

        /// <summary>
        /// An extension method that copies only the zone's id, name and code.
        /// </summary>
        public static SearchZoneModel SearchZoneToWeb(this Zone source, SearchZoneModel target = null)
        {
            if (target == null) target = new SearchZoneModel();

            target.ZoneId = source.ZoneId;
            target.Name = source.Name;
            target.Code = source.Code;

            return target;
        }

        #endregion

        #region Sound

        /// <summary>
        /// Calls DataEntityToWeb, then copies sound fields. Each SoundLink in usedBy is converted
        /// into a new SoundLinkModel, keeping the caller's order.
        /// </summary>
        public static SoundModel SoundToWeb(TimeZoneInfo timeZoneInfo, Sound source, IList<SoundLink> usedBy, SoundModel target = null)
        {
            if (target == null) target = new SoundModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.SoundId = source.SoundId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Description = source.Description;
            target.OnlyAdmin = source.OnlyAdmin;
            target.Volume = source.Volume;
            // Humanizer's Bytes() wraps the raw count as a byte size, and Humanize renders it with
            // a unit. For example, 1536 becomes "1.5 KB".
            target.BytesText = source.Bytes.Bytes().Humanize();
            target.FormatText = source.FormatText;
            target.DurationText = source.DurationText;
            target.FileDurationText = source.FileDurationText;
            target.DurationMS = source.DurationMS.InternalValue;
            target.FileDurationMS = source.FileDurationMS.InternalValue;
            target.UsedBy = usedBy.Select(x => SoundLinkToWeb(x)).ToList();
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;
            target.Favorite = source.Favorite;
            target.AudioRouting = source.AudioRouting;
            target.Channels = source.Channels;

            return target;
        }

        /// <summary>
        /// Copies back only the fields the client may edit. SoundId, Bytes, Channels, format and
        /// durations are not assigned, so an existing target keeps them.
        /// </summary>
        public static Sound Sound(SoundModel source, Sound target = null)
        {
            if (target == null) target = new Sound();

            target.Name = source.Name;
            target.Code = source.Code;
            target.Description = source.Description;
            target.OnlyAdmin = source.OnlyAdmin;
            target.Volume = source.Volume;
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;
            target.Favorite = source.Favorite;
            target.AudioRouting = source.AudioRouting;

            return target;
        }


        /// <summary>
        /// Copies the cue id, name and code of one link into a new or given model.
        /// </summary>
        public static SoundLinkModel SoundLinkToWeb(SoundLink source, SoundLinkModel target = null)
        {
            if (target == null) target = new SoundLinkModel();

            target.CueId = source.CueId;
            target.CueName = source.CueName;
            target.CueCode = source.CueCode;

            return target;
        }

        #endregion

    }
}
