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

        FadeEnd
    }
}
