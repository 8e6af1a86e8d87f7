namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>A musical event detected in the audio.</summary>
    public enum MusicEventKinds
    {
        Breakdown,
        DownBeat,
        Drop,
        DropStart,
        GrooveChange,
        MusicStarted,
        MusicStopped,
        PhraseUpgrade,
        Section,
        SectionChange
    }
}
