using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Checks whether a monitored device is available, by one check method.
/// </summary>
public interface IDeviceChecker
{
    MonitoredDeviceCheckMethods Method { get; }
    Task<DeviceCheckResult> CheckAsync(MonitoredDeviceInfo device, CancellationToken cancellationToken = default);
}
