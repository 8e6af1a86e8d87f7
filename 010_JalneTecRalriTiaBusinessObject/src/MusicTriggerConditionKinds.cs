namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a music trigger condition watches.</summary>
    public enum MusicTriggerConditionKinds
    {
        Activity,
        Band,
        Event,
        State
    }
}
