namespace JalneTec.WelvaLio;

public partial class TimelineEventPreset
{
    public partial class Instance : ITimelineEventBackground, IDisposable
    {
        private readonly ManualResetEvent preloadEvent = new(false);
        private readonly ManualResetEvent finished = new(false);
        private readonly CancellationTokenSource durationCts = new();
        private readonly Action<Milliseconds?> stopAction;
        private bool durationCtsDisposed;
        private bool stopped;

        public Instance(Action<Milliseconds?> stopAction)
        {
            this.stopAction = stopAction;
        }

        public Milliseconds? MasterClockOffset { get; private set; }

        public Milliseconds? MaxDurationMS { get; set; }

        internal Milliseconds ScrubOffset { get; set; }

        /// <summary>Set when the scrub lies past the preset's duration, so the trigger does nothing.</summary>
        internal bool SkipTrigger { get; set; }

        /// <summary>The event's fade-dimmer subscription made in preload; ends with the instance.</summary>
        internal IDisposable? DimmerSubscription { get; set; }
    }
}
