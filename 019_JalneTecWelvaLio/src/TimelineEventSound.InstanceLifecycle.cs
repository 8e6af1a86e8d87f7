using JalneTec.WelvaLio.Contract;
using System;
using System.Threading;

namespace JalneTec.WelvaLio
{
    public partial class TimelineEventSound : DimmableTimelineEvent, ITimelineEventHasPreload
    {
        public partial class Instance : ITimelinePreloadInstance, ITimelineEventBackground, IDisposable
        {
            public Instance()
            {
                // Both events are manual-reset: once set they stay signalled, so any number of
                // waiters, including late ones, pass through.
                preloadEvent = new ManualResetEvent(false);
                finished = new ManualResetEvent(false);
            }

            public WaitHandle PreloadWaitHandle => preloadEvent;
            public ManualResetEvent Finished => finished;
            /// <summary>
            /// Always zero; the offset passed to SetMasterClockOffset does not change this value.
            /// </summary>
            public Milliseconds MasterClockMS => Milliseconds.Zero;

            internal void InternalFinished()
            {
                finished.Set();
            }

            internal void PreloadComplete()
            {
                preloadEvent.Set();
            }

            internal void WaitForPreload()
            {
                // Blocks with no timeout until PreloadComplete is called; if preload never
                // completes, this waits forever.
                preloadEvent.WaitOne();
            }

            public void Dispose()
            {
                // Signals Finished before releasing the player so anyone waiting on it is released
                // even if disposal throws.
                InternalFinished();

                Subscriptions.Dispose();
                Player?.Dispose();
            }

            public void Stop()
            {
                Player?.StopPlayback();
            }

            public void SetMasterClockOffset(Milliseconds masterClockOffset)
            {
                MasterClockOffset = masterClockOffset;
            }

            public void Pause()
            {
                Player?.Pause();
            }

            public void Resume()
            {
                Player?.Resume();
            }

            /// <summary>
            /// True when this instance is eligible for sustain-through-hold:
            /// the event isn't configured to loop, and a player is currently
            /// playing. A looping event is treated as stoppable (the loop is
            /// what makes it infinite).
            /// </summary>
            public bool SustainsThroughHold
            {
                get
                {
                    // Checked before the player so that a looping or detached event is never
                    // sustained, whatever its playback state.
                    if (Parent == null || Parent.loop != 1) return false;
                    if (Player == null) return false;
                    return Player.PlaybackActive.Value == PlayerStatuses.Playing;
                }
            }

            /// <summary>
            /// Stops playback following a hold: fades out over the specified
            /// duration if one is given (and is longer than the minimum fade),
            /// otherwise stops at completion.
            /// </summary>
            public void StopSustained(Milliseconds? fadeOutDuration)
            {
                if (Player == null) return;
                // A null duration lifts to a false comparison, so it falls to the else branch and
                // the sound plays to its end, as does any duration not above the minimum.
                if (fadeOutDuration > Consts.MinimumFadeDuration)
                {
                    Player.FadeOut(fadeOutDuration.Value);
                }
                else
                {
                    Player.StopAtCompletion();
                }
            }
        }
    }

    
}
