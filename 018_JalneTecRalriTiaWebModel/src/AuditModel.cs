using System;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One audit log line; Type and Source are the enum names in upper case, Target the cue a
/// PlayCue entry names.
/// </summary>
public class AuditModel
{
	public int AuditId { get; set; }
	public DateTimeOffset Created { get; set; }
	public string Type { get; set; }
	public string Source { get; set; }
	public int? UserId { get; set; }
	public string UserName { get; set; }
	public string Details { get; set; }
	public string ClientIP { get; set; }
	public string Target { get; set; }
}

/// <summary>
/// The audit line as the integration API returns it.
/// </summary>
public class ApiAuditModel : AuditModel
{
}
