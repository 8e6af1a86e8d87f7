namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Result of saving (or overwriting) the recorder as a cue.
/// </summary>
public class RecorderSaveResponse : EmptyResponse
{
	/// <summary>
	/// Nullable, so a response without a cue id carries null rather than 0.
	/// </summary>
	public int? CueId { get; set; }
}
