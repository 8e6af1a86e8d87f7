/*
 * Operations reported with a timeline position through the stager's data operator and to sync
 * items. Jump, Loop and TriggerMark alias Scrub, LoopAround and Mark.
 */
namespace JalneTec.WelvaLio.Contract
{
    public enum TriggerDataOperations
    {
        None,

        FirstFrame,
        
        LoopAround,
        
        Scrub,
        
        End,

        Mark,

        FadeStart,

        FadeEnd,
        DonePlaying,
        DropDestinations,
        LastMediaExhausted,
        PlayTrack,
        PlayerTerminating,
        Releasepause,
        Reset,
        Start,
        StartNoStop,
        StartPlaying,
        Starttriggered,
        StopTrack,
        Jump = Scrub,
        Loop = LoopAround,
        TriggerMark = Mark
    }
}
