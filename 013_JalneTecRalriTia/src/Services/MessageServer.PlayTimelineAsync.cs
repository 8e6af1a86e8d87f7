/*
 * Builds and starts an engine timeline from a stored timeline by registering each event's deferred
 * action with timelineEventRunner. For each event it loads the referenced object up front, then
 * passes the runner a delegate that does the actual work when the event is reached. Sound, Cue and
 * ChainCue delegates return players, and what AddEventAsync returns for them is kept in `players`.
 * Preset events get both a start and a stop delegate, while output event, control value, script
 * and hold events get actions that produce no player. Every event is added before Run is called,
 * and hold configuration is applied only after Run returns.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using UsefulDotNet;

namespace JalneTec.RalriTia.Services
{
    public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
    {
        /// <summary>
        /// Plays a timeline, scheduling its events on the engine Timeline.
        /// </summary>
        public async Task<JalneTec.WelvaLio.Timeline> PlayTimelineAsync(JalneTec.RalriTia.BusinessObject.Timeline input, TimelinePlayOptions options)
        {
            // Both arguments are dereferenced throughout, so null is rejected before any lookup or
            // registration happens.
            if (input == null)
                throw new ArgumentNullException(nameof(input));
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            // Every event below is added with this one zone id, although cue players later take
            // their own zone from the cue.
            var localZoneId = configManager.CurrentHostConfig.PlaybackZoneId(1);

            // Dictionary.Add throws if the same key is added twice, so a repeated event in
            // input.Events aborts the whole call.
            var players = new Dictionary<TimelineEvent, int>();
            foreach (var ev in input.Events)
            {
                // Event types not listed here fall through the switch and are silently left off
                // the timeline.
                switch (ev.Type)
                {
                    case TimelineEventTypes.Sound:
                        {
                            // Lookups run while building, not when the event fires, so a failing
                            // lookup stops playback before Run is ever called.
                            var sound = await objMan.Get<Sound>(ev.ObjectId);
                            var fullSoundFileName = fileManager.GetFullFileName(FileTypes.SoundFile, sound.SoundId);
                            // Routing set on the event takes precedence and the sound's own
                            // routing is used only when the event's is null.
                            var soundRouting = await configManager.ResolveRoutingAsync(ev.AudioRouting ?? sound.AudioRouting);
                            // A layer override in options replaces the timeline's own playback
                            // layer for this event.
                            var effectiveLayer = options.LayerOverride ?? input.PlaybackLayer;
                            players.Add(ev, await timelineEventRunner.AddEventAsync(ev, localZoneId, effectiveLayer, (maxDuration) =>
                            {
                                // The runner supplies a duration limit and the event's DurationMS
                                // replaces it only when that limit is null or the event's value is
                                // shorter. For example, a limit of 5000 and DurationMS 3000 gives
                                // 3000, while DurationMS 8000 keeps 5000.
                                if (ev.DurationMS.HasValue && (maxDuration == null || JalneTec.WelvaLio.Contract.Milliseconds.FromMS(ev.DurationMS.Value) < maxDuration))
                                {
                                    maxDuration = JalneTec.WelvaLio.Contract.Milliseconds.FromMS(ev.DurationMS.Value);
                                }
                                log.LogInformation("Loading sound for internal id {SoundId}", sound.SoundId);
                                // In and out points are merged from the stored sound and the
                                // event, and the result bounds the loaded audio.
                                var (inPoint, outPoint) = CombineInOutPoints(sound.InPointMS, sound.OutPointMS, ev.InPointMS, ev.OutPointMS);
                                // LoadSound is synchronous, so its player is wrapped in an already
                                // completed task to fit the factory signature.
                                return Task.FromResult<ISoundPlayer>(audioManager.LoadSound(fullSoundFileName, sound.SoundId, sound.Code, sound.Name, 1.0, JalneTec.WelvaLio.Contract.Milliseconds.Zero, sound.Volume, Speakers.UsableSpeakers, null, inPoint, outPoint, maxDuration, false, soundRouting));
                            }));
                            break;
                        }
                    case TimelineEventTypes.Cue:
                        {
                            var cue = await objMan.Get<Cue>(ev.ObjectId);
                            var fullCueFileName = fileManager.GetFullFileName(FileTypes.CueFile, cue.CueId);
                            var effectiveLayer = options.LayerOverride ?? input.PlaybackLayer;
                            var maxDuration = ev.DurationMS;
                            players.Add(ev, await timelineEventRunner.AddEventAsync(ev, localZoneId, effectiveLayer, async () =>
                            {
                                var (inPoint, outPoint) = CombineInOutPoints(cue.InPointMS, cue.OutPointMS, ev.InPointMS, ev.OutPointMS);
                                var player = await portOperationManager.LoadPlayer(fullCueFileName, cue.PeriodMS, JalneTec.WelvaLio.Contract.Milliseconds.FromMS(maxDuration), cue.CueId, cue.CueType, cue.Bounce, 0, inPoint, outPoint);
                                // The player's zone comes from the cue's ZoneId through the host
                                // configuration, overriding the zone given to AddEventAsync.
                                player.ZoneId = configManager.CurrentHostConfig.PlaybackZoneId(cue.ZoneId);
                                player.PlaybackLayer = effectiveLayer;
                                // Expected ids are set only on a FilePlayer whose cue lists at
                                // least one used id and has neither a channel start nor a channel
                                // end.
                                if (player is FilePlayer fp && cue.UsedCosmosIds?.Count > 0 && !cue.ChannelStart.HasValue && !cue.ChannelEnd.HasValue)
                                    fp.ExpectedCosmosIds = cue.UsedCosmosIds.ToHashSet();
                                // If LoadPlayer returns a different player type, the `as` cast
                                // yields null.
                                return player as FilePlayer;
                            }));
                            break;
                        }
                    case TimelineEventTypes.ChainCue:
                        {
                            var cue = await objMan.Get<Cue>(ev.ObjectId);
                            var fullCueFileName = fileManager.GetFullFileName(FileTypes.CueFile, cue.CueId);
                            var effectiveLayer = options.LayerOverride ?? input.PlaybackLayer;
                            var maxDuration = ev.DurationMS;

                            players.Add(ev, await timelineEventRunner.AddEventAsync(ev, localZoneId, effectiveLayer, async () =>
                            {
                                // Unlike a plain cue, a chain cue is loaded without in and out
                                // points and with false as the last argument.
                                var player = await portOperationManager.LoadPlayer(
                                    fullCueFileName, cue.PeriodMS,
                                    JalneTec.WelvaLio.Contract.Milliseconds.FromMS(maxDuration),
                                    cue.CueId, cue.CueType, false);
                                player.ZoneId = configManager.CurrentHostConfig.PlaybackZoneId(cue.ZoneId);
                                player.PlaybackLayer = effectiveLayer;
                                // As with cues, a player that is not a StaticPlayer comes back as
                                // null.
                                return player as StaticPlayer;
                            }));
                            break;
                        }
                    case TimelineEventTypes.Preset:
                        {
                            // Capture the preset identity NOW, while ev.ObjectId is still ours.
                            var capturedPreset = await objMan.Get<Preset>(ev.ObjectId);
                            // A fade-in set on the event overrides the preset's stored FadeInMS.
                            var presetFadeIn = ev.PresetFadeIn ?? JalneTec.WelvaLio.Contract.Milliseconds.FromMS(capturedPreset.FadeInMS);
                            var effectiveLayer = options.LayerOverride ?? input.PlaybackLayer;
                            // The result of AddEventAsync is not stored in `players` for this or
                            // any later event type.
                            await timelineEventRunner.AddEventAsync(ev, localZoneId, effectiveLayer, async () =>
                            {
                                // Entries are resolved when the event fires, so the fixture state
                                // reflects conditions at that moment.
                                var state = await fixtureManager.ResolveEntriesAsync(capturedPreset.Entries);
                                await fixtureManager.FadeToStateAsync(presetFadeIn, state, capturedPreset);
                                // The effect dimmer is faded in only when ApplyPresetEntryEffects
                                // reports true.
                                if (await ApplyPresetEntryEffects(capturedPreset, fixtureManager, dataManager))
                                    fixtureManager.FadeEffectDimmerIn(presetFadeIn, capturedPreset.Code);
                            }, (fadeDuration) =>
                            {
                                // When the stop delegate is given no fade duration, the preset is
                                // stopped with a zero fade.
                                fixtureManager.StopPreset(capturedPreset.Code, fadeDuration ?? JalneTec.WelvaLio.Contract.Milliseconds.Zero);
                            });
                            break;
                        }
                    case TimelineEventTypes.OutputEvent:
                        {
                            // Fire-and-forget: output events produce no player.
                            var outputEvent = await outputEventManager.Get(ev.ObjectId);
                            // An operation set on the event overrides the output event's stored
                            // operation.
                            var oeOperation = ev.OutputEventOperation ?? outputEvent.Operation;
                            // This and the remaining event types use the timeline's own layer and
                            // ignore options.LayerOverride.
                            await timelineEventRunner.AddEventAsync(ev, localZoneId, input.PlaybackLayer, async () =>
                            {
                                await extConnManager.ActivateOutputEvent(outputEvent, oeOperation);
                            });
                            break;
                        }
                    case TimelineEventTypes.ControlValue:
                        {
                            // Fire-and-forget: like output events, control values produce no
                            // player.
                            var cvCode = ev.ControlValueCode;
                            // Without an operation on the event, the control value is clicked.
                            var cvOperation = ev.ControlValueOperation ?? ControlValueOperation.Click;
                            var cvSetValue = ev.ControlValueSetValue;
                            var cvFadeMs = ev.ControlValueFadeMs;
                            var cvStepAmount = ev.ControlValueStepAmount;
                            await timelineEventRunner.AddEventAsync(ev, localZoneId, input.PlaybackLayer, async () =>
                            {
                                // The manager is resolved from the service provider each time the
                                // action runs, not when the event is added.
                                var controlValueManager = serviceProvider.GetRequiredService<IControlValueManager>();
                                await controlValueManager.ProcessOperation(cvCode, cvOperation, cvSetValue, "TIMELINE", cvFadeMs, cvStepAmount);
                            });
                            break;
                        }
                    case TimelineEventTypes.Script:
                        {
                            // Fire-and-forget: queue the script for execution; no player.
                            var script = await objMan.Get<Script>(ev.ObjectId);
                            // Only the script's code is captured, and the run is queued by that
                            // code when the event fires.
                            var timelineScriptCode = script.Code;
                            await timelineEventRunner.AddEventAsync(ev, localZoneId, input.PlaybackLayer, async () =>
                            {
                                var scriptManager = serviceProvider.GetRequiredService<IScriptManager>();
                                await scriptManager.QueueRunByCode(timelineScriptCode, new ScriptInvocation { Source = "TIMELINE" });
                            });
                            break;
                        }
                    case TimelineEventTypes.Hold:
                        {
                            // Hold: no player. When the event is reached, the hold is
                            // engaged with the coordinator for this timeline.
                            var holdTimelineId = input.TimelineId;
                            // A missing payload or hold config falls back to a default-constructed
                            // config.
                            var holdConfig = ev.Payload?.HoldConfig ?? new JalneTec.RalriTia.Models.TimelineHoldConfig();
                            await timelineEventRunner.AddEventAsync(ev, localZoneId, input.PlaybackLayer, () =>
                            {
                                var coordinator = serviceProvider.GetRequiredService<ITimelineHoldCoordinator>();
                                // The hold is engaged under this timeline's id, captured before
                                // the action is registered.
                                coordinator.EngageHold(holdTimelineId, holdConfig);
                            });
                            break;
                        }
                }
            }

            // The input timeline is registered in the playback state registry before the runner
            // starts.
            TimelinePlaybackStateRegistry.Register(input);

            // Run starts playback of all added events and returns the engine timeline that this
            // method hands back.
            var timeline = await timelineEventRunner.Run("TIMELINE");

            // Hold configuration is applied to the runner's events after Run, using the hold ids
            // the caller asked to declare initially.
            await ApplyHoldConfig(input, timelineEventRunner.Events, options.InitialHoldIdsToDeclare);

            return timeline;
        }
    }
}
