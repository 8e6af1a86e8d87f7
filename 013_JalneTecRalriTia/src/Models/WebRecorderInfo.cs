using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// The recorder session a web page holds, keyed by its token. Instance is the record manager's
/// entry; disposing it leaves record mode.
/// </summary>
internal class WebRecorderInfo
{
    public IDisposable Instance { get; set; }
    public string Token { get; set; }
    public string? ConnectionId { get; set; }

    /// <summary>The universe shown in the monitor; -1 shows the input trigger.</summary>
    public int? MonitorUniverseId { get; set; }
    public InputTrigger? InputTrigger { get; set; }

    /// <summary>Resets the idle clock.</summary>
    public void Touch() => lastUsed = DateTime.UtcNow;

    /// <summary>Time since the last interaction.</summary>
    public TimeSpan Age => DateTime.UtcNow - lastUsed;

    private DateTime lastUsed = DateTime.UtcNow;
}
