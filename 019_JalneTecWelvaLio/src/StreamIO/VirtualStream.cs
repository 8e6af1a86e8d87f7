/*
 * Forwards slices of DMX universes to IVirtualProtocolOutput instances registered per
 * StreamPortOutput binding. AddOutput registers or replaces a mapping. The binding SendDmx
 * overload cuts out NeedChannels bytes at ChannelOffset and delivers them only when they differ
 * from the last successful send or the refresh interval has passed. Calls faster than
 * MaxCallsPerSecond park the latest changed slice in Pending, and a background FlushPendingAsync
 * delivers it after the remaining interval. Each mapping's Gate semaphore serialises SendDmx,
 * flush and delivery for that output. The protocol-level SendDmx override does nothing.
 */
using System;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.StreamIO;

public class VirtualStream : BaseStream, IDmxCommunication
{
    /// <summary>
    /// Per-binding state: LastData and LastSendWatch describe the last successful delivery, Pending
    /// and FlushScheduled the deferred one.
    /// </summary>
    protected class OutputMapping
    {
        public byte[]? LastData { get; set; }
        public int NeedChannels { get; set; }
        public int ChannelOffset { get; set; }
        public IVirtualProtocolOutput Output { get; set; }
        public int MaxCallsPerSecond { get; set; }
        public TimeSpan? RefreshInterval { get; set; }
        /// <summary>
        /// Not running until the first successful delivery, so no rate limit applies before that.
        /// </summary>
        public System.Diagnostics.Stopwatch LastSendWatch { get; } = new System.Diagnostics.Stopwatch();
        public System.Threading.SemaphoreSlim Gate { get; } = new System.Threading.SemaphoreSlim(1, 1);
        public byte[]? Pending { get; set; }
        public bool FlushScheduled { get; set; }
    }

    private readonly ILogger log;
    public string Name => portName ?? "Virtual";
    private readonly string? portName;

    public byte DefaultSendPriority { get => 0; set { } }
    public bool SupportsSendPriority { get => false; }
    public StreamPortTypes PortType { get; private set; }

    public string Manufacturer => "DMX Core";
    public string Model => "Virtual";

    public bool Operational => true;

    public int? SubPortCount => null;
    public string PortId => portName ?? "0";
    public string DeviceId => portName ?? "0";
    public bool SupportsUniverseId => false;

    /// <summary>
    /// Bindings are matched by object identity, so two equal-valued bindings are separate entries.
    /// </summary>
    private System.Collections.Concurrent.ConcurrentDictionary<StreamPortOutput, OutputMapping> outputMappings = NewMappingTable();

    public VirtualStream(ILoggerFactory loggerFactory, StreamPortTypes streamPortType, string? portName = null)
    {
        log = loggerFactory.CreateLogger<VirtualStream>();
        this.portName = portName;
        PortType = streamPortType;
    }

    public void Dispose()
    {
        ClearOutputs();
    }

    public JalneTec.WelvaLio.Contract.SendStatistics GetOutputStatistics(bool reset)
    {
        return null;
    }

    /// <summary>
    /// Clears all outputs and releases corresponding resources. 
    /// </summary>
    public void ClearOutputs()
    {
        // The table is swapped first so new lookups miss the old mappings, then each old output is
        // disposed.
        var oldMappings = outputMappings;
        outputMappings = NewMappingTable();
        foreach (var existingMapping in oldMappings.Values)
        {
            DisposeOutput(existingMapping);
        }
    }

    /// <summary>
    /// Adds or replaces the output for the specified StreamPortOutput.
    /// </summary>
    public void AddOutput(StreamPortOutput binding, int needChannels, int maxCallsPerSecond, IVirtualProtocolOutput output, TimeSpan? refreshInterval = null)
    {
        // A null, zero or negative refresh interval disables periodic refresh.
        OutputMapping  mapping = new OutputMapping() {
            MaxCallsPerSecond = maxCallsPerSecond,
            RefreshInterval = refreshInterval > TimeSpan.Zero ? refreshInterval : null,
            NeedChannels = needChannels,
            ChannelOffset = binding.ChannelOffset,
            Output = output
        };
        // dispose the superseded output (outside the table's locks) so its resources are released
        outputMappings.AddOrUpdate(binding, mapping, (_, previous) =>
        {
            DisposeOutput(previous);
            return mapping;
        });
    }

