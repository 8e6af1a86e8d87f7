/*
 * Samples device, output and input statistics into snapshots for a statistics page and dashboard.
 * A timer calls TickAsync every second, and a tick runs only while someone is watching. Each tick
 * uses BuildAsync to compose a StatisticsResponse from cached device status, the stored output
 * list and live engine counters. The tick then stores the response as Current, adds a history
 * sample and publishes it on Snapshots. Baselines, the last-error list and history are shared
 * between ticks, fetches and resets, and are only changed under lockObject. The ticking flag keeps
 * timer ticks from overlapping.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Samples engine and device statistics once a second for the statistics page and the dashboard.
/// Device status and the output list are refreshed every 10 s. Polling stops after 10 s without
/// a page watcher.
/// </summary>
public class DmxStatisticsService(
   ILogger<DmxStatisticsService> logger,
   IOutputManager outputManager,
   PortOperationManager portOperationManager,
   IRecordManager recordManager,
   IIoManager ioManager,
   IConfigManager configManager,
   IStorageManager storageManager) : IHostedService, IDisposable
{
   /// <summary>
   /// Passed to StatisticsHistory as its capacity, which is 300 samples at one sample per tick.
   /// </summary>
   public const int HistoryCapacity = 300;
   /// <summary>
   /// Seconds after the last GetResponseAsync or ResetAsync call during which ticks keep running
   /// even when the watcher count is zero.
   /// </summary>
   public const int WatchTimeoutS = 10;

   public const string SectionOutput = "OUTPUT";
   public const string SectionInput = "INPUT";
   /// <summary>
   /// Lets ResetAsync check a requested section and expand "ALL" to every section.
   /// </summary>
   public static readonly string[] Sections = new[] { SectionOutput, SectionInput };

   private const int TickMS = 1000;
   private const int DeviceStatusRefreshS = 10;
   private const int OutputListRefreshS = 10;
   private const int MaxLastErrors = 8;

   private readonly ILogger log = logger;
   private readonly IOutputManager outputManager = outputManager;
   private readonly Subject<StatisticsResponse> snapshots = new();
   private readonly StatisticsBaselines baselines = new();
   private readonly StatisticsHistory history = new(HistoryCapacity);
   private readonly object lockObject = new();
   /// <summary>
   /// One entry per section. ReportError replaces it, and ResetAsync clears it.
   /// </summary>
   private readonly Dictionary<string, StatisticsErrorModel> lastErrors = new(StringComparer.Ordinal);
   /// <summary>
   /// Raw received-packet count and Stopwatch timestamp per input port type from the previous
   /// build, used to derive packets per second.
   /// </summary>
   private readonly Dictionary<StreamPortTypes, (long Packets, long At)> lastReceivePackets = new();

   /// <summary>
   /// Volatile, so Current and GetResponseAsync can read it without taking the lock.
   /// </summary>
   private volatile StatisticsResponse current;
   private Timer timer;
   /// <summary>
   /// 0 when idle and 1 while a tick runs. It is only changed through Interlocked in TickAsync.
   /// </summary>
   private int ticking;
   private volatile int watchers;
   /// <summary>
   /// DateTime.MinValue makes Watched false until the first poll, unless there are watchers.
   /// </summary>
   private DateTime lastPollUtc = DateTime.MinValue;
   private DateTime lastTickUtc = DateTime.MinValue;

   private DeviceStatus deviceStatus;
   private DateTime deviceStatusUtc = DateTime.MinValue;
   /// <summary>
   /// Lowest and highest CPU temperature seen by BuildDevice since the service was created. The
   /// first reading sets both.
   /// </summary>
   private double? cpuTemperatureMinC;
   private double? cpuTemperatureMaxC;
   private IReadOnlyDictionary<int, Output> outputsById = new Dictionary<int, Output>();
   /// <summary>
   /// MinValue forces the first BuildAsync to load the output list.
   /// </summary>
   private DateTime outputsUtc = DateTime.MinValue;

   /// <summary>Emits a snapshot after each sampling tick.</summary>
   public IObservable<StatisticsResponse> Snapshots => snapshots.AsObservable();

   /// <summary>Latest composed snapshot built by the tick, without history.</summary>
   public StatisticsResponse Current => current;

   /// <summary>True while there are watchers or a poll happened within the watch timeout.</summary>
   public bool Watched => watchers > 0 || (DateTime.UtcNow - lastPollUtc).TotalSeconds < WatchTimeoutS;

   public Task StartAsync(CancellationToken cancellationToken)
   {
      // The first tick comes one TickMS after start, then one every TickMS. The task is discarded
      // because TickAsync handles its own exceptions.
      timer = new Timer(_ => _ = TickAsync(), null, TickMS, TickMS);
      return Task.CompletedTask;
   }

   public Task StopAsync(CancellationToken cancellationToken)
   {
      // Disposing stops further callbacks, but a tick already in progress still completes.
      timer?.Dispose();
      timer = null;
      return Task.CompletedTask;
   }

   public void Dispose()
   {
      timer?.Dispose();
      snapshots.Dispose();
      GC.SuppressFinalize(this);
   }

   /// <summary>Number of page watchers.</summary>
   public void SetWatcherCount(int count) => watchers = count;

   /// <summary>
   /// Statistics snapshot for a fetch or reconnect. A new tick is run only when there is no
   /// snapshot yet or the last one is older than one and a half ticks.
   /// </summary>
   public async Task<StatisticsResponse> GetResponseAsync(bool includeHistory)
   {
      // Set before the staleness check so that Watched is true and the TickAsync below is not
      // skipped for lack of watchers.
      lastPollUtc = DateTime.UtcNow;
      // A snapshot older than 1500 ms (TickMS * 1.5) means timer ticks have stopped, for example
      // because nobody was watching, so one tick is run now.
      if (current == null || (DateTime.UtcNow - lastTickUtc).TotalMilliseconds > TickMS * 1.5)
         await TickAsync();
      // Current can still be null if the tick was skipped because another tick was running, or if
      // it failed. In that case a snapshot is built directly, and it is not stored.
      var response = current ?? await BuildAsync();
      if (!includeHistory)
         return response;
      // History is written by BuildAsync under the same lock, so reading it here needs the lock
      // too.
      lock (lockObject)
         return CloneWithHistory(response, history.ToModel());
   }

   /// <summary>Restarts the named section's rate window, then answers with a fresh snapshot (zero rates).</summary>
   public async Task<bool> ResetAsync(string section)
   {
      // Matching ignores case and surrounding spaces: " input " becomes "INPUT" and "all" becomes
      // "ALL".
      var s = section.Trim().ToUpperInvariant();
      var targets = s == "ALL" ? Sections : new[] { s };
      // An unknown section rejects the whole request before anything is reset.
      if (targets.Any(x => !Sections.Contains(x))) return false;
      lock (lockObject)
         foreach (var target in targets)
         {
            baselines.Reset(target);
            lastErrors.Remove(target);
         }
      // Counts as a poll so that the following tick passes the Watched check and the reply
      // reflects the reset.
      lastPollUtc = DateTime.UtcNow;
      await TickAsync();
      return true;
   }

   private async Task TickAsync()
   {
      // A tick run while nobody is watching does nothing, and Current keeps its older value.
      if (!Watched) return;
      // CompareExchange returns the previous flag, so a result of 1 means another tick is still
      // running and this one is skipped.
      if (Interlocked.CompareExchange(ref ticking, 1, 0) != 0) return;
      try
      {
         var response = await BuildAsync();
         current = response;
         lastTickUtc = DateTime.UtcNow;
         snapshots.OnNext(response);
      }
      catch (Exception ex)
      {
         // A failed tick leaves Current and lastTickUtc unchanged, so the next GetResponseAsync
         // sees a stale snapshot and tries again.
         log.LogDebug(ex, "Statistics tick failed: {Message}", ex.Message);
      }
      finally
      {
         // Cleared in finally so that a failed build does not block later ticks.
         Interlocked.Exchange(ref ticking, 0);
      }
   }

   private async Task<StatisticsResponse> BuildAsync()
   {
      var now = DateTime.UtcNow;
      // Device status is refetched when missing or at least 10 s old. On failure the timestamp is
      // not advanced, so the old status stays and the fetch is retried on the next build.
      if (deviceStatus == null || (now - deviceStatusUtc).TotalSeconds >= DeviceStatusRefreshS)
      {
         try
         {
            deviceStatus = await ioManager.GetDeviceStatus();
            deviceStatusUtc = now;
         }
         catch (Exception ex)
         {
            log.LogDebug(ex, "Device status unavailable for statistics: {Message}", ex.Message);
         }
      }
      // Same pattern as the device status. ToDictionary throws on a duplicate OutputId, which is
      // caught here and keeps the previous map.
      if ((now - outputsUtc).TotalSeconds >= OutputListRefreshS)
      {
         try
         {
            var outputs = await storageManager.ListOutputs();
            outputsById = outputs.ToDictionary(x => x.OutputId);
            outputsUtc = now;
         }
         catch (Exception ex)
         {
            log.LogDebug(ex, "Output list unavailable for statistics: {Message}", ex.Message);
         }
      }

      // Baselines, lastErrors and history are also used by ResetAsync and GetResponseAsync, so the
      // whole composition runs under the lock.
      lock (lockObject)
      {
         var response = new StatisticsResponse
         {
            TimestampUtc = now,
            DetailUniverseThreshold = 10,
            Device = BuildDevice(),
            Output = BuildOutput(),
            Input = BuildInput(),
            LastErrors = lastErrors.Values.OrderByDescending(x => x.TimestampUtc).ToList()
         };
         // Each history sample is keyed by the build time in Unix milliseconds.
         history.Add(new StatisticsHistory.Sample(
            new DateTimeOffset(now).ToUnixTimeMilliseconds(),
            HistoryValues(response)));
         return response;
      }
   }

   private DeviceStatisticsModel BuildDevice()
   {
      var device = deviceStatus;
      // With no device status fetched yet, an empty model is returned and the temperature range
      // stays unchanged.
      if (device == null) return new DeviceStatisticsModel();
      var cpuTemperature = device.CpuTemperature?.DegreesCelsius;
      if (cpuTemperature is { } t)
      {
         // The range only moves while builds run, so readings between unwatched periods are not
         // seen.
         cpuTemperatureMinC = cpuTemperatureMinC is { } min ? Math.Min(min, t) : t;
         cpuTemperatureMaxC = cpuTemperatureMaxC is { } max ? Math.Max(max, t) : t;
      }
      return new DeviceStatisticsModel
      {
         CpuTemperatureC = cpuTemperature,
         CpuTemperatureMinC = cpuTemperatureMinC,
         CpuTemperatureMaxC = cpuTemperatureMaxC,
         BoardTemperatureC = device.BoardTemperature?.DegreesCelsius,
         SysCpuUsage = device.SysCpuUsage,
         AppCpuUsage = device.AppCpuUsage,
         SysMemoryUsageMB = device.SysMemoryUsageMB,
         SysMemoryTotalMB = device.SysMemoryTotalMB,
         AppMemoryUsageMB = device.AppMemoryUsageMB,
         AppUpTimeH = device.AppUpTime.TotalHours,
         SysUpTimeH = device.SystemUpTime.TotalHours
      };
   }

   private OutputStatisticsModel BuildOutput()
   {
      var snapshot = outputManager.OutputStatistics.Value;
      var scheduler = portOperationManager.StreamScheduler;
      // Output counts as live only when both the snapshot and the scheduler report it active.
      var active = snapshot?.OutputActive == true && scheduler.OutputActive.Value;
      var health = snapshot?.Health;
      var output = new OutputStatisticsModel
      {
         Active = active,
         OutputHz = active && scheduler.PeriodMS.InternalValue > 0 ? 1000.0 / scheduler.PeriodMS.InternalValue : 0,
         ConfiguredHz = configManager.CurrentOutputConfig.OutputFrequency,
         OptimizeSend = configManager.CurrentOutputConfig.OptimizeSend,
         UniverseCount = active ? snapshot.UniverseCount : 0,
         PlayedFrames = baselines.Apply(SectionOutput, "playedFrames", scheduler.PlayedFrames),
         OverwrittenInputFrames = baselines.Apply(SectionOutput, "overwritten", scheduler.OverwrittenInputFrames),
         TrafficLight = (active && health != null ? health.TrafficLight : TrafficLights.Green).ToString().ToUpperInvariant(),
         HealthGreenPercent = health != null ? (int)Math.Round(health.TrafficLightGreen * 100) : 0,
         HealthYellowPercent = health != null ? (int)Math.Round(health.TrafficLightYellow * 100) : 0,
         HealthRedPercent = health != null ? (int)Math.Round(health.TrafficLightRed * 100) : 0,
         SendP95Ms = active ? health?.SendDuration95pctMS ?? 0 : 0,
         AgeP95Ms = active ? health?.QueueAge95pctMS ?? 0 : 0,
         Protocols = new List<OutputProtocolStatisticsModel>(),
         Ports = new List<OutputPortStatisticsModel>()
      };
      // Without an engine snapshot the model keeps empty protocol and port lists and no universe
      // list.
      if (snapshot == null) return output;

      foreach (var protocol in snapshot.Protocols)
      {
         var type = protocol.PortType.ToString();
         output.Protocols.Add(new OutputProtocolStatisticsModel
         {
            PortType = type.ToUpperInvariant(),
            UniverseCount = protocol.UniverseCount,
            PacketsPerSecond = active ? protocol.PacketsPerSecond : 0,
            PacketsTotal = baselines.Apply(SectionOutput, "proto." + type, protocol.PacketsTotal),
            DroppedWindow = active ? protocol.DroppedWindow : 0,
            DroppedTotal = baselines.Apply(SectionOutput, "dropped." + type, protocol.DroppedTotal),
            FullQueueWindow = active ? protocol.FullQueueWindow : 0,
            FullQueueTotal = baselines.Apply(SectionOutput, "fullqueue." + type, protocol.FullQueueTotal),
            QueueLength = active ? protocol.QueueLength : 0,
            SendP95Ms = active ? protocol.SendP95Ms : 0,
            AgeP95Ms = active ? protocol.AgeP95Ms : 0,
            TrafficLight = (active ? protocol.TrafficLight : TrafficLights.Green).ToString().ToUpperInvariant(),
            ActiveDurationS = protocol.ActiveDuration.TotalSeconds
         });
         // Only one error is reported per protocol, and discarded packets take precedence over red
         // health. Errors are keyed by section, so a later protocol's message replaces an earlier
         // one within the same build.
         if (active && protocol.DroppedWindow + protocol.FullQueueWindow > 0)
            ReportError(SectionOutput,
               $"{protocol.PortType.GetInputPortTypeDisplay()} output discarded {protocol.DroppedWindow + protocol.FullQueueWindow:N0} packets in the last window ({protocol.UniverseCount} universes)");
         else if (active && protocol.TrafficLight == TrafficLights.Red)
            ReportError(SectionOutput,
               $"{protocol.PortType.GetInputPortTypeDisplay()} output health red: send p95 {protocol.SendP95Ms:F2} ms, queue age p95 {protocol.AgeP95Ms:F0} ms");
      }

      foreach (var port in snapshot.Ports)
      {
         var name = port.Name;
         string status = null;
         // Ports without an OutputId keep the engine's name and get no status.
         if (port.OutputId is { } id)
         {
            if (outputsById.TryGetValue(id, out var stored)) name = stored.Name;
            var state = outputManager.GetOutputStatus(id);
            status = state.ToString().ToUpperInvariant();
            // Only these three statuses create an error message.
            if (state is OutputStatuses.NotMatched or OutputStatuses.NoInput or OutputStatuses.Duplicate)
               ReportError(SectionOutput, $"Output {name} is {state.ToString().ToLowerInvariant()}");
         }
         output.Ports.Add(new OutputPortStatisticsModel
         {
            OutputId = port.OutputId,
            Name = name,
            PortType = port.PortType.ToString().ToUpperInvariant(),
            Status = status,
            UniverseCount = port.UniverseCount,
            PacketsPerSecond = active ? port.PacketsPerSecond : 0,
            PacketsTotal = baselines.Apply(SectionOutput, "port." + (port.OutputId?.ToString() ?? "i" + port.OutputInstanceId), port.PacketsTotal)
         });
      }
      // Busiest ports come first, and ties are ordered by name.
      output.Ports = output.Ports.OrderByDescending(x => x.PacketsPerSecond).ThenBy(x => x.Name).ToList();

      // The universe list is only set when the engine snapshot carries one; otherwise Universes
      // keeps its default.
      if (snapshot.Universes != null)
      {
         output.Universes = new List<OutputUniverseStatisticsModel>();
         foreach (var universe in snapshot.Universes)
         {
            // The name is empty when the universe has no output id or the id is not in the cached
            // output list.
            var outputName = universe.OutputId is { } oid && outputsById.TryGetValue(oid, out var stored) ? stored.Name : "";
            // For DmxSerial the value is a sub-port number rather than a universe id, so it is
            // shown as "Port n".
            var subPort = universe.PortType == StreamPortTypes.DmxSerial;
            output.Universes.Add(new OutputUniverseStatisticsModel
            {
               PortType = universe.PortType.ToString().ToUpperInvariant(),
               OutputId = universe.OutputId,
               OutputName = outputName,
               UniverseText = subPort ? $"Port {universe.UniverseIdOrSubPort}" : universe.UniverseIdOrSubPort.GetUniverseDisplay(universe.PortType),
               CosmosId = universe.CosmosId,
               PacketsPerSecond = active ? universe.PacketsPerSecond : 0,
               PacketsTotal = baselines.Apply(SectionOutput, $"univ.{universe.OutputInstanceId}.{universe.CosmosId}.{universe.ZoneId}", universe.PacketsTotal),
               AgeMS = universe.AgeMS
            });
         }
      }
      return output;
   }

   private InputStatisticsModel BuildInput()
   {
      var summary = portOperationManager.StreamRouter.GetSummary();
      var recordType = portOperationManager.RecordPortType;
      // Stopwatch timestamps give the elapsed time for the per-protocol receive rate below.
      var nowTicks = Stopwatch.GetTimestamp();
      var input = new InputStatisticsModel
      {
         RoutingEnabled = portOperationManager.RoutingEnabled,
         Parked = portOperationManager.RoutingParked,
         Streaming = portOperationManager.StreamRouter.IsStreaming,
         RecorderState = recordManager.CurrentState.Value.ToString().ToUpperInvariant(),
         RecordingPortType = recordType?.ToString().ToUpperInvariant(),
         UniverseCount = summary.Protocols.Sum(x => x.UniverseCount),
         SourceCount = summary.Sources.Count,
         LiveCount = summary.Protocols.Sum(x => x.LiveCount),
         StaleCount = summary.Protocols.Sum(x => x.StaleCount),
         Protocols = new List<InputProtocolStatisticsModel>(),
         Sources = new List<InputSourceStatisticsModel>()
      };

      // A protocol can receive universes without any active source: show it anyway.
      var portTypes = new SortedSet<StreamPortTypes>(outputManager.InputUniverses.Keys);
      // The SortedSet drops duplicates and orders protocols by enum value, so the list is stable
      // between builds.
      portTypes.UnionWith(summary.Protocols.Select(x => x.PortType));
      foreach (var portType in portTypes)
      {
         var router = summary.Protocols.FirstOrDefault(x => x.PortType == portType);
         var key = portType.ToString();
         var protocol = new InputProtocolStatisticsModel
         {
            PortType = key.ToUpperInvariant(),
            SourceCount = router?.SourceCount ?? 0,
            UniverseCount = router?.UniverseCount ?? 0,
            LiveCount = router?.LiveCount ?? 0,
            StaleCount = router?.StaleCount ?? 0,
            FramesPerSecond = router?.FramesPerSecond ?? 0,
            FramesTotal = baselines.Apply(SectionInput, "frames." + key, router?.Frames ?? 0)
         };

         ReceiveStatistics receive = null;
         // A failing input stream only loses its receive counters for this build. The failure is
         // logged at trace level.
         try { receive = outputManager.GetInputStream(portType)?.GetInputStatistics(); }
         catch (Exception ex) { log.LogTrace(ex, "No receive statistics for {PortType}: {Message}", portType, ex.Message); }
         if (receive != null)
         {
            protocol.PacketsReceived = baselines.Apply(SectionInput, "packets." + key, receive.PacketsReceived);
            protocol.DuplicatePackets = baselines.Apply(SectionInput, "dup." + key, receive.DuplicatePackets);
            protocol.SequenceErrors = baselines.Apply(SectionInput, "seq." + key, (long)receive.SequenceErrors);
            protocol.KernelClockSteps = baselines.Apply(SectionInput, "clock." + key, receive.KernelClockSteps);
            protocol.ReceiveStalls = baselines.Apply(SectionInput, "stall." + key, receive.ReceiveStalls);
            // The rate uses raw counter deltas, not the baselined values. It is skipped the first
            // time a protocol is seen or when the counter went down. Example: 5,000 then 6,000
            // packets two seconds apart gives 500 per second.
            if (lastReceivePackets.TryGetValue(portType, out var previous) && receive.PacketsReceived >= previous.Packets)
            {
               var seconds = (nowTicks - previous.At) / (double)Stopwatch.Frequency;
               protocol.PacketsPerSecond = seconds > 0 ? (receive.PacketsReceived - previous.Packets) / seconds : 0;
            }
            // Stored even when no rate was computed, so the next build has a starting point.
            lastReceivePackets[portType] = (receive.PacketsReceived, nowTicks);
         }

         if (router?.Universes != null)
            protocol.Universes = router.Universes.Select(u => new InputUniverseStatisticsModel
            {
               UniverseText = u.UniverseId.GetUniverseDisplay(portType),
               UniverseId = u.UniverseId,
               CosmosId = u.CosmosId,
               SourceKey = u.SourceKey,
               SourceName = summary.Sources.FirstOrDefault(s => s.Key == u.SourceKey)?.Name,
               Priority = (int)u.Priority,
               FramesPerSecond = u.FramesPerSecond,
               FramesTotal = baselines.Apply(SectionInput, $"univ.{key}.{u.SourceKey}.{u.UniverseId}", u.Frames),
               AgeMS = u.AgeMS,
               Live = u.Live
            }).ToList();

         // Raised for every build while any routed universe is stale. It replaces any earlier
         // input-section message.
         if (protocol.StaleCount > 0)
            ReportError(SectionInput, $"{portType.GetInputPortTypeDisplay()}: {protocol.StaleCount} of {protocol.UniverseCount} routed universes have lost their source");
         input.Protocols.Add(protocol);
      }

      foreach (var source in summary.Sources)
         input.Sources.Add(new InputSourceStatisticsModel
         {
            Key = source.Key,
            PortType = source.PortType.ToString().ToUpperInvariant(),
            Address = source.Address?.ToString(),
            Name = source.Name,
            Staging = source.Staging,
            UniverseCount = source.UniverseCount,
            LiveCount = source.LiveCount,
            StaleCount = source.StaleCount,
            FramesPerSecond = source.FramesPerSecond,
            FramesTotal = baselines.Apply(SectionInput, "source." + source.Key, source.Frames),
            PriorityMin = source.PriorityMin,
            PriorityMax = source.PriorityMax
         });
      return input;
   }

   private void ReportError(string section, string message)
   {
      // Repeating the current message for a section keeps its original timestamp, so the time
      // shows when the condition started.
      if (lastErrors.TryGetValue(section, out var existing) && existing.Message == message) return;
      lastErrors[section] = new StatisticsErrorModel { Section = section, Message = message, TimestampUtc = DateTime.UtcNow };
      // When there are more than MaxLastErrors entries, the oldest by timestamp are removed one at
      // a time.
      while (lastErrors.Count > MaxLastErrors)
         lastErrors.Remove(lastErrors.OrderBy(x => x.Value.TimestampUtc).First().Key);
   }

   private static Dictionary<string, double> HistoryValues(StatisticsResponse response)
   {
      var values = new Dictionary<string, double>(StringComparer.Ordinal)
      {
         ["outputHz"] = response.Output.OutputHz,
         ["sysCpu"] = response.Device.SysCpuUsage,
         ["appCpu"] = response.Device.AppCpuUsage,
         ["appMemMB"] = response.Device.AppMemoryUsageMB
      };
      // The CPU temperature series gets no point when there is no reading.
      if (response.Device.CpuTemperatureC is { } cpuTemp)
         values["cpuTempC"] = cpuTemp;
      foreach (var protocol in response.Output.Protocols)
         values["output." + protocol.PortType] = protocol.PacketsPerSecond;
      foreach (var protocol in response.Input.Protocols)
         values["input." + protocol.PortType] = protocol.PacketsPerSecond ?? protocol.FramesPerSecond;
      return values;
   }

   /// <summary>
   /// The clone shares the section models with the cached snapshot and only adds History, so
   /// Current itself never carries history.
   /// </summary>
   private static StatisticsResponse CloneWithHistory(StatisticsResponse snapshot, StatisticsHistoryModel history)
      => new()
      {
         TimestampUtc = snapshot.TimestampUtc,
         DetailUniverseThreshold = snapshot.DetailUniverseThreshold,
         Device = snapshot.Device,
         Output = snapshot.Output,
         Input = snapshot.Input,
         LastErrors = snapshot.LastErrors,
         History = history
      };
}
