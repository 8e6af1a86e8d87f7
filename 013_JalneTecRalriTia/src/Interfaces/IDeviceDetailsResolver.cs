using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Details of a detected device from the provider that handles it, cached per device key.
/// </summary>
public interface IDeviceDetailsResolver
{
    /// <summary>A cached entry younger than <paramref name="maxAge"/> is returned as is; null when the device is not detected.</summary>
    Task<DeviceDetailsModel?> GetAsync(string deviceKey, TimeSpan maxAge, CancellationToken cancellationToken = default);
    Task<DeviceDetailsModel?> RefreshAsync(string deviceKey, CancellationToken cancellationToken = default);
}
