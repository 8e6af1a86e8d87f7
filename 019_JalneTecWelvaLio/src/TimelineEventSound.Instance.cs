using System.Reactive.Disposables;

namespace JalneTec.WelvaLio;

public partial class TimelineEventSound
{
    public partial class Instance
    {
        private readonly ManualResetEvent preloadEvent;
        private readonly ManualResetEvent finished;

        public ISoundPlayer? Player { get; internal set; }

        internal TimelineEventSound? Parent { get; set; }

        /// <summary>Where in the sound playback starts, from a scrub into the timeline.</summary>
        internal Milliseconds ScrubOffset { get; set; }

        public Milliseconds? MasterClockOffset { get; private set; }

        public Milliseconds? MaxDurationMS { get; set; }

        /// <summary>The event's level and player subscriptions made in preload; they end with the instance.</summary>
        internal CompositeDisposable Subscriptions { get; } = new();
    }
}
