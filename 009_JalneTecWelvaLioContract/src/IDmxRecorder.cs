namespace JalneTec.WelvaLio.Contract;

public interface IDmxRecorder
{

    /// <summary>
    /// The writer is supplied on each start. StopRecord ends the recording.
    /// </summary>
    void StartRecord(IStreamOutputProcessor writer);
    void StopRecord();

    /// <summary>
    /// The master clock time in MS that this input is reporting.
    /// </summary>
    Milliseconds? ReceiveClockMS { get; }

    void ResetClockOffset();

    bool InputActive { get; set; }

    /// <summary>
    /// Subscribes at the source to the given universe IDs.
    /// </summary>
    void SetInputUniverseIds(IEnumerable<int> universeIds);

    ReceiveStatistics GetInputStatistics();

    bool RecordWritingSuspended { get; set; }

    /// <summary>
    /// Port type of this input.
    /// </summary>
    StreamPortTypes PortType { get; }
}
