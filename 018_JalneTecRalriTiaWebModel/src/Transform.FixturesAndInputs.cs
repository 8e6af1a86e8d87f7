/*
 * Converts between the business-object types for fixtures, fixture profiles, input mappings, input
 * triggers, MIDI bindings and monitored attributes and their web models, in both directions. Every
 * public method except the control-status builder fills a target passed in, or a new one when none
 * is given, so callers can create a model or update one in place. Enums go out as upper-case
 * strings and come back through case-insensitive parsing. Control status builds modifier and
 * multi-function lists from the fixture's personality, and profile details derive channel counts
 * and beam-merged range lists from each personality.
 */
namespace JalneTec.RalriTia.WebModel;

using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using Humanizer;
using Newtonsoft.Json.Linq;
using BO = JalneTec.RalriTia.BusinessObject;

public static partial class Transform
{
    /// <summary>
    /// Builds the live control view of one fixture instance: which source controls each aspect and
    /// which preset, the selected effect, and the adjustable functions with their current values. A
    /// null hiddenFunctions hides nothing.
    /// </summary>
    public static FixtureControlStatusItem FixtureControlStatusToWeb(BO.FixtureControlData fixtureData, int fixtureInstanceId, List<string>? hiddenFunctions = null)
    {
        BO.Personality personality = fixtureData.Personality;
        List<string> hidden = hiddenFunctions ?? new List<string>();

        List<FixtureModifierModel> modifiers = new();
        // A synthetic INTENSITY entry, valued from Modifier.Intensity, is only added when the
        // personality has no intensity function of its own but can still be dimmed. It always
        // comes first and is not filtered by the hidden list.
        if (!personality.HasIntensity && personality.CanBeDimmed)
        {
            modifiers.Add(new FixtureModifierModel
                {
                    Id = "INTENSITY",
                    Name = "Intensity",
                    Type = BO.FixtureFunctions.Intensity.ToString().ToUpper(),
                    Value = fixtureData.Modifier.Intensity
                }
            );
        }
        // Each single function whose Id is not hidden becomes a modifier; a function with no
        // stored value is reported as the type's default rather than being left out.
        modifiers.AddRange(
            personality
                .GetSingleFunctions()
                .Where(x => !hidden.Contains(x.Id))
                .Select(x => FixtureModifierToWeb(
                    x,
                    fixtureData.Modifier.GetValue(x).GetValueOrDefault()
                ))
        );

        // Controlled-by enums are sent as invariant upper-case names, and the multi functions use
        // the same hidden list as the modifiers.
        return new FixtureControlStatusItem()
        {
            FixtureInstanceId = fixtureInstanceId,
            ModifierControlledBy = fixtureData.ModifierControlledBy.ToString().ToUpperInvariant(),
            ModifierPresetCode = fixtureData.ModifierPresetCode,
            IntensityControlledBy = fixtureData.IntensityControlledBy.ToString().ToUpperInvariant(),
            IntensityPresetCode = fixtureData.IntensityPresetCode,
            ColorControlledBy = fixtureData.ColorControlledBy.ToString().ToUpperInvariant(),
            ColorPresetCode = fixtureData.ColorPresetCode,
            CustomControlledBy = fixtureData.CustomControlledBy.ToString().ToUpperInvariant(),
            CustomPresetCode = fixtureData.CustomPresetCode,
            EffectControlledBy = fixtureData.EffectControlledBy.ToString().ToUpperInvariant(),
            EffectPresetCode = fixtureData.EffectPresetCode,
            SelectedEffectId = fixtureData.EffectId,
            EffectDimmer = fixtureData.EffectDimmer,
            Modifiers = modifiers,
            MultiFunctions = MultiFunctionsToWeb(personality, fixtureData.Modifier, hidden)
        };
    }

