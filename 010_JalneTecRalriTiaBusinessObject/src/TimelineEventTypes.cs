namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Type of events in a timeline.
    /// </summary>
    public enum TimelineEventTypes
    {
        /// <summary>
        /// Unknown event type.
        /// </summary>
        Unknown,
        /// <summary>
        /// Set channel values and state constraints by timeline event.
        /// </summary>
        Cue,
        /// <summary>
        /// Play audio clip by timeline event.
        /// </summary>
        Sound,
        /// <summary>
        /// Send data to a output passed via timeline event.
        /// </summary>
        OutputEvent,
        /// <summary>
        /// Show a comment from the timeline event.
        /// </summary>
        Comment,
        /// <summary>
        /// Recall channel values and invoke actions from a preset by timeline event.
        /// </summary>
        Preset,
        /// <summary>
        /// Set a control value by timeline event.
        /// </summary>
        ControlValue,
        /// <summary>
        /// Run a script by timeline event.
        /// </summary>
        Script,
        /// <summary>
        /// Park the timeline at its beat: keeps running while a named condition
        /// (sensor reading / control value) holds, releases when it stops.
        /// </summary>
        Hold,
        /// <summary>Ends the cues playing on its track.</summary>
        EndCues,
        /// <summary>Ends the sound playing on its track.</summary>
        EndAudio,
    }
}
