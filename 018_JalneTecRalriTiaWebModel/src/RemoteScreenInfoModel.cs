namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// What the remote-screen settings page (and its always-on-top
/// window) needs to show: the WebRedirector address and the
/// current account, which is a pinned demo viewer on embedded
/// builds. `Available` is false - everything else blank - on
/// desktop builds without WebRedirector.
/// </summary>
public class RemoteScreenInfoModel
{
	public bool Available { get; set; }
	public bool PasswordIsFixed { get; set; }
	public int ActiveSessions { get; set; }
	public int MaxSessions { get; set; }
	/// <summary>
	/// Strings default to empty, not null, so an unavailable build sends blanks the page can show
	/// as-is.
	/// </summary>
	public string Username { get; set; } = "";
	public string Password { get; set; } = "";
	public string ViewerAddress { get; set; } = "";
	public string LaunchUri { get; set; } = "";
}