    /// <summary>
    /// Each non-hidden multi function becomes a selectable list whose options come from its channel
    /// ranges in order. The function name falls back to its Id and an option name falls back to its
    /// humanized function, an option's Value is its range Start, and unset Continuous or Default
    /// flags become false.
    /// </summary>
    private static List<MultiFixtureFunctionModel> MultiFunctionsToWeb(BO.Personality personality, BO.FixtureModifier modifier, List<string>? hiddenFunctions = null)
    {
        List<string> hidden = hiddenFunctions ?? new List<string>();
        return personality.GetMultiFunctions()
            .Where(multi => !hidden.Contains(multi.Id))
            .Select(multi => new MultiFixtureFunctionModel
            {
                Id = multi.Id,
                Name = multi.Name ?? multi.Id,
                SelectedValue = modifier.GetOther(multi.Id),
                Options = multi.ChannelRanges
                    .Select(r => new MultiFixtureFunctionOptionModel
                    {
                        Name = r.Range.Name ?? r.Function.Humanize(),
                        Value = r.Range.Start,
                        Start = r.Range.Start,
                        End = r.Range.End,
                        Continuous = r.Range.Continuous.GetValueOrDefault(),
                        Default = r.Range.Default.GetValueOrDefault()
                    })
                    .ToList()
            })
            .ToList();
    }

    /// <summary>
    /// Copies an instance onto the web model field by field, including its FixtureInstanceId.
    /// IntensityTrims is copied into a new list or stays null.
    /// </summary>
    public static FixtureInstanceModel   FixtureInstanceToWeb(BO.FixtureInstance source, FixtureInstanceModel?   target = null)
    {
        target ??= new();
        target.FixtureInstanceId = source.FixtureInstanceId;
        target.FixtureProfileId  = source.FixtureProfileId;
        target.Code              = source.Code;
        target.Name              = source.Name;
        target.Enabled           = source.Enabled;
        target.StartChannel      = source.StartChannel;
        target.CosmosId          = source.CosmosId;
        target.Personality       = source.Personality;
        target.Copies            = source.Copies;
        target.ZoneId            = source.ZoneId;
        target.HiddenFunctions   = source.HiddenFunctions;
        target.IntensityTrims    = source.IntensityTrims?.ToList();
        // The property pattern matches only a non-null curve, so an unset curve stays null instead
        // of being turned into a wire name.
        target.DimmerCurve       = source.DimmerCurve is { } c ? BO.DimmerCurves.ToWireName(c) : null;

        return target;
    }
    
    /// <summary>
    /// Writes the editable fields back onto a business instance. FixtureInstanceId is not copied,
    /// so an existing target keeps its identity and a new one keeps its default. Trims are
    /// normalized against the incoming Copies count, and the curve is parsed from its wire name.
    /// </summary>
    public static BO.FixtureInstance FixtureInstance(FixtureInstanceModel source, BO.FixtureInstance? target = null)
    {
        target ??= new();
        target.FixtureProfileId = source.FixtureProfileId;
        target.Code             = source.Code;
        target.Name             = source.Name;
        target.Enabled          = source.Enabled;
        target.StartChannel     = source.StartChannel;
        target.CosmosId         = source.CosmosId;
        target.Personality      = source.Personality;
        target.Copies           = source.Copies;
        target.ZoneId           = source.ZoneId;
        target.HiddenFunctions  = source.HiddenFunctions;
        target.IntensityTrims   = BO.FixtureInstance.NormalizeIntensityTrims(source.IntensityTrims, source.Copies);
        target.DimmerCurve      = BO.DimmerCurves.Parse(source.DimmerCurve);

        return target;
    }

    /// <summary>
    /// The display name falls back to the humanized function enum when the function has no name of
    /// its own, and Type carries the upper-case enum name.
    /// </summary>
    public static FixtureModifierModel FixtureModifierToWeb(BO.SingleFixtureFunction source, double value, FixtureModifierModel?   target = null)
    {
        target ??= new();
        target.Id    = source.Id;
        target.Name  = source.Name ?? source.Function.Humanize();
        target.Type  = source.Function.ToString().ToUpper();
        target.Value = value;

        return target;
    }

