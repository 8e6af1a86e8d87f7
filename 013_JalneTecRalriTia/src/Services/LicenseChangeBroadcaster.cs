/*
 * Subscribes to the config manager's license-activation notifications while the host runs and, on
 * each one, sends every connected SignalR client the current basic-license flag under the
 * LicenseChanged name. StartAsync sets up the subscription and StopAsync disposes it.
 */
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Pushes live license updates to browsers over the general <see cref="ConnectionHub"/>.
/// </summary>
public class LicenseChangeBroadcaster : IHostedService
{
    public const string SignalRName = "LicenseChanged";

    private readonly ILogger log;
    private readonly IConfigManager configManager;
    private readonly IHubContext<ConnectionHub> hubContext;
    private IDisposable? subscription;

    public LicenseChangeBroadcaster(ILogger<LicenseChangeBroadcaster> logger, IConfigManager configManager,
        IHubContext<ConnectionHub> hubContext)
    {
        log = logger;
        this.configManager = configManager;
        this.hubContext = hubContext;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // The notified value is ignored and the send is fire-and-forget, so the subscriber never
        // waits on the network.
        subscription = configManager.LicenseActivated.Subscribe(activated => _ = BroadcastAsync());
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        subscription?.Dispose();
        // Clearing the field makes a repeated StopAsync call do nothing.
        subscription = null;
        return Task.CompletedTask;
    }

    private async Task BroadcastAsync()
    {
        try
        {
            // The payload reads IsBasicLicense at send time rather than using the notified value.
            await hubContext.Clients.All.SendAsync(SignalRName, new Models.SingleValue<bool>(configManager.IsBasicLicense));
        }
        catch (Exception ex)
        {
            // Failures are only logged, because no caller awaits this task.
            log.LogWarning(ex, "Failed to broadcast the license change: {Message}", ex.Message);
        }
    }
}
