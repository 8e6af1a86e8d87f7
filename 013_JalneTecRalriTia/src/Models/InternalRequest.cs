namespace JalneTec.RalriTia.Models;

/// <summary>
/// Payload of the remote-control channel for session-scoped calls. The server accepts it only from
/// an authenticated client whose key matches.
/// </summary>
internal class InternalRequest
{
	public string Operation { get; set; } = string.Empty;
	/// <summary>
	/// RemoteClient.SendMessage overwrites this with the session key just before sending. It is
	/// null until authentication succeeds.
	/// </summary>
	public string ApiKey { get; set; } = string.Empty;
	public object? Data { get; set; }
	public string? DataType { get; set; }
	public Dictionary<string, object>? Parameters { get; set; }

	/// <summary>Optional acting-user override for per-operation attribution.</summary>
	public int? UserId { get; set; }

	/// <summary>
	/// Optional <see cref="JalneTec.RalriTia.BusinessObject.AuditSources"/> override so the server tags audit rows with the real source.
	/// </summary>
	public global::JalneTec.RalriTia.BusinessObject.AuditSources? AuditSource { get; set; }

	/// <summary>Client IP for audit rows.</summary>
	public string? ClientIP { get; set; }
}
