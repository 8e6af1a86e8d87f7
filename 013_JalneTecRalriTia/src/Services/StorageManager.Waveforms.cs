using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using JalneTec.WelvaLio.FileIO;
using Analyzer = JalneTec.WelvaLio.Process.Analyzer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Reactive.Linq;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Manages server storage
    /// </summary>
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        #region Private functions

        /// <summary>
        /// Plays a cue on this server. Any sound is loaded before the cue player is built so it can
        /// be handed over as the cue's sound and started together with the light content. When
        /// audio is unavailable or the cue has no sound, the cue plays without sound and usesSound
        /// still reflects whether the cue names one.
        /// </summary>
        private async Task<IPlayer> InternalPlayCue(Cue cue, int loop, Milliseconds fadeInTime, double dimmer = 1, double volume = 1)
        {   // internal function to play a cue (on this server) - see PlayCue above
            // Create operational timeline player which can be used as a channel source
            var fullFileName = GetCueFullFileName(cue.CueId, cue.CueType);

            // Prepare sound
            ISoundPlayer? cueSoundPlayer = null;
            // A missing audio device or a cue with no sound ID skips sound loading entirely. The
            // cue itself still plays.
            if (audioManager.Available &&
                cue.SoundId != null)
            {
                Sound? sound = await serverOperations.GetSound(cue.SoundId.Value);
                // A sound ID that no longer resolves to a sound leaves cueSoundPlayer null, so the
                // cue plays silently rather than failing.
                if (sound != null)
                {
                    var fullSoundFileName = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
                    // The final volume is the product of three factors: sound volume, cue sound
                    // volume and the caller's volume. For example, 0.8 × 0.5 × 1 = 0.4. Fade-in is
                    // 0 here because the cue's own fade-in is applied by the cue player.
                    cueSoundPlayer = audioManager.LoadSound(
                        fullSoundFilename: fullSoundFileName,
                        internalSoundId: sound.SoundId,
                        code: sound.Code,
                        name: sound.Name,
                        initialVolume: 0,
                        syncItemOffset: Milliseconds.FromMS(cue.SoundOffsetMS),
                        volumeAdjustment: sound.Volume * cue.SoundVolume * volume,
                        speakers: Speakers.All,
                        syncItemLoop: cue.SoundLoop,
                        inPoint: Milliseconds.FromMS(sound.InPointMS),
                        outPoint: Milliseconds.FromMS(sound.OutPointMS),
                        restartAtNewInstance: cue.RestartSoundAtLoop);
                }
            }

            // Safe channels are passed only when the cue lists used IDs and has no explicit
            // channel range. With a range set, or an empty list, null is passed instead.
            return await portOperationManager.PlayCue(
                fullCueFilename: fullFileName,
                filePeriodMS: cue.PeriodMS,
                fileDurationMS: cue.FileDurationMS,
                loop: loop,
                internalCueId: cue.CueId,
                code: cue.Code,
                name: cue.Name,
                cueType: cue.CueType,
                cueHasSound: cue.SoundId != null,
                dimmer: cue.Dimmer * dimmer,
                fadeInDuration: fadeInTime,
                fadeOutDuration: Milliseconds.FromMS(DefaultCueFadeOutDurationMS),
                bounce: cue.Bounce,
                playbackLayer: cue.PlaybackLayer,
                syncItem: cueSoundPlayer,
                priorityOverride: cue.Priority,
                expectedCosmosIds: cue.UsedCosmosIds?.Count > 0 && cue.ChannelStart == null && cue.ChannelEnd == null
                    ? cue.UsedCosmosIds.ToHashSet()
                    : null
            );
        }

        /// <summary>
        /// Returns the timeline instance that is playing, or null when nothing was started. Null
        /// covers four cases: a zero duration, no events, no licence, or a chase refusal.
        /// </summary>
        private async Task<WelvaLio.Timeline?> InternalPlayTimeline(Timeline timeline, TimelinePlayOptions options)
        {   // internal function to play a timeline (on this server, using built timeline instance) - see PlayTimeline above
            if (timeline.DurationMS <= 0 || timeline.Events.Count == 0)
            {   // Timeline not playable
                return null;
            }
            // Checked after the playability test. An empty timeline therefore returns null without
            // a licence lookup.
            if (!LicenseTiers.IsLicensed(configManager, LicensedFeature.TimelinePlayback))
            {   // Timeline playback is a licensed feature
                return null;
            }

            // A null start position means play from the beginning. Only a chase decision sets it.
            Milliseconds? startPos = null;
            // An explicit loop in the options overrides the timeline's own loop count. A chase
            // decision may override both.
            int playLoop = options.Loop ?? timeline.Loop;
            // Timecode chase: a chase timeline takes its start position and loop from the
            // live timecode, is refused when no live timecode is in range, and may start
            // from a pending chase-arm.
            var chaseService = serviceProvider.GetService<ITimecodeChaseService>();
            // The chase service is optional. When it is not registered, chase timelines play as
            // ordinary timelines.
            if (chaseService != null &&
                timeline.TimecodeChaseMode != TimecodeChaseMode.Off)
            {
                ChasePlayDecision decision = chaseService.ResolvePlay(timeline, null);
                if (decision.Refused)
                {
                    log.LogWarning("Scheduled play of timeline {TimelineCode} refused: timecode only and no live timecode in range",
                        timeline.Code);
                    return null;
                }
                startPos = decision.StartPos;
                playLoop = decision.Loop;
                ChaseArmedStart? fromArm = await chaseService.TryStartFromArm(
                    timeline.TimelineId,
                    startPos,
                    playLoop,
                    decision.Joined);
                // A pending chase-arm has already built and started an instance. Returning it here
                // avoids building and starting a second one.
                if (fromArm != null)
                {   // armed chase start - reuse its timeline instance
                    return fromArm.Value.Timeline;
                }
            }
            // The instance is built only after all refusal checks have passed, so a refused play
            // builds nothing.
            WelvaLio.Timeline timelineInstance = await messageServer.BuildTimelineInstance(timeline, options);
            await portOperationManager.PlayTimeline(timeline.TimelineId, timeline.Code, timeline.Name, timelineInstance, playLoop, startPos);

            return timelineInstance;
        }

        /// <summary>
        /// Plays a standalone sound now. Returns null when audio is unavailable, or when the sound
        /// is already playing and reentrant playback is off. The returned task is always already
        /// complete.
        /// </summary>
        private Task<ISoundPlayer?> InternalPlaySound(Sound sound, int loop, Milliseconds fadeInTime, double volume = 1)
        {   // Play sound now on this server
            if (!audioManager.Available)
            {   // Sound not available
                return Task.FromResult<ISoundPlayer?>(null);
            }
            var fileName = GetSoundFullFileName(sound.SoundId, sound.FileFormat);

            ISoundPlayer? soundPlayer = null;
            // Without reentrant playback, a sound that is already playing is not started a second
            // time, and null is returned.
            if (configManager.CurrentHostConfig.ReentrantPlayback ||
                !audioManager.IsPlaying(sound.SoundId))
            {
                string fullFileName = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
                // Resolve the routing at play time; spatial routing requires a license
                AudioRouting routing = AudioRoutingResolver.Resolve(log, sound,
                    licensed: LicenseTiers.IsLicensed(configManager, LicensedFeature.SpatialRouting));
                soundPlayer = audioManager.LoadSound(
                    fullSoundFilename: fullFileName,
                    internalSoundId: sound.SoundId,
                    code: sound.Code,
                    name: sound.Name,
                    initialVolume: 1.0,
                    syncItemOffset: Milliseconds.Zero,
                    volumeAdjustment: sound.Volume * volume,
                    speakers: Speakers.All,
                    syncItemLoop: null,
                    inPoint: Milliseconds.FromMS(sound.InPointMS),
                    outPoint: Milliseconds.FromMS(sound.OutPointMS),
                    restartAtNewInstance: false,
                    routing: routing);
            }
            if (soundPlayer != null)
            {   // Sound
                soundPlayer.Standalone = true;
                // With concurrent playback off, overlapping players fade out over the same time
                // the new sound fades in, so the crossfade stays in sync.
                if (!configManager.CurrentHostConfig.ConcurrentSoundPlayback)
                {   // The new playback replaces any overlapping playbacks - fade them out in sync
                    audioManager.FadeOutOverlappingPlayers(soundPlayer, fadeInTime);
                }
                // The fade-out is applied before Play. That way the overlapping players start
                // fading at the same moment the new sound starts.
                soundPlayer.Play(loop, fadeInTime, default, default);
                // Update operation status
                var opStatus = portOperationManager.OperationStatus.Value;
                // The operation status is captured once. The completion callback ends playing on
                // this same instance.
                opStatus.StartPlaying(
                    PlayingDataTypes.Sound,
                    soundPlayer.InternalSoundId!.Value,
                    soundPlayer.Code,
                    soundPlayer.Name,
                    soundPlayer.DurationMS,
                    false,
                    true,
                    false,
                    $"Snd{soundPlayer.PlayerId}");
                // Wait for playback done
                soundPlayer.DonePlayingObservable
                    .Subscribe(_ =>
                    {   // Completed ...
                        // The playing entry is removed when the sound finishes. Without this, the
                        // status would show the sound as playing forever.
                        opStatus.EndPlaying(PlayingDataTypes.Sound, soundPlayer.InternalSoundId!.Value);
                        portOperationManager.UpdateCurrentOperationStatus();
                    });
            }

            return Task.FromResult(soundPlayer);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns file name for specified cue and cue type
        /// </summary>
        /// <param name="cueId">Cue ID</param>
        /// <param name="cueType">Cue type</param>
        /// <returns></returns>
        public string GetCueFullFileName(int cueId, CueTypes cueType)
        {
            return Cue.ResolveCueFileName(CueFolder, cueId, cueType);
        }

        /// <summary>
        /// Deletes the recorded-cue content file in the other storage form, plain or compressed.
        /// This leaves only the copy that matches the current setting. Calling it when no such file
        /// exists does nothing.
        /// </summary>
        private void RemoveOtherCueContentForm(int cueId, CueTypes cueType, bool compressed)
        {   // A cue keeps only the copy of its content matching its storage setting
            if (cueType != CueTypes.Capture)
            {   // Only recorded cues switch form
                return;
            }
            // The other form's name is built by negating the compressed flag.
            string otherFile = Path.Combine(CueFolder, Cue.GetCueFileName(cueId, cueType, !compressed));
            if (File.Exists(otherFile))
            {   // Remove the content copy in the old form
                log.LogInformation("Removing the superseded {Form} content file {File} of cue {CueId}",
                    compressed ? "plain" : "compressed",
                    otherFile,
                    cueId);
                File.Delete(otherFile);
            }
        }

        /// <summary>
        /// Returns file name for specified sound and sound type
        /// </summary>
        /// <param name="soundId">Sound ID</param>
        /// <param name="fileFormat">Sound file format</param>
        /// <returns></returns>
        public string GetSoundFullFileName(int soundId, SoundFileFormats fileFormat)
        {
            return Path.Combine(SoundFolder, Sound.GetSoundFileName(soundId, fileFormat));
        }

        public string GetSoundWaveformFullFileName(int soundId)
        {
            return Path.Combine(SoundFolder, Sound.GetWaveformFileName(soundId));
        }

        public string GetSoundChannelWaveformFullFileName(int soundId, int channel)
        {
            return Path.Combine(SoundFolder, Sound.GetChannelWaveformFileName(soundId, channel));
        }

        /// <summary>
        /// Returns true only when the main waveform file exists and, for sounds with more than one
        /// channel, every per-channel file 1 through Channels also exists. Mono sounds need only
        /// the main file.
        /// </summary>
        private bool HasAllSoundWaveformPeaks(Sound sound)
        {   // The main waveform file and, on multichannel files, one per channel
            if (!File.Exists(GetSoundWaveformFullFileName(sound.SoundId)))
            {
                return false;
            }
            // The loop does not run when Channels is 1 or less, so a mono sound needs no channel
            // files.
            for (int channel = 1; sound.Channels > 1 && channel <= sound.Channels; channel++)
            {
                if (!File.Exists(GetSoundChannelWaveformFullFileName(sound.SoundId, channel)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the file name an intensity profile for a cue is stored at
        /// </summary>
        public string GetCueWaveformFullFileName(int cueId)
        {
            return Path.Combine(CueFolder, Cue.GetWaveformFileName(cueId));
        }

        /// <summary>
        /// Makes sure a cue has its intensity profile, generating it from the content
        /// when missing. Covers recorded cues (built from the content frames) and
        /// snapshot cues (built from the stored static channel values). Other cue
        /// types yield no profile.
        /// </summary>
        /// <param name="cueId">Cue ID</param>
        /// <returns>The profile file name or null when not available</returns>
        public async Task<string?> EnsureCueWaveformPeaks(int cueId)
        {
            string waveformFilename = GetCueWaveformFullFileName(cueId);
            // This check is done without the lock as a fast path. It is repeated under the lock
            // below.
            if (File.Exists(waveformFilename))
            {
                return waveformFilename;
            }

            Cue? cue = await GetCue(cueId);
            if (cue == null)
            {
                return null;
            }
            string cueFilename = GetCueFullFileName(cueId, cue.CueType);
            if (!File.Exists(cueFilename))
            {
                return null;
            }
            // Only snapshot and recorded cues have content to build a profile from. Other cue
            // types return null before the lock is taken.
            if (cue.CueType != CueTypes.DmxSnapshot &&
                cue.CueType != CueTypes.Capture)
            {   // No cue content frames to derive an intensity profile from
                return null;
            }

            // The same lock serialises sound and cue waveform generation, so only one profile is
            // built at a time.
            await waveformGenerationLock.WaitAsync();
            try
            {
                // Repeated after acquiring the lock because another caller may have written the
                // file while this one waited.
                if (File.Exists(waveformFilename))
                {   // Generated in parallel ...
                    return waveformFilename;
                }
                if (cue.CueType == CueTypes.DmxSnapshot)
                {   // A snapshot holds one static channel value set - its look is constant
                    // A snapshot holds static values, so its profile is built without reading any
                    // frames.
                    if (WriteCueWaveformPeaks(cueId, BuildSnapshotWaveformPeaks(cueFilename)))
                    {
                        return waveformFilename;
                    }
                    // No file - an empty profile is not wanted
                    return null;
                }
                IFileReader? fileReader = FileFormatProber.ProbeAndOpenFile(cueFilename);
                if (fileReader == null)
                {
                    return null;
                }
                // The value 40 must match the reader's setting of 40 below, so that frames line up
                // with profile steps.
                var profileBuilder = new IntensityProfileBuilder(40);
                using (var inputReader = new InputReader(
                    loggerFactory.CreateLogger<InputReader>(),
                    fileReader,
                    null,
                    null,
                    40,
                    false))
                {
                    // The reader rewinds to the first loop so the profile starts at time zero,
                    // aligned with playback.
                    inputReader.Rewind(true, false, 1, null);
                    InputFrame? frame;
                    while ((frame = await inputReader.GetFrame()) != null &&
                        frame.LoopCount <= 1)   // Only the first loop - the profile is time aligned to a playback
                    {
                        profileBuilder.AddFrame(frame);
                    }
                }
                if (WriteCueWaveformPeaks(cueId, profileBuilder.Build()))
                {
                    return waveformFilename;
                }
                // No file - an empty profile is not wanted
                return null;
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to generate intensity profile for cue {CueId}: {Message}",
                    cueId, ex.Message);
                return null;
            }
            finally
            {
                // The release is in finally so that an exception cannot leave the generation lock
                // held.
                waveformGenerationLock.Release();
            }
        }

        /// <summary>
        /// Writes an intensity profile next to a cue's content file. An empty profile is
        /// not written - it could never be served back, so the cue would be flagged for
        /// profile pre-generation forever.
        /// </summary>
        private bool WriteCueWaveformPeaks(int cueId, WaveformPeaks? peaks)
        {
            // A null profile writes nothing and returns false. The scan then retries this cue the
            // next time it runs.
            if (peaks == null)
            {
                return false;
            }
            try
            {
                WaveformPeaksFile.Write(GetCueWaveformFullFileName(cueId), peaks);
                log.LogInformation("Generated intensity profile for cue {CueId}", cueId);
                return true;
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to generate intensity profile for cue {CueId}: {Message}",
                    cueId, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts a background scan generating the waveform peaks of all sounds and cues
        /// missing them.
        /// </summary>
        /// <param name="initialDelay">Delay before scanning</param>
        public void StartWaveformPeaksPreGeneration(TimeSpan initialDelay)
        {
            // Runs as fire-and-forget. Any failure is logged and nothing is thrown back to the
            // caller. Sounds are processed before cues, one item at a time, because the generation
            // lock serialises them.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(initialDelay);
                    log.LogInformation("Starting waveform peaks pre-generation scan");
                    var stopwatch = Stopwatch.StartNew();
                    int generatedCount = 0;
                    foreach (Sound sound in await ListSounds(false))
                    {
                        if (!HasAllSoundWaveformPeaks(sound))
                        {
                            // Requests channel 1 on multichannel sounds and channel 0 on others.
                            // Generation writes the main file and every channel file together, so
                            // either request fills all missing files.
                            if (await EnsureSoundWaveformPeaks(sound.SoundId, sound.Channels > 1 ? 1 : 0) != null)
                            {
                                generatedCount++;
                            }
                        }
                    }
                    foreach (Cue cue in await ListCues(false))
                    {
                        if (!File.Exists(GetCueWaveformFullFileName(cue.CueId)))
                        {
                            if (await EnsureCueWaveformPeaks(cue.CueId) != null)
                            {
                                generatedCount++;
                            }
                        }
                    }
                    log.LogInformation("Waveform peaks pre-generation done: generated {Count} files in {ElapsedSeconds:N1} s",
                        generatedCount, stopwatch.Elapsed.TotalSeconds);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Waveform peaks pre-generation failed: {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Builds the waveform peaks of a snapshot cue file - the look is static, so the peak
        /// profile is the channel values strip repeated. Returns null when the file is empty
        /// or cannot be read.
        /// </summary>
        private WaveformPeaks? BuildSnapshotWaveformPeaks(string filename)
        {
            try
            {
                // Snapshot content is JSON mapping integer keys to byte arrays. An empty map
                // yields null, so no profile file is written.
                Dictionary<int, byte[]>? snapshot = JsonConvert.DeserializeObject<Dictionary<int, byte[]>>(File.ReadAllText(filename));
                return snapshot != null && snapshot.Count > 0
                    ? IntensityProfileBuilder.BuildStatic(snapshot.Values)
                    : null;
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to read snapshot cue file {Filename}: {Message}", filename, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Makes sure a sound has its waveform peaks file, generating it when missing.
        /// </summary>
        /// <param name="soundId">Sound ID</param>
        /// <param name="channel">0 for the main waveform, 1..channels for one channel's waveform</param>
        /// <returns>The waveform peaks file name or null when not available</returns>
        public async Task<string?> EnsureSoundWaveformPeaks(int soundId, int channel = 0)
        {
            // A negative channel has no file name, so null is returned.
            if (channel < 0)
            {
                return null;
            }
            string waveformFilename = channel == 0
                ? GetSoundWaveformFullFileName(soundId)
                : GetSoundChannelWaveformFullFileName(soundId, channel);
            if (File.Exists(waveformFilename))
            {   // Already generated
                return waveformFilename;
            }
            Sound? sound = await GetSound(soundId);
            if (sound == null)
            {
                return null;
            }
            if (channel > 0)
            {   // A channel waveform only exists per-channel on multichannel sounds
                // Channel files exist only for sounds with two or more channels, numbered from 1
                // up to the channel count.
                if (sound.Channels < 2 ||
                    channel > sound.Channels)
                {
                    return null;
                }
            }
            string soundFilename = GetSoundFullFileName(soundId, sound.FileFormat);
            if (!File.Exists(soundFilename))
            {   // No sound file to generate peaks from
                return null;
            }

            // Serialize waveform generation - one sound at a time
            await waveformGenerationLock.WaitAsync();
            try
            {
                if (File.Exists(waveformFilename))
                {   // Generated in parallel ...
                    return waveformFilename;
                }
                // Generation writes every file, but success is reported only when the requested
                // file exists afterwards.
                if (GenerateSoundWaveformPeaks(soundId, soundFilename))
                {
                    if (File.Exists(waveformFilename))
                    {
                        return waveformFilename;
                    }
                }
                // No file - peaks could not be generated ...
                return null;
            }
            finally
            {
                waveformGenerationLock.Release();
            }
        }

        /// <summary>
        /// Renders a sound file's waveform peaks (main file plus one per channel when
        /// multichannel) and writes them next to the sound. Returns false (and logs) when
        /// the sound could not be read.
        /// </summary>
        private bool GenerateSoundWaveformPeaks(int soundId, string soundFilename)
        {
            try
            {
                // The call produces 500 peaks and reads at most 1,048,576 samples to compute them.
                WaveformPeaks peaks = audioManager.GetWaveformPeaks(
                    filename: soundFilename,
                    bucketsPerSecond: 500,
                    maxBucketCount: 1048576,
                    includeChannels: true);
                WaveformPeaksFile.Write(GetSoundWaveformFullFileName(soundId), peaks);
                // Channel indexes here start at 0, while channel file numbers start at 1.
                for (int channel = 0; channel < peaks.ChannelPeaks.Length; channel++)
                {
                    WaveformPeaksFile.Write(GetSoundChannelWaveformFullFileName(soundId, channel + 1), peaks.ChannelPeaks[channel]);
                }
                // Runs after the current files are written. Only files whose numbers fall outside
                // 1..ChannelPeaks.Length are deleted. For example, after a 4-channel import is
                // replaced by a 2-channel one, files 3 and 4 are removed.
                foreach (string staleFilename in Directory.GetFiles(SoundFolder, Sound.GetChannelWaveformSearchPattern(soundId)))
                {   // Remove channel waveform files no longer used (changed channel count, overwritten import)
                    string staleFileNameOnly = Path.GetFileName(staleFilename);
                    if (!Enumerable.Range(1, peaks.ChannelPeaks.Length).Any(
                        channel => staleFileNameOnly == Sound.GetChannelWaveformFileName(soundId, channel)))
                    {
                        File.Delete(staleFilename);
                    }
                }

                log.LogInformation("Generated waveform peaks for sound {SoundId} ({ChannelCount} channel files)",
                    soundId, peaks.ChannelPeaks.Length);
                return true;
            }
            catch (Exception ex)
            {   // Waveform peaks could not be generated
                log.LogWarning(ex, "Failed to generate waveform peaks for sound {SoundId}: {Message}",
                    soundId, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves a cue into cue storage.
        /// Recorded content is analyzed and indexed before it is stored.
        /// </summary>
        /// <param name="cue">Cue to save</param>
        /// <param name="tempFilename">Temporary file - incoming content</param>
        /// <param name="checkContentHash">Verify the content hash</param>
        /// <param name="moveContentFile">Move practically means copy then delete original.
        /// A true in this parameter will instruct the function to move original source instead of copy.
        /// </param>
        /// <param name="fromRecorder">True when the content was just captured by the recorder
        /// (as opposed to an import from a remote client). A compressed recorder capture is
        /// only kept compressed when the host is configured to store recordings compressed.</param>
        /// <returns></returns>
        public async Task SaveCueContent(Cue cue, string tempFilename, bool checkContentHash = true, bool moveContentFile = false, bool fromRecorder = false)
        {
            log.LogDebug("Saving cue content from file {File}", tempFilename);
            if (cue.CueType == CueTypes.Capture)
            {   // Cue
                string? knownContentHash = null;
                // Only recorded content can arrive compressed. Snapshots are copied as given.
                if (CaptureCompression.IsCompressedFile(tempFilename))
                {   // Compressed capture file
                    // A seekable capture stays compressed when it is a client import, or when it
                    // comes from the recorder with compressed storage enabled. Every other
                    // compressed input is decompressed.
                    if (CaptureCompression.IsSeekableCompressedFile(tempFilename) &&
                        (!fromRecorder || configManager.CurrentHostConfig.StoreRecordingsCompressed))
                    {   // Replay-friendly format and either a remote client import or the
                        // feature switched on - keep the capture compressed on disk
                        if (fromRecorder)
                        {
                            log.LogInformation("Keeping recorded capture {File} compressed ({Bytes:N0} bytes on disk)",
                                tempFilename,
                                new FileInfo(tempFilename).Length);
                        }
                    }
                    else
                    {   // Recorder capture with the feature switched off, or a format that
                        // cannot be replayed in place (random access) - decompress, store plain
                        string decompressedFilename = tempFilename + ".plain";
                        log.LogInformation("Decompressing {Source} capture {File} ({Bytes:N0} bytes compressed)",
                            fromRecorder ? "recorded" : "imported",
                            tempFilename,
                            new FileInfo(tempFilename).Length);
                        // The returned hash is taken from the compressed input. It is used below
                        // as the known content hash, so the client's hash of the compressed file
                        // still verifies.
                        byte[] compressedHash = CaptureCompression.DecompressToFile(tempFilename, decompressedFilename);
                        if (fromRecorder)
                        {   // Own temporary file - no longer needed
                            // A recorder capture is this server's own temporary file and is
                            // deleted. A client import file is left for its owner to handle.
                            File.Delete(tempFilename);
                        }
                        tempFilename = decompressedFilename;
                        // The decompressed file is this server's own, so it is moved rather than
                        // copied.
                        moveContentFile = true;
                        // Verify against the compressed file hash the client sent
                        knownContentHash = Convert.ToHexStringLower(compressedHash);
                    }
                }
                // Analyze the source file
                IFileReader? fileReader = FileFormatProber.ProbeAndOpenFile(tempFilename);
                if (fileReader == null)
                {   // File cannot be read
                    // Thrown before any index or profile work starts, and before the cue file is
                    // touched.
                    throw new ArgumentException("Unknown file format");
                }
                // Create analyzer
                Analyzer analyzer = new Analyzer(loggerFactory);

                // Create Index
                IndexBuilder indexBuilder = new IndexBuilder(Path.Combine(Path.GetTempPath(), Path.GetFileName(tempFilename)));
                // Built during the same pass as the index, so the content is read only once.
                var profileBuilder = new IntensityProfileBuilder(40);
                // Create input reader
                using (var inputReader = new InputReader(
                    loggerFactory.CreateLogger<InputReader>(),
                    fileReader,
                    null,
                    null,
                    40,
                    true))
                {
                    // Rewind to start
                    inputReader.Rewind(true, false, 1, null);
                    // Read all frames
                    await analyzer.Analyze(inputReader, frame =>
                    {   // Update the analyzer and index
                        indexBuilder.WriteFrame(frame);

                        profileBuilder.AddFrame(frame);
                    });

                    // Close the index
                    indexBuilder.Close();

                    // Show result
                    log.LogTrace("Cue has {MisalignedTimestamps} misaligned timestamps", analyzer.MisalignedTimestamps);
                }

                // Save result at final destination, touches cue
                await SaveCueContent(cue, tempFilename, analyzer, indexBuilder.IndexFilename, checkContentHash, moveContentFile, knownContentHash);
                // Written after the content is saved. A missing profile is not an error, and the
                // pre-generation scan can fill it in later.
                WriteCueWaveformPeaks(cue.CueId, profileBuilder.Build());
            }
            else if (cue.CueType == CueTypes.DmxSnapshot)
            {   // Save snapshot to snapshot cue file
                var filename = Path.Combine(CueFolder, Cue.GetCueFileName(cue.CueId, cue.CueType));
                // Save source file
                if (moveContentFile)
                {   // Move to target
                    // Overwrites any existing snapshot file for this cue.
                    File.Move(tempFilename, filename, true);
                }
                else
                {   // Copy to target
                    File.Copy(tempFilename, filename, true);
                }
                // The profile is built from the stored file, not from the temporary one, which may
                // already have been moved.
                WriteCueWaveformPeaks(cue.CueId, BuildSnapshotWaveformPeaks(filename));
                log.LogInformation("Saved cue {CueId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}",
                    cue.CueId, filename, cue.Bytes, cue.Code);
            }
        }
        #endregion
    }
}
