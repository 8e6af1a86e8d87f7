namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Snapshot of one input's receive counters, as returned by IDmxRecorder.GetInputStatistics.
/// </summary>
public class ReceiveStatistics
{
    public int SequenceErrors { get; set; }
    public int ObjectsInQueue1 { get; set; }
    public int ObjectsInQueue2 { get; set; }
    /// <summary>
    /// Long so that the total doesn't wrap at high packet rates over a long run.
    /// </summary>
    public long PacketsReceived { get; set; }
    public long DuplicatePackets { get; set; }
    /// <summary>
    /// Times the receive-timestamp clock was reset to runtime because its spread exceeded the tolerance –
    /// i.e. the kernel clock couldn't be trusted for jitter analysis on this interface.
    /// </summary>
    public long KernelClockSteps { get; set; }
    /// <summary>
    /// Times the socket receive loop waited on channel backpressure before each new packet landed in the queue.
    /// Counts gaps that are long relative to nominal packet spacing; doesn't distinguish a full downstream queue
    /// from the OS having nothing to deliver.
    /// </summary>
    public long ReceiveStalls { get; set; }
}