    /// <summary>
    /// Lists only the personality names, as an empty list when the profile has none, and always
    /// converts the profile's dimmer curve to its wire name.
    /// </summary>
    public static FixtureProfileModel FixtureProfileToWeb(this BO.FixtureProfile source, FixtureProfileModel? target = null)
    {
        target ??= new();
        target.FixtureProfileId = source.FixtureProfileId;
        target.Manufacturer     = source.Manufacturer;
        target.Name             = source.Name;
        target.Personalities    = source.Personalities?.Select(p => p.Name).ToList() ?? new();
        target.DimmerCurve      = BO.DimmerCurves.ToWireName(source.DimmerCurve);

        return target;
    }

    /// <summary>
    /// Only Manufacturer and Name are written back, so the id, personalities and dimmer curve of an
    /// existing target stay as they were.
    /// </summary>
    public static BO.FixtureProfile FixtureProfile(FixtureProfileModel source, BO.FixtureProfile? target = null)
    {
        target ??= new();
        target.Manufacturer = source.Manufacturer;
        target.Name         = source.Name;

        return target;
    }

    /// <summary>
    /// Library listing row: a negative profile id is labelled PLUGIN and any other id LIBRARY, so
    /// -3 gives PLUGIN and 0 gives LIBRARY. The fixture count is whatever the caller passes.
    /// </summary>
    public static FixtureProfileLibraryModel FixtureProfileToLibrary(this BO.FixtureProfile source, int fixtureCount, FixtureProfileLibraryModel? target = null)
    {
        target ??= new();
        target.FixtureProfileId = source.FixtureProfileId;
        target.Manufacturer = source.Manufacturer;
        target.Name = source.Name;
        target.Source = source.FixtureProfileId < 0 ? "PLUGIN" : "LIBRARY";
        target.FixtureCount = fixtureCount;
        target.Personalities = PersonalitySummaries(source);
        return target;
    }

    /// <summary>
    /// usedBy is read once into a list, so FixtureCount and UsedBy always come from the same items
    /// and a lazy sequence is not run twice.
    /// </summary>
    public static FixtureProfileDetailModel FixtureProfileToDetail(this BO.FixtureProfile source, IEnumerable<FixtureProfileUsageModel> usedBy, FixtureProfileDetailModel? target = null)
    {
        target ??= new();
        var usedByList = usedBy.ToList();
        target.FixtureProfileId = source.FixtureProfileId;
        target.Manufacturer = source.Manufacturer;
        target.Name = source.Name;
        target.Source = source.FixtureProfileId < 0 ? "PLUGIN" : "LIBRARY";
        target.FixtureCount = usedByList.Count;
        target.ExternalId = source.ExternalId;
        target.Comments = source.Comments;
        target.FixtureType = source.FixtureType?.ToWireName();
        // Beam details are only built when the profile has a beam description; otherwise Beams is
        // null.
        target.Beams = source.Beams != null ? new FixtureBeamsDetailModel
        {
            Count = source.Beams.Count,
            Layout = source.Beams.Layout.ToWireName(),
            RowSegments = source.Beams.RowSegments?.ToList(),
            BeamsByRing = source.Beams.BeamsByRing?.ToList()
        } : null;
        target.UsedBy = usedByList;
        target.Personalities = PersonalityDetails(source);
        return target;
    }

    /// <summary>
    /// A profile without personalities yields an empty list, and a personality without a name is
    /// shown with an empty string.
    /// </summary>
    private static List<FixturePersonalitySummaryModel> PersonalitySummaries(BO.FixtureProfile source)
    {
        if (source.Personalities == null) return new();
        return source.Personalities
            .Select(p => new FixturePersonalitySummaryModel
            {
                Name = p.Name ?? string.Empty,
                ChannelCount = PersonalityChannelCount(p)
            })
            .ToList();
    }

