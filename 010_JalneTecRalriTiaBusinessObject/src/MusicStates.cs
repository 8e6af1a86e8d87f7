namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The state of the music playing to a zone.</summary>
    public enum MusicStates
    {
        Silence,
        Ambient,
        Beat,
        KickActive,
        Off,
        Quiet,
        Silent
    }
}
