/*
 * Lifecycle part of a timeline preset instance: it exposes preload and finished events and a
 * duration cancellation token. Stopping runs the stop action once without a fade, cancels the
 * duration and signals Finished. Disposing also releases the duration source and the dimmer
 * subscription. The master clock is always zero, and Pause and Resume do nothing.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;

namespace JalneTec.WelvaLio;

public partial class TimelineEventPreset : DimmableTimelineEvent, ITimelineEventHasPreload
{
    public partial class Instance : ITimelinePreloadInstance
    {
        public WaitHandle PreloadWaitHandle => preloadEvent;
        public ManualResetEvent Finished => finished;
        public Milliseconds MasterClockMS => Milliseconds.Zero;
        public CancellationToken DurationCancellationToken => durationCts.Token;

        internal void PreloadComplete()
        {
            preloadEvent.Set();
        }

        internal void InternalFinished()
        {
            finished.Set();
        }

        /// <summary>
        /// The stopped flag lets the stop action run only on the first call, whether that comes
        /// from Stop or from a fade-out.
        /// </summary>
        internal void StopWithFade(Milliseconds? fadeDuration)
        {
            if (stopped) return;
            stopped = true;
            stopAction(fadeDuration);
        }

        /// <summary>
        /// Cancels the duration first, then stops with no fade, then releases anything waiting on
        /// Finished.
        /// </summary>
        public void Stop()
        {
            CancelDuration();
            StopWithFade(null);
            InternalFinished();
        }

        public void Dispose()
        {
            CancelDuration();
            // The flag is set before disposal so a later CancelDuration returns early instead of
            // using the disposed source.
            durationCtsDisposed = true;
            durationCts.Dispose();
            DimmerSubscription?.Dispose();
            InternalFinished();
        }

        // CancellationTokenSource.Cancel throws ObjectDisposedException when called after
        // Dispose(), so skip the cancel then.
        private void CancelDuration()
        {
            if (durationCtsDisposed) return;
            try
            {
                durationCts.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // raced with Dispose() between the flag check and Cancel(); nothing left to cancel
            }
        }

        public void SetMasterClockOffset(Milliseconds masterClockOffset)
        {
            MasterClockOffset = masterClockOffset;
        }

        public void Pause()
        {
        }

        public void Resume()
        {
            
        }
    }  
}
