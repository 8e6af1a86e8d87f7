namespace JalneTec.WelvaLio.Contract;

public interface ITimelineInstance
{
    /// <summary>
    /// Master clock offset of the timeline player started.
    /// </summary>
    Milliseconds? MasterClockOffset { get; }

    /// <summary>
    /// Forwards a data operation as a tuple of position, operation and extra data.
    /// </summary>
    void TriggerDataOperation((Milliseconds, TriggerDataOperations, object) value);
}
