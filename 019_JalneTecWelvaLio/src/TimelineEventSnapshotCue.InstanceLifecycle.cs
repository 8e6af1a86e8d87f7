/*
 * Lifecycle part of a snapshot-cue instance: it exposes preload and finished events and forwards
 * stop, pause, resume and master clock offsets to its player when one exists. Disposing first
 * signals Finished so waiters are released, then disposes the subscriptions and the player.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System.Threading;

namespace JalneTec.WelvaLio;

public partial class TimelineEventSnapshotCue : DimmableTimelineEvent, ITimelineEventHasPreload
{
    public partial class Instance : ITimelinePreloadInstance
    {
        private readonly ManualResetEvent preloadEvent = new(false);
        private readonly ManualResetEvent finished = new(false);

        public WaitHandle PreloadWaitHandle => preloadEvent;
        public ManualResetEvent Finished => finished;

        /// <summary>
        /// Without a player, the clock reads as the default value.
        /// </summary>
        public Milliseconds MasterClockMS => Player?.MasterClock ?? default;

        internal void InternalFinished()
        {
            finished.Set();
        }

        internal void PreloadComplete()
        {
            preloadEvent.Set();
        }

        /// <summary>
        /// Blocks until PreloadComplete sets the event; since it is a manual-reset event, later
        /// calls return at once.
        /// </summary>
        internal void WaitForPreload()
        {
            preloadEvent.WaitOne();
        }

        public void Dispose()
        {
            InternalFinished();
            Subscriptions.Dispose();
            Player?.Dispose();
        }

        /// <summary>
        /// Only the player is stopped; Finished is not signalled here.
        /// </summary>
        public void Stop()
        {
            Player?.StopPlayback();
        }

        /// <summary>
        /// The offset is stored on the instance even when there is no player yet, and it is also
        /// passed to the player when one exists.
        /// </summary>
        public void SetMasterClockOffset(Milliseconds masterClockOffset)
        {
            MasterClockOffset = masterClockOffset;
            Player?.SetMasterClockOffset(masterClockOffset);
        }

        public void Pause()
        {
            Player?.Pause();
        }

        public void Resume()
        {
            Player?.Resume();
        }
    }
}
