namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// Optional per-call overrides for playback. Anything left null falls back
    /// to the defaults the engine already holds for that entity.
    /// </summary>
    public sealed record EntityPlaybackOptions
    {
        /// <summary>Loop count, or null to use the entity's default.</summary>
        public int? Loop { get; init; }
        /// <summary>Fade-in time in milliseconds, or null for the entity's default.</summary>
        public int? FadeInMs { get; init; }
        /// <summary>Fade-out time in milliseconds, or null for the entity's default.</summary>
        public int? FadeOutMs { get; init; }
    }
}
