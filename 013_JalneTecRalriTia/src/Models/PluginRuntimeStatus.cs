/*
 * Status snapshot for one plugin: identity, state, error and fault count, optional connection
 * details, and the settings and triggers it declares. The State* constants give the state names.
 */
using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Models;

public class PluginRuntimeStatus
{
    public const string StateRunning = "RUNNING";
    public const string StateFaulted = "FAULTED";
    public const string StateFailed = "FAILED";
    public const string StateDisabled = "DISABLED";
    public const string StatePendingInstall = "PENDING_INSTALL";
    public const string StatePendingDelete = "PENDING_DELETE";

    public required string Code { get; init; }
    public string? Name { get; set; }
    public string? Version { get; set; }
    public required string State { get; set; }
    public string? Error { get; set; }
    public int FaultCount { get; set; }
    public bool BuiltIn { get; set; }
    /// <summary>
    /// Nullable, so a plugin can report no connection status at all.
    /// </summary>
    public bool? Connected { get; set; }
    public string? ConnectionDetail { get; set; }
    public bool UsesMqtt { get; set; }
    /// <summary>
    /// Defaults to an empty list, so readers need no null check unless null is assigned.
    /// </summary>
    public IReadOnlyList<PluginSettingDescriptor> Settings { get; set; } = Array.Empty<PluginSettingDescriptor>();
    public IReadOnlyList<PluginTriggerDescriptor> Triggers { get; set; } = Array.Empty<PluginTriggerDescriptor>();
}
