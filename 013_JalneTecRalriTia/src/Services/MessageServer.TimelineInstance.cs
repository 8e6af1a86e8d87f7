/*
 * Turns a stored timeline and its events into an engine timeline ready for playback.
 * BuildTimelineInstance first copies the timeline-wide settings, applying any overrides from the
 * play options. It then lets the timecode chase service and the hold coordinator prepare when the
 * timeline needs them. Next it walks the enabled events in stored order and adds one engine event
 * for each, at its timestamp and track. Most engine events only wrap a deferred callback (load a
 * player, fade a preset, fire an output, set a control value, queue a script, engage a hold), so
 * nothing plays until the engine reaches them.
 */
using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.ConfigSnapshot;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
namespace JalneTec.RalriTia.Services;

public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
{
    /// <summary>
    /// Lookups are awaited one event at a time, so a slow data manager delays the whole build. An
    /// event whose referenced item is missing is logged and skipped, but an unhandled event or cue
    /// type throws and no timeline is returned.
    /// </summary>
    public async Task<WelvaLio.Timeline> BuildTimelineInstance(BusinessObject.Timeline input, TimelinePlayOptions? options = null)
    {
        var timeline = new WelvaLio.Timeline(input.TimelineId, input.Name, input.Code);
        timeline.DurationMS = new Milliseconds(input.DurationMS);
        // The stored dimmer is multiplied by the option scale, e.g. 0.8 with DimmerScale 0.5 gives
        // 0.4; without options the factor is 1.0. Volume comes only from the options and is never
        // read from the stored timeline.
        timeline.Dimmer.OnNext(input.Dimmer * (options?.DimmerScale ?? 1.0));
        timeline.Volume.OnNext(options?.Volume ?? 1.0);

        // An option fade wins only when it is positive; a null or zero option falls back to the
        // stored value, e.g. FadeInMs 0 with a stored 500 gives 500.
        var fadeInMs = options is { FadeInMs: > 0 } ? options.FadeInMs.Value : input.FadeInDurationMS;
        var fadeOutMs = options is { FadeOutMs: > 0 } ? options.FadeOutMs.Value : input.FadeOutDurationMS;
        // Fade durations that are zero or negative are left unset on the engine timeline instead
        // of being assigned.
        if (fadeInMs > 0)
        {
            timeline.FadeInDuration = new Milliseconds(fadeInMs);
        }

        if (fadeOutMs > 0)
        {
            timeline.FadeOutDuration = new Milliseconds(fadeOutMs);
        }

        // Cue and sound events keep their lane number as engine track; the engine ends an event
        // where the next one of its kind on the same track begins.
        if (input.TimecodeChaseMode != TimecodeChaseMode.Off)
            serviceProvider.GetService<ITimecodeChaseService>()?.PrepareTimeline(input);

        // Pre-register the PlayCodes that Hold events use as their
        // release trigger with the hold coordinator.
        if (input.Events.Any(x => x.Type == TimelineEventTypes.Hold))
        {
            // This query does not filter on Enabled, so disabled hold events also contribute
            // codes. Blank codes are dropped and duplicates are kept.
            var heldCodes = input.Events
                .Where(x => x.Type == TimelineEventTypes.Hold && !string.IsNullOrWhiteSpace(x.PlayCode))
                .Select(x => x.PlayCode!)
                .ToList();
            // GetRequiredService throws if no coordinator is registered, but it is only reached
            // when at least one hold event exists.
            serviceProvider.GetRequiredService<ITimelineHoldCoordinator>()
                .PrepareTimeline(input.TimelineId, heldCodes);
        }

        // Disabled events are skipped entirely. Each `break` below leaves only the switch, so a
        // skipped event never stops the loop.
        foreach (var ev in input.Events.Where(x => x.Enabled))
        {
            switch (ev.Type)
            {
                case TimelineEventTypes.Sound:
                {
                    // A missing sound is logged and skipped, and HasSoundEvents is not set for it.
                    var sound = await dataManager.GetSoundByCode(ev.PlayCode);
                    if (sound == null)
                    {
                        log.LogWarning("Sound with code {SoundCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    // The file name is computed once here and captured by the loader, which runs
                    // later during playback.
                    string fullSoundFileName = GetSoundFullFileName(sound.SoundId, sound.FileFormat);

                    // Routing and the spatial-routing licence check are resolved at build time, so
                    // later licence changes do not affect this instance.
                    var soundRouting = AudioRoutingResolver.Resolve(
                        log,
                        sound,
                        ev.AudioRouting,
                        LicenseTiers.IsLicensed(configManager, LicensedFeature.SpatialRouting));

                    // The loader receives its maxDuration from the engine when it fires. Event
                    // in/out points override the sound's own when set, e.g. InPointMS null falls
                    // back to sound.InPointMS.
                    var newEvent = new TimelineEventSound(
                        $"Int_{ev.TimelineEventId}",
                        (maxDuration) => Task.FromResult<ISoundPlayer?>(audioManager.LoadSound(fullSoundFileName, sound.SoundId, sound.Code, sound.Name, 1.0, Milliseconds.Zero, sound.Volume, Speakers.Default, null,
                            Milliseconds.FromMS(ev.InPointMS ?? sound.InPointMS), Milliseconds.FromMS(ev.OutPointMS ?? sound.OutPointMS), maxDuration, false, soundRouting)),
                        ev.Loop);

                    // Event fades are assigned only when positive; otherwise the event keeps
                    // whatever default the engine type has.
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

                    // The engine gets a way to stop other audio players that conflict with this
                    // one, passing along its crossfade value.
                    newEvent.ApplyExclusion = (player, crossfade) => audioManager.StopConflictingPlayers(player, crossfade);

                    timeline.AddEvent(ev.TimestampMS, newEvent, ev.TrackId);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    // The flag is set only after the event was actually added, so a timeline whose
                    // sounds were all missing reports no sound events.
                    timeline.HasSoundEvents = true;
                    break;
                }
                case TimelineEventTypes.Cue:
                {
                    // A missing cue is logged and skipped like a missing sound.
                    var cue = await dataManager.GetCueByCode(ev.PlayCode);
                    if (cue == null)
                    {
                        log.LogWarning("Cue with code {PlayerCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    var fullCueFileName = GetCueFullFileName(cue.CueId, cue.CueType);
                    Milliseconds? maxDuration = null;
                    // A positive event duration becomes the player's maximum length; null or zero
                    // passes no limit.
                    if (ev.DurationMS is { } evDuration and > 0)
                    {
                        maxDuration = Milliseconds.FromMS(evDuration);
                    }
                    // An event layer overrides the cue layer. Exclusion is on whenever the event
                    // sets any layer, even 0, or the cue's layer is non-zero. For example, event
                    // null with cue 0 means no exclusion, while event 0 with cue 0 means
                    // exclusion.
                    var effectiveLayer = ev.PlaybackLayer ?? cue.PlaybackLayer;
                    var useExclusion = ev.PlaybackLayer is not null || cue.PlaybackLayer != 0;
                    // The player gets the cue's period, bounce and in/out points. Its zone comes
                    // from the current host config's mapping of the cue zone, read when the player
                    // loads rather than at build time.
                    async Task<ICuePlayer> LoadCuePlayer(CueTypes cueType)
                    {
                        var player = await portOperationManager.LoadPlayer(fullCueFileName, cue.PeriodMS, maxDuration, cue.CueId, cueType, cue.Bounce, 0,
                            Milliseconds.FromMS(cue.InPointMS), Milliseconds.FromMS(cue.OutPointMS));
                        player.ZoneId = configManager.CurrentHostConfig.PlaybackZoneId(cue.ZoneId);
                        player.PlaybackLayer = effectiveLayer;
                        return player;
                    }
                    DimmableTimelineEvent newEvent;
                    // Manual cues load as Capture, and the result is cast to FilePlayer. Snapshot
                    // cues are cast to StaticPlayer instead.
                    if (cue.CueType is CueTypes.Capture or CueTypes.Manual)
                    {
                        var captureEvent = new TimelineEventCaptureCue(
                            $"Int_{ev.TimelineEventId}",
                            async () => (FilePlayer)await LoadCuePlayer(CueTypes.Capture),
                            ev.Loop,
                            cue.Bounce);
                        if (useExclusion)
                        {
                            captureEvent.ApplyExclusion = (player, faderIn, fade) =>
                                portOperationManager.StopConflictingPlayers(player, faderIn, fade);
                        }
                        newEvent = captureEvent;
                    }
                    else if (cue.CueType == CueTypes.DmxSnapshot)
                    {
                        var snapshotEvent = new TimelineEventSnapshotCue(
                            $"Int_{ev.TimelineEventId}",
                            async () => (StaticPlayer)await LoadCuePlayer(CueTypes.DmxSnapshot));
                        if (useExclusion)
                        {
                            snapshotEvent.ApplyExclusion = (player, faderIn, fade) =>
                                portOperationManager.StopConflictingPlayers(player, faderIn, fade);
                        }
                        newEvent = snapshotEvent;
                    }
                    else
                    {
                        // Any other cue type ends the whole build here rather than skipping the
                        // event.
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

                    timeline.AddEvent(ev.TimestampMS, newEvent, ev.TrackId);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    // Both cue kinds mark the timeline as having light events.
                    timeline.HasLightEvents = true;
                    break;
                }
                case TimelineEventTypes.Preset:
                {
                    // The null-forgiving operator assumes preset events always carry a code.
                    var preset = await dataManager.GetPresetByCode(ev.PlayCode!);
                    if (preset == null)
                    {
                        log.LogWarning("Preset with code {PresetCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    // The fade-in is kept even when zero, because the start callback always
                    // receives it, unlike FadeInDuration below which is set only when positive.
                    var presetFadeIn = Milliseconds.FromMS(ev.FadeInDurationMS);
                    // The preset is captured in its own local for the start and stop callbacks
                    // below.
                    var capturedPreset = preset;

                    // Unlike the other events, this id also includes the PlayCode. Stopping uses
                    // the engine's override fade-out when one is given, and the event's stored
                    // fade-out otherwise.
                    var newEvent = new TimelineEventPreset(
                        $"Int_{ev.TimelineEventId}_{ev.PlayCode}",
                        () => FadeToPreset(capturedPreset.PresetId, presetFadeIn, false, null, null),
                        (overrideFadeOut) => fixtureManager.StopPreset(capturedPreset.Code, overrideFadeOut ?? Milliseconds.FromMS(ev.FadeOutDurationMS)));
                    // A positive duration caps how long the preset stays active; zero or null
                    // leaves it uncapped.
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

                    timeline.AddEvent(ev.TimestampMS, newEvent, ev.TrackId);

                    // Notify the dimmer event about its configured dimmer level
                    newEvent.EventDimmer.OnNext(ev.Dimmer);

                    // Preset events count as light events, the same as cues.
                    timeline.HasLightEvents = true;
                    break;
                }
                case TimelineEventTypes.OutputEvent:
                {
                    var outputEvent = await dataManager.GetOutputEventByCode(ev.PlayCode);
                    if (outputEvent == null)
                    {
                        log.LogWarning("Output event with code {OutputEventCode} used in timeline was not found", ev.PlayCode);
                        break;
                    }

                    // TOGGLE is turned into On because a timeline replays the same way every time;
                    // a toggle would depend on whatever state the output was in before playback.
                    OutputEventOperation oeOperation = ev.OutputEventOperation == OutputEventOperation.TOGGLE ? OutputEventOperation.On : ev.OutputEventOperation;

                    // Activation is deferred until the event fires. No fades or dimmer are set,
                    // and neither content flag changes.
                    var newEvent = new TimelineEventCustom(
                        $"Int_{ev.TimelineEventId}",
                        () => extConnManager.ActivateOutputEvent(outputEvent, oeOperation));

                    // Output, script and hold events have no preload, so their stored track bounds
                    // no other event.
                    timeline.AddEvent(ev.TimestampMS, newEvent, ev.TrackId);

                    break;
                }
                case TimelineEventTypes.ControlValue:
                {
                    // A control value event without a code is logged and skipped, since there is
                    // nothing to look up.
                    if (string.IsNullOrEmpty(ev.PlayCode))
                    {
                        log.LogWarning("Control Value timeline event {EventId} has no code", ev.TimelineEventId);
                        break;
                    }

                    // The event fields are copied into locals so the callback uses the values from
                    // build time.
                    var cvCode = ev.PlayCode;
                    var cvOperation = ev.ControlValueOperation;
                    var cvSetValue = ev.ControlValueSetValue;
                    var cvFadeMs = ev.DurationMS;
                    var cvStepAmount = ev.ControlValueStepAmount;

                    // The manager is resolved each time the event fires, and the event's
                    // DurationMS is passed as the fade time.
                    Task CvExecute() => serviceProvider.GetRequiredService<IControlValueManager>()
                        .ProcessOperation(cvCode, cvOperation, cvSetValue, ControlValueOrigins.Timeline, cvFadeMs, cvStepAmount);

                    var cvEvent = new TimelineEventCustom($"Cv_{ev.TimelineEventId}", CvExecute);

                    timeline.AddEvent(ev.TimestampMS, cvEvent, ev.TrackId);

                    break;
                }
                case TimelineEventTypes.Script:
                {
                    if (string.IsNullOrEmpty(ev.PlayCode))
                    {
                        log.LogWarning("Script timeline event {EventId} has no code", ev.TimelineEventId);
                        break;
                    }

                    var timelineScriptCode = ev.PlayCode;

                    // Any exception other than cancellation is logged and swallowed, so a failing
                    // script does not surface through the timeline engine. Cancellation still
                    // propagates.
                    async Task ExecuteTimelineScript()
                    {
                        try
                        {
                            // The script is only queued and tagged with a TIMELINE source; this
                            // call does not wait for the script to finish running.
                            await serviceProvider.GetRequiredService<IScriptManager>().QueueRunByCode(timelineScriptCode, new ScriptInvocation { Source = "TIMELINE" });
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
                case TimelineEventTypes.Hold:
                {
                    // PlayCode doubles as the release-trigger code; an empty
                    // PlayCode means there is no release trigger.
                    var holdTimelineId = input.TimelineId;
                    // Timeout and release fade are set only when positive; otherwise they stay
                    // null.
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
                        // The hold is engaged only when the event fires during playback; building
                        // the timeline does not hold anything.
                        coordinator.EngageHold(holdTimelineId, holdConfig);
                    });

                    // The hold sits at its timestamp like any other event, so it engages when
                    // playback reaches that point.
                    timeline.AddEvent(ev.TimestampMS, holdEvent, ev.TrackId);
                    break;
                }
                // An audio end plays nothing: the engine ends the sound before it on its track
                // where the next sound event there begins.
                case TimelineEventTypes.EndAudio:
                    // The loader returns no player, so this event only marks a position on its
                    // track.
                    timeline.AddEvent(ev.TimestampMS, new TimelineEventSound($"End_{ev.TimelineEventId}", _ => Task.FromResult<ISoundPlayer?>(null)), ev.TrackId);
                    break;
                // Comments create no event; they are only shown in the editor. Cue ends have no
                // engine event either: a cue event's own duration bounds it.
                case TimelineEventTypes.Comment:
                case TimelineEventTypes.EndCues:
                    break;
                // The default arm sits before the Unknown arm, but C# matches case labels by
                // value, not position, so Unknown still logs and skips while any other unlisted
                // type throws and aborts the whole timeline build.
                default:
                    throw new NotImplementedException($"Unhandled event type {ev.Type}");
                case TimelineEventTypes.Unknown:
                    // Unknown events are logged with their raw type and skipped, so the rest of
                    // the timeline still builds.
                    log.LogWarning("Skipping unknown timeline event type {RawType} in timeline {TimelineId}", ev.RawType, input.TimelineId);
                    break;
            }
        }

        // The timeline is returned even if every event was skipped, in which case it has no events
        // and both content flags stay false.
        return timeline;
    }
}
