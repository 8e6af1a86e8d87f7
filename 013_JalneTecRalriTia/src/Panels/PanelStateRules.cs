/*
 * Turns one widget binding into a PanelWidgetState using live runtime inputs and the loaded
 * catalog. Evaluate first sets the active flag from the first source that applies, in this order:
 * a control-value state, an entity that maps to a runtime action, a named entity kind, then the
 * tap action. It then derives a level and a text readout, checks that referenced codes exist in
 * the catalog, and finally lets the widget type add items or override the text, active flag and
 * level. EntityAction serves both the state lookup and the cue-transport case, while Clock,
 * Channel and NextSchedule format or look up values.
 */
namespace JalneTec.RalriTia.Panels;

using System;
using System.Collections.Generic;
using System.Linq;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio.Contract;

/// <summary>
/// Deterministically resolves one widget's UI state from its declared bindings.
/// </summary>
public static class PanelStateRules
{
    /// <summary>
    /// Entity kinds are upper-cased before matching, so a binding may use any casing for these
    /// names.
    /// </summary>
    public const string EntityBlackout      = "BLACKOUT";
    public const string EntityOutputMute    = "OUTPUTMUTE";
    public const string EntityMute          = "MUTE";
    public const string EntityMasterZero    = "MASTERZERO";
    public const string EntityZone          = "ZONE";
    public const string EntityFixture       = "FIXTURE";