    /// <summary>
    /// Same null handling as the summaries, and each detailed personality also carries its sorted
    /// channel list.
    /// </summary>
    private static List<FixturePersonalityDetailModel> PersonalityDetails(BO.FixtureProfile source)
    {
        if (source.Personalities == null) return new();
        return source.Personalities
            .Select(p => new FixturePersonalityDetailModel
            {
                Name = p.Name ?? string.Empty,
                ChannelCount = PersonalityChannelCount(p),
                Channels = ChannelDetails(p)
            })
            .ToList();
    }

    /// <summary>
    /// Returns 0 when there are no channel entries, otherwise the personality's MaxChannels value
    /// rather than the number of entries.
    /// </summary>
    private static int PersonalityChannelCount(BO.Personality personality)
    {
        if (personality.Channels == null || personality.Channels.Count == 0) return 0;
        return personality.MaxChannels;
    }

    /// <summary>
    /// Channels are sorted by number and shifted to 1-based for display, so stored channel 0
    /// appears as channel 1. A channel without ranges gets an empty range list.
    /// </summary>
    private static List<FixtureChannelDetailModel> ChannelDetails(BO.Personality personality)
    {
        if (personality.Channels == null) return new();
        return personality.Channels
            .OrderBy(c => c.Channel)
            .Select(c => new FixtureChannelDetailModel
            {
                Channel = c.Channel + 1,
                Name = c.Name,
                FallbackValue = c.FallbackValue,
                Ranges = RangeDetails(c.Ranges ?? new())
            })
            .ToList();
    }

    private static List<FixtureChannelRangeDetailModel> RangeDetails(List<BO.FixtureChannelRangeInt> ranges)
    {
        // Ranges that differ only by beam are merged into one entry listing the 1-based beams.
        var entries = new List<FixtureChannelRangeDetailModel>();
        // Each group keeps the first range seen as its representative plus the beams collected so
        // far, and groups stay in order of first appearance.
        var groups = new List<(BO.FixtureChannelRangeInt Range, List<int> Beams)>();

        foreach (var range in ranges)
        {
            // Merging only happens when both the incoming range and the group's range have a Range
            // and a Beam, match under IsSameExceptBeam, and share Inverted and Color. Anything
            // else gets -1 and starts its own group, so ranges with no beam are never merged.
            int match = range.Range != null && range.Beam != null
                ? groups.FindIndex(g => g.Range.Beam != null
                    && g.Range.Range != null
                    && g.Range.IsSameExceptBeam(range)
                    && g.Range.Range.Inverted == range.Range!.Inverted
                    && g.Range.Range.Color == range.Range.Color)
                : -1;

            // Beams are stored 1-based: two otherwise identical ranges on beams 0 and 2 end up as
            // one group listing beams 1 and 3.
            if (match >= 0)
                groups[match].Beams.Add(range.Beam!.Value + 1);
            else
                groups.Add((range, range.Beam == null ? new() : new List<int> { range.Beam.Value + 1 }));
        }

        // A range with no Range data is shown as covering 0 to 255, not inverted, with no name or
        // color. Beams are de-duplicated and sorted, so 3, 1, 3 becomes 1, 3, and a group with no
        // beams reports null.
        foreach (var (range, beams) in groups)
        {
            entries.Add(new FixtureChannelRangeDetailModel
            {
                Function = range.Function.ToString().ToUpperInvariant(),
                Start = range.Range?.Start ?? 0,
                End = range.Range?.End ?? 255,
                Name = range.Range?.Name,
                IsFine = range.IsFine,
                Inverted = range.Range?.Inverted ?? false,
                Color = range.Range?.Color,
                Beams = beams.Count > 0 ? beams.Distinct().OrderBy(x => x).ToList() : null
            });
        }

        return entries;
    }

    /// <summary>
    /// The input and output text come from the mapping's own display helpers rather than being
    /// built here.
    /// </summary>
    public static InputMappingModel InputMappingToWeb(BO.InputMapping source, InputMappingModel? target = null)
    {
        target ??= new();
        target.InputMappingId = source.InputMappingId;
        target.PortType       = source.PortType.ToString().ToUpper();
        target.StartUniverseId = source.StartUniverseId;
        target.UniverseCount  = source.UniverseCount;
        target.StartCosmosId  = source.StartCosmosId;
        target.Enabled        = source.Enabled;
        target.InputText      = source.GetDisplayUniverse();
        target.OutputText     = source.GetDisplayCosmos();

        return target;
    }

