namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Forgotten-PIN challenge for the panel: this box's serial and
/// public challenge code, a person-readable MachineName, its
/// BalenaUuid and the portal relay address.
/// </summary>
public class PinResetChallengeResponse
{
	/// <summary>
	/// Check Available first. The other strings have no defaults and may be null.
	/// </summary>
	public bool Available { get; set; }
	public string Serial { get; set; }
	public string Challenge { get; set; }
	public string MachineName { get; set; }
	public string BalenaUuid { get; set; }
	public string PortalUrl { get; set; }
}
