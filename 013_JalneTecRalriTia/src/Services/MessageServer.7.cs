using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.ConfigSnapshot;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Models.Mappers;
using JalneTec.RalriTia.Models.Mappers.ToBusinessObject;
using JalneTec.RalriTia.Models.Mappers.ToDB;
using JalneTec.RalriTia.Plugins;
using JalneTec.RalriTia.Shared;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;
using MoreLinq;
using Serilog;
using UnitsNet;
using static JalneTec.RalriTia.Shared.LogHelper;
namespace JalneTec.RalriTia.Services;

public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
{
    public async Task<WelvaLio.Timeline> CreateTimelineFromObject(BusinessObject.Timeline input, TimelinePlayOptions? options = null)
    {
        var timeline = new WelvaLio.Timeline(input.TimelineId, input.Name, input.Code);
        timeline.DurationMS = new Milliseconds(input.DurationMS);
        // The dimmer option scales the stored level rather than replacing it, e.g. a stored 0.8
        // with DimmerScale 0.5 starts at 0.4; with no options the stored level is used as is.
        timeline.Dimmer.OnNext(input.Dimmer * (options?.DimmerScale ?? 1.0));
        // Volume comes only from the options and defaults to full; the stored timeline has no
        // volume of its own here.
        timeline.Volume.OnNext(options?.Volume ?? 1.0);

        // An override is used only when it is above zero; null, zero or a negative option falls
        // back to the stored fade, so an option cannot turn a stored fade off.
        var fadeInMs = options is { FadeInMs: > 0 } ? options.FadeInMs.Value : input.FadeInDurationMS;
        var fadeOutMs = options is { FadeOutMs: > 0 } ? options.FadeOutMs.Value : input.FadeOutDurationMS;
        // A fade of zero or less leaves the engine's default duration untouched instead of setting
        // a zero-length fade.
        if (fadeInMs > 0)
        {
            timeline.FadeInDuration = new Milliseconds(fadeInMs);
        }

        if (fadeOutMs > 0)
        {
            timeline.FadeOutDuration = new Milliseconds(fadeOutMs);
        }

        // Track assignment is computed once over all events before the loop, so every
        // engineTracks[ev] lookup below refers to this same assignment; an event missing from it
        // would throw at AddEvent.
        var engineTracks = input.Events.AssignEngineTracks();
        if (input.TimecodeChaseMode != TimecodeChaseMode.Off)
            serviceProvider.GetService<ITimecodeChaseService>()?.PrepareTimeline(input);

        // Pre-register the PlayCodes that HOLD_TO_RELEASE events use as their
        // release trigger with the hold coordinator.
        if (input.Events.Any(x => x.Type == TimelineEventTypes.HOLD_TO_RELEASE))
        {
            // Only non-blank PlayCodes are registered, matching the hold arm below, which treats a
            // blank PlayCode as having no release trigger.
            var heldCodes = input.Events
                .Where(x => x.Type == TimelineEventTypes.HOLD_TO_RELEASE && !string.IsNullOrWhiteSpace(x.PlayCode))
                .Select(x => x.PlayCode!)
                .ToList();
            // Registration runs before any event is built or played, so a release trigger fired as
            // soon as playback starts already finds its code known to the coordinator.
            serviceProvider.GetRequiredService<ITimelineHoldCoordinator>()
                .PrepareTimeline(input.TimelineId, heldCodes);
        }

        foreach (var ev in input.Events)
        {
            switch (ev.Type)
            {
                case TimelineEventTypes.SOUND:
                {
                    var sound = await dataManager.GetSoundByCode(ev.PlayCode);
                    // A missing sound only logs and skips this event; the rest of the timeline is
                    // still built.
                    if (sound == null)
                    {
                        log.LogWarning("Sound with code {SoundCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    string fullSoundFileName = GetSoundFullFileName(sound.SoundId, sound.FileFormat);

                    var soundRouting = AudioRoutingResolver.Resolve(
                        log,
                        sound,
                        ev.AudioRouting,
                        LicenseTiers.IsLicensed(configManager, LicensedFeature.MultiAudioPort));

                    var newEvent = new TimelineEventSound(
                        $"Int_{ev.TimelineEventId}",
                        (effectiveCrossfade) => audioManager.CreatePlayer(fullSoundFileName, ev.Loop, 1.0, soundRouting, ev.Bounce, ev.FadeMode, Microsoft.FSharp.Core.FSharpOption<Milliseconds>.Some(effectiveCrossfade ?? Milliseconds.FromMS(300))),
                        ev.Loop);

                    if (ev.FadeOutDurationMS > 0)
                    {
                        newEvent.FadeOutDuration = Milliseconds.FromMS(ev.FadeOutDurationMS);
                    }

                    if (ev.FadeInDurationMS > 0)
                    {
                        newEvent.FadeInDuration = Milliseconds.FromMS(ev.FadeInDurationMS);
                    }

                    newEvent.Pan = ev.Pan;
                    newEvent.PlaybackLayer = ev.PlaybackLayer;

                    // Exclusion is delegated to the audio manager, which receives the new player
                    // and the crossfade to use when stopping conflicting players.
                    newEvent.ApplyExclusion = (player, crossfade) => audioManager.StopConflictingPlayers(player, crossfade);

                    timeline.AddEvent(ev.TimestampMS, newEvent, engineTracks[ev]);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    timeline.HasSoundEvents = true;
                    break;
                }
                case TimelineEventTypes.CUE:
                {
                    var cue = await dataManager.GetCueByCode(ev.PlayCode);
                    if (cue == null)
                    {
                        log.LogWarning("Cue with code {PlayerCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    var fullCueFileName = GetCueFullFileName(cue.CueId, cue.CueType);
                    double? maxDuration = null;
                    // Only a positive duration limits cue playback; null or zero leaves the cue
                    // unbounded.
                    if (ev.DurationMS is { } evDuration and > 0)
                    {
                        maxDuration = evDuration;
                    }
                    // The event's layer overrides the cue's own layer; when the event sets none,
                    // the cue's layer is used.
                    var effectiveLayer = ev.PlaybackLayer ?? cue.PlaybackLayer;
                    // Exclusion applies when the event sets a layer explicitly, even layer 0, or
                    // when the cue sits on a layer other than 0; a cue on layer 0 with no event
                    // override never stops other players.
                    var useExclusion = ev.PlaybackLayer is not null || cue.PlaybackLayer != 0;
                    DimmableTimelineEvent newEvent;
                    if (cue.CueType == CueTypes.CAPTUREPLAYBACK)
                    {
                        var captureEvent = new TimelineEventCaptureCue(
                            $"Int_{ev.TimelineEventId}",
                            () => fileManager.GetFilePlayerPoolAndInsertIfNotExist(fullCueFileName, ev.Loop, cue.Bounce, maxDuration, effectiveLayer),
                            ev.Loop,
                            cue.Bounce);
                        if (useExclusion)
                        {
                            captureEvent.ApplyExclusion = (player, faderIn, fade) =>
                                portOperationManager.StopConflictingPlayers(player, faderIn, fade);
                        }
                        newEvent = captureEvent;
                    }
                    else if (cue.CueType == CueTypes.SNAPSHOT)
                    {
                        var snapshotEvent = new TimelineEventSnapshotCue(
                            $"Int_{ev.TimelineEventId}",
                            () => fileManager.GetStaticPlayerAndInsertIfNotExist(fullCueFileName, maxDuration, effectiveLayer));
                        if (useExclusion)
                        {
                            snapshotEvent.ApplyExclusion = (player, faderIn, fade) =>
                                portOperationManager.StopConflictingPlayers(player, faderIn, fade);
                        }
                        newEvent = snapshotEvent;
                    }
                    else
                    {
                        // Cue types other than capture playback and snapshot abort the whole
                        // timeline build.
                        throw new NotImplementedException();
                    }

                    if (ev.FadeOutDurationMS > 0)
                    {
                        newEvent.FadeOutDuration = Milliseconds.FromMS(ev.FadeOutDurationMS);
                    }
                    if (ev.FadeInDurationMS > 0)
                    {
                        newEvent.FadeInDuration = Milliseconds.FromMS(ev.FadeInDurationMS);
                    }

                    timeline.AddEvent(ev.TimestampMS, newEvent, engineTracks[ev]);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    timeline.HasLightEvents = true;
                    break;
                }
                case TimelineEventTypes.PRESET:
                {
                    // The null-forgiving operator only silences the compiler; the lookup still
                    // receives whatever PlayCode holds.
                    var preset = await dataManager.GetPresetByCode(ev.PlayCode!);
                    if (preset == null)
                    {
                        log.LogWarning("Preset with code {PresetCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    // The fade-in is kept even when zero, because the backup callback always
                    // receives it, unlike FadeInDuration below which is set only when positive.
                    var presetFadeIn = Milliseconds.FromMS(ev.FadeInDurationMS);
                    var capturedPreset = preset;

                    var newEvent = new TimelineEventPreset(
                        $"Int_{ev.TimelineEventId}_{ev.PlayCode}",
                        () => timelinePresetManager.CreateFilePlayerFor(capturedPreset, ev.FadeInDurationMS, new FSharpOption<DateTime>(DateTime.Now)),
                        (overrideFadeOut) => timelinePresetManager.BackupSnapshot(capturedPreset, overrideFadeOut ?? ev.FadeOutDurationMS, presetFadeIn));
                    if (ev.DurationMS is { } duration and > 0)
                    {
                        newEvent.MaxDurationMS = Milliseconds.FromMS(duration);
                    }
                    if (ev.FadeInDurationMS > 0)
                    {
                        newEvent.FadeInDuration = Milliseconds.FromMS(ev.FadeInDurationMS);
                    }
                    if (ev.FadeOutDurationMS > 0)
                    {
                        newEvent.FadeOutDuration = Milliseconds.FromMS(ev.FadeOutDurationMS);
                    }

                    timeline.AddEvent(ev.TimestampMS, newEvent, engineTracks[ev]);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    timeline.HasLightEvents = true;
                    break;
                }
                case TimelineEventTypes.OUTPUT:
                {
                    var outputEvent = await dataManager.GetOutputEventByCode(ev.PlayCode);
                    if (outputEvent == null)
                    {
                        log.LogWarning("Output event with code {OutputEventCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    // TOGGLE is turned into ON because a timeline replays the same way every time;
                    // a toggle would depend on whatever state the output was in before playback.
                    OutputEventOperation oeOperation = ev.OutputEventOperation == OutputEventOperation.TOGGLE ? OutputEventOperation.ON : ev.OutputEventOperation;

                    var newEvent = new TimelineEventCustom(
                        $"Int_{ev.TimelineEventId}",
                        () => portOperationManager.OutputEvent(DataAccessToBusinessObject.GetOutputEventFromDBModel(outputEvent), oeOperation, true));

                    // Output, script and hold events go on ev.TrackId as stored rather than the
                    // track from AssignEngineTracks, so they never share in the track assignment
                    // made for sound, cue, preset and control-value events.
                    timeline.AddEvent(ev.TimestampMS, newEvent, ev.TrackId);

                    break;
                }
                case TimelineEventTypes.CONTROL_VALUE:
                {
                    if (string.IsNullOrEmpty(ev.PlayCode))
                    {
                        log.LogWarning("Control Value timeline event {EventId} has no code", ev.TimelineEventId);
                        break;
                    }

                    var cvCode = ev.PlayCode;
                    var cvOperation = ev.ControlValueOperation;
                    var cvSetValue = ev.ControlValueSetValue;
                    var cvFadeMs = ev.DurationMS;
                    var cvStepAmount = ev.ControlValueStepAmount;

                    // All inputs are copied into locals so the callback, which runs at play time,
                    // does not reach back into the stored event.
                    async Task CvExecute()
                    {
                        // Each plugin gets a fresh context; a plugin that sets FinalHaltExecution
                        // ends the plugin loop only, and the value change below still runs.
                        var lifecyclePlugins = pluginsManager.ControlValuePlugOps();
                        foreach (var plug in lifecyclePlugins)
                        {
                            var context = new ControlValueOperationContext
                            {
                                OperationPoint = ControlValueExecutionPoints.ControlValuePreRun,
                                ControlValueCode = cvCode,
                            };
                            // A failing plugin is logged and the next one still runs; cancellation
                            // is let through so a stopped timeline ends the callback.
                            try { await plug.ControlValuePreRun(context); }
                            catch (Exception ex) when (ex is not OperationCanceledException)
                            {
                                log.LogError(ex, "CV plugin {Plugin} PreRun failed for code {Code}", plug.PluginId, cvCode);
                            }
                            if (context.FinalHaltExecution) break;
                        }

                        // Read the current value, apply the operation, then write.
                        var val = protocols.ReadControlValueValue(cvCode);
                        if (cvOperation == ControlValueOperation.Increment)
                        {
                            val += cvStepAmount;
                        }
                        else if (cvOperation == ControlValueOperation.Decrement)
                        {
                            val -= cvStepAmount;
                        }
                        else if (cvOperation == ControlValueOperation.Step)
                        {
                            // Step is handed to the protocol layer as a whole and returns early,
                            // skipping the write below.
                            protocols.ExecuteControlValueStep(cvCode, cvFadeMs, cvStepAmount);
                            return;
                        }
                        else
                        {
                            // Any operation other than the three above writes the stored set
                            // value.
                            val = cvSetValue;
                        }

                        protocols.WriteControlValueValue(cvCode, val, cvFadeMs);
                    }

                    var cvEvent = new TimelineEventCustom($"Cv_{ev.TimelineEventId}", CvExecute);

                    timeline.AddEvent(ev.TimestampMS, cvEvent, engineTracks[ev]);

                    break;
                }
                case TimelineEventTypes.SCRIPT:
                {
                    if (string.IsNullOrEmpty(ev.PlayCode))
                    {
                        log.LogWarning("Script timeline event {EventId} has no code", ev.TimelineEventId);
                        break;
                    }

                    var timelineScriptCode = ev.PlayCode;

                    // Script errors are logged rather than thrown so one failing script does not
                    // break the playing timeline; cancellation still propagates.
                    async Task ExecuteTimelineScript()
                    {
                        try
                        {
                            await protocols.ExecuteScript(timelineScriptCode);
                        }
                        catch (Exception ex) when (ex is not OperationCanceledException)
                        {
                            log.LogError(ex, "Unhandled exception executing timeline script {ScriptCode}", timelineScriptCode);
                        }
                    }

                    var scriptEvent = new TimelineEventCustom($"Script_{ev.TimelineEventId}", ExecuteTimelineScript);

                    timeline.AddEvent(ev.TimestampMS, scriptEvent, ev.TrackId);

                    break;
                }
                case TimelineEventTypes.HOLD_TO_RELEASE:
                {
                    // PlayCode doubles as the release-trigger code; an empty
                    // PlayCode means there is no release trigger.
                    var holdTimelineId = input.TimelineId;
                    var holdConfig = new TimelineHoldConfig
                    {
                        TimeoutMS = ev.DurationMS is { } d && d > 0 ? d : (double?)null,
                        ReleaseFadeMS = ev.FadeOutDurationMS > 0 ? ev.FadeOutDurationMS : (double?)null,
                        CompleteLoopOnRelease = ev.CompleteLoopOnRelease,
                        ReleaseTriggerCode = string.IsNullOrWhiteSpace(ev.PlayCode) ? null : ev.PlayCode,
                    };

                    var holdEvent = new TimelineEventCustom($"Hold_{ev.TimelineEventId}", () =>
                    {
                        // Register the hold with the coordinator.
                        var coordinator = serviceProvider.GetRequiredService<ITimelineHoldCoordinator>();
                        // The hold is queued only when the event fires during playback; building
                        // the timeline does not hold anything.
                        coordinator.QueueHold(holdTimelineId, ev.TimelineEventId, ev.PlayCode, holdConfig);
                    });

                    timeline.AddEvent(ev.TimestampMS, holdEvent, ev.TrackId);
                    break;
                }
                // Timecode marks create no event; they are only read by the chase service above.
                case TimelineEventTypes.TIMECODE_MARK:
                    break;
                // The default arm sits before the UNKNOWN arm, but C# matches case labels by
                // value, not position, so UNKNOWN still logs and skips while any other unlisted
                // type throws and aborts the whole timeline build.
                default:
                    throw new NotImplementedException($"Unhandled event type {ev.Type}");
                case TimelineEventTypes.UNKNOWN:
                    log.LogWarning("Skipping unknown timeline event type {RawType} in timeline {TimelineId}", ev.RawType, input.TimelineId);
                    break;
            }
        }

        return timeline;
    }
}
