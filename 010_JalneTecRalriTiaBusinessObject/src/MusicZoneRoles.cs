namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The role of a music zone.</summary>
    public enum MusicZoneRoles
    {
        Effect,
        Look,
        Macro,
        Movers,
        Rhythm,
        Static
    }
}
