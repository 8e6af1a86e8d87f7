namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kinds of item that can be a favorite.</summary>
    public enum FavoriteTypes
    {
        Cue,
        Preset,
        Schedule,
        Sound,
        Timeline
    }
}