    /// <summary>
    /// An unrecognized port type string leaves the target's current port type, or its default on a
    /// new mapping. InputMappingId is never copied back.
    /// </summary>
    public static BO.InputMapping InputMapping(InputMappingModel source, BO.InputMapping? target = null)
    {
        target ??= new();
        if (Enum.TryParse<WelvaLio.Contract.StreamPortTypes>(source.PortType, true, out var pt))
            target.PortType = pt;
        target.StartUniverseId = source.StartUniverseId;
        target.UniverseCount  = source.UniverseCount;
        target.StartCosmosId  = source.StartCosmosId;
        target.Enabled        = source.Enabled;

        return target;
    }

    /// <summary>
    /// The shared entity fields are filled first, using the given time zone. A missing satellite
    /// unit is sent as 0, Music triggers get no DMX trigger mode, and a missing action is sent as
    /// an action of type None.
    /// </summary>
    public static InputTriggerModel InputTriggerToWeb(TimeZoneInfo timeZoneInfo, BO.InputTrigger source, InputTriggerModel? target = null)
    {
        target ??= new();
        DataEntityToWeb(source, target, timeZoneInfo);
        target.InputTriggerId = source.InputTriggerId;
        target.Code           = source.Code;
        target.Name           = source.Name;
        target.Enabled        = source.Enabled;
        target.Type           = source.Type.ToString().ToUpper();
        target.Address        = source.Address;
        target.StartPayload   = source.StartPayload;
        target.StopPayload    = source.StopPayload;
        target.Port           = source.Port;
        target.UniverseId     = source.UniverseId;
        target.Channel        = source.Channel;
        target.Threshold      = source.Threshold;
        target.SatelliteUnitApiId = source.SatelliteUnitApiId ?? 0;
        target.DmxTriggerMode = source.Type == BO.TriggerTypes.Music
            ? null
            : source.DmxTriggerMode.ToString().ToUpper();
        target.Mode        = source.Mode.ToString().ToUpper();
        target.InputMin    = source.InputMin;
        target.InputMax    = source.InputMax;
        target.InputJsonPath = source.InputJsonPath;
        target.ValueTransformScriptCode = source.ValueTransformScriptCode;
        target.ContinuousAction = source.ContinuousAction is null ? null : ContinuousActionToWeb(source.ContinuousAction);
        target.Action      = TriggerActionToWeb(source.Action ?? new BO.TriggerActionBase { Type = BO.TriggerActionTypes.None });

        return target;
    }

    /// <summary>
    /// Type is parsed with Enum.Parse, so an unknown or null type string throws. Mode falls back to
    /// Edge when it cannot be parsed. A satellite id of 0 or below is stored as null, which matches
    /// the 0 that InputTriggerToWeb sends for no unit.
    /// </summary>
    public static BO.InputTrigger InputTrigger(InputTriggerModel source, BO.InputTrigger? target = null)
    {
        target ??= new();
        target.Code      = source.Code;
        target.Name      = source.Name;
        target.Enabled   = source.Enabled;
        target.Type      = Enum.Parse<BO.TriggerTypes>(source.Type, true);
        target.Address   = source.Address;
        target.StartPayload = source.StartPayload;
        target.StopPayload  = source.StopPayload;
        target.Port      = source.Port;
        target.UniverseId = source.UniverseId;
        target.Channel   = source.Channel;
        target.Threshold = source.Threshold;
        target.SatelliteUnitApiId = source.SatelliteUnitApiId > 0 ? source.SatelliteUnitApiId : null;
        // An absent trigger mode keeps the existing one.
        if (source.DmxTriggerMode is not null)
            target.DmxTriggerMode = Enum.Parse<WelvaLio.Contract.DmxTriggerModes>(source.DmxTriggerMode, true);
        target.Mode = Enum.TryParse<BO.TriggerModes>(source.Mode, true, out var dm) ? dm : BO.TriggerModes.Edge;
        target.InputMin      = source.InputMin;
        target.InputMax      = source.InputMax;
        target.InputJsonPath = source.InputJsonPath;
        target.ValueTransformScriptCode = source.ValueTransformScriptCode;
        target.ContinuousAction = source.ContinuousAction is null ? null : ContinuousAction(source.ContinuousAction);
        // TriggerAction fills the existing action in place, so a target without one first gets a
        // None action. The incoming Action is assumed to be present.
        target.Action ??= new BO.TriggerActionBase { Type = BO.TriggerActionTypes.None };
        TriggerAction(source.Action!, target.Action);
        // Music triggers are normalized only after every other field is set, so normalization sees
        // the final values.
        if (target.Type == BO.TriggerTypes.Music)
            BO.MusicTriggerCondition.Normalize(target);
        return target;
    }

