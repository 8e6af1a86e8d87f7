/*
 * Handles playback and fixture-control requests by passing stops, fades and fixture queries to the
 * port operation, audio and fixture managers. It starts sounds and timelines only after checking
 * output mute, licensing, toggle and re-entry rules, and records audits through the data manager.
 * Preset effect entries are turned into effect generators once per effect code, then applied at
 * global, fixture or zone scope. Sound playback status lives in the port operation manager's
 * shared OperationStatus: PlaySound adds an entry when a player starts, removes it when the player
 * finishes, and pushes the update each time. Maintenance methods fill in missing content hashes
 * and stored sizes, and clone a sound together with its files.
 */
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using System.Diagnostics;
using BO = JalneTec.RalriTia.BusinessObject;
using DM = JalneTec.RalriTia.DataModel;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System.Linq.Expressions;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
    {
        /// <summary>
        /// Applies a preset's per-fixture effect entries: each entry's effect becomes the fixture's
        /// lasting override (see PresetEntry). Entries referencing an effect code that can no longer
        /// be resolved are skipped. Returns whether any effect was applied.
        /// </summary>
        internal static async Task<bool> ApplyPresetEntryEffects(Preset preset, IFixtureManager fixtureManager, IDataManager dataManager)
        {
            // Keyed by effect code, and holds either the resolved pair or null, so a code that
            // fails lookup is remembered and not queried again. For example, three entries with
            // the same code cause one GetEffectByCode call, and all three share one generator.
            var generators = new Dictionary<string, (Effect effect, EffectGenerator generator)?>();
            var anyEffect = false;

            // Entries with a null or empty EffectCode are skipped entirely and do not count toward
            // the result.
            foreach (var entry in preset.Entries.Where(e => !string.IsNullOrEmpty(e.EffectCode)))
            {
                if (!generators.TryGetValue(entry.EffectCode, out var resolved))
                {
                    var found = await dataManager.GetEffectByCode(entry.EffectCode);
                    resolved = found != null ? (found, fixtureManager.CreateEffectGenerator(found)) : null;
                    generators[entry.EffectCode] = resolved;
                }
                // An effect code that could not be resolved skips the entry before anyEffect is
                // set.
                if (resolved == null)
                {
                    continue;
                }
                var (effect, generator) = resolved.Value;

                switch (entry.ScopeType)
                {
                    case PresetScopeType.Global:
                        // The preset code is passed with every override as the third argument,
                        // alongside the effect id.
                        fixtureManager.SetGlobalEffect(generator, effect.EffectId, preset.Code);
                        break;
                    case PresetScopeType.Fixture:
                        if (entry.ScopeCode != null)
                        {
                            // The single scope code is wrapped in a one-element collection for the
                            // multi-fixture call.
                            fixtureManager.SetFixtureEffect([entry.ScopeCode], generator, effect.EffectId, preset.Code);
                        }
                        break;
                    case PresetScopeType.Zone:
                        if (entry.ScopeCode != null)
                        {
                            // The zone code is looked up again for each zone entry; unlike
                            // effects, zones are not cached.
                            var zone = await dataManager.GetZoneByCode(entry.ScopeCode);
                            if (zone != null)
                            {
                                fixtureManager.SetZoneEffect(zone.ZoneId, generator, effect.EffectId, preset.Code);
                            }
                        }
                        break;
                }
                // Set as soon as the effect resolved, even if the scope step made no call (a null
                // scope code, an unknown zone, or a scope type outside the three cases). The
                // result therefore means some entry had a resolvable effect.
                anyEffect = true;
            }

            return anyEffect;
        }

        public Task<FixtureState> GetFixtureState()
        {
            // The manager's state is read synchronously and wrapped in an already completed task.
            return Task.FromResult(fixtureManager.GetFixtureState());
        }

        public async Task StopFilePlayback(bool forceSendBlackout)
        {
            // The audit is written only after the stop call returns, and it is awaited, so a
            // failing audit write surfaces to the caller.
            portOperationManager.StopFilePlayer(forceSendBlackout);
            await dataManager.AddAudit(AuditTypes.OperationStop);
        }

        /// <summary>
        /// Returns a completed task without awaiting anything. The stop order is: file player
        /// without a forced blackout, then audio players, then release of all fixture control.
        /// </summary>
        public Task StopAll()
        {
            // Stamp each stage so a slow stop can be traced.
            var sw = Stopwatch.StartNew();
            portOperationManager.StopFilePlayer(false);
            // The first stamp lets the log split the total: 12 ms at this point and 30 ms at the
            // log gives players 12 ms and release 18 ms.
            var stopPlayersMS = sw.ElapsedMilliseconds;
            audioManager.StopAllPlayers();
            fixtureManager.ReleaseAllFixtureControl();
            log.LogDebug("Stop all: players {PlayersMS} ms, audio and fixture release {ReleaseMS} ms",
                stopPlayersMS, sw.ElapsedMilliseconds - stopPlayersMS);
            // The audit write must never delay the stop -- the client is usually awaiting this
            // call -- so it runs after the stop commands have gone out.
            _ = Task.Run(async () =>
            {
                // The task is not awaited, so its exception is caught here; a failed audit only
                // logs a warning and never reaches the caller.
                try
                {
                    await dataManager.AddAudit(AuditTypes.OperationStop);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to write the stop audit: {Message}", ex.Message);
                }
            });
            return Task.CompletedTask;
        }

        public Task StopSoundPlayback()
        {
            audioManager.StopAllPlayers();
            return Task.CompletedTask;
        }

        public Task StopAllTimelines()
        {
            portOperationManager.StopAllTimelines();
            return Task.CompletedTask;
        }

        public Task<FixtureControlData?> GetFixtureControlData(int fixtureInstanceId)
        {
            return Task.FromResult(fixtureManager.GetFixtureControlData(fixtureInstanceId));
        }

        public Task<IList<FixtureControlEntry>> ListFixtureControlData()
        {
            // Each entry's data goes through WithoutProfile before it is returned. ToList builds
            // the list at call time.
            return Task.FromResult<IList<FixtureControlEntry>>(
                fixtureManager.GetAllFixtureControlDataWithInstances()
                    .Select(x => new FixtureControlEntry { Instance = x.Instance, Data = LinkedUnits.LinkedUnitFixtureStatus.WithoutProfile(x.Data) }).ToList());
        }

        public Task ReleaseFixtureControl(int[] fixtureInstanceIds)
        {
            fixtureManager.ReleaseFixtureControl(fixtureInstanceIds);
            return Task.CompletedTask;
        }

        public Task<IList<DeviceMonitorEntry>> ListDeviceMonitorEntries()
        {
            // The device monitor service is optional; when it is not registered, the caller gets
            // an empty list rather than an error.
            var management = serviceProvider.GetService<IDeviceMonitorService>();
            IList<DeviceMonitorEntry> list = management is not null
                ? DeviceMonitorEntries.Build(management.DetectedDevices, management.MonitoredDevices)
                : [];

            return Task.FromResult(list);
        }

        public Task<HashSet<string>> GetAllFixtureFunctions(bool includeDisabled)
        {
            return Task.FromResult(fixtureManager.GetAllFixtureFunctions(includeDisabled));
        }

        public Task<HashSet<string>> GetFixtureFunctions(int fixtureInstanceId)
        {
            return Task.FromResult(fixtureManager.GetFixtureFunctions(fixtureInstanceId));
        }

        public Task UpdateFixtureControl(int fixtureInstanceId, FixtureModifier modifier)
        {
            // The "MessageServer" argument labels the change as coming through this server; the
            // fade below passes the same label.
            fixtureManager.UpdateFixtureModifier(fixtureInstanceId, modifier, "MessageServer");
            return Task.CompletedTask;
        }

        public Task FadeFixtureControl(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target)
        {
            fixtureManager.FadeFixtureModifier(fixtureInstanceId, duration, target, "MessageServer");
            return Task.CompletedTask;
        }

        public Task FadeOutCue(Milliseconds? fadeOut)
        {
            portOperationManager.FadeOutCue(fadeOut);
            return Task.CompletedTask;
        }

        public Task FadeOutSound(Milliseconds? fadeOut)
        {
            audioManager.FadeOutAllPlayers(fadeOut);
            return Task.CompletedTask;
        }

        public async Task StopCueIfPlaying(int cueId, Milliseconds? fadeOut)
        {
            // The cue's zone is mapped through the host config to the output and layer used for
            // the playing check.
            var cue = await dataManager.GetCue(cueId);
            var preferredOutput = configManager.CurrentHostConfig.PlaybackZoneId(cue.ZoneId);
            // If the cue is not playing there, nothing is faded and no audit is written.
            if (!portOperationManager.IsCuePlaying(cueId, 0, preferredOutput, cue.PlaybackLayer))
            {
                log.LogDebug("Flash release: cue {CueId} is not playing", cueId);
                return;
            }
            log.LogDebug("Flash release: stopping cue {CueId}", cueId);
            // FadeOutCue takes no cue id; only the check above ties this fade to cueId.
            portOperationManager.FadeOutCue(fadeOut);
            await dataManager.AddAudit(AuditTypes.OperationStop);
        }

        public Task StopSoundIfPlaying(int soundId, Milliseconds? fadeOut)
        {
            if (!audioManager.IsPlaying(soundId))
            {
                log.LogDebug("Flash release: sound {SoundId} is not playing", soundId);
                return Task.CompletedTask;
            }
            log.LogDebug("Flash release: stopping sound {SoundId}", soundId);
            // This fades every audio player, not just soundId; the IsPlaying check is the only
            // link to the requested sound.
            audioManager.FadeOutAllPlayers(fadeOut);
            return Task.CompletedTask;
        }

        public async Task<int?> PlaySound(int soundId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, Speakers? speakers, Milliseconds? startPos, bool isToggle, double? faderLevel)
        {
            // A muted output returns null before the sound is even loaded from the data manager.
            if (configManager.CurrentOutputConfig.OutputMute)
            {
                log.LogDebug("Ignoring {What} {Id}: output is off", "sound", soundId);
                return null;
            }
            // A null speakers argument becomes the default Speakers value.
            var actualSpeakers = speakers.GetValueOrDefault();
            var sound = await dataManager.GetSound(soundId);

            // Resolve the sound entity's own routing to spans for the cross-license gate, so the
            // outputs the gate caps to stereo are exactly the outputs the player will play on.
            var routing = AudioRoutingResolver.Resolve(log, sound, null, LicenseTiers.IsLicensed(configManager, LicensedFeature.MultiChannelSound));
            // The outputs come from the same routing the player will get, plus the speakers, the
            // sound's channel count and the card's speaker count. Both the toggle and the re-entry
            // checks use them.
            var activeOutputs = SoundOutputs.Get(routing, actualSpeakers, sound.Channels, audioManager.SpeakerCount);
            // A toggle request for a sound already playing on these outputs fades out all players
            // and returns null instead of starting a second instance.
            if (isToggle && audioManager.IsPlayingOnOutputs(soundId, activeOutputs))
            {
                audioManager.FadeOutAllPlayers(fadeOut);
                return null;
            }
            // When the host config forbids re-entrant playback, a repeat request is ignored; when
            // it allows it, a new player starts alongside the running one.
            if (!configManager.CurrentHostConfig.ReentrantPlayback && audioManager.IsPlayingOnOutputs(soundId, activeOutputs))
            {
                log.LogDebug("Already playing sound {SoundId}", soundId);
                return null;
            }

            // Checked only once a new player is actually needed, so a toggle-off still works
            // without a sound card.
            if (!audioManager.Available)
            {
                throw new ArgumentException("No sound card available");
            }

            var file = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
            var actualFadeIn = fadeIn;
            var actualFadeOut = fadeOut;

            // In and out points are converted from the stored millisecond values, and the routing
            // resolved above is passed in so playback uses the spans the license gate checked.
            var soundPlayer = audioManager.LoadSound(file,
                sound.SoundId,
                sound.Code,
                sound.Name,
                1,
                Milliseconds.Zero,
                sound.Volume,
                actualSpeakers,
                null,
                Milliseconds.FromMS(sound.InPointMS),
                Milliseconds.FromMS(sound.OutPointMS),
                null, false,
                routing);
            // A player that failed to load returns null before any status entry is created.
            if (soundPlayer == null)
            {
                return null;
            }
            soundPlayer.Standalone = true;
            if (faderLevel.HasValue)
            {
                soundPlayer.FaderLevel = faderLevel.Value;
            }
            // With concurrent playback disabled, players overlapping the new one fade out over the
            // new sound's fade-in time.
            if (!configManager.CurrentHostConfig.ConcurrentSoundPlayback)
            {
                audioManager.FadeOutOverlappingPlayers(soundPlayer, actualFadeIn);
            }
            soundPlayer.Play(loop, actualFadeIn, actualFadeOut, startPos);

            // The status object is assumed to exist; the null-forgiving operator means a missing
            // value throws here.
            var opStatus = portOperationManager.OperationStatus.Value!;
            // The status entry is keyed by InternalSoundId, and the completion callback ends it
            // with the same id before pushing the updated status.
            opStatus.StartPlaying(PlayingDataTypes.Sound, soundPlayer.InternalSoundId.Value, soundPlayer.Code, soundPlayer.Name, soundPlayer.DurationMS, false, true, false, $"Snd{soundPlayer.PlayerId}");
            soundPlayer.DonePlayingObservable.Subscribe(_ =>
            {
                opStatus.EndPlaying(PlayingDataTypes.Sound, soundPlayer.InternalSoundId.Value);
                portOperationManager.UpdateCurrentOperationStatus();
            });

            portOperationManager.UpdateCurrentOperationStatus();

            // The caller gets the player's SeekId, not the sound id.
            return soundPlayer.SeekId;
        }

        /// <summary>
        /// Plays a timeline. When timecode chase is enabled for the timeline, the start position
        /// and loop follow the chase, and an armed chase may start the timeline itself.
        /// </summary>
        public async Task<int?> PlayTimeline(int timelineId, Milliseconds? startPos, Models.TimelinePlayOptions? options)
        {
            if (configManager.CurrentOutputConfig.OutputMute)
            {
                log.LogDebug("Ignoring {What} {Id}: output is off", "timeline", timelineId);
                return null;
            }
            if (!LicenseTiers.IsLicensed(configManager, LicensedFeature.TimelinePlayback))
            {
                log.LogDebug("Ignoring {What} {Id}: not included in the Basic license", "timeline", timelineId);
                return null;
            }
            var timeline = await dataManager.GetTimeline(timelineId);
            // A timeline with zero or negative duration or no events returns null without playing
            // or auditing.
            if (timeline.DurationMS <= 0 || timeline.Events.Count == 0)
            {
                return null;
            }

            var timelineStartPos = startPos;
            // An explicit Loop in the options overrides the timeline's stored loop setting.
            var loop = options?.Loop ?? timeline.Loop;

            var timecodeChaseService = serviceProvider.GetService<ITimecodeChaseService>();
            // Chase is consulted only when the service is registered and the timeline's chase mode
            // is not Off.
            if (timecodeChaseService is not null && timeline.TimecodeChaseMode != TimecodeChaseMode.Off)
            {
                var decision = timecodeChaseService.ResolvePlay(timeline, startPos);
                if (decision.Refused)
                {
                    log.LogWarning("Play of timeline {TimelineCode} refused: timecode only and no live timecode in range", timeline.Code);
                    return null;
                }
                // The chase decision replaces both the start position and the loop.
                timelineStartPos = decision.StartPos;
                loop = decision.Loop;

                // When an armed chase starts the timeline, its instance id is returned, and
                // BuildTimelineInstance and the port manager's PlayTimeline are skipped.
                var armedStart = await timecodeChaseService.TryStartFromArm(timeline.TimelineId, timelineStartPos, loop, decision.Joined);
                if (armedStart is not null)
                {
                    // Only a start from the beginning (null or zero) is audited, so a start
                    // partway through is not logged as a play.
                    if (timelineStartPos is null || timelineStartPos.Value == Milliseconds.Zero)
                    {
                        await dataManager.AddAudit(AuditTypes.PlayTimeline, JsonConvert.SerializeObject(new BO.AuditModels.PlayTimeline
                        {
                            InternalId = timeline.TimelineId,
                            Code = timeline.Code,
                            Name = timeline.Name
                        }));
                    }
                    return armedStart.Value.InstanceId;
                }
            }

            // Built with the options, then handed to the port operation manager, which returns the
            // instance id that is passed back.
            var timelineInstance = await BuildTimelineInstance(timeline, options);
            var timelineInstanceId = await portOperationManager.PlayTimeline(timeline.TimelineId, timeline.Code, timeline.Name, timelineInstance, loop, timelineStartPos);
            if (timelineStartPos is null || timelineStartPos.Value == Milliseconds.Zero)
            {
                await dataManager.AddAudit(AuditTypes.PlayTimeline, JsonConvert.SerializeObject(new BO.AuditModels.PlayTimeline
                {
                    InternalId = timeline.TimelineId,
                    Code = timeline.Code,
                    Name = timeline.Name
                }));
            }
            return timelineInstanceId;
        }

        public Task SetNewPin(int userId, string newPin)
        {
            return dataManager.SetNewPin(userId, newPin);
        }

        public Task SetNewPassword(int userId, string newPasswordHash)
        {
            return dataManager.SetNewPassword(userId, newPasswordHash);
        }

        public Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource)
        {
            return dataManager.ResetAdminLogin(newPin, auditSource);
        }

        public Task<DateTime?> GetScheduleSnooze(DateTime now)
        {
            return dataManager.GetScheduleSnooze(now);
        }

        public async Task CheckDatabase()
        {
            // All three fill-in passes share one try, so the first exception stops the remaining
            // passes and is only logged.
            try
            {
                // Backfill the content hash and the stored (on disk) size for cues not yet stamped.
                var cuesMissingHash = await dataManager.ListCues(null, x => string.IsNullOrEmpty(x.ContentHash));
                foreach (var cue in cuesMissingHash)
                {
                    log.LogDebug("Calculating hash for cue {CueId} - {Name}", cue.CueId, cue.Name);
                    var fileName = GetCueFullFileName(cue.CueId, cue.CueType);
                    // A cue whose file is missing keeps an empty hash and is picked up again on
                    // the next run.
                    if (File.Exists(fileName))
                    {
                        // Snapshot cues are hashed over the whole file; other cue types use the
                        // content hash from CueContent.
                        cue.ContentHash = cue.CueType == CueTypes.DmxSnapshot
                            ? FileUtility.CalculateSHA256FromFile(fileName)
                            : CueContent.CalculateContentHash(fileName);
                        await dataManager.SaveCue(cue);
                    }
                }

                // A StoredBytes value of zero counts as not yet filled in, so a cue whose stored
                // length is truly zero is rewritten on every run.
                var cuesMissingStored = await dataManager.ListCues(null, x => x.StoredBytes == 0);
                foreach (var cue in cuesMissingStored)
                {
                    var fileName = GetCueFullFileName(cue.CueId, cue.CueType);
                    if (File.Exists(fileName))
                    {
                        // The stored length comes from CueContent, not from the file size on disk.
                        cue.StoredBytes = CueContent.GetStoredLength(fileName);
                        await dataManager.SaveCue(cue);
                    }
                }

                var sounds = await dataManager.ListSounds(null, x => string.IsNullOrEmpty(x.ContentHash));
                foreach (var sound in sounds)
                {
                    log.LogDebug("Calculating hash for sound {SoundId} - {SoundName}", sound.SoundId, sound.Name);
                    var file = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
                    if (File.Exists(file))
                    {
                        // Sounds are always hashed with SHA-256 over the whole file, whatever
                        // their format.
                        sound.ContentHash = FileUtility.CalculateSHA256FromFile(file);
                        await dataManager.SaveSound(sound);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to check database: {Message}", ex.Message);
            }
        }

        public async Task<SaveData> CloneSound(int sourceId)
        {
            var sound = await dataManager.GetSound(sourceId);

            // The name gets a fixed prefix, and the data manager supplies a new code based on the
            // source code.
            sound.Name = "Copy of " + sound.Name;
            sound.Code = await dataManager.GetCopySoundCode(sound.Code);
            // Resetting the id to zero makes SaveSound create a new record; the new id is then
            // copied back and used for all destination file names.
            sound.SoundId = 0;
            sound.Favorite = false;  // Don't copy favorite status
            var saveData = await dataManager.SaveSound(sound);
            sound.SoundId = saveData.Id;

            // The source path uses sourceId with the format read from the source record, which the
            // clone shares.
            var sourceFile = GetSoundFullFileName(sourceId, sound.FileFormat);
            var destinationFile = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
            // Overwrite is on, so a leftover file at the new id's path is replaced; a missing
            // source audio file throws after the new record is already saved.
            File.Copy(sourceFile, destinationFile, true);

            var sourceWave = Path.Combine(SoundFolder, BO.Sound.GetWaveformFileName(sourceId));
            // The combined waveform is optional and copied only when present.
            if (File.Exists(sourceWave))
            {
                File.Copy(sourceWave, Path.Combine(SoundFolder, BO.Sound.GetWaveformFileName(sound.SoundId)), true);
            }

            // Channel waveforms are numbered from 1 to Channels; a two-channel sound checks
            // channels 1 and 2, and any that are missing are skipped.
            for (var channel = 1; channel <= sound.Channels; channel++)
            {
                var sourceChannelWave = Path.Combine(SoundFolder, BO.Sound.GetChannelWaveformFileName(sourceId, channel));
                if (File.Exists(sourceChannelWave))
                {
                    File.Copy(sourceChannelWave, Path.Combine(SoundFolder, BO.Sound.GetChannelWaveformFileName(sound.SoundId, channel)), true);
                }
            }

            // The logged byte count is the source record's Bytes value, which the clone carries
            // over.
            log.LogInformation("Cloned sound {SoundId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}", sound.SoundId, destinationFile, sound.Bytes, sound.Code);
            return saveData;
        }
    }
}
