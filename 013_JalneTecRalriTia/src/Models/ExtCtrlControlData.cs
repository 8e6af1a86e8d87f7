namespace JalneTec.RalriTia.Models;

/// <summary>
/// Tracks the state and value of an external control.
/// </summary>
public class ExtCtrlControlData
{
    public DateTime LastUpdated { get; set; } = DateTime.UtcNow;

    public string? StringValue { get; set; } = null;

    public double Value { get; set; } = 0d;

    public double Position { get; set; } = 0d;

    /// <summary>
    /// Measured from the last time LastUpdated was set, or from construction when it never was.
    /// </summary>
    public TimeSpan Since => DateTime.UtcNow - LastUpdated;
}
