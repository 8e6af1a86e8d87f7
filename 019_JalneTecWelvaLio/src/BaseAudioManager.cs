/*
 * Keeps the list of loaded sound players for one audio device, along with device facts that
 * subclasses fill in. Subclasses create players through InternalLoadSound, which limits players
 * not yet started to 64, hands out a process-wide id and subscribes to each player's status and
 * done-playing streams. A Started report marks output active and runs EnforcePlayingCap. A
 * done-playing report removes the player, republishes whether any player is still active and
 * disposes it. Every read and write of the two player lists happens under lockObject, and stop or
 * fade calls run on snapshots after the lock is released.
 */
using System.Diagnostics.CodeAnalysis;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System.Runtime.InteropServices;

namespace JalneTec.WelvaLio;

public abstract class BaseAudioManager(
    ILogger log)
{
    /// <summary>
    /// Guards soundPlayers and startOrder; every member that touches either list takes this lock
    /// first.
    /// </summary>
    private readonly object lockObject = new();
    /// <summary>
    /// Players in the order they first reported Started; EnforcePlayingCap picks its front entry to
    /// stop, and the done-playing handler removes entries.
    /// </summary>
    private readonly List<ISoundPlayer> startOrder = [];

    /// <summary>
    /// Every loaded player in load order, until it reports done playing or InternalLoadSound or
    /// StopAllPlayers removes it.
    /// </summary>
    private readonly IList<ISoundPlayer> soundPlayers = new List<ISoundPlayer>();
    /// <summary>
    /// Static, so ids from Interlocked.Increment are unique across all manager instances in the
    /// process; the first player gets 1.
    /// </summary>
    private static int playerId;

    /// <summary>
    /// Publishes whether any output is active: it starts false, goes true when a player reports
    /// Started, and is recomputed whenever a player finishes.
    /// </summary>
    private readonly ISubjectWithValue<bool> outputActiveSubject = new SubjectWithValue<bool>(false, true);

    protected readonly ILogger log = log;
    
    /// <summary>
    /// Name of the audio device
    /// </summary>
    public string DeviceName { get; protected set; }

    /// <summary>
    /// Driver for the audio device
    /// </summary>
    public string DriverName { get; protected set; }

    /// <summary>
    /// Sample rate of the audio device
    /// </summary>
    public int SampleRate { get; protected set; }

    /// <summary>
    /// Resolution of the audio device
    /// </summary>
    public int Resolution { get; protected set; }

    /// <summary>
    /// Number of speakers supported by the audio device
    /// </summary>
    public int SpeakerCount { get; protected set; }

    /// <summary>
    /// Builds a fresh list on every read, always starting with None. A count of 1 adds only
    /// AllSpeakers; from 2 up, options build up per speaker pair, and the odd counts 3 and 5 add
    /// one extra mixed option. For example, SpeakerCount 4 gives None, AorB, AandB, ABchained,
    /// CorD, CandD and CDchained; 7 gives the same ten entries as 6; zero or a negative count gives
    /// only None.
    /// </summary>
    public IList<Speakers> SpeakerOptions
    {
        get
        {
            var options = new List<Speakers>
            {
                Speakers.None
            };

            if (SpeakerCount == 1)
            {
                options.Add(Speakers.AllSpeakers);
                return options;
            }
                
            if (SpeakerCount >= 2)
            {
                options.AddRange([
                    Speakers.SpeakersAorB,
                    Speakers.SpeakersAandB,
                    Speakers.SpeakersABchained
                ]);
            }

            if (SpeakerCount == 3)
            {
                options.Add(Speakers.SpeakersCandAB);
            }

            if (SpeakerCount >= 4)
            {
                options.AddRange([
                    Speakers.SpeakersCorD,
                    Speakers.SpeakersCandD,
                    Speakers.SpeakersCDchained
                ]);
            }

            if (SpeakerCount == 5)
            {
                options.Add(Speakers.SpeakersCandD_Eon);
            }

            if (SpeakerCount >= 6)
            {
                options.AddRange([
                    Speakers.SpeakersCandD_Eon,
                    Speakers.SpeakersCandD_Ewx,
                    Speakers.E_F_GH_chained
                ]);
            }

            if (SpeakerCount >= 8)
            {
                options.AddRange([
                    Speakers.SpeakersGandH_Epq,
                    Speakers.SpeakersGandH_Epr,
                    Speakers.ABCDEFGH_chained
                ]);
            }

            return options;
        }
    }

    /// <summary>
    /// Falls back to the bare device name when rate or resolution is not positive, and to
    /// Unavailable when the device is not available or has no name.
    /// </summary>
    public string DeviceDetails
    {
        get
        {
            if (Available)
            {
                if (!string.IsNullOrEmpty(DeviceName))
                {
                    if (SampleRate > 0 && Resolution > 0)
                    {
                        // Rate is shown in kHz with one decimal, so 48000 and 24 give "at 48.0
                        // kHz, 24 bits" and 44100 gives 44.1 kHz; separators follow the current
                        // culture.
                        return $"{DeviceName} at {(double)SampleRate/1000:N1} kHz, {Resolution} bits";
                    }

                    return DeviceName;
                }
            }

            return "Unavailable";
        }
    }

    public bool Available => available;
    /// <summary>
    /// When false, InternalLoadSound returns null instead of creating a player.
    /// </summary>
    protected bool available;

    public IObservableWithValue<bool> OutputActive => outputActiveSubject.AsObservableWithValue();

    /// <summary>
    /// Returns a copy made under the lock, so callers can iterate it while players are added or
    /// removed.
    /// </summary>
    protected IList<ISoundPlayer> GetActiveSoundPlayers()
    {
        lock (lockObject)
        {
            return soundPlayers.Where(x => x.IsActive).ToList();
        }
    }

    public ISoundPlayer GetLastActiveSoundPlayer()
    {
        lock (lockObject)
        {
            // Last active player in load order, or null when none is active.
            return soundPlayers.LastOrDefault(x => x.IsActive);
        }
    }

    public ISoundPlayer GetSoundPlayer(int internalId)
    {
        lock (lockObject)
        {
            // First match in load order, or null; nothing here stops several players from sharing
            // one internal id.
            return soundPlayers.FirstOrDefault(x => x.InternalSoundId == internalId);
        }
    }

    public IList<ISoundPlayer> GetStandaloneSoundPlayers(int internalSoundId)
    {
        lock (lockObject)
        {
            // Only players flagged Standalone with that id that are started or waiting to start.
            return soundPlayers.Where(x => x.Standalone && x.InternalSoundId == internalSoundId && (x.PlaybackActive.Value == PlayerStatuses.Started || x.PlaybackActive.Value == PlayerStatuses.StartedButWaitingToStart)).ToList();
        }
    }

    public abstract void Initialize(bool disableAudio, string deviceId, int frequency, bool hasAudioBoard);

    public virtual IList<AudioDevice> GetAudioDevices(bool includeDefault)
    {
        var list = new List<AudioDevice>();

        if (includeDefault)
        {
            // Entry with index -1 and a null id standing for the first available device.
            list.Add(new AudioDevice { Index = -1, Id = null, Name = "First Available", Driver = "default"});
        }

        return list;
    }

    public abstract double MasterVolume { get; set; }

    public abstract bool MasterMute { get; set; }

    public abstract bool Blackout { get; set; }

    public abstract ISoundPlayer LoadSound(
        string fullSoundFilename,
        int? internalSoundId,
        string code,
        string name,
        double initialVolume,
        Milliseconds syncItemOffset,
        double volumeAdjustment = 1,
        Speakers speakers = Speakers.None,
        int? syncItemLoop = null,
        Milliseconds? inPoint = null,
        Milliseconds? outPoint = null,
        Milliseconds? maxDuration = null,
        bool restartAtNewInstance = false,
        AudioRouting routing = null);

    /// <summary>
    /// Adds the just-started player to startOrder. If more than 64 entries are then started or
    /// waiting to start, it picks the earliest-started one other than the new player. For example,
    /// the 65th concurrent start stops whichever of the first 64 started first. At most one player
    /// is stopped per call, and the stop runs after the lock is released, so no player code runs
    /// while the lock is held.
    /// </summary>
    private void EnforcePlayingCap(ISoundPlayer startedPlayer)
    {
        ISoundPlayer toStop = null;
        int playingCount;
        lock (lockObject)
        {
            // Keeps a repeated Started report from the same player from adding it twice.
            if (!startOrder.Contains(startedPlayer))
            {
                startOrder.Add(startedPlayer);
            }

            var playing = startOrder.Where(x => 
                x.PlaybackActive.Value == PlayerStatuses.Started ||
                x.PlaybackActive.Value == PlayerStatuses.StartedButWaitingToStart).ToList();
            playingCount = playing.Count;
            if (playingCount > 64)
            {
                toStop = playing.FirstOrDefault(x => !ReferenceEquals(x, startedPlayer));
            }
        }

        if (toStop != null)
        {
            log.LogWarning("{Count} sounds in play, stopping the one that started first, {SoundCode} (player {PlayerId})",
                playingCount, toStop.Code, toStop.PlayerId);
            toStop.StopPlayback();
        }
    }

    /// <summary>
    /// Returns null when the device is unavailable. If 64 or more players are loaded but not
    /// started, the first of them in load order is stopped and dropped before the factory runs, so
    /// the new player never pushes that count above 64. The factory receives the next process-wide
    /// id, and the player is added and subscribed while the lock is held.
    /// </summary>
    protected ISoundPlayer InternalLoadSound(Func<int, ISoundPlayer> soundPlayerFactory)
    {
        if (!available) return null;

        ISoundPlayer ret;
        lock (lockObject)
        {
            var notPlayed = soundPlayers.Where(x => 
                x.PlaybackActive.Value != PlayerStatuses.Started && 
                x.PlaybackActive.Value != PlayerStatuses.StartedButWaitingToStart).ToList();
            if (notPlayed.Count >= 64)
            {
                var oldest = notPlayed[0];
                log.LogWarning("{Count} sound players loaded and not started, stopping the oldest, {SoundCode} (player {PlayerId}); it will not play",
                    notPlayed.Count, oldest.Code, oldest.PlayerId);
                oldest.StopPlayback();
                soundPlayers.Remove(oldest);
            }

            var soundPlayer = soundPlayerFactory(Interlocked.Increment(ref playerId));

            log.LogInformation("Play sound {SoundCode}, internal id {SoundId}", soundPlayer.Code, soundPlayer.InternalSoundId);

            soundPlayers.Add(soundPlayer);

            // Each Started report flags output active and enforces the 64-player playing cap;
            // other statuses are ignored here.
            soundPlayer.PlaybackActive.Subscribe(v =>
            {
                if (v == PlayerStatuses.Started)
                {
                    outputActiveSubject.OnNext(true);
                    EnforcePlayingCap(soundPlayer);
                }
            });

            // Removes the player from both lists under the lock, then publishes whether any
            // remaining player is active and disposes the player outside the lock.
            soundPlayer.DonePlayingObservable.Subscribe(_ =>
            {
                bool anyOutput;
                lock (lockObject)
                {
                    soundPlayers.Remove(soundPlayer);
                    startOrder.Remove(soundPlayer);
                    anyOutput = soundPlayers.Any(x => x.IsActive);
                }
                outputActiveSubject.OnNext(anyOutput);
                soundPlayer.Dispose();
            });

            ret = soundPlayer;
        }

        return ret;
    }

    /// <summary>
    /// Short fade used in place of a hard cut when a player is replaced on its layer.
    /// </summary>
    private static readonly Milliseconds AntiClickFadeDuration = Milliseconds.FromMS(20);

    public void StopConflictingPlayers(ISoundPlayer newPlayer, Milliseconds? fadeOutDuration)
    {
        // A player without a playback layer conflicts with nothing.
        if (!newPlayer.PlaybackLayer.HasValue)
            return;

        IList<ISoundPlayer> conflicting;
        lock (lockObject)
        {
            // Only other players on the same layer that are started or waiting to start are
            // replaced; loaded but unstarted ones are left alone.
            conflicting = soundPlayers.Where(x => !ReferenceEquals(x, newPlayer) &&
                                                  x.PlaybackLayer == newPlayer.PlaybackLayer &&
                                                  (x.PlaybackActive.Value == PlayerStatuses.Started ||
                                                   x.PlaybackActive.Value == PlayerStatuses.StartedButWaitingToStart)).ToList();
        }

        foreach (var player in conflicting)
        {
            log.LogDebug("Stopping sound player {PlayerId} ({Code}) replaced on playback layer {PlaybackLayer}",
                player.PlayerId, player.Code, newPlayer.PlaybackLayer);

            // Honor a preset fade; otherwise apply the anti-click short fade so the cut is not audible.
            player.FadeOut(fadeOutDuration > Consts.MinimumFadeDuration ? fadeOutDuration.Value : AntiClickFadeDuration);
        }
    }

    /// <summary>
    /// Works on a snapshot and never removes players from the list; removal waits for each player's
    /// done-playing report. A null or below-minimum duration stops a player at once, and any
    /// duration at or above the minimum fades it.
    /// </summary>
    public void FadeOutAllPlayers(Milliseconds? fadeOutDuration, int? exceptPlayerId = null, Speakers? onlyForSpeakers = null)
    {
        IList<ISoundPlayer> players;
        
        lock (lockObject)
        {
            players = soundPlayers.ToList();
        }
        
        foreach (var player in players)
        {
            if (exceptPlayerId != null && exceptPlayerId == player.PlayerId) continue;
            // Skips a player only when a speaker filter other than None is given and the player
            // has its own, different speakers; players on None are always affected. For example, a
            // SpeakersAorB filter skips a player on SpeakersCorD but not one on None.
            if (onlyForSpeakers != null && player.Speakers != Speakers.None && player.Speakers != onlyForSpeakers.GetValueOrDefault(Speakers.None) && onlyForSpeakers != Speakers.None) continue;

            if (fadeOutDuration == null || fadeOutDuration.Value < Consts.MinimumFadeDuration)
            {
                player.StopPlayback();
            }
            else
            {
                player.FadeOut(fadeOutDuration.Value);
            }
        }
    }

    /// <summary>
    /// Selects every other player whose outputs overlap the new player's, whatever its playback
    /// state, and stops or fades each one using the same duration rule as FadeOutAllPlayers.
    /// </summary>
    public void FadeOutOverlappingPlayers(ISoundPlayer newPlayer, Milliseconds? fadeOutDuration)
    {
        IList<ISoundPlayer> overlappingPlayers;

        lock (lockObject)
        {
            overlappingPlayers = soundPlayers.Where(x =>
                !ReferenceEquals(x, newPlayer) &&
                SoundOutputs.Overlap(x.Outputs, newPlayer.Outputs)).ToList();
        }

        foreach (var player in overlappingPlayers)
        {
            if (fadeOutDuration == null || fadeOutDuration.Value < Consts.MinimumFadeDuration)
            {
                player.StopPlayback();
            }
            else
            {
                player.FadeOut(fadeOutDuration.Value);
            }
        }
    }

    /// <summary>
    /// With no id, every player is stopped; otherwise only players with that internal id are, and a
    /// player whose id is null never matches a given id. Unlike the fade methods, each stopped
    /// player is removed from the list at once.
    /// </summary>
    public void StopAllPlayers(int? internalSoundId = null)
    {
        IList<ISoundPlayer> players;
        lock (lockObject)
        {
            players = soundPlayers.ToList();
        }
        foreach (var player in players)
        {
            if (internalSoundId != null)
            {
                if (internalSoundId != player.InternalSoundId)  continue;
            }

            player.StopPlayback();

            lock (lockObject)
            {
                soundPlayers.Remove(player);
            }
        }
    }

    /// <summary>
    /// Counts any player still in the list whatever its playback state, so a loaded but unstarted
    /// player counts too. With a speaker filter, players on None match any filter.
    /// </summary>
    public bool IsPlaying(int internalSoundId, Speakers? speakers)
    {
        lock (lockObject)
        {
            if (speakers != null)
            {
                return soundPlayers.Any(p => p.InternalSoundId == internalSoundId &&
                                             (p.Speakers == speakers.Value || p.Speakers == Speakers.None));
            }

            return soundPlayers.Any(p => p.InternalSoundId == internalSoundId);
        }
    }

    /// <summary>
    /// Same id test, with overlap decided by SoundOutputs.Overlap.
    /// </summary>
    public bool IsPlayingOnOutputs(int internalSoundId, ulong outputs)
    {
        lock (lockObject)
        {
            return soundPlayers.Any(p => p.InternalSoundId == internalSoundId &&
                                         SoundOutputs.Overlap(p.Outputs, outputs));
        }
    }

    internal class LinuxProcAsoundHwParams
    {
        public string Access { get; set; }
        public string Format { get; set; }
        public int Channels { get; set; }
        public int Rate { get; set; }
    }
}
