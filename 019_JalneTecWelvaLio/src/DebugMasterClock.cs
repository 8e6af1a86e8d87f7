/*
 * Test clock whose time moves only when the driving TimerWaiter advances it, once every registered
 * waiter is parked. Waiters come from GetTimerWaiter or GetEventWaiter and join the waiters list
 * guarded by lockObject. Every waiter state change bumps the shared stateMachine counter, and
 * blocked threads watch that counter to know when to re-read all states. A waiter blocks through
 * WaitUntilTimestamp, WaitUntilAnyEvent or WaitOne and leaves the group through Dispose. HoldClock
 * lets a producer pin time until its holds are disposed.
 */
using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace JalneTec.WelvaLio;

/// <summary>
/// Detereministic clock for tests
/// </summary>
public class DebugMasterClock : IMasterClock
{
    /// <summary>
    /// Simulated time. Only AdvanceDebugClock changes it; GetClockMS reads it.
    /// </summary>
    private Milliseconds clockMS;
    /// <summary>
    /// The single waiter allowed to advance the clock. GetTimerWaiter sets it at most once, to the
    /// first matching timer waiter.
    /// </summary>
    private BaseWaiter? firstTimerWaiter;
    private readonly int advancePerTickMS;
    /// <summary>
    /// When null, the first timer waiter of any name becomes the driver; otherwise only a waiter
    /// with exactly this name can be.
    /// </summary>
    private readonly string? clockDriverName;
    /// <summary>
    /// After Stop, AdvanceDebugClock does nothing, so time stays frozen while waiters keep cycling.
    /// </summary>
    private bool running = true;
    /// <summary>
    /// Counts open holds. holdReleased is set exactly when this is zero, and it starts set.
    /// </summary>
    private int holdCount;
    private readonly object holdLock = new();
    private readonly ManualResetEvent holdReleased = new(true);

    public DebugMasterClock(int advancePerTickMS = 25, string? clockDriverName = "StreamScheduler")
    {
        this.advancePerTickMS = advancePerTickMS;
        this.clockDriverName = clockDriverName;
        stateMachine = new("DebugMasterClock", 0);
    }

    /// <summary>
    /// A null period uses advancePerTickMS, which defaults to 25 ms per tick.
    /// </summary>
    public void AdvanceDebugClock(double? periodMS = null)
    {
        if (!running) return;
        clockMS += Milliseconds.FromMS(periodMS ?? advancePerTickMS);
    }

    public void Stop() => running = false;

    /// <summary>
    /// Holds nest. Only the first one resets holdReleased, and each returned object releases one
    /// count. With two holds open, disposing one leaves the clock held.
    /// </summary>
    public IDisposable HoldClock()
    {
        lock (holdLock)
        {
            if (holdCount++ == 0)
                holdReleased.Reset();
        }
        return new ClockHold(this);
    }

    private void ReleaseHold()
    {
        lock (holdLock)
        {
            if (--holdCount == 0)
                holdReleased.Set();
        }
    }

    private sealed class ClockHold : IDisposable
    {
        private DebugMasterClock? parent;
        public ClockHold(DebugMasterClock parent) => this.parent = parent;
        /// <summary>
        /// Exchanging parent with null makes a second Dispose of the same hold a no-op, so a hold
        /// is never released twice.
        /// </summary>
        public void Dispose() => Interlocked.Exchange(ref parent, null)?.ReleaseHold();
    }

    /// <summary>
    /// Rounds the clock down to a multiple of periodMS. At 60 ms with a 25 ms period, 60/25 = 2.4
    /// floors to 2, giving 50 ms.
    /// </summary>
    public Milliseconds GetClockMS(Milliseconds periodMS) => (clockMS / periodMS).Floor() * periodMS;

