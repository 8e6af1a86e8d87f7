namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Shared clock that all players align to.
    /// </summary>
    public interface IMasterClock
    {

        /// <summary>
        /// Stop timer thread and mark component as disposable
        /// </summary>
        void Stop();

        // total controlled time
        // this is discrete time and jumps in periodMS steps
        Milliseconds GetClockMS(Milliseconds periodMS);

        /// <summary>
        /// forceTrigger lets the waiter be released early when the function returns true.
        /// </summary>
        ITimerWaiter GetTimerWaiter(string name, ManualResetEvent startTriggerEvent, IHighAccuracyTimer timer, Func<bool>? forceTrigger = null);

        IThreadSynchronizer GetEventWaiter(string name);
    }
}
