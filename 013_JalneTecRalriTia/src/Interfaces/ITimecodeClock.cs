using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// The incoming timecode: the latest frame, its streams and the status broadcast to clients.
/// </summary>
public interface ITimecodeClock
{
    IObservable<TimecodeStatusModel> Status { get; }
    TimecodeStatusModel Snapshot { get; }
    ArtTimeCodeFrame? Current { get; }
    DateTimeOffset? LastReceivedUtc { get; }

    IReadOnlyList<TimecodeStreamStatusModel> GetStreams();
    void AttachToOutputs();
}
