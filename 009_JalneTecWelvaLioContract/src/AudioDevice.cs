namespace JalneTec.WelvaLio.Contract;

/// <summary>An audio device, as reported by the sound engine.</summary>
public class AudioDevice
{
    /// <summary>Index within the driver</summary>
    public int Index { get; set; }

    /// <summary>Stable id</summary>
    public string Id { get; set; }

    /// <summary>Display name</summary>
    public string Name { get; set; }

    /// <summary>Driver it belongs to, e.g. WASAPI</summary>
    public string Driver { get; set; }

    /// <summary>True for the system loopback device</summary>
    public bool IsLoopback { get; set; }
}
