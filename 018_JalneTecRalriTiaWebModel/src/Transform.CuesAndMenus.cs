/*
 * Converts business objects to the web models sent to clients, and for control surface sections,
 * control values, cues, fade masks and effects also back again. Outbound methods fill a
 * caller-supplied target or create one, copy fields, and send enum values as upper-cased names.
 * The inbound methods parse those names back, and unknown values are handled differently per
 * method. Entity-backed models get their created/modified text from DataEntityToWeb, using the
 * caller's time zone. Custom menus are built by CustomMenuToWeb and CustomMenuItemToWeb calling
 * each other for nested submenus, and item colors go through ResolveItemColors.
 */
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using Humanizer;
using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace JalneTec.RalriTia.WebModel
{
  public static partial class Transform
  {
    /// <summary>
    /// Enum values are sent as upper-cased names, and ControlSurfaceSection parses them back
    /// without regard to case. When a target is passed it is overwritten in place and returned.
    /// </summary>
    public static ControlSurfaceSectionModel ControlSurfaceSectionToWeb(ControlSurfaceSection source, ControlSurfaceSectionModel target = null)
    {
      target ??= new ControlSurfaceSectionModel();
      target.ControlSurfaceSectionId = source.ControlSurfaceSectionId;
      target.Ordinal = source.Ordinal;
      target.Label = source.Label;
      target.GridColumns = source.GridColumns;
      target.LayoutReversed = source.LayoutReversed;
      target.BankScoped = source.BankScoped;
      target.WidgetType = source.WidgetType.ToString().ToUpper();
      target.InputMode = source.InputMode.ToString().ToUpper();

      return target;
    }

    public static ControlSurfaceSection ControlSurfaceSection(ControlSurfaceSectionModel source, ControlSurfaceSection target = null)
    {
      target ??= new ControlSurfaceSection();
      target.ControlSurfaceSectionId = source.ControlSurfaceSectionId;
      target.Ordinal = source.Ordinal;
      target.Label = source.Label;
      target.GridColumns = source.GridColumns;
      target.LayoutReversed = source.LayoutReversed;
      target.BankScoped = source.BankScoped;
      // Neither parse throws: a null or unrecognised string makes both fields fall back to
      // Buttons. Enum.TryParse also accepts numeric strings.
      target.WidgetType = Enum.TryParse<ControlSurfaceWidgetType>(source.WidgetType, true, out var parsedWidget) ? parsedWidget : ControlSurfaceWidgetType.Buttons;
      target.InputMode = Enum.TryParse<ContinuousInputMode>(source.InputMode, true, out var parsedInputMode) ? parsedInputMode : ContinuousInputMode.Buttons;

      return target;
    }

    public static ControlValueModel ControlValueToWeb(TimeZoneInfo timeZoneInfo, ControlValue source, ControlValueModel target = null)
    {
      target ??= new ControlValueModel();
      // DataEntityToWeb only sets CreatedLastModifiedText, so calling it before the field copy
      // changes nothing else.
      DataEntityToWeb(source, target, timeZoneInfo);
      target.ControlValueId = source.ControlValueId;
      target.Code = source.Code;
      target.Name = source.Name;
      target.Enabled = source.Enabled;
      target.Kind = source.Kind.ToString().ToUpper();
      target.PluginName = source.PluginName;
      target.ControlId = source.ControlId;
      target.StatusControlId = source.StatusControlId;
      target.StepSize = source.StepSize;
      target.WrapSelector = source.WrapSelector;
      // Choices must not be null, or Select throws. Each choice becomes a new model object rather
      // than a shared element.
      target.Choices = source.Choices.Select(x => new ControlValueChoiceModel { Name = x.Name, Value = x.Value }).ToList();
      target.CounterMin = source.CounterMin;
      target.CounterMax = source.CounterMax;
      target.CounterStep = source.CounterStep;
      target.CounterWrap = source.CounterWrap;
      target.MuteControlId = source.MuteControlId;
      target.UnmuteOnLevelChange = source.UnmuteOnLevelChange;
      target.Drives = source.Drives != null ? ContinuousActionToWeb(source.Drives) : null;

      return target;
    }

    /// <summary>
    /// ControlValueId is never written, so an existing entity passed as target keeps its key, and a
    /// new one keeps its default.
    /// </summary>
    public static ControlValue ControlValue(ControlValueModel source, ControlValue target = null)
    {
      target ??= new ControlValue();
      target.Name = source.Name;
      target.Code = source.Code;
      target.Enabled = source.Enabled;
      // Unlike the section parse, Enum.Parse throws on a null or unknown Kind, so a bad value
      // fails the whole conversion.
      target.Kind = Enum.Parse<ControlValueKinds>(source.Kind, true);
      target.PluginName = source.PluginName;
      target.ControlId = source.ControlId;
      target.StatusControlId = source.StatusControlId;
      target.StepSize = source.StepSize;
      target.WrapSelector = source.WrapSelector;
      target.Choices = source.Choices.Select(x => new ControlValueChoice { Name = x.Name, Value = x.Value }).ToList();
      target.CounterMin = source.CounterMin;
      target.CounterMax = source.CounterMax;
      target.CounterStep = source.CounterStep;
      target.CounterWrap = source.CounterWrap;
      target.MuteControlId = source.MuteControlId;
      target.UnmuteOnLevelChange = source.UnmuteOnLevelChange;
      target.Drives = source.Drives != null ? ContinuousAction(source.Drives) : null;

      return target;
    }

    public static CueModel CueToWeb(TimeZoneInfo timeZoneInfo, Cue source, CueModel target = null, Sound sound = null, bool compressed = false)
    {
      target ??= new CueModel();
      DataEntityToWeb(source, target, timeZoneInfo);
      target.CueId = source.CueId;
      target.Name = source.Name;
      target.Code = source.Code;
      target.Description = source.Description;
      // Humanizer's ByteSize formatting turns a raw count into text, e.g. 2048 bytes becomes "2
      // KB". StoredBytes of zero or less gives null text instead of "0 B".
      target.BytesText = source.Bytes.Bytes().Humanize();
      target.StoredBytesText = source.StoredBytes > 0 ? source.StoredBytes.Bytes().Humanize() : null;
      target.Compressed = compressed;
      target.DurationText = source.DurationText;
      target.FileDurationText = source.FileDurationText;
      target.SoundId = source.SoundId;
      target.SoundLoop = source.SoundLoop;
      target.DurationMS = source.DurationMS.InternalValue;
      target.FileDurationMS = source.FileDurationMS.InternalValue;
      target.UsedCosmosIdsText = source.UsedCosmosIdsText;
      // Ids are sorted ascending, and a null set becomes an empty list so clients always receive
      // an array.
      target.UsedCosmosIds = source.UsedCosmosIds?.OrderBy(x => x).ToList() ?? new List<int>();
      target.PeriodMS = source.PeriodMS.InternalValue;
      // With precision 1 Humanizer keeps only the largest unit, so 1500 ms reads "1 second".
      target.PeriodMSText = source.PeriodMS.InternalValue.Milliseconds().Humanize(precision: 1);

      // The frequency is derived only for a positive period, which keeps the division away from
      // zero. For example, 40 ms gives 1000 / 40 = "25.0 Hz". Otherwise FrequencyText stays as it
      // was on the target, which is null for a new one.
      if (source.PeriodMS > Milliseconds.Zero)
        target.FrequencyText = $"{1000d / source.PeriodMS.InternalValue:F1} Hz";

      target.OnlyAdmin = source.OnlyAdmin;
      target.Bounce = source.Bounce;
      target.CueType = source.CueType.ToString().ToUpper();
      // Every type other than DmxSnapshot is labelled as a dynamic cue.
      target.CueTypeText = source.CueType == CueTypes.DmxSnapshot ? "Static Cue" : "Dynamic Cue";
      target.InPointMS = source.InPointMS;
      target.OutPointMS = source.OutPointMS;
      target.RestartSoundAtLoop = source.RestartSoundAtLoop;
      target.Favorite = source.Favorite;
      target.SoundVolume = source.SoundVolume;
      target.Dimmer = source.Dimmer;
      target.SoundOffsetMS = source.SoundOffsetMS;
      target.ZoneId = source.ZoneId;
      target.PlaybackLayer = source.PlaybackLayer;
      target.Priority = source.Priority.HasValue ? source.Priority.Value : (int?)null;

      // Sound fields are set only when the caller supplies the sound. Without it they keep the
      // target's existing values.
      if (sound != null)
      {
        target.SoundCode = sound.Code;
        target.SoundName = sound.Name;
        target.SoundText = $"{sound.Code} ({sound.Name})";
      }

      return target;
    }

    /// <summary>
    /// Only user-editable fields are copied back. Id, sizes, durations, used ids, period and cue
    /// type on the target are left untouched.
    /// </summary>
    public static Cue Cue(CueModel source, Cue target = null)
    {
      target ??= new Cue();
      target.Name = source.Name;
      target.Code = source.Code;
      target.Description = source.Description;
      target.SoundId = source.SoundId;
      target.SoundLoop = source.SoundLoop;
      target.OnlyAdmin = source.OnlyAdmin;
      target.Bounce = source.Bounce;
      target.InPointMS = source.InPointMS;
      target.OutPointMS = source.OutPointMS;
      target.RestartSoundAtLoop = source.RestartSoundAtLoop;
      target.Favorite = source.Favorite;
      target.SoundVolume = source.SoundVolume;
      target.Dimmer = source.Dimmer;
      target.SoundOffsetMS = source.SoundOffsetMS;
      target.ZoneId = source.ZoneId;
      target.PlaybackLayer = source.PlaybackLayer;
      // Priority is clamped before the byte cast so out-of-range input cannot wrap around. For
      // example, 0 becomes 1 and 300 becomes 200, where a bare cast would have given 44.
      target.Priority = source.Priority.HasValue ? (byte)Math.Clamp(source.Priority.Value, 1, 200) : (byte?)null;

      return target;
    }

    public static CueFadeMaskModel CueFadeMaskToWeb(TimeZoneInfo timeZoneInfo, CueFadeMask source, CueFadeMaskModel target = null)
    {
      target ??= new CueFadeMaskModel();
      target.CueFadeMaskId = source.CueFadeMaskId;
      target.Enabled = source.Enabled;
      target.Bitmask = source.Bitmask;
      target.CosmosId = source.CosmosId;

      return target;
    }

    /// <summary>
    /// Copies only the three editable fields, so CueFadeMaskId on the target is left as it is.
    /// </summary>
    public static CueFadeMask CueFadeMask(CueFadeMaskModel source, CueFadeMask target = null)
    {
      target ??= new CueFadeMask();
      target.Enabled = source.Enabled;
      target.Bitmask = source.Bitmask;
      target.CosmosId = source.CosmosId;

      return target;
    }

    /// <summary>
    /// Builds a list row in one initializer. A null Name becomes an empty string, missing Items
    /// count as 0, and a null SatelliteUnitApiIds stays null rather than becoming empty.
    /// </summary>
    public static CustomMenuListItemWebModel CustomMenuListItemToWeb(CustomMenu source, TimeZoneInfo timeZoneInfo)
    {
      var target = new CustomMenuListItemWebModel
      {
        CustomMenuId = source.CustomMenuId,
        Name = source.Name ?? string.Empty,
        SubTitle = source.SubTitle,
        Code = source.Code,
        Type = source.Type.ToString().ToUpper(),
        ItemCount = source.Items?.Count ?? 0,
        Enabled = source.Enabled,
        OnlyAdmin = source.OnlyAdmin,
        AvailableToGuests = source.AvailableToGuests,
        SatelliteUnitApiIds = source.SatelliteUnitApiIds?.ToList()
      };
      DataEntityToWeb(source, target, timeZoneInfo);
      return target;
    }

    /// <summary>
    /// Menu items are sent as indented JSON text produced with the caller's serializer settings, so
    /// the editor receives raw text instead of nested models. Null Items serialize as "[]".
    /// </summary>
    public static CustomMenuEditWebModel CustomMenuEditToWeb(CustomMenu source, TimeZoneInfo timeZoneInfo, JsonSerializerSettings jsonSettings)
    {
      var target = new CustomMenuEditWebModel
      {
        CustomMenuId = source.CustomMenuId,
        Name = source.Name ?? string.Empty,
        SubTitle = source.SubTitle,
        Code = source.Code,
        Type = source.Type.ToString().ToUpper(),
        DestinationCode = source.DestinationCode,
        Icon = source.Icon,
        Logo = source.Logo,
        LogoHeight = source.LogoHeight,
        Background = source.Background,
        Enabled = source.Enabled,
        OnlyAdmin = source.OnlyAdmin,
        AvailableToGuests = source.AvailableToGuests,
        SatelliteUnitApiIds = source.SatelliteUnitApiIds?.ToList(),
        ItemsJson = JsonConvert.SerializeObject(source.Items ?? new List<CustomMenuItem>(), Formatting.Indented, jsonSettings)
      };
      DataEntityToWeb(source, target, timeZoneInfo);
      return target;
    }

    /// <summary>
    /// Unlike the list and edit views, Name is copied as-is, including null. Each item is converted
    /// by CustomMenuItemToWeb, which in turn calls back here for a submenu, so the whole tree
    /// becomes fresh models.
    /// </summary>
    public static CustomMenuWebModel CustomMenuToWeb(CustomMenu source, CustomMenuWebModel target = null)
    {
      target ??= new CustomMenuWebModel();
      target.CustomMenuId = source.CustomMenuId;
      target.Name = source.Name;
      target.SubTitle = source.SubTitle;
      target.Code = source.Code;
      target.Type = source.Type.ToString().ToUpper();
      target.DestinationCode = source.DestinationCode;
      target.Icon = source.Icon;
      target.Logo = source.Logo;
      target.LogoHeight = source.LogoHeight;
      target.Background = source.Background;
      target.Enabled = source.Enabled;
      target.OnlyAdmin = source.OnlyAdmin;
      target.AvailableToGuests = source.AvailableToGuests;
      target.Items = source.Items?.Select(x => CustomMenuItemToWeb(x, null)).ToList() ?? new List<CustomMenuItemWebModel>();

      return target;
    }

    public static CustomMenuItemWebModel CustomMenuItemToWeb(CustomMenuItem source, CustomMenuItemWebModel target = null)
    {
      target ??= new CustomMenuItemWebModel();
      target.Name = source.Name;
      target.Description = source.Description;
      target.SubTitle = source.SubTitle;
      target.Type = source.Type.ToString().ToUpper();
      target.Icon = source.Icon;
      // A submenu is always converted into a new model, never into an existing target.
      target.SubMenu = source.SubMenu != null ? CustomMenuToWeb(source.SubMenu) : null;
      target.Confirm = source.Confirm;
      target.DisplayPlayerControl = source.DisplayPlayerControl;

      // Action and Continuous are assigned only when present, so on a reused target an earlier
      // value survives a null source.
      if (source.Action != null)
        target.Action = TriggerActionToWeb(source.Action);

      if (source.Continuous != null)
        target.Continuous = ContinuousActionToWeb(source.Continuous);

      target.ControlValueCode = source.ControlValueCode;
      target.PanelCode = source.PanelCode;
      target.ValueFormat = source.ValueFormat;

      // The binding is a nullable pair: Item1 is the control value code and Item2 the state value.
      // Both are left unchanged when it is null.
      var stateBinding = source.ResolveStateBinding();

      if (stateBinding != null)
      {
        target.StateControlValueCode = stateBinding.Value.Item1;
        target.StateValue = stateBinding.Value.Item2;
      }

      // Resolve background color.
      (target.BackgroundColor, target.ForegroundTitleColor, target.ForegroundDescriptionColor) = ResolveItemColors(source.Background);

      // Resolve active background color.
      (target.BackgroundColorActive, target.ForegroundTitleColorActive, target.ForegroundDescriptionColorActive) = ResolveItemColors(source.BackgroundActive);

      return target;
    }

    /// <summary>
    /// Resolves a color string into three HTML colors: the background and the two foregrounds
    /// chosen for it. An input ColorHelper cannot resolve yields three nulls, and each foreground
    /// is null on its own when the helper returns none. ColorTranslator.ToHtml writes "#RRGGBB", or
    /// the name for a named color.
    /// </summary>
    private static (string Background, string ForegroundTitle, string ForegroundDescription) ResolveItemColors(string input)
    {
      Color? color = ColorHelper.GetColor(input);

      if (color == null)
        return (null, null, null);

      var (fgTitle, fgDesc) = ColorHelper.GetForegroundColor(color);

      return (ColorTranslator.ToHtml(color.Value),
        fgTitle.HasValue ? ColorTranslator.ToHtml(fgTitle.Value) : null,
        fgDesc.HasValue ? ColorTranslator.ToHtml(fgDesc.Value) : null);
    }

    /// <summary>
    /// The target must not be null. It is returned so callers can chain the call.
    /// </summary>
    public static DataEntityModel DataEntityToWeb(DataEntity source, DataEntityModel target, TimeZoneInfo timeZoneInfo)
    {
      target.CreatedLastModifiedText = source.GetCreatedLastModifiedText(timeZoneInfo);

      return target;
    }

    /// <summary>
    /// Generator uses the invariant upper-casing, which Effect parses back ignoring case.
    /// Parameters and Colors are assigned by reference.
    /// </summary>
    public static EffectModel EffectToWeb(TimeZoneInfo timeZoneInfo, Effect source, EffectModel target = null)
    {
      target ??= new EffectModel();
      DataEntityToWeb(source, target, timeZoneInfo);
      target.EffectId = source.EffectId;
      target.Name = source.Name;
      target.Code = source.Code;
      target.Generator = source.Generator.ToString().ToUpperInvariant();
      target.Parameters = source.Parameters;
      target.Colors = source.Colors;
      target.PaletteCode = source.PaletteCode;
      return target;
    }

    public static Effect Effect(EffectModel source, Effect target = null)
    {
      target ??= new Effect();
      target.Name = source.Name;
      target.Code = source.Code;

      // An unknown generator name leaves target.Generator as it was, which for a new Effect is the
      // enum default.
      if (Enum.TryParse<EffectGenerator.GeneratorType>(source.Generator, ignoreCase: true, out var generator))
        target.Generator = generator;

      target.Parameters = source.Parameters;
      target.Colors = source.Colors ?? new List<string>();
      // Blank or whitespace-only palette codes become null. Others are trimmed, so " warm " is
      // stored as "warm".
      target.PaletteCode = string.IsNullOrWhiteSpace(source.PaletteCode) ? null : source.PaletteCode.Trim();
      return target;
    }

    /// <summary>
    /// The Cue, Sound and Timeline overloads return a FavoritePlayModel carrying a duration.
    /// Timeline's DurationMS is used directly, while Cue and Sound unwrap InternalValue.
    /// </summary>
    public static FavoriteModel FavoriteToWeb(Cue source) => new FavoritePlayModel
    {
      Id = source.CueId, Type = FavoriteTypes.Cue.ToString().ToUpper(), Name = source.Name,
      Code = source.Code, DurationMS = source.DurationMS.InternalValue
    };

    public static FavoriteModel FavoriteToWeb(Sound source) => new FavoritePlayModel
    {
      Id = source.SoundId, Type = FavoriteTypes.Sound.ToString().ToUpper(), Name = source.Name,
      Code = source.Code, DurationMS = source.DurationMS.InternalValue
    };

    public static FavoriteModel FavoriteToWeb(Timeline source) => new FavoritePlayModel
    {
      Id = source.TimelineId, Type = FavoriteTypes.Timeline.ToString().ToUpper(), Name = source.Name,
      Code = source.Code, DurationMS = source.DurationMS
    };

    /// <summary>
    /// Presets get the plain FavoriteModel, with no duration field.
    /// </summary>
    public static FavoriteModel FavoriteToWeb(Preset source) => new FavoriteModel
    {
      Id = source.PresetId, Type = FavoriteTypes.Preset.ToString().ToUpper(), Name = source.Name,
      Code = source.Code
    };

    /// <summary>
    /// Both source.Action and scheduleData must be non-null. The state and status come from
    /// scheduleData, not from the schedule itself.
    /// </summary>
    public static FavoriteScheduleModel FavoriteToWeb(Schedule source, ScheduleData scheduleData) => new()
    {
      Id = source.ScheduleId, Type = FavoriteTypes.Schedule.ToString().ToUpper(), Name = source.Name,
      Code = source.Code, Enabled = source.Enabled, PlayType = source.Action.Type.ToString().ToUpper(),
      PlayCode = source.Action.PlayCode,
      Days = BusinessObject.Schedule.DaysShortTextRenderer(source.Days),
      State = scheduleData.State.ToString().ToUpper(),
      Status = scheduleData.StatusText
    };

    /// <summary>
    /// Combines a fixture's stored settings with its runtime data. The personality decides which
    /// modifiers exist, the fixture's hidden list removes some, and the runtime modifier supplies
    /// their current values.
    /// </summary>
    public static FixtureControlModel FixtureControlToWeb(FixtureInstance fixture, FixtureControlData fixtureData, FixtureControlModel target = null)
    {
      target ??= new FixtureControlModel();
      var personality = fixtureData.Personality;
      var hidden = fixture.HiddenFunctions;
      target.FixtureInstanceId = fixture.FixtureInstanceId;
      target.HasColor = personality.HasColor;
      target.CanBeDimmed = personality.CanBeDimmed;
      target.Code = fixture.Code;
      target.Name = fixture.Name;
      target.CosmosId = fixture.CosmosId;
      target.StartChannel = fixture.StartChannel;
      // At least one copy is always reported, e.g. a stored 0 becomes 1.
      target.Copies = Math.Max(1, fixture.Copies);
      target.IntensityTrims = fixture.IntensityTrims?.ToList();

      // The fixture's own curve wins, then the profile's, then Linear. Linear is sent as null, so
      // an absent value means linear to clients.
      var curve = fixture.DimmerCurve ?? fixtureData.Profile?.DimmerCurve ?? DimmerCurve.Linear;
      target.DimmerCurve = curve == DimmerCurve.Linear ? null : DimmerCurves.ToWireName(curve);

      // Lists one "cosmosId:startChannel" string for each slot the fixture's copies occupy.
      target.CopyAddresses = FixtureFootprint.Enumerate(fixture, personality)
        .Select(slot => $"{slot.CosmosId}:{slot.StartChannel}").ToList();
      // A personality name stored on the fixture overrides the resolved personality's name.
      target.Personality = fixture.Personality ?? personality.Name;
      target.FixtureProfileId = fixture.FixtureProfileId;
      target.ZoneId = fixture.ZoneId;
      target.ZoneName = fixture.ZoneName;

      List<FixtureModifierModel> modifiers = new();

      // A dimmable personality without its own intensity function gets an INTENSITY modifier
      // holding the runtime intensity value.
      if (!personality.HasIntensity && personality.CanBeDimmed)
      {
        modifiers.Add(new FixtureModifierModel
        {
          Id = "INTENSITY", Name = "Intensity",
          Type = FixtureFunctions.Intensity.ToString().ToUpper(),
          Value = fixtureData.Modifier.Intensity
        });
      }

      // Hidden functions are dropped, and a function with no current value is reported as 0.
      modifiers.AddRange(personality.GetSingleFunctions()
        .Where(x => !hidden.Contains(x.Id))
        .Select(x => FixtureModifierToWeb(x, fixtureData.Modifier.GetValue(x) ?? 0)));
      target.Modifiers = modifiers;
      target.MultiFunctions = MultiFunctionsToWeb(personality, fixtureData.Modifier, hidden);

      // Each control source is sent as an upper-cased name next to its preset code.
      target.ModifierControlledBy = fixtureData.ModifierControlledBy.ToString().ToUpperInvariant();
      target.ModifierPresetCode = fixtureData.ModifierPresetCode;
      target.IntensityControlledBy = fixtureData.IntensityControlledBy.ToString().ToUpperInvariant();
      target.IntensityPresetCode = fixtureData.IntensityPresetCode;
      target.ColorControlledBy = fixtureData.ColorControlledBy.ToString().ToUpperInvariant();
      target.ColorPresetCode = fixtureData.ColorPresetCode;
      target.CustomControlledBy = fixtureData.CustomControlledBy.ToString().ToUpperInvariant();
      target.CustomPresetCode = fixtureData.CustomPresetCode;
      target.EffectControlledBy = fixtureData.EffectControlledBy.ToString().ToUpperInvariant();
      target.EffectPresetCode = fixtureData.EffectPresetCode;
      target.SelectedEffectId = fixtureData.EffectId;

      return target;
    }
  }
}