    /// <summary>
    /// Message type goes out as its upper-case enum name, while channel and number are copied
    /// unchanged.
    /// </summary>
    public static MidiBindingModel MidiBindingToWeb(BO.MidiBinding source, MidiBindingModel? target = null)
    {
        target ??= new();
        target.MessageType = source.MessageType.ToString().ToUpper();
        target.Channel     = source.Channel;
        target.Number      = source.Number;
        return target;
    }

    /// <summary>
    /// An unknown message type string makes Enum.Parse throw and leaves the target partly
    /// unchanged.
    /// </summary>
    public static BO.MidiBinding MidiBinding(MidiBindingModel source, BO.MidiBinding? target = null)
    {
        target ??= new();
        target.MessageType = Enum.Parse<BO.MidiMessageType>(source.MessageType, true);
        target.Channel     = source.Channel;
        target.Number      = source.Number;
        return target;
    }

    /// <summary>
    /// Min and max are read from ExpectedJson only for NumericRange attributes with non-empty JSON.
    /// A missing key gives null. Any parse or conversion error is swallowed, which leaves the
    /// values unset while the rest of the model is still returned.
    /// </summary>
    public static MonitoredAttributeModel MonitoredAttributeToWeb(BO.MonitoredAttributeInfo source, MonitoredAttributeModel? target = null)
    {
        target ??= new();
        target.MonitoredAttributeId = source.MonitoredAttributeId;
        target.DeviceKey = source.DeviceKey;
        target.Kind = source.Kind.ToString().ToUpper();
        target.Selector = source.Selector;
        target.Enabled = source.Enabled;
        target.Status = source.Status.ToString().ToUpper();
        target.LastCheckUtc = source.LastCheckUtc;
        target.LastDetail = source.LastDetail;
        if (source.Kind == BO.MonitoredAttributeKinds.NumericRange && !string.IsNullOrEmpty(source.ExpectedJson))
        {
            try
            {
                var j = Newtonsoft.Json.Linq.JObject.Parse(source.ExpectedJson);
                target.MinValue = j["min"]?.Value<float>();
                target.MaxValue = j["max"]?.Value<float>();
            }
            catch
            {
            }
        }
        return target;
    }
    
    /// <summary>
    /// Only the device key, kind, selector and enabled flag are written back. An unparseable Kind
    /// keeps the current kind, and the id, status, last check and expected values are left as they
    /// were.
    /// </summary>
    public static BO.MonitoredAttributeInfo MonitoredAttribute(MonitoredAttributeModel source, BO.MonitoredAttributeInfo? target = null)
    {
        target ??= new();
        target.DeviceKey = source.DeviceKey;
        if (Enum.TryParse<BO.MonitoredAttributeKinds>(source.Kind, true, out var kind)) target.Kind = kind;
        target.Selector = source.Selector;
        target.Enabled = source.Enabled;
        return target;
    }
}