    /// <summary>
    /// State is read null-conditionally, so a binding without a state falls back to its tap action;
    /// the binding, its widget, the inputs and the catalog must be non-null.
    /// </summary>
    public static PanelWidgetState Evaluate(PanelWidgetBinding binding, IPanelStateInputs inputs, PanelCatalog catalog)
    {
        var widget = binding.Widget;
        var state = binding.State;

        var active = false;
        double? level = null;
        string liveText = null;
        // Stays true while the catalog is not loaded, so no widget is reported unresolved before
        // catalog data exists.
        var resolved = true;                                         // references a live catalog record?
        IReadOnlyList<PanelStateItem> items = null;

        // live is read only for the state's own control value, while cuePlay also accepts a tap of
        // type ControlValue, so tap-driven widgets can still find their recipe when live is null.
        var live = state?.ControlValue is { Length: > 0 } controlValue ? inputs.ControlValue(controlValue) : null;
        var cuePlay = state?.ControlValue is { Length: > 0 } ? state.ControlValue : binding.Tap is { Type: TriggerActionTypes.ControlValue } tap ? tap.PlayCode : null;

        if (state?.ControlValue is { Length: > 0 })
        {
            // a control-value state light asks "is the recipe's live value the binding's declared value?".
            active = live?.Matches(state.Value) == true;
        }
        else if (EntityAction(state) is { } entityAction)
        {
            // Entity kinds that EntityAction maps are handled here, so they never reach the plain
            // entity switch below.
            active = inputs.IsActionActive(entityAction);
        }
        else if (state?.Entity is { Length: > 0 } entity)
        {
            // Zone and fixture are active when their read value is above 0.0005, and master-zero
            // when the dimmer is at or below it; a zone or fixture without a code falls to the
            // default and stays inactive.
            active = entity.ToUpperInvariant() switch
            {
                EntityBlackout => inputs.Blackout,
                EntityOutputMute => inputs.OutputMute,
                EntityMute => inputs.MasterMute,
                EntityMasterZero => inputs.MasterDimmer <= 0.0005,
                EntityZone when !string.IsNullOrEmpty(state.Code) => inputs.ReadContinuous(new ContinuousAction { Target = ContinuousActionTarget.Zone, TargetCode = state.Code }) > 0.0005,
                EntityFixture when !string.IsNullOrEmpty(state.Code) => inputs.ReadContinuous(new ContinuousAction { Target = ContinuousActionTarget.Fixture, TargetCode = state.Code }) > 0.0005,
                _ => false
            };
        }
        else if (binding.Tap is { } tapAction)
        {
            // Reached only when the state declares neither a control value nor an entity.
            active = inputs.IsActionActive(tapAction);
        }

        // RGB bindings skip the single level because their value comes from three channels; a live
        // control value supplies the level only when no continuous action applies.
        if (binding.Continuous is { } continuous && !binding.Rgb)
        {
            level = Math.Clamp(inputs.ReadContinuous(continuous), 0d, 1d);
        }
        else if (live is not null && live.HasValue)
        {
            level = live.Value;
        }

        // LEVEL control values show through the level alone, so only other kinds get a text
        // readout; the kind compare ignores case.
        if (live is not null && live.HasValue && !string.Equals(live.Kind, "LEVEL", StringComparison.OrdinalIgnoreCase))
        {
            liveText = ControlValueReadout.Text(live);
        }

        if (catalog.Loaded)
        {
            // Only tap actions with a code are checked, and types not listed count as resolved.
            if (binding.Tap is { } tapRef && !string.IsNullOrEmpty(tapRef.PlayCode))
            {
                resolved = tapRef.Type switch
                {
                    TriggerActionTypes.Preset or TriggerActionTypes.AmbientPreset => catalog.HasPreset(tapRef.PlayCode),
                    TriggerActionTypes.Cue => catalog.HasCue(tapRef.PlayCode),
                    TriggerActionTypes.ScheduleToggle => catalog.Schedule(tapRef.PlayCode) is not null,
                    TriggerActionTypes.ControlValue => catalog.ControlValues.ContainsKey(tapRef.PlayCode),
                    _ => true
                };
            }
        }
        // Runs only after the tap check passed, so a failed tap lookup is not overwritten by a
        // successful continuous check.
        if (catalog.Loaded && resolved)
        {
            if (binding.Continuous is { } contRef)
            {
                resolved = catalog.HasTarget(contRef);
            }
            else if (widget.Type == "intensitySlider" && cuePlay is not null)
            {
                // An intensity slider without a continuous action is resolved by its control-value
                // recipe code.
                resolved = catalog.ControlValues.ContainsKey(cuePlay);
            }
        }

        switch (widget.Type)
        {
            case "segmented":
                // Looked up by cuePlay rather than reusing live, which covers tap-only bindings
                // where live is null.
                var segmentLive = cuePlay is not null ? inputs.ControlValue(cuePlay) : null;
                if (cuePlay is not null && catalog.ControlValues.TryGetValue(cuePlay, out var cv) && cv.Choices is { Count: > 0 } choices)
                {
                    // Each choice becomes an item keyed and labelled by its name, selected when
                    // that name equals the live ChoiceName ignoring case.
                    items = choices.Select(x => new PanelStateItem(x.Name, x.Name, segmentLive is { HasValue: true } && string.Equals(segmentLive.ChoiceName, x.Name, StringComparison.OrdinalIgnoreCase))).ToList();
                }
                // Without a live value the readout built earlier is kept.
                liveText = segmentLive is { HasValue: true } ? segmentLive.ChoiceName : liveText;
                break;

            case "colorControl":
                if (binding.Rgb)
                {
                    // Each channel is clamped to 0..1 and scaled to 0..255, e.g. reads of 1, 0.5
                    // and 0 give 255, Math.Round(127.5) = 128 and 0, printed as #FF8000.
                    var r = Channel(binding, inputs, ContinuousActionTarget.ColorRed);
                    var g = Channel(binding, inputs, ContinuousActionTarget.ColorGreen);
                    var b = Channel(binding, inputs, ContinuousActionTarget.ColorBlue);
                    liveText = $"#{r:X2}{g:X2}{b:X2}";
                }
                break;

            case "cueTransport":
                // A state entity action wins over the tap; only cue, timeline and sound types map
                // to a playback kind.
                var playback = EntityAction(state) ?? binding.Tap;
                var kind = playback?.Type switch
                {
                    TriggerActionTypes.Cue => PlayingDataTypes.Cue,
                    TriggerActionTypes.Timeline => PlayingDataTypes.Timeline,
                    TriggerActionTypes.Sound => PlayingDataTypes.Sound,
                    _ => PlayingDataTypes.Unknown
                };
                if (kind != PlayingDataTypes.Unknown && !string.IsNullOrEmpty(playback?.PlayCode))
                {
                    var playCode = playback.PlayCode;
                    var (playing, position) = inputs.Playback(kind, playCode);
                    active = playing;
                    // Replaces the earlier active flag with the playing state; the level is the
                    // position while playing (0 if it is null) and 0 when stopped.
                    level = playing ? position.GetValueOrDefault() : 0d;

                    // Details are fetched only while playing, so a stopped transport keeps the
                    // readout built earlier.
                    var details = playing ? inputs.PlaybackDetails(kind, playCode) : null;
                    if (details is not null)
                    {
                        liveText = details.Duration is { } duration
                            ? $"{Clock(details.Elapsed)} / {Clock(duration)}"
                            : Clock(details.Elapsed);
                    }

                    var title = details?.Name;
                    // Only cues fall back to the catalog name, matched by code ignoring case;
                    // other kinds show no title without details.
                    if (string.IsNullOrEmpty(title) && kind == PlayingDataTypes.Cue)
                    {
                        title = catalog.Cues.FirstOrDefault(x => string.Equals(x.Code, playCode, StringComparison.OrdinalIgnoreCase))?.Name;
                    }

                    if (!string.IsNullOrEmpty(title))
                    {
                        items = [new PanelStateItem("name", title, false)];
                    }
                }
                break;

            // Listed before the plain schedule case so the next mode is tested first; any other
            // mode gets the full list below.
            case "schedule" when widget.GetString("mode") == "next":
                // Active means a next schedule exists; the text reads as the name, then "at", then
                // its start as hh:mm, e.g. 07:05.
                var next = NextSchedule(catalog, state?.Code);
                active = next is not null;
                liveText = next is null ? null : string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{next.Name} at {next.StartTime:hh\\:mm}");
                break;

            case "schedule":
                // Each item's active flag asks whether that schedule's toggle action is active;
                // relative start modes show hh:mm as the fourth value, other modes show the mode
                // name.
                items = catalog.Schedules.OrderBy(x => x.StartTime).Select(x => new PanelStateItem(
                    x.Code, x.Name, inputs.IsActionActive(new() { Type = TriggerActionTypes.ScheduleToggle, PlayCode = x.Code }),
                    x.StartTimeMode == ScheduleTimeModes.Relative
                        ? x.StartTime.ToString("hh\\:mm", System.Globalization.CultureInfo.InvariantCulture)
                        : x.StartTimeMode.ToString())).ToList();
                break;

            // A source of "cues" in any case lists catalog cues; any other source, or none, falls
            // through to the preset list.
            case "browser" when string.Equals(widget.GetString("source"), "cues", StringComparison.OrdinalIgnoreCase):
                items = catalog.Cues.Select(x => new PanelStateItem(x.Code, x.Name, inputs.IsActionActive(new() { Type = TriggerActionTypes.Cue, PlayCode = x.Code }))).ToList();
                break;

            case "browser":
                // Presets also pass their scene color as the fifth item value, leaving the fourth
                // null.
                items = catalog.Presets.Select(x => new PanelStateItem(x.Code, x.Name, inputs.IsActionActive(new() { Type = TriggerActionTypes.Preset, PlayCode = x.Code }), null, x.SceneColor)).ToList();
                break;
        }

        return new PanelWidgetState(active, level, liveText, resolved, items);
    }

