/*
 * Turns trigger actions into playback, lighting, output, control-surface and script operations,
 * and handles what happens when a trigger is released. ProcessTriggerAction first runs three gates
 * in order: output mute, the lighting license, then the license tier. It then switches on the
 * action type, looks the target up by its code through serverOperations, and hands the work to
 * this class's own playback methods or to managers resolved from serviceProvider.
 * ProcessTriggerRelease undoes what a flash, momentary or on/off press started, using the action's
 * fade-out time. MigrateLegacySendPriority moves a single global sACN send priority onto each sACN
 * output.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    public async Task ProcessTriggerAction(TriggerActionBase action, string origin, int? callerSurfaceId = null, ScriptInvocation? scriptContext = null)
    {
        // Both fade times are converted once up front and shared by several cases; the ambient
        // case also uses the fade-in time when it clears a preset.
        Milliseconds actionFadeIn = Milliseconds.FromMS(action.FadeInDurationMS);
        Milliseconds actionFadeOut = Milliseconds.FromMS(action.FadeOutDurationMS);

        // While OutputMute is set, Cue, Sound, Timeline and OutputEvent actions are dropped. The
        // one exception is an OutputEvent with the OFF operation, so outputs can still be switched
        // off while muted.
        if (OutputMute && action.Type is TriggerActionTypes.Cue or TriggerActionTypes.Sound or TriggerActionTypes.Timeline or TriggerActionTypes.OutputEvent &&
            !(action.Type == TriggerActionTypes.OutputEvent && action.OutputEventOperation == OutputEventOperation.OFF))
        {
            log.LogDebug(
                "Ignoring {ActionType} {PlayCode}: output is off",
                action.Type, action.PlayCode);
            return;
        }

        // Without the lighting feature, only None, OutputEvent, the two bank actions, ControlValue
        // and Script get through; every lighting action such as Preset, Blackout or Strobe stops
        // here.
        if (!configManager.ShowsLighting && action.Type is not (TriggerActionTypes.None or
            TriggerActionTypes.OutputEvent or TriggerActionTypes.SwitchControlSurfaceBank or TriggerActionTypes.NextControlSurfaceBank or TriggerActionTypes.ControlValue or TriggerActionTypes.Script))
        {
            log.LogDebug("Ignoring {ActionType} {PlayCode}: no lighting license", action.Type, action.PlayCode);
            return;
        }

        // The tier check runs after the lighting gate, so an action has to pass both before it is
        // dispatched.
        if (!LicenseTiers.IsLicensed(configManager, action.Type))
        {
            log.LogDebug(
                "Ignoring {ActionType} {PlayCode}: not included in the Basic license",
                action.Type, action.PlayCode);
            return;
        }

        switch (action.Type)
        {
            case TriggerActionTypes.Cue:
                Cue? cue = await serverOperations.GetCueByCode(action.PlayCode);
                if (cue != null)
                {
                    // Toggle mode is passed on as isToggle; the Loop flag and both fade times come
                    // straight from the action.
                    await PlayCue(cue.CueId, action.Loop, actionFadeIn, actionFadeOut, isToggle: action.Mode == TriggerActionMode.Toggle);
                }
                else
                    log.LogWarning("Cue with code {CueCode} doesn't exist", action.PlayCode);
                break;
            case TriggerActionTypes.Preset:
                Preset? preset = await serverOperations.GetPresetByCode(action.PlayCode);
                if (preset != null)
                {
                    await FadeToPreset(preset.PresetId, actionFadeIn, isToggle: action.Mode == TriggerActionMode.Toggle, dimmerScale: 1);
                }
                else
                    log.LogWarning("Preset with code {PresetCode} doesn't exist", action.PlayCode);
                break;
            case TriggerActionTypes.Sound:
                Sound? sn = await serverOperations.GetSoundByCode(action.PlayCode);
                if (sn != null)
                {
                    await PlaySound(sn.SoundId, action.Loop, actionFadeIn, actionFadeOut, isToggle: action.Mode == TriggerActionMode.Toggle);
                }
                else
                    log.LogWarning("Sound with code {SoundCode} doesn't exist", action.PlayCode);
                break;
            case TriggerActionTypes.Timeline:
                Timeline? timeline = await serverOperations.GetTimelineByCode(action.PlayCode);
                if (timeline != null)
                {
                    ITimelineHoldCoordinator coordinator = serviceProvider.GetRequiredService<ITimelineHoldCoordinator>();
                    // If the timeline is held by an unnamed hold, this press only releases the
                    // hold and does not start the timeline again.
                    if (coordinator.IsHoldingUnnamed(timeline.TimelineId))
                    {
                        coordinator.Release(timeline.TimelineId);
                        break;
                    }

                    // The play options are built from the whole action, not from the fade values
                    // computed above.
                    TimelinePlayOptions opts = TimelinePlayOptions.FromAction(action);
                    await PlayTimeline(timeline.TimelineId, options: opts);
                }
                else
                    log.LogWarning("Timeline with code {TimelineCode} doesn't exist", action.PlayCode);
                break;
            // Fades sounds out first and then cues, both with the action's fade-out time; the
            // fade-in time is not used.
            case TriggerActionTypes.FadeOut:
                //clear all         
                await FadeOutSound(actionFadeOut);
                await FadeOutCue(actionFadeOut);
                break;    
            case TriggerActionTypes.StopPlayback:
                await StopAll();
                break;
            case TriggerActionTypes.Blackout:
                // On and Off set the state explicitly, and any other TargetState flips the current
                // value. For example, with Blackout false and no explicit state, the result is
                // true.
                Blackout = action.TargetState switch
                {
                    ToggleTargetState.On => true,
                    ToggleTargetState.Off => false,
                    _ => !Blackout
                };
                break;
            case TriggerActionTypes.MusicMode:
                {
                    var mm = serviceProvider.GetRequiredService<IMusicModeManager>();
                    // MusicModePress works out both whether music mode should be on and which code
                    // to use; the code is asserted non-null only on the path that turns it on.
                    var (on, code) = MomentaryActionRules.MusicModePress(action, mm.IsOn, mm.ShowCode);
                    if (on)
                        await mm.TurnOnAsync(code!);
                    else
                        await mm.TurnOffAsync();
                    break;
                }
            case TriggerActionTypes.Blinder:
                {
                    var mm = serviceProvider.GetRequiredService<IMusicModeManager>();
                    // StartOnPress weighs the action against the current BlinderActive state; when
                    // it returns false, this press stops the blinder with the fade-out time
                    // instead of starting it.
                    if (MomentaryActionRules.StartOnPress(action, BlinderActive))
                        await mm.StartBlinderAsync(action.Color, action.DimmerScale, action.FadeInDurationMS);
                    else
                        await mm.StopBlinderAsync(action.FadeOutDurationMS);
                    break;
                }
            case TriggerActionTypes.Strobe:
                {
                    var mm = serviceProvider.GetRequiredService<IMusicModeManager>();
                    if (MomentaryActionRules.StartOnPress(action, StrobeActive))
                        await mm.StartStrobeAsync(action.PlayCode, action.StrobeRateHz ?? 10, action.StrobeShape ?? default);
                    else
                        mm.StopStrobe();
                    break;
                }
            case TriggerActionTypes.ScheduleToggle:
                {
                    var schedule = await GetScheduleByCode(action.PlayCode);
                    if (schedule is null)
                    {
                        log.LogWarning("Schedule with code {Code} not found", action.PlayCode);
                        break;
                    }
                    // Always flips Enabled, ignoring TargetState, then persists the change; an
                    // unknown code only logs a warning.
                    schedule.Enabled = !schedule.Enabled;
                    await SaveSchedule(schedule);
                    break;
                }
            case TriggerActionTypes.Mute:
                MasterMute = action.TargetState switch
                {
                    ToggleTargetState.On => true,
                    ToggleTargetState.Off => false,
                    _ => !MasterMute
                };
                break;
            case TriggerActionTypes.OutputMute:                                
                // The mapping is inverted because this property is a mute: target On means output
                // enabled, so OutputMute becomes false.
                OutputMute = action.TargetState switch
                {
                    ToggleTargetState.On => false,
                    ToggleTargetState.Off => true,
                    _ => !OutputMute
                };
                break;
            case TriggerActionTypes.OutputEvent:
                // A satellite forwards the code and operation to the main instance without looking
                // anything up; the main instance resolves the event itself, and an unknown code is
                // skipped silently.
                if (configManager.RunsAsSatellite)
                {
                    //satellites akways send au request to main instance to activate the event on the outputs
                    await serverOperations.ActivateOutputEvent(action.PlayCode, action.OutputEventOperation);
                }
                else
                {
                    OutputEvent? ev = await serverOperations.GetOutputEventByCode(action.PlayCode);
                    if (ev != null)
                    {
                        await extConnManager.ActivateOutputEvent(ev, action.OutputEventOperation);
                    }
                }
                break;            
            case TriggerActionTypes.AmbientPreset:
                {
                    Preset? ambientPreset = await serverOperations.GetPresetByCode(action.PlayCode);
                    // A preset that exists but lacks IsAmbient is refused here with its own
                    // warning, separate from the missing-code warning.
                    if (ambientPreset != null && ambientPreset.IsAmbient)
                    {
                        // In Toggle mode, a preset whose code is already among the active ambient
                        // codes is cleared over the fade-in time; otherwise its entries are
                        // resolved and applied as ambient state.
                        if (action.Mode == TriggerActionMode.Toggle && fixtureManager.GetActiveAmbientPresetCodes().Contains(ambientPreset.Code))
                        {
                            fixtureManager.ClearAmbientState(actionFadeIn, ambientPreset.Code);
                        }
                        else
                        {
                            var stateToApply = await fixtureManager.ResolveEntriesAsync(ambientPreset.Entries);
                            await fixtureManager.ApplyAmbientAsync(actionFadeIn, stateToApply, ambientPreset);
                        }
                    }
                    else if (ambientPreset == null)
                        log.LogWarning("Preset with code {PresetCode} doesn't exist", action.PlayCode);
                    else
                        log.LogWarning("Preset with code {PresetCode} is not marked as ambient", action.PlayCode);
                    break;
                }
            case TriggerActionTypes.SwitchControlSurfaceBank:
            {
                // A surface id set on the action overrides the surface the trigger came from; if
                // neither is set, or no bank index is given, nothing changes.
                int? surfaceId = action.TargetControlSurfaceId ?? callerSurfaceId;
                if (surfaceId is null || action.TargetBankIndex is null)
                {
                    log.LogWarning("SwitchControlSurfaceBank action is missing surface and/or bank index.");
                    break;
                }

                var csm = serviceProvider.GetRequiredService<IControlSurfaceManager>();
                await csm.SetActiveBank(surfaceId.Value, action.TargetBankIndex.Value);
                break;
            }
            case TriggerActionTypes.NextControlSurfaceBank:
            {
                // Same surface resolution as the switch case, but no bank index is needed because
                // the manager moves to the next bank.
                int? surfaceId = action.TargetControlSurfaceId ?? callerSurfaceId;
                if (surfaceId is null)
                {
                    log.LogWarning("NextControlSurfaceBank action has no surface context.");
                    break;
                }

                var csm = serviceProvider.GetRequiredService<IControlSurfaceManager>();
                await csm.AdvanceToNextBank(surfaceId.Value);
                break;
            }
            case TriggerActionTypes.TapTempo:
            {
                metronomeManager.Tap();
                break;
            }
            case TriggerActionTypes.ControlValue:
            {
                var cvm = serviceProvider.GetRequiredService<IControlValueManager>();
                // PlayCode is asserted non-null. The origin is passed through so the manager knows
                // where the change came from, and the step amount may be null.
                await cvm.ProcessOperation(
                    action.PlayCode!,
                    action.ControlValueOperation,
                    action.ControlValueSetValue,
                    origin: origin,
                    stepAmount: action.ControlValueStepAmount);
                break;
            }
            case TriggerActionTypes.Script:
            {
                var sm = serviceProvider.GetRequiredService<IScriptManager>();
                // A caller-supplied invocation context is kept; without one, the script is queued
                // with Source "TRIGGER".
                await sm.QueueRunByCode(action.PlayCode!,
                    scriptContext ?? new ScriptInvocation { Source = "TRIGGER" });
                break;
            }
            case TriggerActionTypes.EffectStep:
            {
                // An empty code or "*" fires one step with a null effect id instead of looking up
                // a single effect.
                if (string.IsNullOrEmpty(action.PlayCode) || action.PlayCode == "*")
                {
                    fixtureManager.FireEffectStep(null, 1);
                    break;
                }
                var effectEntity = await serverOperations.GetEffectByCode(action.PlayCode);
                if (effectEntity != null)
                    fixtureManager.FireEffectStep(effectEntity.EffectId, 1);
                else
                    log.LogWarning("Effect with code {EffectCode} doesn't exist", action.PlayCode);
                break;
            }
        }
    }

    /// <summary>
    /// Flash-preset start (MIDI note-ON to FLASH button). Resolves the preset's entries and,
    /// when they carry any modifiers, fades to that state with the given fade-in time.
    /// </summary>
    public async Task StartFlashPresetAsync(string presetCode, int fadeInMs)
    {
        // Returns silently on an empty or unknown code, without logging.
        if (string.IsNullOrEmpty(presetCode)) return;
        Preset? preset = await serverOperations.GetPresetByCode(presetCode);
        if (preset == null) return;

        var resolved = await fixtureManager.ResolveEntriesAsync(preset.Entries);
        // Fades only when at least one modifier group was resolved, so a preset that resolves to
        // no modifiers leaves the current state unchanged.
        if (resolved.IntensityModifiers != null || resolved.ColorModifiers != null || resolved.CustomModifiers != null)
        {
            await fixtureManager.FadeToStateAsync(Milliseconds.FromMS(fadeInMs), resolved, preset);
        }
    }

    /// <summary>
    /// The checks run in sequence and each handled case returns, so the first match wins; Blinder
    /// and Strobe are tested before the mode-based branches.
    /// </summary>
    public async Task ProcessTriggerRelease(TriggerActionBase action, string? origin = null)
    {
        // A release stops the blinder only when StopOnRelease allows it, using the action's
        // fade-out time.
        if (action.Type == TriggerActionTypes.Blinder && MomentaryActionRules.StopOnRelease(action))
        {
            var mmBlinder = serviceProvider.GetRequiredService<IMusicModeManager>();
            await mmBlinder.StopBlinderAsync(action.FadeOutDurationMS);
            return;
        }

        if (action.Type == TriggerActionTypes.Strobe && MomentaryActionRules.StopOnRelease(action))
        {
            var mmStrobe = serviceProvider.GetRequiredService<IMusicModeManager>();
            mmStrobe.StopStrobe();
            return;
        }

        if (action.Mode == TriggerActionMode.Flash && action.Type == TriggerActionTypes.Preset)
        {
            var preset = await serverOperations.GetPresetByCode(action.PlayCode);
            if (preset != null)
            {
                // Unlike the press, which passed isToggle only in Toggle mode, the flash release
                // always passes isToggle true and uses the fade-out time as the fade.
                await FadeToPreset(preset.PresetId, Milliseconds.FromMS(action.FadeOutDurationMS), isToggle: true, dimmerScale: 1);
            }
            return;
        }        

        if (action.Type == TriggerActionTypes.ControlValue
            && action.ControlValueOperation == ControlValueOperation.SET_OVERLAY
            && !string.IsNullOrEmpty(action.PlayCode))
        {
            var cvm = serviceProvider.GetRequiredService<IControlValueManager>();
            // Turns the overlay off again; when no origin is given, "WEB" is recorded.
            await cvm.SetOn(action.PlayCode, false, origin ?? "WEB");
            return;
        }

        // For OnOff output events, the press turned the event on and the release sends OFF, either
        // forwarded by a satellite or activated locally after a lookup.
        if (action.Type == TriggerActionTypes.OutputEvent && action.OutputEventOperation == OutputEventOperation.OnOff && !string.IsNullOrEmpty(action.PlayCode))
        {
            if (configManager.RunsAsSatellite)
            {
                await serverOperations.ActivateOutputEvent(action.PlayCode, OutputEventOperation.OFF);
            }
            else
            {
                OutputEvent? ev = await serverOperations.GetOutputEventByCode(action.PlayCode);
                if (ev != null)
                {
                    await extConnManager.ActivateOutputEvent(ev, OutputEventOperation.OFF);
                }
            }
            return;
        }

        if (action.Mode == TriggerActionMode.Flash && action.Type == TriggerActionTypes.Cue)
        {
            Cue? cue = await serverOperations.GetCueByCode(action.PlayCode);
            if (cue != null)
            {
                // Only stops the cue if it is playing, fading over the action's fade-out time.
                await serverOperations.StopCueIfPlaying(cue.CueId, Milliseconds.FromMS(action.FadeOutDurationMS));
            }
            return;
        }

        if (action.Mode == TriggerActionMode.Flash && action.Type == TriggerActionTypes.Sound)
        {
            Sound? sn = await serverOperations.GetSoundByCode(action.PlayCode);
            if (sn != null)
                await serverOperations.StopSoundIfPlaying(sn.SoundId, Milliseconds.FromMS(action.FadeOutDurationMS));
            return;
        }

        // Pairs with the press path: a momentary timeline release drops the unnamed hold that the
        // Timeline case checks for.
        if (action.Mode == TriggerActionMode.Momentary && action.Type == TriggerActionTypes.Timeline)
        {
            Timeline? timeline = await serverOperations.GetTimelineByCode(action.PlayCode);
            if (timeline != null)
                serviceProvider.GetRequiredService<ITimelineHoldCoordinator>().ReleaseUnnamed(timeline.TimelineId);
        }
    }

    private async Task<IList<Output>> MigrateLegacySendPriority(IList<Output> outputs)
    {
        var cfg = configManager.CurrentOutputConfig;
        // Nothing is migrated on a satellite or when the global priority is already 100; the
        // outputs come back unchanged.
        if (configManager.RunsAsSatellite || cfg.SendPriority == 100)
        {
            return outputs;
        }

        log.LogInformation("Migrating legacy sACN send priority {SendPriority} to per-output settings", cfg.SendPriority);
        foreach (Output output in outputs.Where(x => x.OutputType == StreamPortTypes.sACN))
        {
            // The legacy value is capped at 200. For example, 150 stays 150 and 220 becomes 200;
            // only sACN outputs are changed and saved.
            output.SendPriority = Math.Min(cfg.SendPriority, (byte)200);
            await serverOperations.SaveOutput(output);
        }
        // Resetting the global value to 100 and saving it makes later calls return early, so the
        // migration runs once.
        cfg.SendPriority = 100;
        configManager.SaveOutputConfig();
        // Returns a freshly loaded list rather than the modified input, so callers see the outputs
        // as they were saved.
        return await serverOperations.ListOutputs();
    }
}
