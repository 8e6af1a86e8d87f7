// Stand-in for the Haukcode.HighPerfComm library (not served by any registry): send and receive
// counters of a client, with the send duration and queue age histograms (Stopwatch ticks).
using HdrHistogram;

namespace Haukcode.HighPerfComm;

public class SendStatistics
{
    public int DroppedPackets { get; set; }

    public int QueueLength { get; set; }

    /// <summary>Times a packet found its sender queue full</summary>
    public int FullQueue { get; set; }

    public long TotalPackets { get; set; }

    public HistogramBase? SendStats { get; set; }

    public HistogramBase? AgeStats { get; set; }

    /// <summary>Sum of queue-to-egress durations of the packets sent, in Stopwatch ticks</summary>
    public long TotalSendTicks { get; set; }
}

public class ReceiveStatistics
{
    /// <summary>Datagrams received and being parsed or delivered</summary>
    public int ObjectsInQueue1 { get; set; }

    /// <summary>Objects of a second queue; this client has none</summary>
    public int ObjectsInQueue2 { get; set; }
}
