/*
 * Holds the state shared by sound players: identity values fixed at construction, a per-player
 * logger, a playback status subject that starts at Stopped, and a done-playing subject. Subclasses
 * publish through the two protected subjects, and readers see them through PlaybackActive and
 * DonePlayingObservable.
 */
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.WelvaLio;

public abstract class BaseSoundPlayer
{
    protected readonly ILogger log;
    protected readonly ISubject<bool> subjectDonePlaying = new Subject<bool>();
    protected readonly ISubjectWithValue<PlayerStatuses> playingSubject = new SubjectWithValue<PlayerStatuses>(PlayerStatuses.Stopped, false);

    protected BaseSoundPlayer(
        ILoggerFactory loggerFactory,
        int playerId, 
        int? internalSoundId, 
        string code, 
        string name,
        double volumeAdjustment)
    {
        // The logger category is built from the id, so player 7 logs as SndP7.
        log = loggerFactory.CreateLogger($"SndP{playerId}");
        PlayerId = playerId;
        InternalSoundId = internalSoundId;
        Code = code;
        Name = name;
        VolumeAdjustment = volumeAdjustment;
    }

    public int PlayerId { get; private set; }

    public string Code { get; private set; }

    public string Name { get; private set; }

    public int? InternalSoundId { get; private set; }

    /// <summary>
    /// Distinct passes each value once per subscriber, so a repeated done report does not reach
    /// subscribers a second time.
    /// </summary>
    public IObservable<bool> DonePlayingObservable => subjectDonePlaying.Distinct().AsObservable();

    public IObservableWithValue<PlayerStatuses> PlaybackActive => playingSubject.AsObservableWithValue();

    public double VolumeAdjustment { get; set; }

    /// <summary>
    /// The playback layer of the player, if any.
    /// </summary>
    public int? PlaybackLayer { get; set; }
}
