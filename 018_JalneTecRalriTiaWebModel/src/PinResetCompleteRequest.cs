namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/auth/pinreset/complete - the administrator's
/// reassembled response code, and the replacement PIN for the
/// super admin it selects.
/// </summary>
public class PinResetCompleteRequest
{
	public string ResponseCode { get; set; }
	/// <summary>
	/// A string, so leading zeros survive. ResponseCode decides whose PIN changes.
	/// </summary>
	public string NewPin { get; set; }
}
