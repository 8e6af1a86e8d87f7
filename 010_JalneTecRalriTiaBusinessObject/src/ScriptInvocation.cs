namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// What started a script run: the source (MANUAL, TRIGGER, SCHEDULE, EVENT, ...), the trigger or
/// event that fired, and an optional payload. The script reads these as its context.
/// </summary>
public class ScriptInvocation
{
    public string Source { get; set; }
    public string? TriggerCode { get; set; }
    public string? EventName { get; set; }
    public string? EventCode { get; set; }
    public string? Payload { get; set; }
}
