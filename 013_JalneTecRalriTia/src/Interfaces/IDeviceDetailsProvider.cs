using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Reads the details of one family of devices; the handling provider of highest priority is used.
/// </summary>
public interface IDeviceDetailsProvider
{
    int Priority { get; }
    bool CanHandle(PeripheralDevice device);
    Task<DeviceDetailsModel> GetDetailsAsync(PeripheralDevice device, CancellationToken cancellationToken = default);
}
