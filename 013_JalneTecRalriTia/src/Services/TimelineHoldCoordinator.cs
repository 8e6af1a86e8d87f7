/*
 * Coordinates per-timeline holds. Callers prepare release codes and engage holds. Releases come
 * from Release or ReleaseUnnamed calls, from trigger edges, or from an armed timeout. On each path
 * the per-timeline TimelineHoldState decides whether a release happened. Only then is the timeout
 * cancelled, the port operation manager told to release with the configured fade and loop option,
 * and the chase service notified. Playback status events reset the state when a timeline starts or
 * its tracked instance ends, and they subscribe to the running instance's loop events. All three
 * dictionaries are keyed by timeline id, and states are created on demand and never removed here.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Server-local hold controller for timelines. Owns one <see cref="TimelineHoldState"/> per timeline id.
/// </summary>
public class TimelineHoldCoordinator : ITimelineHoldCoordinator, IDisposable
{
    private readonly ILogger<TimelineHoldCoordinator> log;
    private readonly PortOperationManager portOperationManager;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// States are created only by PrepareTimeline and EngageHold; every other entry point returns
    /// early when no state exists for the id.
    /// </summary>
    private readonly ConcurrentDictionary<int, TimelineHoldState> states = new();
    /// <summary>
    /// Records which player instance (EngineId) is tracked for each timeline, with its loop
    /// subscription, so end events from replaced instances can be ignored.
    /// </summary>
    private readonly ConcurrentDictionary<int, (int InstanceId, IDisposable Subscription)> instanceSubscriptions = new();
    /// <summary>
    /// Holds at most one pending timeout per timeline; CancelTimeout both cancels and disposes the
    /// removed source.
    /// </summary>
    private readonly ConcurrentDictionary<int, CancellationTokenSource> timeoutCancellations = new();
    private readonly IDisposable playbackSubscription;

    public TimelineHoldCoordinator(
        ILogger<TimelineHoldCoordinator> log,
        PortOperationManager portOperationManager,
        IServiceProvider serviceProvider)
    {
        this.log = log;
        this.portOperationManager = portOperationManager;
        this.serviceProvider = serviceProvider;

        // Subscribed for the coordinator's lifetime and disposed in Dispose; events for timelines
        // with no state yet are dropped in OnPlaybackStatus.
        this.playbackSubscription = this.portOperationManager.TimelinePlaybackActive.Subscribe(value =>
            this.OnPlaybackStatus(value));
    }

    /// <inheritdoc />
    public void PrepareTimeline(int timelineId, IEnumerable<string> releaseTriggerCodes)
    {
        // Creating the state here means a Release arriving before EngageHold finds a state it can
        // latch into.
        var state = this.states.GetOrAdd(timelineId, _ => new TimelineHoldState());
        state.PrepareReleaseCodes(releaseTriggerCodes);
    }

    /// <inheritdoc />
    public void EngageHold(int timelineId, TimelineHoldConfig config)
    {
        var state = this.states.GetOrAdd(timelineId, _ => new TimelineHoldState());
        var result = state.EngageHold(config);

        // If release was already latched, hold and release straight away.
        if (result == TimelineHoldState.EngageResults.PassThrough)
        {
            this.log.LogInformation("Hold on timeline {TimelineId} passed through (release latched earlier)", timelineId);
            // The hold is issued and released at once; in this path no timeout is armed and the
            // chase service is not told of a hold.
            this.portOperationManager.HoldTimeline(timelineId);
            this.portOperationManager.ReleaseTimelineHold(
                timelineId,
                GetReleaseFade(config),
                config.CompleteLoopOnRelease);
            return;
        }

        this.log.LogInformation("Hold engaged on timeline {TimelineId} (release trigger: {ReleaseTriggerCode}, timeout: {TimeoutMS} ms)",
            timelineId, config.ReleaseTriggerCode ?? "none", config.TimeoutMS);

        // The hold goes out first, then the chase notification, then the timeout; ArmTimeout
        // replaces any earlier timeout for this id.
        this.portOperationManager.HoldTimeline(timelineId);
        this.NotifyChaseHold(timelineId, true);
        this.ArmTimeout(timelineId, state, config);
    }

    /// <inheritdoc />
    public bool Release(int timelineId)
    {
        if (!this.states.TryGetValue(timelineId, out var state))
        {
            return false;
        }

        // The config comes back from the state and is only dereferenced on a Released result.
        var result = state.Release(out var config);
        if (result == TimelineHoldState.ReleaseResults.Released)
        {
            this.log.LogInformation("Hold released on timeline {TimelineId}", timelineId);
            this.CancelTimeout(timelineId);
            this.portOperationManager.ReleaseTimelineHold(
                timelineId,
                GetReleaseFade(config!),
                config!.CompleteLoopOnRelease);
            this.NotifyChaseHold(timelineId, false);
            return true;
        }

        // False covers a latched release and any other non-Released result alike.
        this.log.LogDebug("Release latched for timeline {TimelineId} (not holding yet)", timelineId);
        return false;
    }

    /// <inheritdoc />
    public bool ReleaseUnnamed(int timelineId)
    {
        if (!this.states.TryGetValue(timelineId, out var state))
        {
            return false;
        }

        // Same release path as Release, but the state applies its unnamed-hold rules.
        var result = state.ReleaseUnnamed(out var config);
        if (result == TimelineHoldState.ReleaseResults.Released)
        {
            this.log.LogInformation("Hold released on timeline {TimelineId}", timelineId);
            this.CancelTimeout(timelineId);
            this.portOperationManager.ReleaseTimelineHold(
                timelineId,
                GetReleaseFade(config!),
                config!.CompleteLoopOnRelease);
            this.NotifyChaseHold(timelineId, false);
            return true;
        }

        this.log.LogDebug("Release latched for timeline {TimelineId} (no unnamed hold active)", timelineId);
        return false;
    }

    /// <inheritdoc />
    public bool IsHolding(int timelineId) =>
        this.states.TryGetValue(timelineId, out var state)
        && state.IsHolding
        && this.portOperationManager.IsTimelineHolding(timelineId);

    /// <inheritdoc />
    public bool IsHoldingUnnamed(int timelineId) =>
        this.states.TryGetValue(timelineId, out var state)
        && state.IsHoldingUnnamed
        && this.portOperationManager.IsTimelineHolding(timelineId);

    /// <inheritdoc />
    public void OnTriggerEdge(string triggerCode, bool isRising)
    {
        // Blank or whitespace codes are dropped before any state is consulted.
        if (string.IsNullOrWhiteSpace(triggerCode))
        {
            return;
        }

        // Every known timeline's state sees the edge, so one trigger can release holds on several
        // timelines; the state decides which edge direction counts.
        foreach (var (timelineId, state) in this.states)
        {
            var result = state.OnTriggerEdge(triggerCode, isRising, out var config);
            if (result == TimelineHoldState.ReleaseResults.Released)
            {
                this.log.LogInformation("Hold released on timeline {TimelineId} by trigger {TriggerCode}",
                    timelineId, triggerCode);
                this.CancelTimeout(timelineId);
                this.portOperationManager.ReleaseTimelineHold(
                    timelineId,
                    GetReleaseFade(config!),
                    config!.CompleteLoopOnRelease);
                this.NotifyChaseHold(timelineId, false);
            }
        }
    }

    public void Dispose()
    {
        this.playbackSubscription.Dispose();

        // Removing entries while enumerating a ConcurrentDictionary is allowed; TryRemove ensures
        // each subscription is disposed only once.
        foreach (var (timelineId, subscription) in this.instanceSubscriptions)
        {
            if (this.instanceSubscriptions.TryRemove(timelineId, out var removed))
            {
                removed.Subscription.Dispose();
            }
        }

        // Each cancelled delay makes its pending timeout task return without releasing.
        foreach (var (timelineId, cancellation) in this.timeoutCancellations)
        {
            this.CancelTimeout(timelineId);
        }

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A missing, zero or negative fade gives null. For example, 500 gives a 500 ms fade, and 0
    /// gives null.
    /// </summary>
    private static Milliseconds? GetReleaseFade(TimelineHoldConfig config) =>
        config.ReleaseFadeMS is > 0
            ? Milliseconds.FromMS(config.ReleaseFadeMS.Value)
            : null;

    private void OnPlaybackStatus((int EngineId, int? TimelineId, PlayerStatuses Status) value)
    {
        // Events without a timeline id, or for timelines with no state, change nothing.
        if (!value.TimelineId.HasValue)
        {
            return;
        }

        var timelineId = value.TimelineId.Value;
        if (!this.states.TryGetValue(timelineId, out var state))
        {
            return;
        }

        switch (value.Status)
        {
            case PlayerStatuses.Running:
                // A new run clears the hold state and timeout, then tracks this EngineId's loop
                // events.
                state.ResetForNewInstance();
                this.CancelTimeout(timelineId);
                // TimelineId is stable across restarts of the same definition, but EngineId is unique
                // per player instance, so only the tracked instance may clear the state when it ends.
                this.ReplaceInstanceSubscription(timelineId, value.EngineId, state);
                break;
            // For example, instance 7 starts, then instance 8 starts for the same timeline and
            // replaces the tracking. A later Stopped event from instance 7 fails the id check and
            // is ignored.
            case PlayerStatuses.Completed:
            case PlayerStatuses.Stopped:
            case PlayerStatuses.Cancelled:
                // Only the tracked instance may reset; an end from an instance already replaced by
                // a newer start is ignored.
                if (this.instanceSubscriptions.TryGetValue(timelineId, out var current)
                    && current.InstanceId == value.EngineId)
                {
                    state.ResetForNewInstance();
                    this.CancelTimeout(timelineId);
                    if (this.instanceSubscriptions.TryRemove(timelineId, out var removed))
                    {
                        removed.Subscription.Dispose();
                    }
                }
                break;
        }
    }

    private void ReplaceInstanceSubscription(int timelineId, int timelineInstanceId, TimelineHoldState state)
    {
        try
        {
            // The new subscription is built before the old one is removed. If this throws, the
            // previous entry stays in place and the error is only logged at debug level.
            var loopSubscription = this.portOperationManager.GetTimelineDataOperator(timelineInstanceId)
                .Where(x => x.data == TriggerDataOperations.Loop)
                .Subscribe(_ => state.OnLoopAround());

            if (this.instanceSubscriptions.TryRemove(timelineId, out var existing))
            {
                existing.Subscription.Dispose();
            }

            // The indexer overwrites any entry added between the TryRemove and this line.
            this.instanceSubscriptions[timelineId] = (timelineInstanceId, loopSubscription);
        }
        catch (Exception ex)
        {
            this.log.LogDebug(ex, "Could not subscribe to timeline instance {TimelineInstanceId}: {Message}",
                timelineInstanceId, ex.Message);
        }
    }

    private void ArmTimeout(int timelineId, TimelineHoldState state, TimelineHoldConfig config)
    {
        // A null or non-positive timeout arms nothing; for example, 3000 waits three seconds
        // before the release check.
        if (config.TimeoutMS is not > 0)
        {
            return;
        }

        this.CancelTimeout(timelineId);

        var cts = new CancellationTokenSource();
        // Stored before the task starts so that a later CancelTimeout reaches this source.
        this.timeoutCancellations[timelineId] = cts;

        _ = Task.Run(async () =>
        {
            try
            {
                // CancelTimeout makes the delay throw OperationCanceledException, and the task
                // exits without releasing.
                await Task.Delay(TimeSpan.FromMilliseconds(config.TimeoutMS.Value), cts.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            // Only a Released result from the state leads to the port release and chase
            // notification; the config is the one captured at engage time.
            if (state.ReleaseIfActive(config!) == TimelineHoldState.ReleaseResults.Released)
            {
                this.log.LogInformation("Hold timeout after {TimeoutMS} ms, releasing timeline {TimelineId}",
                    config.TimeoutMS, timelineId);
                this.portOperationManager.ReleaseTimelineHold(
                    timelineId,
                    GetReleaseFade(config),
                    config.CompleteLoopOnRelease);
                this.NotifyChaseHold(timelineId, false);
            }
        });
    }

    private void CancelTimeout(int timelineId)
    {
        if (this.timeoutCancellations.TryRemove(timelineId, out var cts))
        {
            cts.Cancel();
            cts.Dispose();
        }
    }

    private void NotifyChaseHold(int timelineId, bool engaged)
    {
        // The chase service is resolved on each call and is optional; when it is not registered,
        // nothing is notified.
        var chase = this.serviceProvider.GetService<ITimecodeChaseService>();
        if (chase is null)
        {
            return;
        }

        if (engaged)
        {
            chase.NotifyHoldEngaged(timelineId);
        }
        else
        {
            chase.NotifyHoldReleased(timelineId);
        }
    }
}
