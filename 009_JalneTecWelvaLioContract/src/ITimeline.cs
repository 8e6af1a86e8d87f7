namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Running timeline with settable duration and fade times.
    /// </summary>
    public interface ITimeline
    {
        int? InternalId { get; }

        string Name { get; }

        string Code { get; }

        /// <summary>
        /// Duration (can be set by user)
        /// </summary>
        Milliseconds DurationMS { get; set; }

        /// <summary>
        /// Fade-in duration (can be set by user)
        /// </summary>
        Milliseconds? FadeInDuration { get; set; }
        
        /// <summary>
        /// Fade-out duration (can be set by user)
        /// </summary>
        Milliseconds? FadeOutDuration { get; set; }

        /// <summary>
        /// Null arguments fall back to FadeOutDuration and to starting now.
        /// </summary>
        void FadeOut(Milliseconds? duration = null, Milliseconds? startTimestamp = null);

        /// <summary>
        /// Stop and clean up
        /// </summary>
        void Stop();
    }
}
