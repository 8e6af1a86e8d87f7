/*
 * Keeps a bindable list of peripheral devices for a status page, grouped under headers in
 * alphabetical order with each header's devices sorted by name and then description. On a
 * satellite the list is rebuilt from the Main Unit's device monitor entries merged with devices
 * detected here. Otherwise it comes from the local monitor's detected and monitored devices:
 * detection events insert or update single devices, and a full pass marks monitored devices as
 * Monitored or Offline. A ten-second timer repeats whichever refresh applies, and Dispose stops
 * the timer and the detection subscription.
 */
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class PeripheralViewModel : BaseViewModel, IItemSelector
{
    /// <summary>
    /// Resolved with GetService, so it is null when no monitor is registered; every use checks for
    /// that, and a non-satellite page then lists nothing.
    /// </summary>
    private readonly IDeviceMonitorService? deviceMonitorService;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Read once here, so Start and every tick keep the mode that was configured when the view
    /// model was created.
    /// </summary>
    private readonly bool runsAsSatellite;
    /// <summary>
    /// Only set on the non-satellite path, and released by Stop.
    /// </summary>
    private IDisposable? deviceDetectedSubscription;
    /// <summary>
    /// A DispatcherTimer raises Tick on the UI thread, so the cache refresh on a tick changes the
    /// bound list there directly.
    /// </summary>
    private readonly DispatcherTimer refreshTimer = new();

    public PeripheralViewModel(ILogger<PeripheralViewModel> logger,
                               IScheduler scheduler,
                               IIoManager ioManager,
                               IMyNavigator navigator,
                               IConfigManager configManager,
                               PortOperationManager portOperationManager,
                               IStorageManager storageManager,
                               ISessionManager sessionManager,
                               IMenuFocusManager menuFocusManager,
                               IMenuManager menuManager,
                               IAudioManager audioManager,
                               IOutputManager outputManager,
                               IServiceProvider serviceProvider) : base(
        logger,
        scheduler,
        ioManager,
        configManager,
        portOperationManager,
        sessionManager,
        storageManager,
        menuFocusManager,
        menuManager,
        outputManager,
        navigator)
    {
        deviceMonitorService = serviceProvider.GetService<IDeviceMonitorService>();
        this.serviceProvider = serviceProvider;
        runsAsSatellite = configManager.RunsAsSatellite;

        BackCommand = new AsyncRelayCommand(async () =>
        {
            await this.navigator.NavigateBackOrHomeAsync(this);
        });

        AboutItems = new ObservableCollection<object>();
        refreshTimer.Interval = TimeSpan.FromSeconds(10);
        refreshTimer.Tick += OnRefreshTimerTick;

        Start();
        log.LogInformation("PeripheralViewModel created");
    }

    /// <summary>
    /// Returns at once if the timer already runs, so a second call does not add another detection
    /// subscription.
    /// </summary>
    private void Start()
    {
        if (refreshTimer.IsEnabled)
        {
            return;
        }

        if (runsAsSatellite)
        {
            // A satellite shows the Main Unit's device status, the same one the Main Unit displays.
            _ = RefreshFromMainUnitAsync();
            if (deviceMonitorService is not null)
            {
                // The forced scan and the refresh after it run off the calling thread, so the
                // first refresh above shows the Main Unit's entries without waiting for the scan.
                _ = Task.Run(async () =>
                {
                    await deviceMonitorService.ForceScanAsync(CancellationToken.None);
                    await RefreshFromMainUnitAsync();
                });
            }
            refreshTimer.Start();
            return;
        }

        if (deviceMonitorService is not null)
        {
            // Each detection arrives on the scheduler and is then applied through
            // InsertOrUpdateDevice, which schedules it once more.
            this.deviceDetectedSubscription = deviceMonitorService.DeviceDetected
                .ObserveOn(this.scheduler)
                .Subscribe(device => InsertOrUpdateDevice(device));
        }

        // Fills the list from what the monitor already knows; the forced scan below reports its
        // devices through the subscription.
        RefreshFromCache();

        if (deviceMonitorService is not null)
        {
            deviceMonitorService.ForceScanAsync(CancellationToken.None);
        }

        refreshTimer.Start();
    }

    private void Stop()
    {
        refreshTimer.Stop();
        deviceDetectedSubscription?.Dispose();
        deviceDetectedSubscription = null;
    }

    /// <summary>
    /// Repeats the same refresh that Start chose, based on whether the view model runs as a
    /// satellite.
    /// </summary>
    private void OnRefreshTimerTick(object? sender, object e)
    {
        if (runsAsSatellite)
        {
            _ = RefreshFromMainUnitAsync();
            return;
        }
        RefreshFromCache();
    }

    /// <summary>
    /// Loads the Main Unit's device status for a satellite, and adds the devices attached to this device.
    /// </summary>
    private async Task RefreshFromMainUnitAsync()
    {
        // Starts empty so that when the call fails, the local devices are still listed and
        // ApplyEntries removes all of the Main Unit's devices.
        IList<DeviceMonitorEntry> mainUnit = new List<DeviceMonitorEntry>();
        try
        {
            mainUnit = await serviceProvider.GetRequiredService<IServerOperations>().ListDeviceMonitorEntries();
        }
        catch (Exception e)
        {
            log.LogDebug(e, "Could not read the Main Unit's device monitor: {Message}", e.Message);
        }

        // An empty array stands in when there is no local monitor, so only the Main Unit's entries
        // are applied.
        var entries = DeviceMonitorEntries.WithLocalDevices(mainUnit, deviceMonitorService?.DetectedDevices ?? []);
        // The list is changed through the scheduler, the same one that applies detections, because
        // the await above may have continued on another thread.
        scheduler.Schedule(() => ApplyEntries(entries));
    }

    /// <summary>
    /// Applies device status entries to the status list.
    /// </summary>
    private void ApplyEntries(IList<DeviceMonitorEntry> entries)
    {
        // Devices are matched by InternalId; labels and statuses may change between refreshes, but
        // ids identify the rows.
        var desired = entries.Select(x => x.InternalId).ToHashSet();

        // Remove devices that are no longer part of the status.
        for (int i = AboutItems.Count - 1; i >= 0; i--)
        {
            // Walking from the end lets RemoveAt run without shifting items that are still to be
            // checked; headers are left for RemoveEmptyHeaders.
            if (AboutItems[i] is AboutItem item && !desired.Contains(item.InternalId))
            {
                AboutItems.RemoveAt(i);
            }
        }

        foreach (var entry in entries)
        {
            // ApplyInsertOrUpdate takes no status, so the row is found again by id afterwards and
            // its status indicator is set separately.
            ApplyInsertOrUpdate(entry.Header, entry.Name, entry.Description, entry.InternalId);
            var index = FindDeviceIndex(entry.InternalId);
            if (index >= 0 && AboutItems[index] is AboutItem item)
            {
                item.StatusIndicator = entry.StatusIndicator;
            }
        }

        RemoveEmptyHeaders();
    }

    private void RefreshFromCache()
    {
        if (deviceMonitorService is null)
        {
            return;
        }

        // Detected devices are the ones present now, and monitored devices are the ones configured
        // to be watched, which may be null.
        var detectedDevices = deviceMonitorService.DetectedDevices;
        var monitoredDevices = deviceMonitorService.MonitoredDevices;

        HashSet<string> detectedKeys = new();
        foreach (var device in detectedDevices)
        {
            detectedKeys.Add(device.Key);
            InsertOrUpdateDevice(device);
        }

        HashSet<string> monitoredKeys = new();
        if (monitoredDevices is not null)
        {
            foreach (var monitored in monitoredDevices)
            {
                monitoredKeys.Add(monitored.DeviceKey);
            }
        }

        // A row stays while its id is detected or monitored, so a monitored device that disappears
        // is kept and shown as offline.
        for (int i = AboutItems.Count - 1; i >= 0; i--)
        {
            if (AboutItems[i] is not AboutItem item)
            {
                continue;
            }

            if (!detectedKeys.Contains(item.InternalId) && !monitoredKeys.Contains(item.InternalId))
            {
                AboutItems.RemoveAt(i);
            }
        }

        // Monitored and detected gives "Monitored", monitored but not detected gives "Offline",
        // and detected only clears the indicator.
        foreach (var item in AboutItems.OfType<AboutItem>())
        {
            if (monitoredKeys.Contains(item.InternalId))
            {
                item.StatusIndicator = detectedKeys.Contains(item.InternalId) ? "Monitored" : "Offline";
            }
            else
            {
                item.StatusIndicator = null;
            }
        }

        // Without a monitored list there are no offline rows to add.
        if (monitoredDevices is null)
        {
            RemoveEmptyHeaders();
            return;
        }

        foreach (var monitored in monitoredDevices)
        {
            // Disabled entries add nothing, and a detected one was already placed by
            // InsertOrUpdateDevice above.
            if (!monitored.Enabled || detectedKeys.Contains(monitored.DeviceKey))
            {
                continue;
            }

            var deviceTypeText = monitored.DeviceType.Humanize();
            // An offline device that is already listed keeps its row, whose status was set to
            // Offline in the loop above.
            if (FindDeviceIndex(monitored.DeviceKey) >= 0)
            {
                continue;
            }

            // The suffix becomes the row's value: an Offline status shows " [OFFLINE]", and any
            // other status shows " [Unknown]".
            var offlineStatusText = monitored.Status == PeripheralDeviceStatuses.Offline
                ? " [OFFLINE]"
                : " [Unknown]";

            var offlineDevice = new AboutItem(monitored.Name, offlineStatusText, monitored.DeviceKey)
            {
                StatusIndicator = "Offline"
            };

            // The header may be inserted here, which shifts later rows, so the device position is
            // searched only afterwards.
            var headerIndex = GetOrCreateHeaderIndex(deviceTypeText);
            var insertIndex = FindDeviceInsertionIndex(headerIndex, offlineDevice);
            AboutItems.Insert(insertIndex, offlineDevice);
        }

        RemoveEmptyHeaders();
    }

    private int FindDeviceIndex(string key)
    {
        for (int i = 0; i < AboutItems.Count; i++)
        {
            if (AboutItems[i] is AboutItem item && item.InternalId == key)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Orders by name and then by description, both ignoring case, so "dmx" and "DMX" rows are
    /// ordered by their descriptions.
    /// </summary>
    private static int CompareDeviceItems(AboutItem left, AboutItem right)
    {
        var keyComparison = string.Compare(left.Key, right.Key, StringComparison.OrdinalIgnoreCase);
        if (keyComparison != 0)
        {
            return keyComparison;
        }

        return string.Compare(left.Value, right.Value, StringComparison.OrdinalIgnoreCase);
    }

    private int FindHeaderIndex(string headerText)
    {
        for (int i = 0; i < AboutItems.Count; i++)
        {
            if (AboutItems[i] is AboutHeaderItem header
                && string.Equals(header.Text, headerText, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the position of the first header that sorts after the new text, or the end. With
    /// headers Audio and Midi, a new Dmx header goes where Midi stands, so it follows the devices
    /// of Audio.
    /// </summary>
    private int FindHeaderInsertionIndex(string headerText)
    {
        for (int i = 0; i < AboutItems.Count; i++)
        {
            if (AboutItems[i] is AboutHeaderItem header
                && string.Compare(headerText, header.Text, StringComparison.OrdinalIgnoreCase) < 0)
            {
                return i;
            }
        }

        return AboutItems.Count;
    }

    private int GetOrCreateHeaderIndex(string headerText)
    {
        var index = FindHeaderIndex(headerText);
        if (index >= 0)
        {
            return index;
        }

        var insertIndex = FindHeaderInsertionIndex(headerText);
        AboutItems.Insert(insertIndex, new AboutHeaderItem(headerText));
        return insertIndex;
    }

    /// <summary>
    /// Scans from just after the header to the first row that sorts at or after the device,
    /// stopping at the next header or the end of the list.
    /// </summary>
    private int FindDeviceInsertionIndex(int headerIndex, AboutItem device)
    {
        var insertIndex = headerIndex + 1;

        for (; insertIndex < AboutItems.Count; insertIndex++)
        {
            if (AboutItems[insertIndex] is AboutHeaderItem)
            {
                break;
            }

            if (AboutItems[insertIndex] is AboutItem existing
                && CompareDeviceItems(device, existing) <= 0)
            {
                break;
            }
        }

        return insertIndex;
    }

    private void InsertOrUpdateDevice(PeripheralDevice device)
    {
        scheduler.Schedule(() => ApplyInsertOrUpdateDevice(device));
    }

    private void ApplyInsertOrUpdateDevice(PeripheralDevice device)
    {
        ApplyInsertOrUpdate(device.Type.Humanize(), device.UniqueId, device.Description, device.Key);
    }

    private void ApplyInsertOrUpdate(string headerText, string name, string value, string internalId)
    {
        // Used only for comparisons when the row already exists; it is inserted only when the id
        // is new.
        var newDevice = new AboutItem(name, value, internalId);

        var deviceIndex = FindDeviceIndex(internalId);
        if (deviceIndex >= 0)
        {
            if (AboutItems[deviceIndex] is not AboutItem existingDevice)
            {
                return;
            }

            existingDevice.Key = name;
            existingDevice.Value = value;
            existingDevice.InternalId = internalId;

            // The nearest header above the row is the group it belongs to now.
            var oldHeaderIndex = -1;
            for (int i = deviceIndex - 1; i >= 0; i--)
            {
                if (AboutItems[i] is AboutHeaderItem)
                {
                    oldHeaderIndex = i;
                    break;
                }
            }

            var targetHeaderIndex = FindHeaderIndex(headerText);
            if (targetHeaderIndex < 0)
            {
                var headerInsertIndex = FindHeaderInsertionIndex(headerText);
                AboutItems.Insert(headerInsertIndex, new AboutHeaderItem(headerText));
                // A header inserted at or above the row pushes it down by one; for example, with
                // the row at 5 and the header inserted at 3, the row is now at 6.
                if (headerInsertIndex <= deviceIndex)
                {
                    deviceIndex++;
                }

                targetHeaderIndex = headerInsertIndex;
            }

            var targetInsertIndex = targetHeaderIndex + 1;
            while (targetInsertIndex < AboutItems.Count)
            {
                if (AboutItems[targetInsertIndex] is AboutHeaderItem)
                {
                    break;
                }

                if (AboutItems[targetInsertIndex] is AboutItem item)
                {
                    // The row's own entry is stepped over so that it is not compared with itself.
                    if (item.InternalId == internalId)
                    {
                        targetInsertIndex++;
                        continue;
                    }

                    if (CompareDeviceItems(newDevice, item) <= 0)
                    {
                        break;
                    }
                }

                targetInsertIndex++;
            }

            // Move removes the row before it inserts it, so a target below the row lands one place
            // higher; for example, moving from 2 to slot 6 ends at index 5.
            var moveToIndex = targetInsertIndex > deviceIndex ? targetInsertIndex - 1 : targetInsertIndex;
            if (moveToIndex != deviceIndex)
            {
                AboutItems.Move(deviceIndex, moveToIndex);
            }

            // Only a change of group can leave the old header without rows.
            if (oldHeaderIndex >= 0 && oldHeaderIndex != targetHeaderIndex)
            {
                RemoveEmptyHeaders();
            }

            return;
        }

        var headerIndex = GetOrCreateHeaderIndex(headerText);
        var insertIndex = FindDeviceInsertionIndex(headerIndex, newDevice);
        AboutItems.Insert(insertIndex, newDevice);
    }

    /// <summary>
    /// A header is empty when the next row after it is another header or the end of the list; for
    /// example, in Audio, Dmx, device, the Audio header is removed.
    /// </summary>
    private void RemoveEmptyHeaders()
    {
        for (int i = AboutItems.Count - 1; i >= 0; i--)
        {
            if (AboutItems[i] is not AboutHeaderItem)
            {
                continue;
            }

            bool hasItems = false;
            for (int j = i + 1; j < AboutItems.Count; j++)
            {
                if (AboutItems[j] is AboutHeaderItem)
                {
                    break;
                }

                if (AboutItems[j] is AboutItem)
                {
                    hasItems = true;
                    break;
                }
            }

            if (!hasItems)
            {
                AboutItems.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Stop halts the timer and releases the detection subscription.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Stop();
    }

    /// <summary>
    /// Holds AboutHeaderItem and AboutItem objects in a single sequence, and each device belongs to
    /// the nearest header above it.
    /// </summary>
    public ObservableCollection<object> AboutItems { get; }
    public string ProductName => configManager.ProductName;

    /// <summary>
    /// A short press and a long press both leave the page.
    /// </summary>
    public Task SelectorPressedShort(DependencyObject focusItem)
    {
        BackCommand.Execute(null);
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        BackCommand.Execute(null);
        return Task.CompletedTask;
    }
}
