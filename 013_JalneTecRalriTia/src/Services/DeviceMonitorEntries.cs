using JalneTec.RalriTia.BusinessObject;
using Humanizer;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Builds the device monitor card's connected-devices list from detected devices and the
/// monitored-devices list.
/// </summary>
public static class DeviceMonitorEntries
{
    /// <summary>
    /// Description text shown for a detected device that is also in the monitored-devices list.
    /// </summary>
    public const string MonitoredStatus = "Monitored";

    /// <summary>
    /// Description text shown for a device that is known from the monitored-devices list but is
    /// not currently detected.
    /// </summary>
    public const string OfflineStatus = "Offline";

    /// <summary>
    /// Appended to a device's header when surfacing it on the Main Unit's card, so a
    /// locally-plugged-in device isn't confused with a remote one.
    /// </summary>
    public const string ThisUnitSuffix = " (this unit)";

    /// <summary>
    /// Builds the final list of entries. Detected devices always come first (de-duped by key);
    /// enabled monitored devices that were not already listed are appended last, also de-duped,
    /// and disabled monitored devices are skipped.
    /// </summary>
    public static IList<DeviceMonitorEntry> Build(
        IEnumerable<PeripheralDevice> detected,
        IEnumerable<MonitoredDeviceInfo> monitored)
    {
        var monitoredList = monitored.ToList();
        var monitoredKeys = monitoredList.Select(x => x.DeviceKey).ToHashSet();

        var result = new List<DeviceMonitorEntry>();
        var detectedKeys = new HashSet<string>();

        foreach (var device in detected)
        {
            // A device key seen twice keeps only its first detected entry.
            if (!detectedKeys.Add(device.Key)) continue;

            result.Add(new DeviceMonitorEntry(
                device.Key,
                device.Type.Humanize(),
                device.UniqueId,
                device.Description,
                monitoredKeys.Contains(device.Key) ? MonitoredStatus : null));
        }

        foreach (var info in monitoredList)
        {
            // Disabled monitored devices are never shown, even when they are offline.
            if (!info.Enabled) continue;
            // The same set records monitored keys, so a key that is already detected or listed is
            // added only once.
            if (!detectedKeys.Add(info.DeviceKey)) continue;

            result.Add(new DeviceMonitorEntry(info.DeviceKey,
                info.DeviceType.Humanize(),
                info.Name,
                info.Status == PeripheralDeviceStatuses.Offline ? " [OFFLINE]" : " [Unknown]",
                OfflineStatus));
        }

        return result;
    }

    /// <summary>
    /// Appends the Main Unit's own locally-connected devices to the Main Unit's own server card.
    /// Entries are namespaced with a "local:" prefix on their internal id and given a
    /// " (this unit)" suffix on their header so they can never collide with, or be confused with,
    /// a remote unit's devices.
    /// </summary>
    public static IList<DeviceMonitorEntry> WithLocalDevices(
        IEnumerable<DeviceMonitorEntry> mainUnit,
        IEnumerable<PeripheralDevice> localDetected)
    {
        var result = mainUnit.ToList();

        // With an empty monitored list every local device is listed with no status text.
        foreach (var entry in Build(localDetected, Array.Empty<MonitoredDeviceInfo>()))
        {
            // Only the id and header change; the key and the other fields stay as Build set them.
            result.Add(entry with
            {
                InternalId = "local:" + entry.InternalId,
                Header = entry.Header + ThisUnitSuffix
            });
        }

        return result;
    }
}
