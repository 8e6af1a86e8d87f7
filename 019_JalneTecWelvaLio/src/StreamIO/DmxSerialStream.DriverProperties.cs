using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace JalneTec.WelvaLio.StreamIO;

public partial class DmxSerialStream
{
    private const int WriterTaskDisposeTimeoutMs = 5000;

    public void Dispose()
    {
        // Completing the channel ends the pump's loop once queued frames are done; later received
        // frames are dropped.
        writerChannel?.Writer.Complete();
        writerChannel = null;

        // Waits at most 5 s for the pump before the device is disposed.
        try
        {
            writerTask?.Wait(WriterTaskDisposeTimeoutMs);
        }
        catch (AggregateException)
        {
            // A pump that ended with an error must not keep the device from being disposed.
        }
        if (writerTask?.IsCompleted == true)
            writerTask.Dispose();
        writerTask = null;

        // The device is disposed last, after the pump has had its chance to drain.
        device.Dispose();
    }

    /// <summary>
    /// Reset clock (e.g. when start recording)
    /// </summary>
    public void ResetClockOffset()
    {
        clockOffset = null;
        // Same reset as at record start: no writes until a new first frame sets the offset.
        clockIsReset = true;
    }

    /// <summary>
    /// Driver name
    /// </summary>
    public string Name => "DMX Serial";

    /// <summary>
    /// True when the IP protocol supports send priority
    /// </summary>
    public bool SupportsSendPriority => false;

    /// <summary>
    /// Clock time for receiving DMX data
    /// </summary>
    public Milliseconds? ReceiveClockMS => writer is not null ? device.ReceiveClock - clockOffset.GetValueOrDefault() : null;

    /// <summary>
    /// Port type for this driver
    /// </summary>
    public StreamPortTypes PortType => StreamPortTypes.DmxSerial;

    /// <summary>
    /// Get and clear statistics
    /// </summary>
    /// <returns></returns>
    public SendStatistics? GetOutputStatistics(bool reset)
    {
        return device.GetSendStatistics(reset);
    }

    /// <summary>
    /// True when driver is operational (e.g. a network adapter with incorrect settings is non-operational)
    /// </summary>
    public bool Operational => device.Operational;

    /// <summary>
    /// Number of sub ports on the device
    /// </summary>
    public int? SubPortCount => device.PortCount.GetValueOrDefault(1);

    /// <summary>
    /// Used to monitor network inputs.
    /// </summary>
    public bool InputActive { get; set; }

    /// <summary>
    /// Universe works differently for serial devices. (Univere 1 is default)
    /// </summary>
    public bool SupportsUniverseId => false;
}
