using System.Threading;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Declared in JalneTec.WelvaLio, not in the Contract namespace of its folder.
/// </summary>
public interface ITimelinePreloadInstance
{
    ManualResetEvent Finished { get; }
    void Stop();
    WaitHandle PreloadWaitHandle { get; }
    Milliseconds MasterClockMS { get; }
    void SetMasterClockOffset(Milliseconds masterClockOffset);
    Milliseconds? MasterClockOffset { get; }
    /// <summary>
    /// Write-only: it can be set but not read back.
    /// </summary>
    Milliseconds? MaxDurationMS { set; }
}
