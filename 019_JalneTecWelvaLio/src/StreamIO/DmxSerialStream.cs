using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.DeviceIO;
using Haukcode.Reactive.Linq;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.StreamIO;

/// <summary>
/// Outbound frame action for the unified DMX output stream path. The serial stream
/// has no dirtyCheck, refresh suppression, or transport priority, so a frame either
/// writes to port data, tells the port to stop sending, or is dropped.
/// </summary>
public partial class DmxSerialStream
{
    /// <summary>
    /// Keeps the low 30 bits, so flag bits above them, such as ForceSend if set there, do not stop
    /// a frame from matching NoData.
    /// </summary>
    private const int FrameTypeFilterMask = 0x3FFFFFFF;

    public enum SerialFrameActions { Send, StopPort, Drop }

    /// <summary>
    /// Returns Send for any frame with data; a NoData frame stops its port only when the device
    /// stops ports one at a time and the port is within 1..portCount, and is dropped otherwise.
    /// </summary>
    public static SerialFrameActions GetFrameAction(OutputFrameTypes outputFrameType, int universeIdOrSubPort, int portCount, bool supportsPerPortStop)
    {
        var frameType = (OutputFrameTypes)((int)outputFrameType & FrameTypeFilterMask);

        if (frameType != OutputFrameTypes.NoData)
        {
            return SerialFrameActions.Send;
        }
        else if (supportsPerPortStop && universeIdOrSubPort >= 1 && universeIdOrSubPort <= portCount)
        {
            return SerialFrameActions.StopPort;
        }
        else
        {
            return SerialFrameActions.Drop;
        }
    }
}

public partial class DmxSerialStream : BaseStream, IDmxCommunication, IDisposable, IDmxRecorder, IDmxInputTrigger, IHasPassthru, IHasDigitalInput, IHasDigitalOutput, IStopsUnmappedSubPorts
{
    /// <summary>
    /// After the first error, a warning is logged only every 10000th error, so a steady fault does
    /// not flood the log.
    /// </summary>
    private const long FirstErrorReportRepeat = 10000;

    private readonly ILogger log;
    private readonly DmxSerial device;
    private readonly HashSet<int> inputUniverseIds = new HashSet<int>();
    private Milliseconds? clockOffset;
    private readonly System.Buffers.MemoryPool<byte> memoryPool = System.Buffers.MemoryPool<byte>.Shared;
    /// <summary>
    /// Keyed by receive universe (1-4); each list is appended to without a lock while the write
    /// pump reads it.
    /// </summary>
    private readonly ConcurrentDictionary<int, List<DmxTriggerData>> triggers = new ConcurrentDictionary<int, List<DmxTriggerData>>();
    // Keyed by input pin (1-4); unlike DMX triggers these are not scoped to a receive universe.
    private readonly ConcurrentDictionary<int, List<DigitalInputTriggerData>> triggersDigitalInput = new ConcurrentDictionary<int, List<DigitalInputTriggerData>>();
    /// <summary>
    /// True from a clock reset until the first frame marked EmptyData reaches the pump; frames in
    /// between are not written.
    /// </summary>
    private bool clockIsReset;
    private IStreamOutputProcessor? writer;
    private Channel<RawDmxData>? writerChannel;
    private Task? writerTask;
    public bool OutputEnabled { get; init; } = true;