    /// <summary>
    /// Synchronizes waiters into lockstep at timer ticks.
    /// The clock driving timer waiter only advances the clock once every waiter is waiting,
    /// no other waiter is due or processing, no timer is frozen and no hold is active.
    /// </summary>
    /// <param name="caller"></param>
    protected void SynchronizeWaiters(BaseWaiter caller)
    {
        _ = stateMachine.CurrentState;

        while (true)
        {
            List<BaseWaiter> localWaiters;
            int waitersStateMachineState;
            // The list and the counter are read under one lock, so a later comparison with
            // CurrentState detects any change made after this snapshot.
            lock (lockObject)
            {
                localWaiters = waiters.ToList();
                waitersStateMachineState = stateMachine.CurrentState;
            }

            var anychanged = false;

            // state flow chart: check for 1 or more blocked sampling waiters, before caller
            foreach (var waiter in localWaiters.Where(x => x != firstTimerWaiter && x.State != States.Disposed))
            {
                // Only the first due, Waiting non-driver waiter in list order may proceed. If that
                // is the caller it returns to process; otherwise the caller falls through and
                // waits.
                if (waiter.IsDue() && waiter.State == States.Waiting)
                {
                    anychanged = true;
                    if (waiter != caller)
                        break;
                    return;
                }
            }

            // If any state changed since the snapshot, nothing below runs and the loop takes a
            // fresh snapshot.
            if (waitersStateMachineState == stateMachine.CurrentState)
            {
                // Only the driver advances time, and only when no other waiter was found due.
                // While any waiter is PendingStart or Processing, the all-waiting check below
                // fails.
                if (!anychanged && caller == firstTimerWaiter)
                {
                    // if group member was not timer, we can advance

                    if (localWaiters.All(x => x.State == States.Waiting || x.State == States.SubWaiting))
                    {
                        // Blocks until every timer waiter is unfrozen. Each handle is set while
                        // that waiter's freezeCount is zero.
                        var activeWaitHandles = localWaiters
                            .OfType<TimerWaiter>()
                            .Select(x => x.FreezeDoneWaitHandle)
                            .ToArray();

                        // WaitHandle.WaitAll throws on an empty array, hence the length check.
                        if (activeWaitHandles.Length > 0)
                            WaitHandle.WaitAll(activeWaitHandles);

                        // A sub-waiter whose manual event is already set has not resumed yet. The
                        // driver waits up to IdleRecheckMS for a state change, then starts over.
                        if (localWaiters.Any(x => x != caller && x.HasPendingWakeUp()))
                        {
                            // there are waiters signaled but not released in the semaphore yet
                            using (var stateWatcher = stateMachine.RegisterStateChangeWaitHandle(waitersStateMachineState))
                                caller.WaitUntilChange(stateWatcher.WaitHandle, IdleRecheckMS);
                            continue;
                        }

                        // If the driver itself is due, it returns only once no other waiter is due
                        // or processing. Otherwise it loops, letting those waiters run first at
                        // the current time.
                        if (caller.IsDue())
                        {
                            if (localWaiters.Any(x => x != caller && x.IsDue()))
                                continue;

                            if (localWaiters.Any(x => x != caller && x.State == States.Processing))
                                continue;

                            return;
                        }

                        // Checks the hold without blocking. A blocking wait happens only when a
                        // hold is active.
                        if (!holdReleased.WaitOne(0))
                        {
                            // a producer is anchoring the clock.  Wait until the
                            // hold is released, then recheck before advancing.
                            holdReleased.WaitOne();
                            continue;  // re-read all states; hold may have been re-acquired
                        }

                        // Bumping the counter after advancing wakes threads sleeping in
                        // WaitUntilChange, so they re-check IsDue against the new time.
                        AdvanceDebugClock();
                        stateMachine.IncState();
                        continue;
                    }
                }

                // With several waiters, the caller sleeps in IdleRecheckMS slices until the
                // counter moves or it becomes due, then re-snapshots. Otherwise a single wait
                // round is taken, and a due caller leaves the outer loop and returns.
                if (firstTimerWaiter?.State != States.PendingStart && localWaiters.Count > 1)
                {
                    // wait for a state change, then re-read all states
                    while (waitersStateMachineState == stateMachine.CurrentState)
                    {
                        if (caller.IsDue())
                            break;
                        using (var stateWatcher = stateMachine.RegisterStateChangeWaitHandle(waitersStateMachineState))
                            caller.WaitUntilChange(stateWatcher.WaitHandle, IdleRecheckMS);
                    }
                }
                else
                {
                    if (caller.IsDue())
                        break;
                    using (var stateWatcher = stateMachine.RegisterStateChangeWaitHandle(waitersStateMachineState))
                        caller.WaitUntilChange(stateWatcher.WaitHandle, IdleRecheckMS);
                }
            }
        }
    }

    /// <summary>
    /// Event-based waiter. Every state change goes through SetState, which bumps the parent's
    /// counter.
    /// </summary>
    public class BaseWaiter : IThreadSynchronizer, IDisposable
    {
        protected readonly DebugMasterClock parent;
        protected readonly string name;

        protected readonly object lockObject = new();
        protected List<WaitHandle> waitEvents = [];
        protected bool started;
        /// <summary>
        /// Starts as PendingStart, the enum's zero value. Volatile so the clock thread can read it
        /// without taking lockObject.
        /// </summary>
        private volatile States state;
        private volatile int ownerThreadId;

        public BaseWaiter(DebugMasterClock parent, string name)
        {
            this.parent = parent;
            this.name = name;
        }

