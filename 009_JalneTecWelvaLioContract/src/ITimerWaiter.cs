namespace JalneTec.WelvaLio.Contract
{
    public interface ITimerWaiter : IThreadSynchronizer
    {
        /// <summary>
        /// Make the calling thread wait until specified timestamp
        /// </summary>
        /// <param name="nextTimestamp">Target timestamp</param>
        void WaitUntilTimestamp(Milliseconds nextTimestamp);

        /// <summary>
        /// Make the calling thread wait until next timer tick but guarantee a renewed wait when the timer tick caller actually gets the CPU (not instantaneous)
        /// </summary>
        /// <param name="nextTimestamp">Next timer tick timestamp (required to run-off the main waiter if the timer ticks are too close due to drifting)</param>
        void WaitForNextTick(Milliseconds nextTimestamp);

        /// <summary>
        /// Marks the waiter as started so waits begin from this point.
        /// </summary>
        void SetStarted();

        /// <summary>
        /// Holds the timer until UnfreezeTimer is called.
        /// </summary>
        void FreezeTimer();

        void UnfreezeTimer();
    }
}
