/*
 * Extends IPlayer with cue state: a nullable id and positions, loop counters, a seek id, a
 * settable channel offset, layer, zone and priority override, plus seeking, pausing, resuming and
 * a completion wait.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ICuePlayer : IPlayer
{
    int? InternalCueId { get; }
    Milliseconds? PositionMS { get; }
    Milliseconds? NonLoopPositionMS { get; }
    int LoopCount { get; }
    int Loop { get; }
    int SeekId { get; }
    int ChannelOffset { get; set; }
    int PlaybackLayer { get; set; } // 0 is bottom layer, 1 means this clip overrides lesser layer
    Milliseconds? MaxDurationMS { get; }
    bool AwaitingScheduledStart { get; }

    #region Interface

    void JumpToPosition(Milliseconds positionMS);
    void Pause();
    void Resume();
    void WaitForCompletion();

    #endregion

    int? ZoneId { get; set; }

    byte? PriorityOverride { get; set; }
}