    /// <summary>
    /// mm:ss under an hour, h:mm:ss at/over one — the elapsed/duration readout of live run-state.
    /// Culture-invariant: ':' is the clock separator and must not localise.
    /// </summary>
    private static string Clock(TimeSpan time)
        => time.TotalHours >= 1
            ? string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{(int)time.TotalHours}:{time.Minutes:00}:{time.Seconds:00}")
            : string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{(int)time.TotalMinutes}:{time.Seconds:00}");

    /// <summary>The runtime action an entity kind maps to, when it declares a code.</summary>
    public static TriggerActionBase EntityAction(PanelStateBinding state)
    {
        // Both an entity and a code are required, since the action needs a code to query.
        if (state?.Entity is not { Length: > 0 } entity || string.IsNullOrEmpty(state.Code))
        {
            return null;
        }

        // Kinds not listed here, such as ZONE or BLACKOUT, yield null and are left to the entity
        // switch in Evaluate.
        TriggerActionTypes? type = entity.ToUpperInvariant() switch
        {
            "PRESET" => TriggerActionTypes.Preset,
            "CUE" => TriggerActionTypes.Cue,
            "SOUND" => TriggerActionTypes.Sound,
            "TIMELINE" => TriggerActionTypes.Timeline,
            "AMBIENTPRESET" => TriggerActionTypes.AmbientPreset,
            "SCHEDULE" => TriggerActionTypes.ScheduleToggle,
            _ => null
        };
        return type.HasValue ? new() { Type = type.Value, PlayCode = state.Code } : null;
    }

    /// <summary>
    /// Out-of-range reads are clamped before scaling, so a read of 1.4 still gives 255.
    /// </summary>
    private static int Channel(PanelWidgetBinding binding, IPanelStateInputs inputs, ContinuousActionTarget target)
        => (int)Math.Round(Math.Clamp(inputs.ReadContinuous(binding.Channel(target)), 0d, 1d) * 255d);

    private static Schedule NextSchedule(PanelCatalog catalog, string code)
    {
        // With a code, the named schedule is returned only if enabled, whatever its start mode or
        // time.
        if (!string.IsNullOrEmpty(code))
        {
            var chosen = catalog.Schedule(code);
            return chosen is { Enabled: true } ? chosen : null;
        }

        // Uses local time of day; the wait wraps past midnight, so at 23:00 a 01:00 start is 2h
        // away and beats a 22:00 start at 23h, and a start equal to now counts as 0.
        var now = DateTime.Now.TimeOfDay;
        return catalog.Schedules.Where(x => x.Enabled && x.StartTimeMode == ScheduleTimeModes.Relative).OrderBy(x => x.StartTime >= now ? x.StartTime - now : x.StartTime - now + TimeSpan.FromDays(1)).FirstOrDefault();
    }
}
