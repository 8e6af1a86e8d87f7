/*
 * Holds the state of one script, found by id and code: whether it is running now, and the start,
 * end, success, error and log lines of its last run.
 */
namespace JalneTec.RalriTia.BusinessObject;

/// <summary>The current or last run of a script.</summary>
public class ScriptRunStatus
{
    public int ScriptId { get; set; }
    public string Code { get; set; }
    public bool IsRunning { get; set; }
    public DateTimeOffset? LastRunStartedUtc { get; set; }
    public DateTimeOffset? LastRunEndedUtc { get; set; }
    public bool? LastRunSuccess { get; set; }
    public string? LastError { get; set; }
    public List<string> LastLog { get; set; } = new();
}
