namespace JalneTec.WelvaLio;

public partial class TimelineEventSnapshotCue
{
    private readonly Func<Task<StaticPlayer>> loader;

    public partial class Instance : ITimelineEventBackground, IDisposable
    {
        /// <summary>
        /// Null until code in this assembly assigns a player; outside callers can only read it.
        /// </summary>
        public StaticPlayer? Player { get; internal set; }

        public Milliseconds? MasterClockOffset { get; private set; }

        public Milliseconds? MaxDurationMS { get; set; }
    }
}
