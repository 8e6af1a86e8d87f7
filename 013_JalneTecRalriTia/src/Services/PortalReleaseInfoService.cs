using JalneTec.CloudApi;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The release information the device portal holds for this unit, fetched through the cloud
/// client and kept for a few minutes, so opening the update dialog repeatedly asks the portal
/// once. Concurrent callers share one fetch; a failed fetch is not kept.
/// </summary>
public class PortalReleaseInfoService
{
    private static readonly TimeSpan MaxAge = TimeSpan.FromMinutes(5);

    private readonly ILogger<PortalReleaseInfoService> log;
    private readonly WebServiceClient webServiceClient;
    private readonly SemaphoreSlim fetchLock = new(1, 1);
    private Snapshot? cached;

    public PortalReleaseInfoService(ILogger<PortalReleaseInfoService> log, WebServiceClient webServiceClient)
    {
        this.log = log;
        this.webServiceClient = webServiceClient;
    }

    /// <summary>The portal's answer and when it was fetched; Info is null when the portal has none for this unit.</summary>
    public sealed record Snapshot(DeviceReleaseInfoResponse? Info, DateTimeOffset FetchedAt);

    public async Task<Snapshot?> GetAsync(bool refresh = false, CancellationToken cancellationToken = default)
    {
        await fetchLock.WaitAsync(cancellationToken);
        try
        {
            if (!refresh && cached != null && DateTimeOffset.UtcNow - cached.FetchedAt < MaxAge)
                return cached;

            var info = await webServiceClient.GetReleaseInfo(cancellationToken);
            cached = new Snapshot(info, DateTimeOffset.UtcNow);
            log.LogDebug("Portal release info fetched: managed {Managed}, {Count} releases", info?.Managed, info?.AvailableReleases?.Count ?? 0);
            return cached;
        }
        finally
        {
            fetchLock.Release();
        }
    }
}
