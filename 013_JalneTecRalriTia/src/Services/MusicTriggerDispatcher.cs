using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Dispatches the Music input triggers against the music-signal manager's state and event streams.
    /// Subscribes to <c>States</c> and <c>Events</c> on the first <see cref="Add"/>, runs each binding's
    /// <see cref="MusicTriggerEdgeDetector"/> and fires the matching <c>TriggerInstance</c>'s action on
    /// an edge. The current state is also pushed onto the instance's received-data subject for display.
    /// </summary>
    /// <remarks>
    /// A rebuild calls <see cref="Clear"/>, then <see cref="Add"/> for each trigger, then
    /// <see cref="CompleteRebuild"/>: matching bindings from before the rebuild keep their detector,
    /// held actions of bindings that were not carried over are released, and the audio trigger demand
    /// is set by whether any binding is left.
    /// </remarks>
    public sealed class MusicTriggerDispatcher : IDisposable
    {
        private readonly ILogger log;
        private readonly IMusicSignalManager musicSignalManager;
        private readonly IAudioTriggerManager audioTriggerManager;
        private IDisposable? statesSubscription;
        private IDisposable? eventsSubscription;

        /// <summary>
        /// Guards <see cref="bindings"/> changes, <see cref="previous"/> and the subscription handles.
        /// </summary>
        private readonly object sync = new();

        /// <summary>Volatile and replaced rather than changed, so the subject threads can read the list without locking.</summary>
        private volatile List<Binding> bindings = [];
        private List<Binding> previous = [];

        private static readonly TimeSpan DisplayInterval = TimeSpan.FromSeconds(1);

        public MusicTriggerDispatcher(ILogger<MusicTriggerDispatcher> logger, IMusicSignalManager musicSignalManager, IAudioTriggerManager audioTriggerManager)
        {
            log = logger;
            this.musicSignalManager = musicSignalManager;
            this.audioTriggerManager = audioTriggerManager;
        }

        /// <summary>Number of bindings currently tracked.</summary>
        public int Count
        {
            get { lock (sync) return bindings.Count; }
        }

        /// <summary>
        /// Starts remembering the bindings running now, so a following rebuild's matching bindings can
        /// keep their detector (and the action running because of it).
        /// </summary>
        public void Clear()
        {
            lock (sync)
            {
                // Appending rather than replacing keeps bindings remembered by an earlier Clear
                // that had no CompleteRebuild yet, so their held actions are still released later.
                previous = [..previous, ..bindings];
                // A new list is assigned instead of clearing the old one, so a subject thread
                // already looping over the old list is not disturbed.
                bindings = [];
            }
        }

        /// <summary>
        /// Starts one trigger: resolves its condition and subscribes to the music signals if not yet done.
        /// A trigger without a valid condition is not started.
        /// A binding from the trigger's previous run that matches (same id and condition; for a held
        /// binding also the same release action) is carried over and keeps its current state.
        /// </summary>
        public bool Add(InputTrigger trigger, TriggerInstance instance)
        {
            var condition = MusicTriggerCondition.FromTrigger(trigger);
            if (condition == null)
            {
                log.LogWarning("Input trigger '{Name}' ({Id}) has no valid music condition ({Address} {Target}); not started", trigger.Name, trigger.InputTriggerId, trigger.Address, trigger.StartPayload);
                return false;
            }

            lock (sync)
            {
                // A held binding is carried over only when the new action releases the same way,
                // so the pending Stop still matches what was started; a binding that is not held
                // needs only the same id and condition.
                var carried = previous.FirstOrDefault(x => x.Trigger.InputTriggerId == trigger.InputTriggerId && x.Detector.Condition == condition && (!x.IsHeld || (trigger.Action?.ReleasesSameAs(x.Trigger.Action) ?? false)));
                if (carried != null)
                {
                    // Removing it from the remembered list keeps CompleteRebuild from releasing an
                    // action that is still running under the new binding.
                    previous.Remove(carried);
                    // The queue is carried too, so a Stop from the new binding runs after any
                    // action still queued by the old one.
                    bindings = [..bindings, new Binding(trigger, instance, carried.Detector) { Queue = carried.Queue }];
                }
                else
                {
                    bindings = [..bindings, new Binding(trigger, instance, new MusicTriggerEdgeDetector(condition))];
                }
            }
            // Called outside the lock around the list change; it takes the lock itself, and
            // Monitor locks are re-entrant anyway.
            EnsureSubscriptions();
            return true;
        }

        /// <summary>
        /// Releases the held actions of the remembered bindings that were not carried over, then sets
        /// the music trigger demand by whether any binding is running.
        /// </summary>
        public void CompleteRebuild()
        {
            List<Binding> stopped;
            lock (sync)
            {
                // The list is swapped out under the lock and released outside it, so the action
                // dispatch does not run while other threads wait on sync.
                stopped = previous;
                previous = [];
            }

            foreach (var binding in stopped.Where(x => x.IsHeld))
            {
                log.LogDebug("Music trigger '{Name}' ({Id}) was removed or changed while holding its action; releasing it", binding.Trigger.Name, binding.Trigger.InputTriggerId);
                Dispatch(binding, MusicTriggerEdgeDetector.EdgeResults.Stop);
            }

            // Count takes the lock again, so it reflects any Add made after the swap above.
            audioTriggerManager.SetTriggerDemand(Count > 0);
        }

        /// <summary>
        /// Subscribes to <c>States</c>/<c>Events</c> unless already subscribed.
        /// </summary>
        private void EnsureSubscriptions()
        {
            lock (sync)
            {
                statesSubscription ??= musicSignalManager.States.Subscribe(OnState);
                eventsSubscription ??= musicSignalManager.Events.Subscribe(OnEvent);
            }
        }

        /// <summary>
        /// Runs every binding's detector on a music state and dispatches any edge.
        /// </summary>
        internal void OnState(MusicState state)
        {
            // Reads the volatile field once; a rebuild during the loop affects only the next
            // state.
            foreach (var binding in bindings)
            {
                var edge = binding.Detector.OnState(state);
                Dispatch(binding, edge);

                // Push the current state only on an edge, a change of the triggered level or once
                // per display interval, to cut UI traffic.
                if (edge != MusicTriggerEdgeDetector.EdgeResults.None || binding.Detector.IsTriggered != binding.LastDisplayTriggered || state.Timestamp - binding.LastDisplay >= DisplayInterval)
                {
                    binding.LastDisplay = state.Timestamp;
                    binding.LastDisplayTriggered = binding.Detector.IsTriggered;
                    binding.Instance.InjectReceivedData.OnNext((binding.Detector.IsTriggered, DescribeState(state)));
                }
            }
        }

        /// <summary>
        /// Runs every binding's detector on a music event and dispatches any edge.
        /// </summary>
        internal void OnEvent(MusicEvent ev)
        {
            foreach (var binding in bindings)
            {
                var edge = binding.Detector.OnEvent(ev);
                if (edge != MusicTriggerEdgeDetector.EdgeResults.None)
                {
                    Dispatch(binding, edge);

                    // A pulse shows as triggered too.
                    binding.Instance.InjectReceivedData.OnNext((binding.Detector.IsTriggered || edge == MusicTriggerEdgeDetector.EdgeResults.Pulse, ev.Kind.Humanize()));
                }
            }
        }

        /// <summary>
        /// Fires the binding's action on an edge, serialized per binding; a Pulse runs start and stop
        /// as one unit.
        /// </summary>
        private void Dispatch(Binding binding, MusicTriggerEdgeDetector.EdgeResults edge)
        {
            if (edge == MusicTriggerEdgeDetector.EdgeResults.None)
                return;

            log.LogDebug("Music trigger '{Name}' ({Id}): {Edge} on {Condition}", binding.Trigger.Name, binding.Trigger.InputTriggerId, edge, binding.Detector.Condition.DescriptionText);
            var instance = binding.Instance;
            // Pulse and any other non-None edge run start then stop inside one queued task, so no
            // other action of the binding can run between them.
            Func<Task> work = edge switch
            {
                MusicTriggerEdgeDetector.EdgeResults.Start => () => instance.Action(instance.Id, true),
                MusicTriggerEdgeDetector.EdgeResults.Stop => () => instance.Action(instance.Id, false),
                _ => async () =>
                {
                    await instance.Action(instance.Id, true);
                    await instance.Action(instance.Id, false);
                }
            };

            // Locking the binding makes reading and replacing Queue one step when states and
            // events arrive on different threads.
            lock (binding)
            {
                // Each action waits for the previous one to finish, whether it succeeded or
                // failed, so Start and Stop of a binding never run out of order.
                binding.Queue = binding.Queue.ContinueWith(async _ =>
                {
                    // The exception is caught here so a faulted task never breaks the chain or
                    // goes unobserved.
                    try { await work(); }
                    catch (Exception ex) { log.LogWarning(ex, "Music trigger '{Name}' ({Id}) action failed", binding.Trigger.Name, binding.Trigger.InputTriggerId); }
                }, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// Human-readable "State, Band, NN%" one-liner for a music state.
        /// </summary>
        private static string DescribeState(MusicState state)
            => $"{MusicTriggerCondition.StateName(state.State)}, {state.EnergyBand.Humanize()}, {state.Activity * 100.0:0}%";

        public void Dispose()
        {
            lock (sync)
            {
                statesSubscription?.Dispose();
                statesSubscription = null;
                eventsSubscription?.Dispose();
                eventsSubscription = null;
                // The subscriptions are disposed first, so no new callbacks arrive; nothing held
                // is released here.
                bindings = [];
            }
        }

        /// <summary>
        /// One trigger binding: its trigger, instance and detector.
        /// <see cref="Queue"/> serializes this binding's actions.
        /// <see cref="LastDisplay"/> paces the state display.
        /// </summary>
        private sealed class Binding
        {
            public Binding(InputTrigger trigger, TriggerInstance instance, MusicTriggerEdgeDetector detector)
            {
                Trigger = trigger;
                Instance = instance;
                Detector = detector;
                Queue = Task.CompletedTask;
                LastDisplay = DateTimeOffset.MinValue;
            }

            public InputTrigger Trigger { get; }
            public TriggerInstance Instance { get; }
            public MusicTriggerEdgeDetector Detector { get; }
            public bool IsHeld => Detector.IsTriggered;
            public Task Queue { get; set; }
            public DateTimeOffset LastDisplay { get; set; }

            /// <summary>
            /// Triggered level last displayed; a change of it is pushed regardless of pacing.
            /// </summary>
            public bool LastDisplayTriggered { get; set; }
        }
    }
}
