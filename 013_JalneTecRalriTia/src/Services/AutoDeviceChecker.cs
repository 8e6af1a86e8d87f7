using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Automatic checking, for a device whose type names no check of its own: the device is handed
/// to the checker its connection and type call for. A USB device is checked by its presence, an
/// Art-Net node by an ArtPoll, and anything else by a ping.
/// </summary>
public class AutoDeviceChecker : IDeviceChecker
{
    private readonly IServiceProvider serviceProvider;

    public AutoDeviceChecker(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    public MonitoredDeviceCheckMethods Method => MonitoredDeviceCheckMethods.Auto;

    public Task<DeviceCheckResult> CheckAsync(MonitoredDeviceInfo device, CancellationToken cancellationToken = default)
    {
        var method = device.ConnectionType == PeripheralDeviceConnections.USB
            ? MonitoredDeviceCheckMethods.UsbPresence
            : device.DeviceType is PeripheralDeviceTypes.ArtNet or PeripheralDeviceTypes.Advatek
                or PeripheralDeviceTypes.AdvatekSP or PeripheralDeviceTypes.DMXking
                ? MonitoredDeviceCheckMethods.ArtNetPoll
                : MonitoredDeviceCheckMethods.Ping;
        // The other checkers are looked up when a check runs, since this checker is one of them.
        return serviceProvider.GetServices<IDeviceChecker>().First(c => c.Method == method).CheckAsync(device, cancellationToken);
    }
}
