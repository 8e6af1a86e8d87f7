/*
 * Pushes each statistics snapshot to the SignalR clients in the statistics group under the
 * DmxStatistics method. StartAsync subscribes to the snapshot stream and StopAsync disposes that
 * subscription, so snapshots arriving after stop are not sent.
 */
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Server-side consumer of <see cref="DmxStatisticsService.Snapshots"/>. Each tick is
/// broadcast into the <c>statistics</c> SignalR group.
/// </summary>
public class StatisticsBroadcaster : IHostedService
{
    private readonly ILogger log;
    private readonly DmxStatisticsService statistics;
    private readonly IHubContext<ConnectionHub> hubContext;
    private IDisposable? subscription;

    public StatisticsBroadcaster(ILogger<StatisticsBroadcaster> logger, DmxStatisticsService statistics,
        IHubContext<ConnectionHub> hubContext)
    {
        log = logger;
        this.statistics = statistics;
        this.hubContext = hubContext;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Broadcast is started without being awaited, so a slow send does not hold up the snapshot
        // source; its own catch keeps a failed send from going unobserved.
        subscription = statistics.Snapshots.Subscribe(snapshot => _ = Broadcast(snapshot));

        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        subscription?.Dispose();
        // Clearing the field makes a second StopAsync call a no-op.
        subscription = null;

        return Task.CompletedTask;
    }

    private async Task Broadcast(StatisticsResponse snapshot)
    {
        try
        {
            await hubContext.Clients.Group("statistics").SendAsync("DmxStatistics", snapshot);
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Failed to broadcast statistics: {Message}", ex.Message);
        }
    }
}
