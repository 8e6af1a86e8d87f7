namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Run a light script now: the JSON text in the same shape the
/// script file editor uses (the console "Run now" path shows the
/// resolved file the same way).
/// </summary>
public class ScriptRunRequest
{
	/// <summary>
	/// Raw JSON text, not a parsed object, so it arrives exactly as typed.
	/// </summary>
	public string Payload { get; set; }
}
