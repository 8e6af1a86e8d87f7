using JalneTec.RalriTia;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;

using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Linq;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Forwards clock status to the SignalR "timecode" group at most every 250 ms, with live-state
/// changes sent at once.
/// </summary>
public class TimecodeBroadcaster : IHostedService
{
    private const Double MinSendIntervalMs = 250;

    private readonly ILogger log;
    private readonly ITimecodeClock clock;
    private readonly IHubContext<ConnectionHub> hubContext;
    private IDisposable? subscription;
    private Int64 lastSentTimestamp;
    private Boolean? lastSentLive;

    // Stream-level status changes independently of the clock status, so it has its own timer
    // plus change detection (see OnStreamsTick).
    private System.Threading.ITimer? streamsTimer;
    private Boolean streamsTimerRunning;
    private String? lastSentStreamsKey;
    private readonly Object streamsLock = new();

    public TimecodeBroadcaster(ILogger<TimecodeBroadcaster> logger, ITimecodeClock clock, IHubContext<ConnectionHub> hubContext)
    {
        this.log = logger;
        this.clock = clock;
        this.hubContext = hubContext;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        this.subscription = this.clock.Status.Subscribe(status =>
        {
            // Always send the first status and any live-state change immediately, so the UI's LIVE indicator
            // is crisp rather than waiting for the next rate-limit window.
            Boolean liveChanged = !this.lastSentLive.HasValue || this.lastSentLive.Value != status.IsLive;
            Int64 now = Stopwatch.GetTimestamp();
            // Converts ticks to ms; with lastSentTimestamp at 0, the first value is large and
            // passes the rate limit.
            Double elapsedMs = (now - this.lastSentTimestamp) * 1000.0 / Stopwatch.Frequency;

            // Stream-level state is refreshed by its own diff-checked tick regardless of whether
            // this particular status gets broadcast. See OnStreamsTick.
            this.StartStreamsTimer();

            // Status within 250 ms of the last send with an unchanged live state is dropped, not
            // queued.
            if (!liveChanged && elapsedMs < MinSendIntervalMs)
                return;

            this.lastSentTimestamp = now;
            this.lastSentLive = status.IsLive;
            // Fire-and-forget; Broadcast logs its own failures.
            this.Broadcast(status);
        });
        this.log.LogInformation("TimecodeBroadcaster started - forwarding status to SignalR group '{Group}'", "timecode");
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        this.subscription?.Dispose();
        this.subscription = null;
        // Same lock as StartStreamsTimer, so a late status cannot restart the timer once stopping
        // has begun.
        lock (this.streamsLock)
        {
            this.streamsTimer?.Dispose();
            this.streamsTimer = null;
            this.streamsTimerRunning = false;
        }
        return Task.CompletedTask;
    }

    private void StartStreamsTimer()
    {
        lock (this.streamsLock)
        {
            // A null subscription means stopped or not started, so no timer is created then.
            if (this.streamsTimerRunning || this.subscription == null)
                return;
            this.streamsTimerRunning = true;
            TimeSpan interval = TimeSpan.FromMilliseconds(MinSendIntervalMs);
            if (this.streamsTimer == null)
            {
                // Created disarmed and armed by Change below, so creation and restart share one
                // path.
                this.streamsTimer = TimeProvider.System.CreateTimer(_ => { OnStreamsTick(); }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
            // First tick at once, then every 250 ms.
            this.streamsTimer.Change(TimeSpan.Zero, interval);
        }
    }

    private void OnStreamsTick()
    {
        IReadOnlyList<TimecodeStreamStatusModel> streams = clock.GetStreams();

        // All streams disconnected — nothing further is going to change until the next connect (which
        // restarts this timer via the next status broadcast), so stop polling.
        if (streams.All(x => x.State == "DISCONNECTED"))
        {
            lock (this.streamsLock)
            {
                this.streamsTimerRunning = false;
                this.streamsTimer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
        }

        // String-concatenation + diff-check: only broadcast when the stream state has changed.
        String streamsKey = String.Join('|', streams.Select(x => $"{x.StreamId}:{x.State}:{x.Display}:{x.FpsLabel}:{x.Source}"));
        if (streamsKey == this.lastSentStreamsKey)
            return;
        this.lastSentStreamsKey = streamsKey;
        // Not awaited; the timer callback must not block, and failures are logged inside.
        _ = this.BroadcastStreams(streams);
    }

    private async Task BroadcastStreams(IReadOnlyList<TimecodeStreamStatusModel> streams)
    {
        try
        {
            await this.hubContext.Clients.Group("timecode-streams").SendAsync("TimecodeStreams", streams);
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Failed to broadcast timecode stream status");
        }
    }

    private async Task Broadcast(TimecodeStatusModel status)
    {
        try
        {
            await this.hubContext.Clients.Group("timecode").SendAsync("TimecodeStatus", status);
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Failed to broadcast timecode status");
        }
    }
}
