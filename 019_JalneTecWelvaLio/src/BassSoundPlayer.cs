/*
 * Plays one sound file through the BASS audio library, either as a plain stream or as a mixer that
 * pulls from a decode-only source stream. The mixer is used when one speaker must take a
 * multi-channel file or when a routing is given. The constructor opens the streams, registers end,
 * slide and device-failure syncs, and turns the in point, out point and maximum duration into the
 * byte positions startPos and endPos. Play seeks to startPos, replaces the previous playback's
 * position syncs with loop, fade-out or end syncs, and starts the channel; those syncs run on BASS
 * threads and report completion through subjectDonePlaying. Volume, fader level and fades share
 * baseVolume, and DataOperation drives playback from trigger data, deferring work by the sync item
 * offset through one-shot timers that stopping disposes.
 */
using ManagedBass;
using ManagedBass.Mix;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio
{
    /// <summary>
    /// Implements ISoundPlayer and ISyncItem on one BASS channel; most playback members do nothing
    /// while StreamId is 0.
    /// </summary>
    public class BassSoundPlayer : BaseSoundPlayer, ISoundPlayer, ISyncItem, IDisposable
    {
        /// <summary>
        /// Passed by SetPosition in place of PositionFlags.Bytes for immediate moves of a mixed
        /// source; it is cast from a raw value, not a named PositionFlags member.
        /// </summary>
        private const PositionFlags MixerResetPosition = (PositionFlags)0x10000;
        /// <summary>
        /// Set by FadeOut and cleared by Play; while it is set, FaderLevel changes are ignored, the
        /// fade-out sync does not start a second fade, and the slide sync stops the channel.
        /// </summary>
        private bool fadingOut;
        private int? syncItemLoop;
        private Milliseconds syncItemOffset;
        private int sourceStreamId;
        /// <summary>
        /// Holds 0 or 1 and is swapped atomically by SignalDonePlaying, so each playback reports
        /// completion once even when several syncs reach the end; Play resets it.
        /// </summary>
        private int finished;
        /// <summary>
        /// Counts the passes played so far in a looping playback; Play resets it to 1, and
        /// StopAtCompletion sets it to -1, which stops the loop sync from restarting.
        /// </summary>
        private int loopCount = 1;
        /// <summary>
        /// Byte offsets on the PositionHandle channel, fixed in the constructor: startPos is the in
        /// point (0 by default), and endPos is the out point, the maximum-duration cut or the file
        /// length.
        /// </summary>
        private readonly long startPos;
        private readonly long endPos;
        /// <summary>
        /// One-shot timers from DelayAction; holding them keeps them referenced until
        /// RemoveOffsetTimers disposes them.
        /// </summary>
        private IList<Timer> offsetTimers = new List<Timer>();
        private Milliseconds inPointMS;
        /// <summary>
        /// Fade-out length of the current playback, kept so StopAtCompletion can apply the same
        /// fade.
        /// </summary>
        private Milliseconds? fadeOutDuration;
        private bool restartAtNewInstance = false;
        /// <summary>
        /// The last value given to Volume, used as the fade-in target; baseVolume is instead the
        /// last unscaled volume applied or faded to, which FaderLevel rescales.
        /// </summary>
        private double setVolume;
        private double setPan;
        private double faderLevel = 1;
        /// <summary>
        /// Incremented by JumpToPosition and exposed as SeekId.
        /// </summary>
        private int seekId;
        private double baseVolume;
        /// <summary>
        /// Sync handles registered by SetPositionSync for the current playback; guarded by a lock
        /// because sync procedures on BASS threads add to it.
        /// </summary>
        private readonly List<int> playbackSyncIds = new();

        public double Volume
        {
            get
            {
                // Reports 0 when no stream exists, although setVolume keeps the value.
                if (StreamId != 0)
                    return setVolume;
                return 0;
            }
            set
            {
                setVolume = value;
                InternalSetVolume(value);
            }
        }

        public double FaderLevel
        {
            get
            {
                return faderLevel;
            }
            set
            {
                // During a fade-out the level is left unchanged, so a new volume does not override
                // the slide to silence.
                if (fadingOut)
                    return;

                // Reapplies baseVolume, which may be a fade target set by FadeTo, so the new level
                // takes effect at once; e.g. baseVolume 0.8 with level 0.5 and VolumeAdjustment 1
                // sets 0.4.
                faderLevel = Math.Clamp(value, 0, 1);
                InternalSetVolume(baseVolume);
            }
        }

        public bool Standalone { get; set; }

        public bool IsFadingOut { get { return fadingOut; } }

        private void InternalSetVolume(double value)
        {
            // Stored even without a stream, so a later FaderLevel change scales the right value.
            baseVolume = value;
            if (StreamId != 0)
            {
                // Multiplies three factors: the requested volume, the fader level (0 to 1) and the
                // per-sound VolumeAdjustment; e.g. 0.5 × 0.8 × 1.2 gives 0.48.
                var adjustedValue = value * faderLevel * VolumeAdjustment;
                ManagedBass.Bass.ChannelSetAttribute(StreamId, ChannelAttribute.Volume, (float)adjustedValue);
                log.LogTrace("Set volume of sound player {Code} to {Volume:P0} (adjusted to {OutVolume:P0})", Code, value, adjustedValue);
            }
        }

        public double Pan
        {
            get
            {
                // Like Volume, reports 0 without a stream.
                if (StreamId != 0)
                    return setPan;
                return 0;
            }
            set
            {
                setPan = value;
                InternalSetPan(value);
            }
        }

        private void InternalSetPan(double value)
        {
            // No panning when the channels are routed.
            if (StreamId != 0 && Routing == null)
            {
                // Applied straight to the playing channel; a routed player keeps setPan but never
                // sends it to BASS.
                ManagedBass.Bass.ChannelSetAttribute(StreamId, ChannelAttribute.Pan, (float)value);
                log.LogDebug("Set pan of sound player {Code} to {Pan:P0}", Code, value);
            }
        }

        /// <summary>
        /// True from construction until InternalStopPlayback frees the stream; after a stop, Play
        /// only logs a warning because it needs StreamId.
        /// </summary>
        public bool IsActive => StreamId != 0;

        public int SeekId => seekId;

        /// <summary>
        /// The channel that plays: the mixer on mixed paths and the file stream otherwise; it is 0
        /// after a stop or a free.
        /// </summary>
        public int StreamId { get; private set; }

        public Contract.Speakers Speakers { get; private set; }

        public AudioRouting Routing { get; }

        public Milliseconds? DurationMS { get; private set; }

        /// <summary>
        /// Starts with all bits set; each constructor path replaces it from the speakers or the
        /// routing.
        /// </summary>
        public ulong Outputs { get; private set; } = ulong.MaxValue;

        public Milliseconds? PositionMS
        {
            get
            {
                if (StreamId != 0)
                {
                    // Routed channels are reported by the source stream: the mixer
                    // keeps no play position.
                    var position = GetPosition();
                    // BASS returns -1 on error, so the position is reported as unknown.
                    if (position == -1)
                        return null;

                    // Position relative to the in point.
                    position -= startPos;
                    // A position before the in point, e.g. 1.5 s into a file whose in point is 2
                    // s, has no relative value and is reported as unknown.
                    if (position < 0)
                        return null;

                    return Milliseconds.FromS(BytesToSeconds(position));
                }
                return null;
            }
        }

        /// <summary>
        /// Either the source stream feeds a mixer (the output differs from the
        /// file) or it is played directly.
        /// </summary>
        private bool IsMixed => sourceStreamId != 0;

        /// <summary>
        /// The channel that is positioned: the mixer keeps no play position, so
        /// routed channels are positioned on the source stream instead.
        /// </summary>
        private int PositionHandle => IsMixed ? sourceStreamId : StreamId;

        /// <summary>
        /// Converts on the source stream when mixed: startPos and endPos are source bytes, and a
        /// mono downmix or routing mixer has a different byte rate, so converting on the mixer
        /// would give wrong times.
        /// </summary>
        private double BytesToSeconds(long bytes)
        {
            return ManagedBass.Bass.ChannelBytes2Seconds(PositionHandle, bytes);
        }

        private long SecondsToBytes(double seconds)
        {
            return ManagedBass.Bass.ChannelSeconds2Bytes(PositionHandle, seconds);
        }

        /// <summary>
        /// Gets the playback position of the audio: of the source stream within
        /// the mixer when there is one, of the stream otherwise.
        /// </summary>
        private long GetPosition()
        {
            return IsMixed
                ? BassMix.ChannelGetPosition(sourceStreamId, PositionFlags.Bytes)
                : ManagedBass.Bass.ChannelGetPosition(StreamId, PositionFlags.Bytes);
        }

        /// <summary>
        /// Sets the playback position of the audio: of the source stream within
        /// the mixer when there is one (resetting its queue), of the stream otherwise.
        /// </summary>
        private bool SetPosition(long position, bool immediate = true)
        {
            // immediate is false only when the loop sync calls this; the mixed path then uses
            // plain byte positioning without the reset flag.
            return IsMixed
                ? BassMix.ChannelSetPosition(sourceStreamId, position, immediate ? MixerResetPosition : PositionFlags.Bytes)
                : ManagedBass.Bass.ChannelSetPosition(StreamId, position, PositionFlags.Bytes);
        }

        /// <summary>
        /// Sets a sync on the playback position of the audio: of the source stream
        /// within the mixer when there is one, of the stream otherwise.
        /// </summary>
        private int SetPositionSync(SyncFlags flags, long position, SyncProcedure procedure)
        {
            // Every position sync goes through here so Play can remove it before the next
            // playback; the syncs the constructor sets directly are not listed and stay for the
            // stream's life.
            var syncId = IsMixed
                ? BassMix.ChannelSetSync(sourceStreamId, flags, position, procedure)
                : ManagedBass.Bass.ChannelSetSync(StreamId, flags, position, procedure);
            // Kept so the next Play removes them; they belong to one playback.
            lock (playbackSyncIds)
                playbackSyncIds.Add(syncId);
            return syncId;
        }

        private void SignalDonePlaying()
        {
            // Only the first caller after Play sees 0 and emits; later end, mixer-end or position
            // syncs of the same playback are swallowed.
            if (Interlocked.Exchange(ref finished, 1) == 0)
                subjectDonePlaying.OnNext(true);
        }

        /// <summary>
        /// Maps a speaker choice to BASS stream flags; values not listed, such as AllOutputs, get
        /// BassFlags.Default, which adds no speaker flag.
        /// </summary>
        private BassFlags GetSpeakerFlags(Contract.Speakers speakers)
        {
            switch (speakers)
            {
                case Contract.Speakers.SpeakerLeft: return BassFlags.SpeakerFrontLeft;
                case Contract.Speakers.SpeakerSideLeft: return BassFlags.SpeakerRearLeft;
                case Contract.Speakers.SpeakerFrontLeft: return BassFlags.SpeakerFrontLeft;
                case Contract.Speakers.SpeakerFrontRight: return BassFlags.SpeakerFrontRight;
                case Contract.Speakers.SpeakerRearLeft: return BassFlags.SpeakerRearLeft;
                case Contract.Speakers.SpeakerRearRight: return BassFlags.SpeakerRearRight;
                case Contract.Speakers.SpeakerCenter: return BassFlags.SpeakerCenter;
                case Contract.Speakers.SpeakerLFE: return BassFlags.SpeakerLFE;
                case Contract.Speakers.SpeakerBackLeft: return BassFlags.SpeakerRearCenterLeft;
                case Contract.Speakers.SpeakerBackRight: return BassFlags.SpeakerRearCenterRight;
                case Contract.Speakers.SpeakerFrontLeftPlusFrontRight: return BassFlags.SpeakerFront;
                case Contract.Speakers.SpeakerRearLeftPlusRearRight: return BassFlags.SpeakerRear;
                case Contract.Speakers.SpeakerCenterPlusLFE: return BassFlags.SpeakerCenterLFE;
                case Contract.Speakers.SpeakerBackLeftPlusBackRight: return BassFlags.SpeakerRearCenter;
                default:
                    return BassFlags.Default;
            }
        }

        /// <summary>
        /// Matches the ten single-speaker values of GetSpeakerFlags; a true result sends the
        /// constructor to CreateSingleSpeakerStream, which produces one channel for one output,
        /// while speaker pairs use a direct stream.
        /// </summary>
        private bool IsSingleSpeaker(Contract.Speakers speakers)
        {
            return speakers == Contract.Speakers.SpeakerLeft ||
                speakers == Contract.Speakers.SpeakerFrontLeft ||
                speakers == Contract.Speakers.SpeakerFrontRight ||
                speakers == Contract.Speakers.SpeakerSideLeft ||
                speakers == Contract.Speakers.SpeakerRearLeft ||
                speakers == Contract.Speakers.SpeakerRearRight ||
                speakers == Contract.Speakers.SpeakerCenter ||
                speakers == Contract.Speakers.SpeakerLFE ||
                speakers == Contract.Speakers.SpeakerBackLeft ||
                speakers == Contract.Speakers.SpeakerBackRight;
        }

        /// <summary>
        /// Opens the streams for the chosen output mode, then registers syncs and derives byte
        /// positions; it throws when the file cannot be loaded. The optional in point, out point
        /// and maximum duration are in milliseconds on the file's timeline.
        /// </summary>
        public BassSoundPlayer(BassAudioManager parent, ILoggerFactory loggerFactory, string fullSoundFilename,
            int playerId, int? internalSoundId, string code, string name, double volumeAdjustment, double initialVolume,
            int? syncItemLoop, Milliseconds syncItemOffset, Contract.Speakers speakers = Contract.Speakers.AllOutputs, 
            Milliseconds? inPoint = null, Milliseconds? outPoint = null, Milliseconds? maxDuration = null, bool restartAtNewInstance = false,
            AudioRouting routing = null) :
            base(loggerFactory, playerId, internalSoundId, code, name, volumeAdjustment)
        {
            this.syncItemLoop = syncItemLoop;
            this.syncItemOffset = syncItemOffset;

            Routing = routing;
            var sw = Stopwatch.StartNew();
            if (routing != null)
            {
                // Routing the file's channels goes through a mixer.
                CreateRoutedStream(fullSoundFilename, routing, parent.SpeakerCount);
            }
            else if (IsSingleSpeaker(speakers))
            {
                // May end up mixed (multi-channel file) or direct (mono file); IsMixed tells
                // which.
                CreateSingleSpeakerStream(fullSoundFilename, speakers);
                Outputs = SoundOutputs.FromSpeakers(speakers);
            }
            else
            {
                // Direct stream: the speaker flags restrict the whole file to the chosen speakers,
                // or add nothing for AllOutputs.
                StreamId = ManagedBass.Bass.CreateStream(fullSoundFilename, 0, 0, BassFlags.Float | BassFlags.AsyncFile | GetSpeakerFlags(speakers));
                Outputs = SoundOutputs.FromSpeakers(speakers);
            }
            sw.Stop();
            log.LogDebug("Created audio stream in {Elapsed:N1} ms for speakers {Speakers}, routing {Routing}", 
                sw.ElapsedMilliseconds, speakers, routing?.ToString() ?? "none");

            // The routed and single-speaker helpers throw on their own failures, so this catches
            // the direct stream failing to open.
            if (StreamId == 0)
            {
                log.LogError("Bass/ChannelPlay Error: {Error}", ManagedBass.Bass.LastError);
                FreeSourceStream();
                throw new Exception("Failed to load audio file");
            }

            // Mixed playback only: the mixer was created with MixerEnd, so this end sync fires
            // after the source runs out, and it goes through SignalDonePlaying so it cannot double
            // a position-sync completion.
            if (IsMixed)
            {
                // The mixer ends when its source does.
                ManagedBass.Bass.ChannelSetSync(StreamId, SyncFlags.End, 0,
                                                new SyncProcedure((handle, channel, data, user) =>
                {
                    log.LogDebug("Stream has finished playing (mixer end)");
                    SignalDonePlaying();
                }));
            }

            // Fires when a volume slide ends; only a fade-out stops the channel and reports
            // completion, while fade-in and FadeTo slides are ignored because fadingOut is false.
            ManagedBass.Bass.ChannelSetSync(StreamId, SyncFlags.Slide, 0,
                                            new SyncProcedure((handle, channel, data, user) =>
            {
                if (fadingOut)
                {
                    ManagedBass.Bass.ChannelStop(StreamId);
                    log.LogDebug("Stream has finished playing (slided)");
                    subjectDonePlaying.OnNext(true);
                }
            }));

            // Passes a lost output device to the owning manager; this sync stays for the stream's
            // life.
            ManagedBass.Bass.ChannelSetSync(StreamId, SyncFlags.DeviceFail, 0,
                                            new SyncProcedure((handle, channel, data, user) =>
            {
                log.LogWarning("Sound device has been disconnected");
                parent.DeviceDisconnected();
            }));

            // Gets the length in bytes
            long duration = ManagedBass.Bass.ChannelGetLength(PositionHandle, PositionFlags.Bytes);
            // Length in source bytes when mixed, because PositionHandle picks the source, and the
            // same channel converts it.
            Milliseconds durationMS = Milliseconds.FromS(BytesToSeconds(duration));

            startPos = 0;
            inPointMS = Milliseconds.Zero;            

            // A null inPoint compares false through the lifted operator, as does an in point of
            // zero, so both leave startPos at 0.
            if (inPoint > Milliseconds.Zero)
            {
                startPos = SecondsToBytes(((Milliseconds)inPoint).ToSeconds());
                inPointMS = (Milliseconds)inPoint;
            }

            endPos = duration;
            Milliseconds _durationMS = durationMS;

            // Only an out point before the file end applies; null compares false and keeps the
            // full length.
            if (outPoint < durationMS)
            {
                endPos = SecondsToBytes(((Milliseconds)outPoint).ToSeconds());
                _durationMS = (Milliseconds)outPoint;

                // An out point at or before the in point would leave no audio, so the whole file
                // is used; e.g. in 10 s and out 8 s plays from 10 s to the end.
                if (endPos <= startPos)
                {
                    endPos = duration;
                    _durationMS = durationMS;
                }
            }

            // Caps the span after the in point; e.g. a 60 s file with in 5 s, out 50 s and max 30
            // s gives 45 s, which exceeds 30 s, so the end moves to 35 s.
            if (maxDuration != null && _durationMS - inPointMS > maxDuration && maxDuration > Milliseconds.Zero)
            {
                _durationMS = maxDuration.Value + inPointMS;
                endPos = SecondsToBytes(((Milliseconds)_durationMS).ToSeconds());
            }

            // Computed from the byte positions, so it reflects their rounding; in the example
            // above it is 30 s.
            DurationMS = Milliseconds.FromS(BytesToSeconds(endPos) - BytesToSeconds(startPos));

            // Set after the stream exists, because InternalSetVolume applies nothing while
            // StreamId is 0.
            Volume = initialVolume;
            Speakers = speakers;

            // Updates the playback buffer ahead of the first Play; a failure is only logged.
            if (!ManagedBass.Bass.ChannelUpdate(StreamId, 0))
                log.LogDebug("Bass ChannelUpdate error: {BassError}", ManagedBass.Bass.LastError);

            ChannelInfo info = ManagedBass.Bass.ChannelGetInfo(StreamId);

            log.LogDebug("Audio channel info: Flags={Flags}, Frequency={Frequency}, OriginalResolution={OriginalResolution}, Resolution={Resolution}, Channels={Channels}",
                         info.Flags, info.Frequency, info.OriginalResolution, info.Resolution, info.Channels);

            this.restartAtNewInstance = restartAtNewInstance;
        }

        /// <summary>
        /// Opens the file as a decode stream to read its channel count. A mono file is reopened as
        /// a normal stream with the speaker flag, leaving IsMixed false; any other count keeps the
        /// decode stream as the source of a one-channel mixer that downmixes it onto the speaker.
        /// </summary>
        private void CreateSingleSpeakerStream(string fullSoundFilename, Contract.Speakers speakers)
        {
            var sourceStreamId = CreateDecodeStream(fullSoundFilename);
            var info = ManagedBass.Bass.ChannelGetInfo(sourceStreamId);
            if (info.Channels == 1)
            {
                // Mono source: the speaker is selected directly on the stream.
                ManagedBass.Bass.StreamFree(sourceStreamId);
                StreamId = ManagedBass.Bass.CreateStream(fullSoundFilename, 0, 0,
                    BassFlags.Float | BassFlags.AsyncFile | GetSpeakerFlags(speakers));
                return;
            }

            // Multi channel source: the mixer downmixes it to mono for the single speaker.
            log.LogInformation("Downmixing audio from {Channels} channels to mono", info.Channels);
            // Stored before the mixer is created, so FreeMixedStreams can free the source if
            // creating or adding fails.
            this.sourceStreamId = sourceStreamId;
            // One output channel at the source's sample rate; MixerEnd ends the mixer when its
            // source ends.
            StreamId = BassMix.CreateMixerStream(info.Frequency, 1, BassFlags.Float | BassFlags.MixerEnd | GetSpeakerFlags(speakers));
            if (StreamId == 0 || !BassMix.MixerAddChannel(StreamId, sourceStreamId, BassFlags.MixerChanDownMix))
            {
                log.LogError("Failed to add mixer channel: {Message}", ManagedBass.Bass.LastError);
                FreeMixedStreams();
                throw new Exception("Failed to load audio file");
            }
        }

        /// <summary>
        /// Logs every route that names a file channel or device output that does not exist, then
        /// applies the routing through a matrix mixer with one channel per device output; Outputs
        /// is computed from the same channel counts.
        /// </summary>
        private void CreateRoutedStream(string fullSoundFilename, AudioRouting routing, int outputChannels)
        {
            var sourceStreamId = CreateDecodeStream(fullSoundFilename);
            var info = ManagedBass.Bass.ChannelGetInfo(sourceStreamId);
            foreach (var skippedRoute in routing.GetSkippedRoutes(info.Channels, outputChannels))
                log.LogWarning("Audio routing {Code}: file channel {FileChannel} to output {OutputChannel} skipped, the file has {FileChannels} channels and the device {OutputChannels} outputs",
                    Code, skippedRoute.FileChannel, skippedRoute.OutputChannel, info.Channels, outputChannels);

            // Stored before the mixer is built, so a failed mixer or matrix setup frees the source
            // too.
            this.sourceStreamId = sourceStreamId;

            // The output channels are summed: outside of what the routing names, the
            // output is silence.
            StreamId = BassMix.CreateMixerStream(info.Frequency, outputChannels, BassFlags.Float | BassFlags.MixerEnd);
            // Aborts if any of three steps fails: the mixer is not created, the source is not
            // added, or the matrix is rejected.
            if (StreamId == 0 ||
                !BassMix.MixerAddChannel(StreamId, sourceStreamId, BassFlags.MixerChanMatrix) ||
                !BassMix.ChannelSetMatrix(sourceStreamId, routing.BuildMatrix(info.Channels, outputChannels)))
            {
                log.LogError("Failed to set up the audio routing mixer: {Message}", ManagedBass.Bass.LastError);
                FreeMixedStreams();
                throw new Exception("Failed to load audio file");
            }

            // The speakers argument plays no part in the routing; Outputs comes from the routing
            // and the channel counts.
            Outputs = SoundOutputs.FromRouting(routing, info.Channels, outputChannels);
            log.LogDebug("Routing {FileChannels} file channels to {OutputChannels} outputs: {Routing}", info.Channels, outputChannels, routing.ToString());
        }

        /// <summary>Opens a decode-only stream of the source file: it is not
        /// played by itself, a mixer feeds on it.</summary>
        private int CreateDecodeStream(string fullSoundFilename)
        {
            // Decode mode: the stream is pulled by the mixer, it does not play by
            // itself. No speaker flag: the mixer handles that.
            var sourceStreamId = ManagedBass.Bass.CreateStream(fullSoundFilename, 0, 0,
                BassFlags.Decode | BassFlags.Float | BassFlags.AsyncFile);
            // Fails before any field is set, so nothing needs freeing; the exception leaves the
            // constructor.
            if (sourceStreamId == 0)
            {
                log.LogError("Bass/ChannelPlay Error: {Error}", ManagedBass.Bass.LastError);
                throw new Exception("Failed to load audio file");
            }

            return sourceStreamId;
        }

        /// <summary>Frees the mixer and its source stream.</summary>
        private void FreeMixedStreams()
        {
            // Resets both handles to 0, so IsMixed and IsActive turn false and a second free does
            // nothing.
            if (StreamId != 0)
            {
                ManagedBass.Bass.StreamFree(StreamId);
                StreamId = 0;
            }

            FreeSourceStream();
        }

        private void FreeSourceStream()
        {
            if (sourceStreamId != 0)
            {
                ManagedBass.Bass.StreamFree(sourceStreamId);
                sourceStreamId = 0;
            }
        }

        /// <summary>
        /// Frees the streams and emits Stopped and done; the player cannot be played again
        /// afterwards.
        /// </summary>
        public void StopPlayback()
        {
            InternalStopPlayback(true);
        }

        public void StopAtCompletion()
        {
            // -1 blocks further loop restarts, and the current pass then ends through a fade or
            // end sync at endPos; without a stream only loopCount changes. A duplicate end sync on
            // a single pass is absorbed by SignalDonePlaying.
            loopCount = -1;
            if (StreamId != 0)
                SetFadeOutAndEndEvent(fadeOutDuration.GetValueOrDefault());
        }

        private void InternalStopPlayback(bool triggerSubject)
        {
            // Pending delayed Play or jump actions are cancelled first so none runs after the
            // stop.
            RemoveOffsetTimers();

            // Frees the decode source of a mixed player; a direct player has none.
            if (sourceStreamId != 0)
            {
                ManagedBass.Bass.StreamFree(sourceStreamId);
                sourceStreamId = 0;
            }

            if (StreamId != 0)
            {
                log.LogDebug("Stopping sound player {Code}", Code);
                if (!ManagedBass.Bass.StreamFree(StreamId))
                    log.LogDebug("Stream free error: {BassError}", ManagedBass.Bass.LastError);
                StreamId = 0;

                // Dispose passes false, so disposing emits no Stopped or done events; nothing is
                // emitted either when there was no stream.
                if (triggerSubject)
                {
                    playingSubject.OnNext(PlayerStatuses.Stopped);
                    subjectDonePlaying.OnNext(true);
                }
            }
        }

        /// <summary>
        /// Starts from the in point, or from tempStartPos measured from the in point. A loop of 1
        /// plays once, 0 loops until StopAtCompletion, and n &gt; 1 plays n passes. Fades not above
        /// Consts.MinimumFadeDuration are ignored. Old syncs are removed before new ones are set,
        /// and Playing is emitted after ChannelPlay even if that call fails.
        /// </summary>
        public void Play(int loop = 1, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null, Milliseconds? tempStartPos = null)
        {
            if (StreamId != 0)
            {
                var start = startPos;
                if (tempStartPos != null)
                {
                    // tempStartPos is relative to the in point; e.g. an in point of 5 s and
                    // tempStartPos of 2 s start at 7 s of the file.
                    var position = inPointMS + (Milliseconds)tempStartPos;
                    start = SecondsToBytes(((Milliseconds)position).ToSeconds());
                }

                log.LogDebug("Playing sound stream {Code} at volume {OutVolume:P0} on speakers {Speakers}", Code, Volume, Speakers);

                // Clearing both lets the new playback signal completion once and accept fader
                // changes again.
                finished = 0;
                fadingOut = false;
                // The mixer queue is reset by the position move, so playing over
                // a previous playback does not replay what it had in flight.
                SetPosition(start);

                // A null fadeInDuration compares false, so there is no fade-in and the volume
                // stays as set.
                if (fadeInDuration > Consts.MinimumFadeDuration)
                {
                    // Start at zero so the slide ramps up to the volume.
                    ManagedBass.Bass.ChannelSetAttribute(StreamId, ChannelAttribute.Volume, 0);
                    // Fades to setVolume, the value last given to Volume; FadeTo scales it by the
                    // fader level and VolumeAdjustment.
                    FadeTo(fadeInDuration.Value, setVolume);
                }

                // The loop, fade out and end syncs of an earlier playback would restart or stop
                // this one at their positions.
                lock (playbackSyncIds)
                {
                    // Each sync is removed on the channel it was set on, which IsMixed picks the
                    // same way SetPositionSync did.
                    foreach (var syncId in playbackSyncIds)
                    {
                        if (IsMixed)
                            BassMix.ChannelRemoveSync(sourceStreamId, syncId);
                        else
                            ManagedBass.Bass.ChannelRemoveSync(StreamId, syncId);
                    }
                    playbackSyncIds.Clear();
                }

                // A single pass gets its fade-out or end sync now; an n-pass loop adds it when the
                // last pass begins, and an endless loop only through StopAtCompletion.
                if (loop == 1)
                    SetFadeOutAndEndEvent(fadeOutDuration.GetValueOrDefault());
                else
                {
                    // loop == 0 repeats until StopAtCompletion() sets loopCount to -1.
                    SetPositionSync(SyncFlags.Position | SyncFlags.Mixtime, endPos,
                                              new SyncProcedure((handle, channel, data, user) =>
                    {
                        // The mixtime sync at endPos runs as the data is mixed. Trace for loop 3:
                        // the end of pass 1 sets loopCount to 2 and restarts; the end of pass 2
                        // sets 3, restarts and adds the end sync; at the end of pass 3 loopCount
                        // is not below 3, so there is no restart and the end sync finishes it.
                        if (loop == 0 || (loop > 1 && loopCount < loop))
                        {
                            // -1 from StopAtCompletion ends the loop: the pass runs out, and the
                            // end sync added there finishes it.
                            if (loopCount != -1)
                            {
                                loopCount++;
                                if (SetPosition(startPos, false))
                                {
                                    if (loop > 1 && loopCount == loop)
                                        SetFadeOutAndEndEvent(fadeOutDuration.GetValueOrDefault());
                                }
                                else
                                    log.LogWarning("Failed to restart sound: {Error}", ManagedBass.Bass.LastError);
                            }
                        }
                    }));
                }

                // Reset after the loop sync is set, counting the pass about to start as 1.
                loopCount = 1;
                this.fadeOutDuration = fadeOutDuration;

                // The false argument keeps the position set above instead of restarting the
                // channel from its beginning.
                if (!ManagedBass.Bass.ChannelPlay(StreamId, false))
                    log.LogDebug("Bass ChannelPlay error: {BassError}", ManagedBass.Bass.LastError);

                playingSubject.OnNext(PlayerStatuses.Playing);
            }
            else
                log.LogWarning("Sound {SoundCode} (player {PlayerId}) not played: it has no stream (stopped before it played, or failed to load)", Code, PlayerId);
        }

        /// <summary>
        /// Schedules how the current pass ends. With a fade above Consts.MinimumFadeDuration that
        /// fits before endPos, a mixtime sync starts FadeOut early enough to reach silence at
        /// endPos, and the slide sync from the constructor then stops the channel and signals done.
        /// Otherwise a sync at endPos stops the channel. E.g. endPos at 35 s with a 3 s fade puts
        /// the fade sync at 32 s; a 40 s fade falls back to the end sync.
        /// </summary>
        private void SetFadeOutAndEndEvent(Milliseconds fadeOutDuration)
        {
            if (fadeOutDuration > Consts.MinimumFadeDuration)
            {
                // endPos converted back to file time, not time since the in point.
                var fadeOutPos = Milliseconds.FromS(BytesToSeconds(endPos)) - fadeOutDuration;

                if (fadeOutPos > Milliseconds.Zero)
                {
                    log.LogTrace("Set fade out position to {FadeOutPos:N0} ms", fadeOutPos.InternalValue);
                    long position = SecondsToBytes(((Milliseconds)fadeOutPos).ToSeconds());
                    SetPositionSync(SyncFlags.Mixtime, position,
                                              new SyncProcedure((handle, channel, data, user) =>
                    {
                        // Skips a second fade when a fade-out is already running, e.g. one started
                        // by a direct FadeOut call.
                        if (fadingOut)
                            return;

                        log.LogDebug("Stream is at the fade out position");
                        FadeOut(fadeOutDuration);
                    }));
                    return;
                }
            }

            // A plain position sync, not mixtime, so it fires when playback reaches the end rather
            // than when the end is mixed.
            SetPositionSync(SyncFlags.Position, endPos,
                                      new SyncProcedure((handle, channel, data, user) =>
            {
                ManagedBass.Bass.ChannelStop(StreamId);
                log.LogDebug("Stream has finished playing");
                SignalDonePlaying();
            }));
        }

        /// <summary>
        /// Stops without emitting events; InternalStopPlayback has already cleared the timers as
        /// well.
        /// </summary>
        public void Dispose()
        {
            InternalStopPlayback(false);
            RemoveOffsetTimers();
        }

        /// <summary>
        /// Empty: this player ignores dimmer and fade-completed notifications.
        /// </summary>
        public void DimmerChanged(double value)
        {

        }

        public void FadeCompleted()
        {

        }

        /// <summary>
        /// Slides the volume to endValue over the duration, scaled by the fader level and
        /// VolumeAdjustment as InternalSetVolume does. baseVolume takes the target even without a
        /// stream, so a FaderLevel change during or after the slide rescales the target.
        /// </summary>
        public void FadeTo(Milliseconds duration, double endValue)
        {
            baseVolume = endValue;
            if (StreamId != 0)
            {
                endValue = endValue * faderLevel * VolumeAdjustment;
                log.LogDebug("Fade volume to {FadeTo:P0} over {DurationMS:N0} ms", endValue, duration.InternalValue);
                ManagedBass.Bass.ChannelSlideAttribute(StreamId, ChannelAttribute.Volume,
                                                       (float)endValue, (int)(double)duration, false);
            }
        }

        /// <summary>
        /// Marks the player as fading out and slides the volume to -1, which BASS treats as a fade
        /// to silence followed by a stop; the slide sync registered in the constructor then reports
        /// completion. Without a stream nothing changes.
        /// </summary>
        public void FadeOut(Milliseconds duration)
        {
            if (StreamId != 0)
            {
                log.LogDebug("Fade out over {DurationMS:N0} ms", duration.InternalValue);
                fadingOut = true;
                ManagedBass.Bass.ChannelSlideAttribute(StreamId, ChannelAttribute.Volume, -1f, (int)(double)duration, false);
            }
        }

        /// <summary>
        /// Applies the value without storing it in setVolume, so Volume keeps its previous value
        /// and a later fade-in still targets that value.
        /// </summary>
        public void SetInitialDimmer(double value)
        {
            InternalSetVolume(value);
        }

        /// <summary>
        /// Seeks relative to the in point with the queue-resetting move and resumes if the channel
        /// was paused; seekId counts the jump even when the move fails.
        /// </summary>
        public void JumpToPosition(Milliseconds positionMS)
        {
            if (StreamId != 0)
            {
                // Jump to position given relative to the in point.
                var position = SecondsToBytes(((Milliseconds)(positionMS + inPointMS)).ToSeconds());
                if (!SetPosition(position))
                    log.LogWarning("Failed to jump to position: {Error}", ManagedBass.Bass.LastError);
                Resume();
                seekId++;
            }
        }

        public void Pause()
        {
            if (StreamId != 0)
            {
                // Only a playing or stalled channel is paused, so repeated calls emit Paused once.
                var state = ManagedBass.Bass.ChannelIsActive(StreamId);
                if (state != PlaybackState.Playing && state != PlaybackState.Stalled)
                    return;
                if (ManagedBass.Bass.ChannelPause(StreamId))
                {
                    log.LogTrace("Pause audio stream {StreamId}", StreamId);
                    playingSubject.OnNext(PlayerStatuses.Paused);
                }
                else
                    log.LogWarning("Failed to pause: {Error}", ManagedBass.Bass.LastError);
            }
        }

        public void Resume()
        {
            if (StreamId != 0)
            {
                // Only a paused channel is resumed; a stopped or never-started channel stays as it
                // is, so JumpToPosition does not start playback.
                if (ManagedBass.Bass.ChannelIsActive(StreamId) != PlaybackState.Paused)
                    return;

                if (ManagedBass.Bass.ChannelPlay(StreamId, false))
                    playingSubject.OnNext(PlayerStatuses.Playing);
                else
                    log.LogWarning("Failed to resume: {Error}", ManagedBass.Bass.LastError);
            }
        }

        /// <summary>
        /// Runs the action once on a thread-pool thread after syncItemOffset milliseconds;
        /// Timeout.Infinite as the period disables repeats. Each timer stays in offsetTimers until
        /// RemoveOffsetTimers disposes it.
        /// </summary>
        private void DelayAction(Action action)
        { 
            Timer actionTimer = new Timer((s) => action(), null, (int)syncItemOffset.InternalValue, System.Threading.Timeout.Infinite);
            lock (offsetTimers)
            {
                offsetTimers.Add(actionTimer);
            }
        }

        /// <summary>
        /// Disposing a timer cancels its pending action; timers that have already fired are
        /// disposed too.
        /// </summary>
        private void RemoveOffsetTimers()
        {
            lock (offsetTimers)
            {
                foreach (var timer in offsetTimers)
                { 
                    timer.Dispose();
                }
                offsetTimers.Clear();
            }
        }

        /// <summary>
        /// Dispatches trigger data. PlayTrack plays from position, delayed by syncItemOffset when
        /// that exceeds Consts.MinimumFadeDuration, and StopTrack stops. Start and StartNoStop act
        /// only when restartAtNewInstance is set or the operation is StartNoStop: they jump to
        /// position minus the offset. When that value is not positive, they pause and, after the
        /// full offset, jump to the start and resume. E.g. position 1500 ms with an offset of 2000
        /// ms gives -500, so playback pauses and restarts from the in point 2000 ms later.
        /// </summary>
        public void DataOperation(Milliseconds position, TriggerDataOperations operation)
        {
            switch (operation)
            {
                case TriggerDataOperations.PlayTrack:

                    // An offset at or below Consts.MinimumFadeDuration plays at once without a
                    // timer.
                    if (syncItemOffset > Consts.MinimumFadeDuration)
                        DelayAction(() => { Play(syncItemLoop ?? 1, null, null, position); });
                    else
                        Play(syncItemLoop ?? 1, null, null, position);
                    break;
                case TriggerDataOperations.StopTrack:
                    StopPlayback();
                    break;
                case TriggerDataOperations.Start:
                case TriggerDataOperations.StartNoStop:
                    if (restartAtNewInstance || operation == TriggerDataOperations.StartNoStop)
                    {
                        var newPosition = position - syncItemOffset;
                        // A zero result also takes the delayed path.
                        if (newPosition > Milliseconds.Zero)
                            JumpToPosition(newPosition);
                        else
                        {
                            // Pending delayed actions are dropped so only this restart runs.
                            RemoveOffsetTimers();
                            Pause();
                            DelayAction(() =>
                            {
                                JumpToPosition(Milliseconds.Zero);
                                Resume();
                            });
                        }
                    }
                    
                    break;
            }
        }
    }
}
