using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Threading;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// USB presence checker that validates whether a Stream Deck is currently present,
/// whether a USB audio device path exists, or whether a serial port name is still
/// enumerated by the OS.
/// </summary>
public class UsbPresenceDeviceChecker : IDeviceChecker
{
    private readonly ILogger<UsbPresenceDeviceChecker> log;
    private readonly IControlSurfaceManager controlSurfaceManager;

    public UsbPresenceDeviceChecker(
        ILogger<UsbPresenceDeviceChecker> log,
        IControlSurfaceManager controlSurfaceManager)
    {
        this.log = log;
        this.controlSurfaceManager = controlSurfaceManager;
    }

    public MonitoredDeviceCheckMethods Method => MonitoredDeviceCheckMethods.UsbPresence;

    public Task<DeviceCheckResult> CheckAsync(
        MonitoredDeviceInfo device,
        CancellationToken cancellationToken = default)
    {
        // Any exception from a check becomes a failed result carrying its message instead of a
        // faulted task. The checks run synchronously, so each result is wrapped as already
        // completed.
        try
        {
            switch (device.DeviceType)
            {
                case PeripheralDeviceTypes.StreamDeck:
                    return Task.FromResult(CheckStreamDeck(device));

                case PeripheralDeviceTypes.UsbAudio:
                    return Task.FromResult(CheckUsbAudio(device));

                // Every type other than Stream Deck and USB audio is checked as a serial port.
                default:
                    return Task.FromResult(CheckSerialPort(device));
            }
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Error checking USB presence for {DeviceKey}", device.DeviceKey);
            return Task.FromResult(new DeviceCheckResult(false, $"USB check error: {ex.Message}"));
        }
    }

    /// <summary>
    /// Stream Deck presence check. First asks the control-surface manager whether the
    /// device is connected; otherwise falls back to a HID enumeration of Stream Decks.
    /// </summary>
    private DeviceCheckResult CheckStreamDeck(MonitoredDeviceInfo device)
    {
        // First, check whether the control-surface manager has it connected.
        if (controlSurfaceManager.IsAnyStreamDeckConnected(device.SerialNumber))
            return new DeviceCheckResult(true);

        // Otherwise enumerate the Stream Decks and match by key or serial number.
        try
        {
            // ToEnumerable iterates the scan synchronously. Any stops at the first match;
            // otherwise it waits for the scan to complete.
            var streamDecks = StreamDeckServer.ScanPeripheralDevices(log).ToEnumerable();
            // Matches by key, or by serial number ignoring case. With no configured serial only
            // the key can match, so a device reporting an empty serial is never matched on that.
            var found = streamDecks.Any(d => d.Key == device.DeviceKey ||
                (!string.IsNullOrEmpty(device.SerialNumber) &&
                 string.Equals(d.SerialNumber, device.SerialNumber, StringComparison.OrdinalIgnoreCase)));
            return found ? new DeviceCheckResult(true) : new DeviceCheckResult(false, "Stream Deck not detected");
        }
        catch (Exception ex)
        {
            // Enumeration failures are logged at Debug only and reported as not present.
            log.LogDebug(ex, "Stream Deck HID enumeration failed for {DeviceKey}", device.DeviceKey);
            return new DeviceCheckResult(false, "Stream Deck HID enumeration failed");
        }
    }

    /// <summary>
    /// Serial port presence check.
    /// </summary>
    private DeviceCheckResult CheckSerialPort(MonitoredDeviceInfo device)
    {
        // With no path configured there is nothing to compare, so the device is reported absent
        // rather than the check throwing.
        if (string.IsNullOrEmpty(device.DevicePath))
            return new DeviceCheckResult(false, "No device path configured");

        var activePorts = System.IO.Ports.SerialPort.GetPortNames();
        // Names are compared ignoring case, so "com3" matches "COM3".
        var found = activePorts.Any(p => string.Equals(p, device.DevicePath, StringComparison.OrdinalIgnoreCase));
        return found ? new DeviceCheckResult(true) : new DeviceCheckResult(false, $"Serial port {device.DevicePath} not found");
    }

    /// <summary>
    /// USB audio presence check.
    /// </summary>
    private DeviceCheckResult CheckUsbAudio(MonitoredDeviceInfo device)
    {
        if (string.IsNullOrEmpty(device.DevicePath))
            return new DeviceCheckResult(false, "No device path configured for audio device");

        // The path may name a file or a directory; either one existing counts as present.
        if (File.Exists(device.DevicePath) || Directory.Exists(device.DevicePath))
            return new DeviceCheckResult(true);

        return new DeviceCheckResult(false, $"Audio device path {device.DevicePath} not found");
    }
}
