/*
 * Tracks the runtime health of monitored peripheral devices and runs three background loops that
 * StartAsync launches on one shared cancellation token. The monitor loop checks each enabled
 * device with the IDeviceChecker whose Method matches its check method. The scan loop merges
 * devices streamed from storage into the detected list, follows Ethernet address moves,
 * force-checks rediscovered devices and evicts devices missed for several cycles. The attribute
 * loop evaluates enabled attributes against a resolved device details model. Every change is
 * pushed to Rx subjects and broadcast to all SignalR clients. The device lists and scan
 * bookkeeping are shared across loops under lockObject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public class DeviceMonitorService : IDeviceMonitorService, IDisposable
{
  /// <summary>
  /// Serves two thresholds: consecutive failed checks before a monitored device turns Disconnected,
  /// and consecutive missed scans before a detected device is evicted. With 3, a device that fails
  /// checks twice is only logged, and the third failure marks it Disconnected.
  /// </summary>
  private const int GraceFailureCount = 3;

  // Discovery runs on a fixed cadence while the detected set keeps changing.
  // After several stable cycles it drops to a relaxed cadence; any change
  // snaps it back to the normal cadence.
  private const int ScanIntervalSeconds = 30;
  /// <summary>
  /// 300 seconds between scans once the detected set has been stable.
  /// </summary>
  private const int SlowScanIntervalSeconds = 5 * 60;
  /// <summary>
  /// When stableScanCycles reaches 4, the scan loop waits 300 s instead of 30 s before the next
  /// cycle.
  /// </summary>
  private const int StableCyclesBeforeSlowdown = 4;

  private readonly ILogger<DeviceMonitorService> log;
  private readonly IDataManager dataManager;
  private readonly IEnumerable<IDeviceChecker> checkers;
  private readonly IHubContext<ConnectionHub> hubContext;
  private readonly IServiceProvider serviceProvider;

  // The attribute engine re-reads known devices on its own cadence, separate
  // from the discovery scans.
  private const int AttributeCycleSeconds = 15;
  /// <summary>
  /// Count of consecutive unchanged scan cycles. ForceScanAsync resets it to 0, and so does any
  /// cycle that sees a change.
  /// </summary>
  private int stableScanCycles;
  private Task? monitorLoop;
  private Task? scanLoop;
  private Task? attributeLoop;
  /// <summary>
  /// The four subjects are exposed through AsObservable, so subscribers can observe them but cannot
  /// push values into them.
  /// </summary>
  private readonly Subject<MonitoredDeviceInfo> deviceStatusChanged = new();
  private readonly Subject<MonitoredAttributeInfo> attributeStatusChanged = new();
  private readonly Subject<Unit> monitoredDevicesChanged = new();
  private readonly Subject<PeripheralDevice> deviceDetected = new();
  /// <summary>
  /// Guards devices, detectedDevices, missedCycleCount and lastScanSeenKeys, which the loops and
  /// the public members touch concurrently.
  /// </summary>
  private readonly object lockObject = new();
  private readonly CancellationTokenSource cts = new();
  /// <summary>
  /// ReloadAsync replaces this list wholesale, while checks mutate its MonitoredDeviceInfo
  /// instances in place. Readers therefore copy the list under the lock.
  /// </summary>
  private List<MonitoredDeviceInfo> devices = new();
  private List<PeripheralDevice> detectedDevices = new();
  /// <summary>
  /// Keyed by detected device Key; counts how many consecutive scans have missed that device. The
  /// entry is removed once the device is seen again or evicted.
  /// </summary>
  private readonly Dictionary<string, int> missedCycleCount = new();
  /// <summary>
  /// The -1 starting values guarantee that the first scan cycle's summary is logged.
  /// </summary>
  private int lastScanSeenCount = -1;
  private int lastScanTotalDetected = -1;
  /// <summary>
  /// The key set seen by the previous cycle, compared with the current cycle's set to decide
  /// stability.
  /// </summary>
  private HashSet<string> lastScanSeenKeys = new();
  /// <summary>
  /// Last evaluated attribute per MonitoredAttributeId. Its Status is the "previous" value used to
  /// detect attribute status changes.
  /// </summary>
  private readonly ConcurrentDictionary<int, MonitoredAttributeInfo> attributeRuntime = new();

  public DeviceMonitorService(
    ILogger<DeviceMonitorService> log,
    IDataManager dataManager,
    IEnumerable<IDeviceChecker> checkers,
    IHubContext<ConnectionHub> hubContext,
    IServiceProvider serviceProvider)
  {
    this.log = log;
    this.dataManager = dataManager;
    this.checkers = checkers;
    this.hubContext = hubContext;
    this.serviceProvider = serviceProvider;
  }

  public IReadOnlyList<MonitoredDeviceInfo> MonitoredDevices
  {
    get
    {
      lock (lockObject)
      {
        // The list is copied under the lock, so callers get a stable snapshot, but the items are
        // the same live instances that checks update.
        return devices.ToList().AsReadOnly();
      }
    }
  }

  public IReadOnlyList<PeripheralDevice> DetectedDevices
  {
    get
    {
      lock (lockObject)
      {
        return detectedDevices.ToList().AsReadOnly();
      }
    }
  }

  public IObservable<MonitoredDeviceInfo> DeviceStatusChanged => deviceStatusChanged.AsObservable();

  public IObservable<MonitoredAttributeInfo> AttributeStatusChanged => attributeStatusChanged.AsObservable();

  public IObservable<Unit> MonitoredDevicesChanged => monitoredDevicesChanged.AsObservable();
  public IObservable<PeripheralDevice> DeviceDetected => deviceDetected.AsObservable();

  /// <summary>
  /// No lock is used here: ConcurrentDictionary.Values returns a snapshot collection.
  /// </summary>
  public IReadOnlyList<MonitoredAttributeInfo> MonitoredAttributeRuntime => attributeRuntime.Values.ToList().AsReadOnly();

  /// <summary>
  /// Devices are reloaded before the loops start so the first cycles see the stored list. The loop
  /// tasks are not awaited and run until Dispose cancels cts.
  /// </summary>
  public async Task StartAsync()
  {
    await ReloadAsync();
    monitorLoop = RunMonitorLoopAsync(cts.Token);
    scanLoop = RunScanLoopAsync(cts.Token);
    attributeLoop = RunAttributeLoopAsync(cts.Token);
  }

  // ---- Attribute monitoring ----

  private async Task RunAttributeLoopAsync(CancellationToken cancellationToken)
  {
    // Cancellation during this delay or the one at the end of each pass throws out of the method
    // and ends the loop as cancelled.
    await Task.Delay(TimeSpan.FromSeconds(20), cancellationToken);
    while (!cancellationToken.IsCancellationRequested)
    {
      try
      {
        await RunAttributeCycleAsync(cancellationToken);
      }
      catch (OperationCanceledException)
      {
        break;
      }
      catch (Exception ex)
      {
        log.LogError(ex, "Error in attribute monitor loop");
      }
      await Task.Delay(TimeSpan.FromSeconds(AttributeCycleSeconds), cancellationToken);
    }
  }

  private async Task RunAttributeCycleAsync(CancellationToken cancellationToken)
  {
    // With no enabled device in memory, the runtime attribute state is cleared and no storage or
    // resolver work is done.
    var monitoredDevices = devices.Any(d => d.Enabled);
    if (!monitoredDevices)
    {
      if (!attributeRuntime.IsEmpty)
      {
        attributeRuntime.Clear();
      }
      return;
    }
    var storage = serviceProvider.GetRequiredService<IStorageManager>();
    var resolver = serviceProvider.GetRequiredService<IDeviceDetailsResolver>();

    var allDevices = await storage.ListMonitoredDevices();
    // Enabled state here comes from storage, not from the in-memory devices list, so an attribute
    // counts only if its stored device is enabled.
    var monitoredKeys = allDevices.Where(d => d.Enabled).Select(d => d.DeviceKey).ToHashSet();
    var attributes = (await storage.ListMonitoredAttributes())
      .Where(a => a.Enabled && monitoredKeys.Contains(a.DeviceKey)).ToList();

    var liveIds = attributes.Select(a => a.MonitoredAttributeId).ToHashSet();
    // Drops runtime entries for attributes that are no longer enabled or whose device is no longer
    // enabled. The keys are snapshotted before removal.
    foreach (var staleId in attributeRuntime.Keys.Where(id => !liveIds.Contains(id)).ToList())
    {
      attributeRuntime.TryRemove(staleId, out _);
    }

    Dictionary<string, bool> deviceStableByKey;
    lock (lockObject)
    {
      // GroupBy keeps ToDictionary from throwing when two entries share a DeviceKey; the first
      // entry decides. A device is stable only when it is Connected with zero consecutive
      // failures.
      deviceStableByKey = devices
        .GroupBy(d => d.DeviceKey)
        .ToDictionary(g => g.Key, g =>
        {
          var device = g.First();
          return device.Status == PeripheralDeviceStatuses.Connected && device.ConsecutiveFailures == 0;
        });
    }

    foreach (var group in attributes.GroupBy(a => a.DeviceKey))
    {
      if (cancellationToken.IsCancellationRequested)
      {
        break;
      }
      // Attributes of devices that are unstable, or missing from the in-memory list, are skipped
      // this cycle.
      if (!(deviceStableByKey.TryGetValue(group.Key, out var alive) && alive))
      {
        continue;
      }

      JalneTec.RalriTia.WebModel.DeviceDetailsModel? model = null;
      try
      {
        // Uses the resolver's GetAsync with a 30 s argument. Any exception is logged at debug
        // level and handled like an unreachable device.
        model = await resolver.GetAsync(group.Key, TimeSpan.FromSeconds(30), cancellationToken);
      }
      catch (Exception ex)
      {
        log.LogDebug(ex, "Attribute enrichment failed for {Key}", group.Key);
      }

      if (model == null || !model.Reachable)
      {
        continue;
      }

      // Devices are evaluated one after another, so a slow resolver call delays the remaining
      // groups.
      await EvaluateAttributeGroupAsync(group.Key, group, model, cancellationToken);
    }
  }

  /// <summary>
  /// Evaluates each attribute with AttributeSnapshot.Evaluate, stamps the result onto the attribute
  /// and stores it in attributeRuntime. It publishes only when the status differs from the stored
  /// one, which defaults to Pending. A first evaluation that yields Pending therefore raises no
  /// event, while any other status does.
  /// </summary>
  private async Task EvaluateAttributeGroupAsync(string deviceKey, IEnumerable<MonitoredAttributeInfo> attrs, JalneTec.RalriTia.WebModel.DeviceDetailsModel model, CancellationToken cancellationToken)
  {
    foreach (var attr in attrs)
    {
      var (status, detail) = AttributeSnapshot.Evaluate(attr.Kind, attr.Selector, attr.ExpectedJson, model);
      var previous = attributeRuntime.TryGetValue(attr.MonitoredAttributeId, out var existing)
        ? existing.Status
        : MonitoredAttributeStatuses.Pending;
      attr.Status = status;
      attr.LastDetail = detail;
      attr.LastCheckUtc = DateTimeOffset.UtcNow;
      // Stores the attribute object itself, replacing the previous instance for that id.
      attributeRuntime[attr.MonitoredAttributeId] = attr;

      if (previous != status)
      {
        log?.LogInformation("Attribute {Id} ({Kind}/{Selector}) on {Key}: {Old} -> {New}", attr.MonitoredAttributeId, attr.Kind, attr.Selector, deviceKey, previous, status);
        attributeStatusChanged.OnNext(attr);
        try
        {
          var attributeModel = JalneTec.RalriTia.WebModel.Transform.MonitoredAttributeToWeb(attr);
          // A broadcast failure is only logged. The runtime entry is already updated and the Rx
          // event already raised.
          await hubContext.Clients.All.SendAsync("AttributeStatusChanged", attributeModel, cancellationToken);
        }
        catch (Exception signalrEx)
        {
          log?.LogWarning(signalrEx, "Failed to broadcast attribute status change");
        }
      }
    }
  }

  /// <summary>
  /// The on-demand path calls RefreshAsync rather than GetAsync. It returns silently when the
  /// refresh throws or the device is unreachable.
  /// </summary>
  public async Task EvaluateAttributesAsync(string deviceKey, CancellationToken cancellationToken = default)
  {
    var resolver = serviceProvider.GetRequiredService<IDeviceDetailsResolver>();
    JalneTec.RalriTia.WebModel.DeviceDetailsModel? model = null;
    try
    {
      model = await resolver.RefreshAsync(deviceKey, cancellationToken);
    }
    catch (Exception ex)
    {
      log.LogDebug(ex, "On-demand attribute enrichment failed for {Key}", deviceKey);
    }

    if (model == null || !model.Reachable)
    {
      return;
    }

    await EvaluateAttributesAsync(deviceKey, model, cancellationToken);
  }

  // Variant for callers that already hold a fresh device model, so no second
  // fetch is needed.
  public async Task EvaluateAttributesAsync(string deviceKey, JalneTec.RalriTia.WebModel.DeviceDetailsModel model, CancellationToken cancellationToken = default)
  {
    // Repeated here because callers can reach this overload directly with their own model.
    if (!model.Reachable)
    {
      return;
    }

    var storage = serviceProvider.GetRequiredService<IStorageManager>();
    // Only the device's own enabled attributes are read. Unlike the background cycle, whether the
    // device itself is enabled is not checked.
    var attributes = (await storage.ListMonitoredAttributes())
      .Where(a => a.Enabled && a.DeviceKey == deviceKey)
      .ToList();
    if (attributes.Count == 0)
    {
      return;
    }

    await EvaluateAttributeGroupAsync(deviceKey, attributes, model, cancellationToken);
  }

  /// <summary>
  /// Loads the stored list outside the lock. It then copies status, timestamps, error and failure
  /// count from the previous instance with the same MonitoredDeviceId onto each new record. Devices
  /// absent from storage drop out, and new ones start with the stored values.
  /// </summary>
  public async Task ReloadAsync()
  {
    var list = await dataManager.ListMonitoredDevices();
    lock (lockObject)
    {
      var existing = devices.ToDictionary(d => d.MonitoredDeviceId);
      foreach (var item in list)
      {
        if (existing.TryGetValue(item.MonitoredDeviceId, out var runtime))
        {
          // Preserve runtime state from previous check
          item.Status = runtime.Status;
          item.LastSeenUtc = runtime.LastSeenUtc;
          item.LastCheckUtc = runtime.LastCheckUtc;
          item.LastError = runtime.LastError;
          item.ConsecutiveFailures = runtime.ConsecutiveFailures;
        }
      }
      devices = list.ToList();
    }
    // Raised after the lock is released, so subscribers can read MonitoredDevices without blocking
    // the reload.
    monitoredDevicesChanged.OnNext(Unit.Default);
  }

  /// <summary>
  /// An unknown id returns silently. The check is forced, so a single failure marks the device
  /// Disconnected.
  /// </summary>
  public async Task CheckDeviceAsync(int monitoredDeviceId, CancellationToken cancellationToken = default)
  {
    MonitoredDeviceInfo? device;
    lock (lockObject)
    {
      device = devices.FirstOrDefault(d => d.MonitoredDeviceId == monitoredDeviceId);
    }
    if (device == null)
    {
      return;
    }
    await CheckSingleDeviceAsync(device, cancellationToken, forceImmediate: true);
  }

  /// <summary>
  /// Forces a full immediate device scan, for the explicit Scan action.
  /// </summary>
  public async Task ForceScanAsync(CancellationToken cancellationToken = default)
  {
    // GetService may return null; in that case the process is treated as not running as a
    // satellite.
    var configManager = serviceProvider.GetService<BusinessObject.Interfaces.IConfigManager>();
    if (configManager?.RunsAsSatellite == true)
    {
      // A satellite only scans its local USB devices, which populates
      // DetectedDevices.
      await ScanLocalUsbAsync(cancellationToken);
      return;
    }
    // Resetting the counter makes the scan loop use the 30 s delay after this scan.
    stableScanCycles = 0;
    // Full rescan: clear all cached devices so an explicit Scan starts fresh
    // and discovers devices that failed during earlier cycles, and re-broadcast
    // every discovered device to connected clients.
    await RunScanCycleAsync(cancellationToken, broadcastAll: true);
  }

  /// <summary>
  /// Enumerates the USB StreamDecks this process can physically see, without
  /// any database work or SignalR involvement.
  /// </summary>
  private async Task ScanLocalUsbAsync(CancellationToken cancellationToken)
  {
    // A timeout keeps a wedged enumeration from hanging the scan.
    using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
    // The linked source also cancels when the caller's token does.
    timeoutCts.CancelAfter(TimeSpan.FromSeconds(10));
    var found = new List<PeripheralDevice>();
    try
    {
      // DefaultIfEmpty keeps ToTask from faulting on an empty sequence. Do sits before it, so the
      // null default never reaches found.
      await StreamDeckServer.ScanPeripheralDevices(log)
        .Do(device => found.Add(device))
        .DefaultIfEmpty()
        .ToTask(timeoutCts.Token);
    }
    catch (OperationCanceledException)
    {
      // Timed out - hand back whatever was found so far rather than nothing.
    }
    catch (Exception ex)
    {
      log.LogDebug(ex, "USB device scan failed: {Message}", ex.Message);
    }
    lock (lockObject)
    {
      // The detected list is replaced outright, with no missed-cycle grace on this path.
      detectedDevices = found.Where(x => x != null).ToList();
    }
    foreach (var device in found.Where(x => x != null))
    {
      deviceDetected.OnNext(device);
    }
    // No SignalR broadcast from here.
  }

  private async Task RunScanLoopAsync(CancellationToken cancellationToken)
  {
    // Short initial delay to let the rest of the API finish starting.
    await Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);
    while (!cancellationToken.IsCancellationRequested)
    {
      try
      {
        await RunScanCycleAsync(cancellationToken);
      }
      catch (OperationCanceledException)
      {
        break;
      }
      catch (Exception ex)
      {
        log.LogError(ex, "Error in device scan loop");
      }
      // Example: after four unchanged cycles stableScanCycles is 4, so the next wait is 300 s. A
      // later change resets it and the wait returns to 30 s.
      await Task.Delay(TimeSpan.FromSeconds(stableScanCycles >= StableCyclesBeforeSlowdown ? SlowScanIntervalSeconds : ScanIntervalSeconds), cancellationToken);
    }
  }

  /// <summary>
  /// A single discovery pass. It streams devices from storage into detectedDevices, then follows
  /// address moves and force-checks rediscovered monitored devices. After that it evicts
  /// long-missing entries, updates the stability counter and broadcasts ScanComplete.
  /// </summary>
  private async Task RunScanCycleAsync(CancellationToken cancellationToken, bool broadcastAll = false)
  {
    var storageManager = serviceProvider.GetRequiredService<IStorageManager>();

    using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
    // Caps the storage stream at 20 s. On timeout the cycle continues with whatever arrived.
    timeoutCts.CancelAfter(TimeSpan.FromSeconds(20));

    // Clearing both collections sends every device down the new-device path, which re-announces it
    // and marks it newly detected.
    if (broadcastAll)
    {
      lock (lockObject)
      {
        detectedDevices.Clear();
        missedCycleCount.Clear();
      }
    }

    // Per-cycle state: the keys seen, the keys first seen now, the addresses reported per key, and
    // the keys already broadcast this cycle.
    var seenKeysThisCycle = new HashSet<string>();
    var newlyDetectedKeys = new HashSet<string>();
    var seenIpsByKey = new Dictionary<string, HashSet<string>>();
    var broadcastedKeys = new HashSet<string>();
    var tcs = new TaskCompletionSource<bool>();

    var subscription = storageManager.ListPeripheralDevices(timeoutCts.Token).Subscribe(
      device =>
      {
        seenKeysThisCycle.Add(device.Key);
        lock (lockObject)
        {
          // Collects every address each key reported this cycle for FollowAddressChangesAsync.
          if (device.IPAddress != null)
          {
            if (!seenIpsByKey.TryGetValue(device.Key, out var set))
            {
              set = new HashSet<string>();
              seenIpsByKey[device.Key] = set;
            }
            set.Add(device.IPAddress.ToString());
          }
          var existing = detectedDevices.FirstOrDefault(d => d.Key == device.Key);
          if (existing != null)
          {
            // Merge example: existing [1, 3] with fresh [2, 3] gives [1, 2, 3]. A null or empty
            // fresh array leaves the existing ids untouched.
            if (device.UniverseIds != null && device.UniverseIds.Length > 0)
            {
              // Merge fresh UniverseIds with what we already have so the set
              // can grow but never shrink.
              var merged = new HashSet<int>(existing.UniverseIds ?? Array.Empty<int>());
              foreach (var id in device.UniverseIds)
              {
                merged.Add(id);
              }
              existing.UniverseIds = merged.OrderBy(x => x).ToArray();
            }
            // Update names and other details that may have come from a probe
            existing.ShortName = device.ShortName;
            existing.LongName = device.LongName;
            existing.IPAddress = device.IPAddress;
            // On a full broadcast, send the merged record once per key.
            if (broadcastAll && broadcastedKeys.Add(existing.Key))
            {
              try
              {
                var webModel = JalneTec.RalriTia.WebModel.Transform.PeripheralDeviceToWeb(existing);
                hubContext.Clients.All.SendAsync("ScanDeviceFound", webModel, CancellationToken.None);
              }
              catch
              {
              }
            }
          }
          else
          {
            // A new key is stored, published on DeviceDetected, and queued for an immediate check.
            // It is broadcast whether or not this is a full broadcast.
            detectedDevices.Add(device);
            deviceDetected.OnNext(device);
            newlyDetectedKeys.Add(device.Key);
            if (broadcastedKeys.Add(device.Key))
            {
              try
              {
                var webModel = JalneTec.RalriTia.WebModel.Transform.PeripheralDeviceToWeb(device);
                hubContext.Clients.All.SendAsync("ScanDeviceFound", webModel, CancellationToken.None);
              }
              catch
              {
              }
            }
          }
        }
      },
      ex =>
      {
        // Errors and completion both finish the wait with true, and the timeout registration
        // finishes it with false. TrySetResult lets the first of these win.
        log.LogWarning(ex, "Scan error: {Message}", ex.Message);
        tcs.TrySetResult(true);
      },
      () => { tcs.TrySetResult(true); });

    using (timeoutCts.Token.Register(() => tcs.TrySetResult(false)))
    {
      await tcs.Task;
    }

    // Disposing stops further callbacks from a stream that is still running after a timeout.
    subscription.Dispose();

    var seenCount = seenKeysThisCycle.Count;
    var totalDetected = detectedDevices.Count;
    // The summary is logged only when the counts differ from the previous cycle.
    if (seenCount != lastScanSeenCount || totalDetected != lastScanTotalDetected)
    {
      log.LogDebug("Scan cycle complete: {SeenCount} unique keys seen, {TotalDetected} total detected devices",
        seenCount, totalDetected);
      lastScanSeenCount = seenCount;
      lastScanTotalDetected = totalDetected;
    }

    // Devices whose address changed since the last cycle (DHCP, site move) must
    // follow the move, or the monitor keeps checking the dead address.
    newlyDetectedKeys.UnionWith(await FollowAddressChangesAsync(storageManager, seenIpsByKey));

    // Force-check monitored devices that were just rediscovered
    // This ensures recovered devices (after disconnect) come back online quickly
    if (newlyDetectedKeys.Count > 0)
    {
      List<MonitoredDeviceInfo> toCheck;
      lock (lockObject)
      {
        toCheck = devices
          .Where(d => d.Enabled && newlyDetectedKeys.Contains(d.DeviceKey))
          .ToList();
      }
      foreach (var device in toCheck)
      {
        // Checks start without being awaited and use the normal failure grace, so they run
        // alongside the rest of the cycle.
        _ = CheckSingleDeviceAsync(device, cancellationToken);
      }
    }

    // Evict previously-detected devices that weren't seen this cycle after enough
    // consecutive scans have missed them. This ensures stale serial/network devices
    // are cleaned up while giving flaky USB devices time to reappear.
    // Then decide whether the detected set changed.
    bool detectionUnchanged;
    lock (lockObject)
    {
      // The loop runs backwards so RemoveAt does not shift entries that have not been visited yet.
      // Example: a device missed three cycles in a row goes from 0→1, 1→2 and 2→3, and is evicted
      // on the third miss.
      for (var i = detectedDevices.Count - 1; i >= 0; i--)
      {
        var d = detectedDevices[i];
        if (!seenKeysThisCycle.Contains(d.Key))
        {
          missedCycleCount.TryGetValue(d.Key, out var missed);
          missedCycleCount[d.Key] = missed + 1;
          if (missed + 1 >= GraceFailureCount)
          {
            detectedDevices.RemoveAt(i);
            missedCycleCount.Remove(d.Key);
          }
        }
        else
        {
          // Seeing a device again resets its miss count.
          missedCycleCount.Remove(d.Key);
        }
      }

      // Any device still being missed counts as a change.
      detectionUnchanged = missedCycleCount.Count == 0 && seenKeysThisCycle.SetEquals(lastScanSeenKeys);
      // The current set becomes the baseline for the next cycle's comparison.
      lastScanSeenKeys = seenKeysThisCycle;
    }

    // Back off discovery once the detected set is unchanged across several full
    // cycles. Any change restores the faster rate.
    if (detectionUnchanged)
    {
      stableScanCycles++;
      // Logged only on the cycle that crosses the threshold, not on every later stable cycle.
      if (stableScanCycles == StableCyclesBeforeSlowdown)
      {
        log.LogDebug("Detected devices stable for {Cycles} scan cycles - backing off to {Interval}s discovery scans", StableCyclesBeforeSlowdown, SlowScanIntervalSeconds);
      }
    }
    else
    {
      if (stableScanCycles >= StableCyclesBeforeSlowdown)
      {
        log.LogDebug("Detected device set changed - resuming {Interval}s discovery scans", ScanIntervalSeconds);
      }
      stableScanCycles = 0;
    }

    try
    {
      // Sent after every cycle, background or forced.
      await hubContext.Clients.All.SendAsync("ScanComplete", cancellationToken);
    }
    catch
    {
      // ignore SignalR broadcast failures
    }
  }

  /// <summary>
  /// Finds monitored Ethernet devices that were seen during this scan under an address
  /// other than the configured one, follows them by updating and persisting their
  /// monitored device record, and returns the corrected monitored keys so the caller
  /// can force an immediate health check.
  /// </summary>
  private async Task<List<string>> FollowAddressChangesAsync(
    IStorageManager storageManager,
    Dictionary<string, HashSet<string>> seenIpsByKey)
  {
    List<(int id, string key, string name, string oldIp, string newIp)> moved;
    lock (lockObject)
    {
      moved = devices
        .Where(d => d.ConnectionType == PeripheralDeviceConnections.Ethernet
          && seenIpsByKey.TryGetValue(d.DeviceKey, out var ips)
          && !ips.Contains(d.IPAddress ?? string.Empty))
        .Select(d => (d.MonitoredDeviceId, d.DeviceKey, d.Name, d.IPAddress, newIp: seenIpsByKey[d.DeviceKey].OrderBy(x => x).First()))
        .ToList();
    }

    if (moved.Count == 0)
    {
      return new List<string>();
    }

    var updated = new List<string>();
    foreach (var item in moved)
    {
      try
      {
        // Each device is re-read from storage, given the new address and saved. A failure is
        // logged and that key is left out of the result.
        var device = await storageManager.GetMonitoredDevice(item.id);
        device.IPAddress = item.newIp;
        await storageManager.SaveMonitoredDevice(device);
        log.LogInformation("Monitored device {Name} ({Key}) moved from {OldIp} to {NewIp} - address updated",
          item.name, item.key, item.oldIp, item.newIp);
        updated.Add(item.key);
      }
      catch (Exception ex)
      {
        log.LogWarning(ex, "Failed to update the address of monitored device {Name} ({Key})", item.name, item.key);
      }
    }

    // The reload gives devices fresh records with the saved address and the preserved runtime
    // state. The caller then selects its force-check targets from that reloaded list.
    if (updated.Count > 0)
    {
      // Reload so the checks forced for the moved devices see the corrected IP.
      await ReloadAsync();
    }

    return updated;
  }

  /// <summary>
  /// Every 10 s after a 30 s start delay, enabled devices are checked one by one. A device is
  /// skipped if it was checked within its own CheckIntervalSeconds. Example: an interval of 60 with
  /// a last check 45 s ago means the device is skipped, so the effective timing rounds up to the 10
  /// s pass plus check durations.
  /// </summary>
  private async Task RunMonitorLoopAsync(CancellationToken cancellationToken)
  {
    // Short initial delay to let the rest of the API finish starting up.
    await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
    while (!cancellationToken.IsCancellationRequested)
    {
      try
      {
        List<MonitoredDeviceInfo> toCheck;
        lock (lockObject)
        {
          toCheck = devices.Where(d => d.Enabled).ToList();
        }
        foreach (var device in toCheck)
        {
          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }
          // A device that has never been checked has no LastCheckUtc and is checked at once.
          if (device.LastCheckUtc.HasValue &&
              (DateTimeOffset.UtcNow - device.LastCheckUtc.Value).TotalSeconds < device.CheckIntervalSeconds)
          {
            continue;
          }
          await CheckSingleDeviceAsync(device, cancellationToken);
        }
      }
      catch (OperationCanceledException)
      {
        break;
      }
      catch (Exception ex)
      {
        log.LogError(ex, "Error in device monitor loop");
      }
      await Task.Delay(TimeSpan.FromSeconds(10), cancellationToken);
    }
  }

  private async Task CheckSingleDeviceAsync(MonitoredDeviceInfo device, CancellationToken cancellationToken, bool forceImmediate = false)
  {
    // The first checker whose Method matches is used. Without one, the device is left untouched
    // apart from a warning.
    var checker = checkers.FirstOrDefault(c => c.Method == device.CheckMethod);
    if (checker == null)
    {
      log.LogWarning("No checker registered for method {CheckMethod}", device.CheckMethod);
      return;
    }
    // A checker call that times out or is cancelled lands in the empty catch below. Status,
    // failure count and LastCheckUtc then stay as they were.
    try
    {
      using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
      timeoutCts.CancelAfter(TimeSpan.FromSeconds(30));
      var result = await checker.CheckAsync(device, timeoutCts.Token);
      device.LastCheckUtc = DateTimeOffset.UtcNow;
      var previousStatus = device.Status;
      if (result.IsAvailable)
      {
        device.LastSeenUtc = DateTimeOffset.UtcNow;
        device.ConsecutiveFailures = 0;

        // For AdvatekSP devices with a parseable address, a second configuration read verifies the
        // stored password. An authentication failure yields AuthFailed instead of Connected.
        // Without a registered AdvatekApiClient, the device is simply marked Connected.
        if (device.DeviceType == PeripheralDeviceTypes.AdvatekSP &&
            !string.IsNullOrEmpty(device.IPAddress) &&
            System.Net.IPAddress.TryParse(device.IPAddress, out var addr))
        {
          var apiClient = serviceProvider.GetService<AdvatekApiClient>();
          if (apiClient != null)
          {
            var (_, authFailed) = await apiClient.ConfigReadAsync(addr, "v1.0", new[] { "pix.dataSrc" }, device.Password, timeoutCts.Token);
            if (authFailed)
            {
              var operatorEnabled = await apiClient.GetOperatorUserEnabledAsync(addr, timeoutCts.Token);
              device.Status = PeripheralDeviceStatuses.AuthFailed;
              // Only an explicit false selects the "Operator disabled" message; null or true gets
              // the generic one.
              device.LastError = operatorEnabled == false
                ? "Authentication failed. The Operator user is disabled on the device; enter the Admin password."
                : "Authentication failed or Operator user not enabled. Check the Operator or Admin password.";
            }
            else
            {
              device.Status = PeripheralDeviceStatuses.Connected;
              device.LastError = null;
            }
          }
          else
          {
            device.Status = PeripheralDeviceStatuses.Connected;
            device.LastError = null;
          }
        }
        else
        {
          device.Status = PeripheralDeviceStatuses.Connected;
          device.LastError = null;
        }
      }
      else
      {
        device.LastError = result.ErrorMessage;
        // Forced checks skip the grace period: one failure means Disconnected. The counter is set
        // to the threshold so that the next normal failure stays past it.
        if (forceImmediate)
        {
          device.Status = PeripheralDeviceStatuses.Disconnected;
          device.ConsecutiveFailures = GraceFailureCount;
        }
        else
        {
          // Example: a Connected device failing normal checks goes 0→1 and 1→2 with debug logs
          // only and no status change, then 2→3 marks it Disconnected.
          device.ConsecutiveFailures++;
          if (device.ConsecutiveFailures >= GraceFailureCount)
          {
            device.Status = PeripheralDeviceStatuses.Disconnected;
          }
          else
          {
            log.LogDebug("Device {Name} check failed ({Failures}/{Grace}): {Error}",
              device.Name, device.ConsecutiveFailures, GraceFailureCount, result.ErrorMessage);
          }
        }
      }
      // Events go out only on a transition: the Rx subject first, then SignalR, whose failure is
      // only logged.
      if (previousStatus != device.Status)
      {
        log.LogInformation("Device {Name} status changed: {OldStatus} -> {NewStatus}",
          device.Name, previousStatus, device.Status);
        deviceStatusChanged.OnNext(device);
        try
        {
          var model = JalneTec.RalriTia.WebModel.Transform.MonitoredDeviceToWeb(device);
          await hubContext.Clients.All.SendAsync("DeviceStatusChanged", model, default);
        }
        catch (Exception signalrEx)
        {
          log.LogWarning(signalrEx, "Failed to broadcast device status change via SignalR");
        }
        if (device.Status == PeripheralDeviceStatuses.Connected && previousStatus != PeripheralDeviceStatuses.Connected)
        {
          // On a transition to Connected, attribute evaluation starts without being awaited, so
          // the check returns before the attributes are read.
          _ = EvaluateAttributesAsync(device.DeviceKey, cancellationToken);
        }
      }
      else if (forceImmediate && device.Status == PeripheralDeviceStatuses.Connected)
      {
        // Device still online (no transition) but this was an explicit check
        // request — re-read the device's own attribute values anyway, so a
        // corrected value shows immediately instead of waiting for the
        // background attribute loop.
        try
        {
          await EvaluateAttributesAsync(device.DeviceKey, cancellationToken);
        }
        catch (Exception ex)
        {
          log.LogDebug(ex, "Post-check attribute evaluation failed for {Key}", device.DeviceKey);
        }
      }
    }
    catch (OperationCanceledException)
    {
    }
    catch (Exception ex)
    {
      log.LogError(ex, "Error checking device {Name}", device.Name);
    }
  }

  /// <summary>
  /// Cancelling cts ends every loop at its next delay or cancellation check. The subjects are
  /// disposed afterwards.
  /// </summary>
  public void Dispose()
  {
    cts.Cancel();
    cts.Dispose();
    deviceStatusChanged.Dispose();
    attributeStatusChanged.Dispose();
    monitoredDevicesChanged.Dispose();
    deviceDetected.Dispose();
  }
}
