using System.Reactive.Disposables;

namespace JalneTec.WelvaLio;

public partial class TimelineEventSnapshotCue
{
    private readonly Func<Task<StaticPlayer>> loader;

    public partial class Instance : ITimelineEventBackground, IDisposable
    {
        public StaticPlayer? Player { get; internal set; }

        public Milliseconds? MasterClockOffset { get; private set; }

        public Milliseconds? MaxDurationMS { get; set; }

        /// <summary>The event's dimmer and player subscriptions made in preload; they end with the instance.</summary>
        internal CompositeDisposable Subscriptions { get; } = new();
    }
}