    /// <summary>
    /// Rate limit: each physical output receives at most MaxCallsPerSecond SendDmx calls. When
    /// the rate limit is exceeded, a deferred flush re-sends the latest changed data once the
    /// interval has passed, so a value change is never dropped (the limit auto-recovers).
    /// </summary>
    public async Task SendDmx(StreamPortOutput binding, ReadOnlyMemory<byte> data)
    {
        var outputMapping = outputMappings.GetValueOrDefault(binding);
        if(outputMapping == null)
            return;

        // The slice must fit; e.g. offset 500 with 20 channels needs 520 bytes, so a 512-byte
        // universe is ignored.
        if (outputMapping.NeedChannels <= 0 || (outputMapping.ChannelOffset + outputMapping.NeedChannels) > data.Length)
            return;

        var newData = data.Slice(outputMapping.ChannelOffset, outputMapping.NeedChannels);
        await outputMapping.Gate.WaitAsync();
        try
        {
            // Limiting applies only with a positive MaxCallsPerSecond and after a first successful
            // send.
            if (outputMapping.MaxCallsPerSecond > 0 && outputMapping.LastSendWatch.IsRunning)
            {
                // E.g. 40 calls per second gives a 25 ms minimum interval.
                TimeSpan minimumInterval = TimeSpan.FromMilliseconds(1000.0 / outputMapping.MaxCallsPerSecond);
                TimeSpan elapsed = outputMapping.LastSendWatch.Elapsed;
                if (elapsed < minimumInterval)
                {
                    // rate limited: keep only the latest changed value and deliver it once the
                    // interval has elapsed, so sustained changes can't busy-loop the protocol
                    if (IsChanged(outputMapping, newData.Span))
                    {
                        // Copied because the caller's memory is only borrowed for this call and
                        // the flush runs later.
                        outputMapping.Pending = newData.ToArray();
                        // At most one flush task per mapping; further changes in the interval just
                        // overwrite Pending.
                        if (!outputMapping.FlushScheduled)
                        {
                            outputMapping.FlushScheduled = true;
                            // E.g. 10 ms elapsed of a 25 ms interval schedules the flush 15 ms
                            // later.
                            TimeSpan delay = minimumInterval - elapsed;
                            _ = Task.Run(() => FlushPendingAsync(binding, outputMapping, delay));
                        }
                    }
                    else
                    {
                        // Data equal to the last sent value cancels any pending change; a
                        // scheduled flush then finds nothing to send.
                        outputMapping.Pending = null;
                    }
                    return;
                }
            }
            // This call sends the newest data itself, so an older pending value must not follow
            // it.
            outputMapping.Pending = null;

            bool changed = IsChanged(outputMapping, newData.Span);
            // Refresh resends unchanged data once RefreshInterval has passed since the last
            // successful send.
            bool refresh = !changed && outputMapping.RefreshInterval is { } refreshInterval && outputMapping.LastSendWatch.Elapsed >= refreshInterval;
            if (changed || refresh)
            {
                await DeliverAsync(outputMapping, newData);
            }
        }
        finally
        {
            outputMapping.Gate.Release();
        }
    }

    private static bool IsChanged(OutputMapping outputMapping, ReadOnlySpan<byte> data)
    {
        // With no earlier delivery every slice counts as changed.
        return outputMapping.LastData == null || !data.SequenceEqual(outputMapping.LastData);
    }

    private static async Task DeliverAsync(OutputMapping outputMapping, ReadOnlyMemory<byte> data)
    {
        // LastData and the watch update only on success, so after a failed send the same data
        // still counts as changed and is retried.
        if (await outputMapping.Output.SendAsync(data))
        {
            outputMapping.LastSendWatch.Restart();
            if (outputMapping.LastData == null || outputMapping.LastData.Length != data.Length)
                outputMapping.LastData = new byte[data.Length];
            data.CopyTo(outputMapping.LastData);
        }
    }

    /// <summary>
    /// Delivers the latest pending (changed but rate-limited) value once the minimum interval
    /// has elapsed, so a completed change is never dropped.
    /// </summary>
    private async Task FlushPendingAsync(StreamPortOutput binding, OutputMapping outputMapping, TimeSpan delay)
    {
        try
        {
            await Task.Delay(delay).ConfigureAwait(false);
            await outputMapping.Gate.WaitAsync().ConfigureAwait(false);
            try
            {
                // Cleared first so a later rate-limited call can schedule a new flush.
                outputMapping.FlushScheduled = false;
                byte[]? pending = outputMapping.Pending;
                outputMapping.Pending = null;
                // Skips delivery when the binding was removed or replaced while waiting.
                bool stillCurrent = outputMappings.TryGetValue(binding, out var current) && ReferenceEquals(current, outputMapping);
                if (pending != null && stillCurrent && IsChanged(outputMapping, pending))
                {
                    await DeliverAsync(outputMapping, pending).ConfigureAwait(false);
                }
            }
            finally
            {
                outputMapping.Gate.Release();
            }
        }
        catch (Exception ex)
        {
            // The task is started without being awaited, so errors are only logged here.
            log.LogDebug(ex, "Failed to deliver a rate-limited virtual output change: {Message}", ex.Message);
        }
    }

    public override Task SendDmx(Milliseconds timestampMS, System.Net.IPAddress? destination, int universeIdOrSubPort, ReadOnlyMemory<byte> data, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
    {
        // NOP - prevent webapi from sending directly to a virtual port
        return Task.CompletedTask;
    }

    private static System.Collections.Concurrent.ConcurrentDictionary<StreamPortOutput, OutputMapping> NewMappingTable()
    {
        return new System.Collections.Concurrent.ConcurrentDictionary<StreamPortOutput, OutputMapping>(ReferenceEqualityComparer.Instance);
    }

    private void DisposeOutput(OutputMapping mapping)
    {
        // A failing Dispose is logged so clearing or replacing other outputs continues.
        try { mapping.Output.Dispose(); }
        catch (Exception ex) { log.LogDebug(ex, "Failed to dispose virtual output: {Message}", ex.Message); }
    }

    public string GetOutputKey(StreamOutputKeyParameters portConfig)
    {
        // create unique key for effective output: target (virtual protocol, or output protocol)
        // + destination + port-level offset
        int channelOffset = (portConfig as StreamPortOutput)?.ChannelOffset ?? 0;
        // The virtual protocol name wins over the output protocol when both are set.
        return $"{PortId}:{portConfig.VirtualProtocol ?? portConfig.OutputProtocol?.ToString()}:{portConfig.DestinationAddress}:{channelOffset}";
    }

    public Task TestPort()
    {
        return Task.CompletedTask;
    }
}
