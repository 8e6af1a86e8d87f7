namespace JalneTec.RalriTia.Models;

/// <summary>The output monitor session a web page holds, keyed by its token.</summary>
internal class WebOutputMonitorInfo
{
    public string Token { get; set; }
    public string? ConnectionId { get; set; }
    public int? SelectedCosmosId { get; set; }
    public List<OutputMonitorCosmosSlot> CachedCosmosSlots { get; set; } = new();
    public Dictionary<int, List<OutputMonitorOutputInfo>> CachedCosmosOutputs { get; set; } = new();

    /// <summary>True until the first refresh, then again 5 seconds after the last one.</summary>
    public bool NeedsOutputRefresh => (DateTime.UtcNow - lastOutputRefresh).TotalSeconds > 5;

    public void MarkOutputRefreshed() => lastOutputRefresh = DateTime.UtcNow;

    /// <summary>Resets the idle clock.</summary>
    public void Touch() => lastUsed = DateTime.UtcNow;

    /// <summary>Time since the last interaction.</summary>
    public TimeSpan Age => DateTime.UtcNow - lastUsed;

    private DateTime lastUsed = DateTime.UtcNow;
    private DateTime lastOutputRefresh = DateTime.MinValue;
}