        protected void SetState(States newState)
        {
            state = newState;
            parent.stateMachine.IncState();
        }

        public string Name => name;

        public bool HasStarted => started;

        /// <summary>
        /// Polling with a zero timeout consumes a semaphore or auto-reset signal. A probe from any
        /// thread other than ownerThreadId, which WaitUntilAnyEvent records, puts the signal back.
        /// </summary>
        public virtual bool IsDue()
        {
            if (State == States.PendingStart)
                return false;
            if (State == States.Processing)
                return false;
            WaitHandle[] _waitEvents;
            lock (lockObject)
                _waitEvents = waitEvents.ToArray();
            // While SubWaiting, the handle added by WaitOne belongs to the thread blocked on it,
            // so it is not probed here.
            if (State != States.SubWaiting && _waitEvents.Length > 0)
            {
                var index = WaitHandle.WaitAny(_waitEvents, 0);
                if (index != WaitHandle.WaitTimeout)
                {
                    // Only the owning thread keeps the signal; a probe from another thread restores it.
                    if (Environment.CurrentManagedThreadId != ownerThreadId)
                        Resignal(_waitEvents[index]);
                    return true;
                }
            }
            return false;
        }

        // SubWaiting with a ManualResetEvent already signaled means a previous
        // player just released its semaphore but hasn't re-entered WaitAny yet.
        // Advancing now would run the next action's frame against stale DMX output.
        public bool HasPendingWakeUp()
        {
            // Only ManualResetEvent handles are tested, because WaitOne(0) on them does not
            // consume the signal.
            if (State != States.SubWaiting)
                return false;
            WaitHandle[] _waitEvents;
            lock (lockObject)
                _waitEvents = waitEvents.ToArray();
            foreach (var we in _waitEvents)
                if (we is ManualResetEvent && we.WaitOne(0))
                    return true;
            return false;
        }

        /// <summary>
        /// This removes synchronizing the caller 
        /// </summary>
        public void Dispose()
        {
            // The waiter is removed before the counter bump, so the re-snapshot triggered by
            // SetState no longer includes it.
            parent.RemoveWaiter(this);
            SetState(States.Disposed);
        }

        public States State => state;

        /// <summary>
        /// Waits on the handle while registered as sub-waiting, so the clock
        /// does not wait for this waiter to become due.
        /// </summary>
        /// <param name="waitHandle">Handle to wait on</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <returns>True if the handle was signaled</returns>
        public bool WaitOne(WaitHandle waitHandle, int timeout)
        {
            // SubWaiting passes the clock's all-waiting check, so time can advance while this
            // thread blocks. Processing afterwards fails that check until the thread waits again.
            lock (lockObject)
            {
                waitEvents.Add(waitHandle);
                SetState(States.SubWaiting);
            }

            try
            {
                return waitHandle.WaitOne(timeout);
            }
            finally
            {
                lock (lockObject)
                {
                    waitEvents.Remove(waitHandle);
                    SetState(States.Processing);
                }
            }
        }

        /// <summary>
        /// Waits until any of the events is signaled, in lockstep with the clock.
        /// </summary>
        /// <param name="waitEvents"></param>
        public void WaitUntilAnyEvent(params WaitHandle[] waitEvents)
        {
            // Records the calling thread as the owner whose IsDue probes keep consumed signals.
            lock (lockObject)
            {
                this.waitEvents.AddRange(waitEvents);
                ownerThreadId = Environment.CurrentManagedThreadId;
                SetState(States.Waiting);
            }
            started = true;

            try
            {
                // only synchronize with the clock if no event is signaled yet
                if (!IsDue())
                    parent.SynchronizeWaiters(this);
            }
            finally
            {
                lock (lockObject)
                {
                    // Removes only the handles passed to this call, leaving any other entries in
                    // the list in place.
                    this.waitEvents.RemoveAll(we => waitEvents.Contains(we));
                    SetState(States.Processing);
                }
            }
        }

        /// <summary>
        /// extraWH goes last in the list. Only a signal on one of this waiter's own handles is
        /// restored; a timeout or an extraWH wake restores nothing.
        /// </summary>
        public void WaitUntilChange(WaitHandle extraWH, int timeoutMS = -1)
        {
            var waitList = new List<WaitHandle>();
            lock (lockObject)
                waitList.AddRange(waitEvents);
            waitList.Add(extraWH);
            // Callers re-read all state after waking, whether signaled or timed out; a consumed
            // signal of this waiter's own handles is restored for that re-read.
            var index = WaitHandle.WaitAny(waitList.ToArray(), timeoutMS);
            if (index != WaitHandle.WaitTimeout && index < waitList.Count - 1)
                Resignal(waitList[index]);
        }

