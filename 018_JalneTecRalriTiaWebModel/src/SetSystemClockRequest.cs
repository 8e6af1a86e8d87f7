namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/system/clock - the admin console's
/// "Set from this browser" when the device has no working clock.
/// DateTime is an ISO-8601 instant (the browser's local clock).
/// </summary>
public class SetSystemClockRequest
{
	/// <summary>
	/// Inside this class the name DateTime means this property, so use System.DateTime for the
	/// type.
	/// </summary>
	public string DateTime { get; set; }
}
