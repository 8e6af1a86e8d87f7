namespace JalneTec.RalriTia.Extensions;

/// <summary>
/// Marks an action whose calls are not written to the audit log.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class SkipAuditAttribute : Attribute { }
