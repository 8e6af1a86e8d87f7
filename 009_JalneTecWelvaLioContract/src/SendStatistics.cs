using HdrHistogram;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Per-window send counters returned by IDmxCommunication.GetOutputStatistics.
/// </summary>
public class SendStatistics
{
    public int UniverseCount { get; set; }
    public int DroppedPackets { get; set; }

    public int QueueLength { get; set; }
    public int FullQueue { get; set; }

    /// <summary>
    /// Divisor for TotalSendTicks. When it is zero, no average can be computed.
    /// </summary>
    public long TotalPackets { get; set; }

    public TimeSpan ActiveDuration { get; set; }

    /// <summary>
    /// Histogram of the raw send syscall duration in milliseconds (one observation per universe per output iteration).
    /// </summary>
    public HistogramBase? SendStats { get; set; }

    /// <summary>
    /// Histogram of the output-to-sequencer latency in milliseconds: time between the sequencer stamping a frame's
    /// TimestampMS and the output ticking off the last universe of that frame.
    /// </summary>
    public HistogramBase? AgeStats { get; set; }

    /// <summary>
    /// Sum of register-to-egress durations for every universe sent in this window, measured on the
    /// Stopwatch-based clock. Caller divides by TotalPackets to get avg.
    /// </summary>
    public long TotalSendTicks { get; set; }
}
