namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Operations raised on a stager's DataOperator.
    /// </summary>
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
        Jump,
        LastMediaExhausted,
        Loop,
        PlayTrack,
        PlayerTerminating,
        Releasepause,
        Reset,
        Start,
        StartNoStop,
        StartPlaying,
        Starttriggered,
        StopTrack,
        TriggerMark
    }
}