    /// <summary>
    /// Create a serial stream for a serial DMX device using the supplied port address.
    /// </summary>
    public DmxSerialStream(ILoggerFactory loggerFactory, string serialPortName)
    {
        log = loggerFactory.CreateLogger<DmxSerialStream>();
        device = new DmxSerial(loggerFactory.CreateLogger<DmxSerial>(), serialPortName);
        // If the device fails to start, it is disposed here so the port is not left open, and the
        // exception goes to the caller.
        try
        {
            device.Start();
        }
        catch
        {
            device.Dispose();
            throw;
        }

        // Setup write channel
        writerChannel = Channel.CreateUnbounded<RawDmxData>();
        // One long-running pump drains the channel, so trigger checks and writes happen in arrival
        // order, off the receive thread.
        writerTask = Task.Factory.StartNew(async () => { await WriteToWriter(writerChannel); }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

        // Subscribe to packets
        device.PacketReceived.Subscribe(v => ReceiveDmxData(v.timestampMS, v.label, v.portId, v.dmxData));

        // Subscribe to digital input changes for trigger evaluation.
        ((IObservable<bool>)device.DigitalInput1).Select(v => System.Reactive.Linq.Observable.FromAsync(() => DigitalInputTriggerChecker(1, v))).Concat().Subscribe();
        ((IObservable<bool>)device.DigitalInput2).Select(v => System.Reactive.Linq.Observable.FromAsync(() => DigitalInputTriggerChecker(2, v))).Concat().Subscribe();
        ((IObservable<bool>)device.DigitalInput3).Select(v => System.Reactive.Linq.Observable.FromAsync(() => DigitalInputTriggerChecker(3, v))).Concat().Subscribe();
        ((IObservable<bool>)device.DigitalInput4).Select(v => System.Reactive.Linq.Observable.FromAsync(() => DigitalInputTriggerChecker(4, v))).Concat().Subscribe();
    }

    /// <summary>
    /// Pins without a registered trigger list are ignored.
    /// </summary>
    private async Task DigitalInputTriggerChecker(int subPort, bool value)
    {
        if (triggersDigitalInput.TryGetValue(subPort, out var triggerList))
        {
            try
            {
                await StreamIO.DigitalInputTriggerChecker.CheckTriggers(triggerList, value);
            }
            catch (Exception E)
            {
                log.LogWarning(E, "Error checking triggers for digital input {SubPort}: {Message}", subPort, E.Message);
            }
        }
    }

    private long writePumpErrors;

    private async Task WriteToWriter(Channel<RawDmxData> inputChannel)
    {
        await foreach (var dmxData in inputChannel.Reader.ReadAllAsync())
        {
            // Every frame taken from the channel is disposed in the finally, which returns its
            // rented buffer to the pool.
            if (dmxData is not null)
            {
                try
                {
                    // Check triggers.
                    // Channel triggers only fire for DMX that carries data (not empty DMX).
                    if (
                        dmxData.DataOwner is not null &&
                        triggers.TryGetValue(dmxData.UniverseId, out var triggerList)
                        )
                    {
                        await TriggerChecker.CheckTriggers(dmxData, triggerList);
                    }

                    // Received data
                    if (dmxData.SubscribeMode.HasFlag(RawDmxData.SubscribeModes.EmptyData))
                    {
                        // Clock offset has been set. Resume writing data.
                        clockIsReset = false;
                    }
                    // Nothing is written until a clock offset exists and the marking frame has
                    // passed, so a recording starts at the offset frame rather than with frames
                    // timed against the old clock.
                    if (clockOffset.HasValue && !clockIsReset)
                    {
                        writer?.WriteDmxData(dmxData);
                    }
                }
                catch (Exception E)
                {
                    writePumpErrors++;
                    // Example: errors 1, 10000 and 20000 are logged; error 2 is not.
                    if (writePumpErrors == 1 || (writePumpErrors % FirstErrorReportRepeat) == 0)
                    {
                        log.LogWarning(E, "Error processing received DMX data (error {ErrorCount}): {Message}", writePumpErrors, E.Message);
                    }
                }
                finally
                {
                    dmxData.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Clear triggers 
    /// </summary>
    public void ClearTriggers()
    {
        triggers.Clear();
        triggersDigitalInput.Clear();
    }

    /// <summary>
    /// Add a trigger
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="universeId"></param>
    /// <param name="channel"></param>
    /// <param name="threshold"></param>
    /// <param name="mode"></param>
    public void AddTrigger(ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode)
    {
        // Only universes 1-4 are accepted, matching the serial ports a frame can arrive on.
        if (universeId < 1 || universeId > 4)
        {
            throw new ArgumentOutOfRangeException(nameof(universeId), "UniverseId must be between 1 and 4");
        }
        if (channel < 1 || channel > 512)
        {
            throw new ArgumentOutOfRangeException(nameof(channel), "Channel must be between 1 and 512");
        }

        // Check and add are separate steps; if two callers add the first trigger for a universe at
        // once, TryAdd keeps one list and the other's trigger goes into a list that is never read.
        if (!triggers.TryGetValue(universeId, out var triggerList))
        {
            triggerList = new List<DmxTriggerData>();
            triggers.TryAdd(universeId, triggerList);
        }

        triggerList!.Add(new DmxTriggerData(instance, channel, threshold, mode));
    }

    /// <summary>
    /// Add a trigger which fires from digital input changes on a given input pin (1-4).
    /// The trigger is primed with the pin's current level; when applyCurrentState is set,
    /// the trigger's action is also called with that level right away.
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="subPort"></param>
    /// <param name="threshold"></param>
    public void AddTriggerDigitalInput(ITriggerInstance instance, int subPort, byte threshold, bool applyCurrentState = false)
    {
        if (subPort < 1 || subPort > 4)
        {
            throw new ArgumentOutOfRangeException(nameof(subPort), "SubPort must be between 1 and 4");
        }

        // Same check-then-add as for DMX triggers, keyed by pin.
        if (!triggersDigitalInput.TryGetValue(subPort, out var triggerList))
        {
            triggerList = new List<DigitalInputTriggerData>();
            triggersDigitalInput.TryAdd(subPort, triggerList);
        }

        var data = new DigitalInputTriggerData(instance, threshold);
        triggerList!.Add(data);

        // Apply the current level off the calling thread.
        var inputValue = subPort switch
        {
            1 => device.DigitalInput1.Value,
            2 => device.DigitalInput2.Value,
            3 => device.DigitalInput3.Value,
            _ => device.DigitalInput4.Value,
        };
        // Not awaited; failures are only logged, and the trigger may be primed after this method
        // returns.
        _ = Task.Run(async () =>
        {
            try
            {
                await StreamIO.DigitalInputTriggerChecker.ApplyCurrentState(data, inputValue, applyCurrentState);
            }
            catch (Exception E)
            {
                log.LogWarning(E, "Failed to apply the current state of digital input {SubPort} to a new trigger: {Message}", subPort, E.Message);
            }
        });
    }

    /// <summary>
    /// Suspend writing
    /// </summary>
    public bool RecordWritingSuspended { get; set; }

    /// <summary>
    /// Default transport send priority
    /// </summary>
    public byte DefaultSendPriority { get { return 0; } set { } }

    /// <summary>
    /// True when the device supports Passthru
    /// </summary>
    public bool SupportsPassthru { get { return device.SupportsPassthru; } }

    SerialPassthruFunctions serialPassthruFunction;

    /// <summary>
    /// Specifies the normal operation of a serial port. Can be inverted.
    /// </summary>
    public SerialPassthruFunctions SerialPassthruFunction
    {
        get => serialPassthruFunction;
        set
        {
            serialPassthruFunction = value;
            device.SetPassthruFunction(value);
        }
    }

    /// <summary>
    /// Set a digital output
    /// </summary>
    /// <param name="port"></param>
    /// <param name="value"></param>
    public void SetDigitalOutput(byte port, bool value)
    {
        device.SetDigitalOutput(port, value);
    }

    /// <summary>
    /// Digital input 1
    /// </summary>
    public IObservableWithValue<bool> DigitalInput1 => device.DigitalInput1;
    /// <summary>
    /// Digital input 2
    /// </summary>
    public IObservableWithValue<bool> DigitalInput2 => device.DigitalInput2;
    /// <summary>
    /// Digital input 3
    /// </summary>
    public IObservableWithValue<bool> DigitalInput3 => device.DigitalInput3;
    /// <summary>
    /// Digital input 4
    /// </summary>
    public IObservableWithValue<bool> DigitalInput4 => device.DigitalInput4;

    /// <summary>
    /// True when the specified device is receiving a DMX input signal
    /// </summary>
    public bool ReceivingSignal => device.ReceivingSignal;

    private void ReceiveDmxData(Milliseconds timestampMS, byte port, byte sequence, byte[] data)
    {
        // Frames received while writing is suspended are dropped before a clock offset is taken,
        // so the first frame after resuming sets the offset.
        if (RecordWritingSuspended)
        {
            return;
        }

        RawDmxData.SubscribeModes subscribeMode = RawDmxData.SubscribeModes.NoData;

        // Clock offset
        if (clockOffset == null)
        {
            clockOffset = timestampMS;
            subscribeMode |= RawDmxData.SubscribeModes.EmptyData;
        }

        // The rented buffer can be longer than data; the copy fills only its first data.Length
        // bytes.
        var universeData = memoryPool.Rent(data.Length);
        data.CopyTo(universeData.Memory.Span);
        // Example: offset 5000 and a frame at 5040 give a recorded time of 40 ms.
        var dmxData = RawDmxData.Create(timestampMS - clockOffset.Value, (long)sequence, port, universeData, 0, null, 0, StreamPortTypes.DmxSerial, IPAddressType.Unknown);

        if (inputUniverseIds.Contains(dmxData.UniverseId))
        {
            subscribeMode |= RawDmxData.SubscribeModes.CopyOfData;
        }
        // Data is also forwarded with metadata when the monitored trigger id is among this
        // universe's triggers.
        if (
            triggers.TryGetValue(dmxData.UniverseId, out var triggerList) &&
            triggerList.Any(x => x.Instance.Id == MonitorInputTriggerId)
            )
        {
            subscribeMode |= RawDmxData.SubscribeModes.CopyOfDataPlusMetaDataForward;
        }

        dmxData.SubscribeMode = subscribeMode;

        // The channel is unbounded, so this write only fails once the channel is completed on
        // dispose, and then the frame is lost.
        writerChannel?.Writer.TryWrite(dmxData);
    }

    /// <summary>
    /// Instruct the stream to stop the values it has already sent (e.g. zero DMX)
    /// </summary>
    public override void OutputStopped()
    {
        base.OutputStopped();

        // Devices that stop ports singly are stopped on every port, 1 to PortCount (1 when
        // unknown).
        if (device.SupportsPerPortStop)
        {
            // Per port data; stop every port
            for (byte port = 1; port <= device.PortCount.GetValueOrDefault(1); port++)
            {
                device.StopOutput(port);
            }
        }
        else
        {
            // Send stop DMX signal
            device.StopOutput();

            // Restart receive when output is off
            if (writer is not null)
            {
                foreach (var universe in inputUniverseIds)
                {
                    if (universe >= 1 && universe <= device.PortCount.GetValueOrDefault(1))
                    {
                        device.StartReceive((byte)universe);
                    }
                }
            }
        }
    }

    /// <summary>
    /// After mapping change: stop any unmapped port again, otherwise the port
    /// would keep sending last mapped data forever (like a silenced input universe)
    /// </summary>
    public void SubPortUnmapped(int subPort)
    {
        // Skipped when output is disabled, so a stream set not to send never touches port output.
        if (OutputEnabled && device.SupportsPerPortStop && subPort >= 1 && subPort <= device.PortCount.GetValueOrDefault(1))
        {
            device.StopOutput((byte)subPort);
        }
    }

    /// <summary>
    /// Port identifier for port data
    /// </summary>
    public string PortId => device.PortName;

    /// <summary>
    /// Driver (device) identifier, displayed as driver data
    /// </summary>
    public string DeviceId => !string.IsNullOrEmpty(device.DeviceName) && !string.IsNullOrEmpty(device.DeviceSerial) ? $"{device.DeviceName} @ {device.DeviceSerial}" : !string.IsNullOrEmpty(device.DeviceName) ? device.DeviceName : device.DeviceSerial ?? String.Empty;

    /// <summary>
    /// Driver (device) manufacturer, displayed as driver data
    /// </summary>
    public string Manufacturer => device.DeviceManufacturer ?? "Generic";

    /// <summary>
    /// Driver (device) model, displayed as driver data
    /// </summary>
    public string Model => device.DeviceName ?? string.Empty;

    /// <summary>
    /// Start recording
    /// </summary>
    /// <param name="writer"></param>
    public void StartRecord(IStreamOutputProcessor writer)
    {
        // Any earlier recording is completed first, so a writer never stays registered after being
        // replaced.
        StopRecord();

        log.LogInformation("Start record");
        clockOffset = null;
        // The next received frame sets a new offset, so recorded times start near zero.
        clockIsReset = true;

        // Stream is started on object creation

        foreach (var universeId in inputUniverseIds)
        {
            writer?.AddUniverse(universeId);

            // Start receiving
            if (universeId >= 1 && universeId <= device.PortCount.GetValueOrDefault(1))
            {
                // Only universes in 1..PortCount map to device ports; others are added to the
                // writer but never receive.
                device.StartReceive((byte)universeId);
            }
        }

        // Set last, so the pump does not write to a writer before its universes are added.
        this.writer = writer;
    }

    /// <summary>
    /// Send DMX data to a sub port of the device
    /// </summary>
    public override Task SendDmx(Milliseconds timestampMS, IPAddress destination, int universeIdOrSubPort, ReadOnlyMemory<byte> data, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
    {
        if (!OutputEnabled)
        {
            return Task.CompletedTask;
        }

        switch (GetFrameAction(outputFrameType, universeIdOrSubPort, device.PortCount.GetValueOrDefault(1), device.SupportsPerPortStop))
        {
            case SerialFrameActions.StopPort:
                // The cast to byte is safe here because StopPort is only returned for
                // 1..portCount.
                device.StopOutput((byte)universeIdOrSubPort);
                break;

            case SerialFrameActions.Drop:
                break;

            default:
                // ForceSend is read from the unmasked frame type.
                var forceSend = outputFrameType.HasFlag(OutputFrameTypes.ForceSend);
                device.SendDmxData((byte)universeIdOrSubPort, data, forceSend);
                break;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Stop recording
    /// </summary>
    public void StopRecord()
    {
        MonitorInputTriggerId = null;

        var writer = this.writer;

        // Returns early only when no writer exists and input universes are configured; with none
        // configured, stop runs every time.
        if (writer is null && inputUniverseIds.Any())
        {
            // Already stopped
            return;
        }

        // Cleared before the universes are completed, so the pump stops writing to the old writer.
        this.writer = null;
        log.LogInformation("Stop record");

        foreach (var universe in inputUniverseIds)
        {
            writer?.CompleteUniverse(universe);
        }

        if (device.SupportsPerPortStop)
        {
            // Per port data; stop receiving per port
            foreach (var universeId in inputUniverseIds)
            {
                if (universeId >= 1 && universeId <= device.PortCount.GetValueOrDefault(1))
                {
                    device.StopReceive((byte)universeId);
                }
            }
        }
        else
        {
            // Stop receiving when record is stopped
            device.StopReceive();
        }

        // Stream is stopped on object deletion
    }

    /// <summary>
    /// Set all active universe identfiers for input. 
    /// </summary>
    /// <param name="universeIds"></param>
    public void SetInputUniverseIds(IEnumerable<int> universeIds)
    {
        // Replaces the whole set; a recording in progress keeps the ports it started and does not
        // receive on new ones.
        inputUniverseIds.Clear();
        foreach (var universe in universeIds)
        {
            inputUniverseIds.Add(universe);
        }
    }

    /// <summary>
    /// Input trigger being monitored
    /// </summary>
    public int? MonitorInputTriggerId { get; set; }

    /// <summary>
    /// Un-used (no statistics per universe for input when using serial input)
    /// </summary>
    /// <returns></returns>
    public ReceiveStatistics? GetInputStatistics()
    {
        return null;
    }

    /// <summary>
    /// Get output key (ignoring ip address and universe)
    /// </summary>
    /// <param name="portConfig"></param>
    /// <returns></returns>
    public string? GetOutputKey(StreamOutputKeyParameters portConfig)
    {
        // Sub ports above PortCount get no key, so no output is routed to them.
        return portConfig.SubPort > device.PortCount.GetValueOrDefault(1) ? null : $"{PortType}:{device.PortName}:{portConfig.SubPort}";
    }

    /// <summary>
    /// Test the port
    /// </summary>
    /// <returns></returns>
    public Task TestPort()
    {
        device.TestPort();
        return Task.CompletedTask;
    }
}
