using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Watches the monitored devices and the devices found on the network, and evaluates their
/// monitored attributes.
/// </summary>
public interface IDeviceMonitorService
{
    IReadOnlyList<MonitoredDeviceInfo> MonitoredDevices { get; }
    IReadOnlyList<PeripheralDevice> DetectedDevices { get; }
    IReadOnlyList<MonitoredAttributeInfo> MonitoredAttributeRuntime { get; }

    /// <summary>Reloads the monitored devices from storage.</summary>
    Task ReloadAsync();
    Task CheckDeviceAsync(int monitoredDeviceId, CancellationToken cancellationToken = default);
    Task ForceScanAsync(CancellationToken cancellationToken = default);
    Task EvaluateAttributesAsync(string deviceKey, CancellationToken cancellationToken = default);
    Task EvaluateAttributesAsync(string deviceKey, JalneTec.RalriTia.WebModel.DeviceDetailsModel model, CancellationToken cancellationToken = default);
}
