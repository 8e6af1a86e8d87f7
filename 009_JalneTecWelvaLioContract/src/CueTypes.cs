namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Unknown is 0, so an unset value reads as Unknown.
/// </summary>
public enum CueTypes
{
    Unknown,
    Capture,
    DmxSnapshot,
    /// <summary>A capture recorded by hand; stored like Capture.</summary>
    Manual,
}
