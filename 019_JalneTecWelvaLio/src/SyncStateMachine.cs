/*
 * Keeps an integer state counter that only moves up and lets threads wait for it to move away from
 * a given value. A caller registers a handle for the state it last saw. IncState then sets every
 * registered handle and pulses the lock, and disposing a handle removes it from the list. All
 * access to the counter and the list goes through one lock.
 */
namespace JalneTec.WelvaLio;

public class SyncStateMachine
{
    private readonly object lockObject = new();
    private int state;
    private readonly string name;
    private readonly List<StateWaitHandle> waiterEvents = [];

    public SyncStateMachine(string name, int initialState = 0)
    {
        this.name = name;
        this.state = initialState;
    }

    public StateWaitHandle RegisterStateChangeWaitHandle(int expectedState)
    {
        lock (lockObject)
        {
            // The handle starts signalled if the state has already left expectedState, so a caller
            // that registers late still sees the change; for example, state 3 with expected 2
            // gives a set handle.
            var h = new StateWaitHandle(state != expectedState, s =>
            {
                lock (lockObject)
                {
                    waiterEvents.Remove(s);
                }
            });
            waiterEvents.Add(h);
            // More than 10000 listed handles throws, because each one stays listed until it is
            // disposed.
            if (waiterEvents.Count > 10000) throw new InvalidOperationException($"Too many waiter events registered in SyncStateMachine '{name}'. Possible leak?");
            return h;
        }
    }

    private void SignalWaiters()
    {
        // Monitor locks are reentrant, so taking this lock again from inside IncState is allowed.
        lock (lockObject)
        {
            foreach (var waiterEvent in waiterEvents)
            {
                waiterEvent.Set();
            }
        }
    }

    public int IncState()
    {
        lock (lockObject)
        {
            state = state + 1;
            var newState = state;
            SignalWaiters();
            Monitor.PulseAll(lockObject);
            return newState;
        }
    }

    public int CurrentState
    {
        get
        {
            lock (lockObject)
            {
                return state;
            }
        }
    }

    public class StateWaitHandle : IDisposable
    {
        private AutoResetEvent? autoResetEvent;
        private readonly Action<StateWaitHandle> disposeAction;
        private readonly object lockObject = new();


        public StateWaitHandle(bool initial, Action<StateWaitHandle> disposeAction)
        {
            autoResetEvent = new(initial);
            this.disposeAction = disposeAction;
        }

        public WaitHandle WaitHandle => autoResetEvent!;

        public void Dispose()
        {
            lock (lockObject)
            {
                autoResetEvent!.Dispose();
                autoResetEvent = null;
            }
            // The list removal takes the machine lock only after this handle's lock is released,
            // so this path never holds both locks, while SignalWaiters holds the machine lock and
            // then the handle lock.
            disposeAction(this);
        }

        internal void Set()
        {
            lock (lockObject)
            {
                // After Dispose the event is null, so a late signal does nothing.
                autoResetEvent?.Set();
            }
        }
    }
}
