using System.Reactive;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Service that scans for peripheral devices, emitting each discovery as an observable event.
/// </summary>
public interface IPeripheralDeviceScanner
{
    /// <summary>
    /// Scans all peripheral device types for available hardware.
    /// Returns an observable stream of discovered devices.
    /// </summary>
    /// <param name="cancellationToken">Optional cancellation token to stop scanning.</param>
    /// <returns>Observable stream of discovered peripheral devices.</returns>
    IObservable<PeripheralDevice> ScanDevices(CancellationToken cancellationToken = default);
} // interface IPeripheralDeviceScanner