        /// <summary>
        /// A semaphore gets its count back through Release and an auto-reset event is set again.
        /// Manual-reset events are skipped because waiting does not clear them.
        /// </summary>
        private static void Resignal(WaitHandle waitHandle)
        {
            if (waitHandle is Semaphore semaphore)
                semaphore.Release();
            else if (waitHandle is EventWaitHandle eventWaitHandle && waitHandle is not ManualResetEvent)
                eventWaitHandle.Set();
        }
    }

    public enum States
    {
        PendingStart,
        Waiting,
        Due,
        Processing,
        Disposed,
        SubWaiting, // whether WatiAny() tracked or not
    }

    public class TimerWaiter : BaseWaiter, ITimerWaiter
    {
        private readonly Func<bool>? forceTrigger;
        private readonly ManualResetEvent startTriggerEvent;

        internal TimerWaiter(DebugMasterClock parent, string name, ManualResetEvent startTriggerEvent, Func<bool>? forceTrigger = null)
            : base(parent, name)
        {
            this.forceTrigger = forceTrigger;
            this.startTriggerEvent = startTriggerEvent;
        }

        /// <summary>
        /// Checks in order: a signaled event, the forceTrigger callback, then whether
        /// whole-millisecond time has reached nextTimestamp. With nextTimestamp 50, a clock at 50
        /// makes it due.
        /// </summary>
        public override bool IsDue()
        {
            if (base.IsDue()) return true;
            if (State == States.PendingStart)
                return false;
            if (State != States.SubWaiting && forceTrigger?.Invoke() == true)
                return true;
            if (State != States.SubWaiting && parent.GetClockMS(Milliseconds.One) >= nextTimestamp) return true;
            return false;
        }

        public WaitHandle FreezeDoneWaitHandle => freezeDoneEvent;

        /// <summary>
        /// The first call blocks on startTriggerEvent until the waiter leaves PendingStart.
        /// </summary>
        public void WaitUntilTimestamp(Milliseconds nextTimestamp)
        {
            if (State == States.PendingStart)
                startTriggerEvent.WaitOne();
            SetState(States.Waiting);
            started = true;

            try
            {
                this.nextTimestamp = nextTimestamp;
                parent.SynchronizeWaiters(this);
            }
            finally
            {
                SetState(States.Processing);
            }
        }

        public void WaitForNextTick(Milliseconds nextTimestamp)
            => WaitUntilTimestamp(nextTimestamp);

        public void SetStarted()
        {
            started = true;
        }

        /// <summary>
        /// Freezes nest. Only the first resets freezeDoneEvent, and the last UnfreezeTimer sets it,
        /// which releases the driver's WaitAll.
        /// </summary>
        public void FreezeTimer()
        {
            if (Interlocked.Increment(ref freezeCount) == 1)
                freezeDoneEvent.Reset();
        }

        public void UnfreezeTimer()
        {
            if (Interlocked.Decrement(ref freezeCount) == 0)
                freezeDoneEvent.Set();
        }

        private Milliseconds nextTimestamp;
        private readonly ManualResetEvent freezeDoneEvent = new(true);
        private int freezeCount;
    }

    /// <summary>
    /// Registers the waiter under lockObject, so SynchronizeWaiters snapshots include it
    /// immediately.
    /// </summary>
    public ITimerWaiter GetTimerWaiter(string name, ManualResetEvent startTriggerEvent, IHighAccuracyTimer timer, Func<bool>? forceTrigger = null)
    {
        var newWaiter = new TimerWaiter(this, name, startTriggerEvent, forceTrigger);
        lock (lockObject)
        {
            waiters.Add(newWaiter);
            if (clockDriverName == null || name == clockDriverName)
            {
                if (firstTimerWaiter == null)
                    firstTimerWaiter = newWaiter;
            }
        }
        return newWaiter;
    }

    private void RemoveWaiter(BaseWaiter waiter)
    {
        lock (lockObject)
            waiters.Remove(waiter);
    }

    /// <summary>
    /// Event waiters never become the driver; they only hold the clock back while not waiting.
    /// </summary>
    public IThreadSynchronizer GetEventWaiter(string name)
    {
        var newWaiter = new BaseWaiter(this, name);
        lock (lockObject)
            waiters.Add(newWaiter);
        return newWaiter;
    }

    protected readonly object lockObject = new();
    protected readonly List<BaseWaiter> waiters = [];
    protected readonly SyncStateMachine stateMachine;
    /// <summary>
    /// Upper bound on one sleep in WaitUntilChange, so waiters poll states even if no counter
    /// change arrives.
    /// </summary>
    private const int IdleRecheckMS = 1; // recheck interval while waiting for a state change
}
