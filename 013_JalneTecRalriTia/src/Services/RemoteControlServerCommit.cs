using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Pure decision logic for committing a Remote Control Server target while on
/// the Host Configuration page. Kept platform-agnostic (no UI/ObservableObject
/// base) so it can be unit tested directly; the view model supplies the side
/// effects as delegates.
/// </summary>
public static class RemoteControlServerCommit
{
	/// <summary>
	/// <para>
	/// Applies <paramref name="hostConfig"/>.<see cref="HostConfig.MainUnitAddress"/>
	/// (the connect target the caller has already set to the desired value).
	/// </para>
	/// <list type="bullet">
	/// <item>Local: saving happens immediately; no connection attempt.</item>
	/// <item>Remote with a reachable server: <paramref name="save"/> is invoked and the
	/// authenticated/pending status is returned.</item>
	/// <item>Remote that cannot reach a server (offline): the target is reverted to
	/// <paramref name="previousServer"/> before saving, because saving server=&lt;guess&gt;
	/// would silently leave the app unable to reach its server.</item>
	/// <item>On an unreachable remote, <paramref name="reconnectPrevious"/> is awaited (and its
	/// failures swallowed) to bring the RemoteClient back onto the previous server target using
	/// the state the view model explicitly restores before invoking this.</item>
	/// </list>
	/// </summary>
	public static async Task<AuthenticationStatuses> Run(HostConfig hostConfig, string? previousServer,
		Func<Task<AuthenticationStatuses>> connect, Action save, Func<Task> reconnectPrevious)
	{
		// A local unit has nothing to reach. It saves without connecting and reports
		// Authenticated.
		if (!hostConfig.IsSatellite)
		{
			save();
			return AuthenticationStatuses.Authenticated;
		}

		AuthenticationStatuses status;
		try
		{
			status = await connect();
		}
		catch
		{
			// Unexpected connect failure: behave like an unreachable remote (revert the target
			// to the prior server, save, and reconnect).
			await Revert(hostConfig, previousServer, save, reconnectPrevious);
			// The original connect exception reaches the caller after the revert.
			throw;
		}

		// Pending counts as reachable because the server answered and only approval is
		// outstanding.
		if (IsReachable(status))
		{
			save();
			return status;
		}

		// Offline: revert to the previous server (and rebuild that client target) using the
		// state the view model restored before invoking this.
		await Revert(hostConfig, previousServer, save, reconnectPrevious);
		return status;
	}

	public static bool IsReachable(AuthenticationStatuses status) =>
		status is AuthenticationStatuses.Authenticated or AuthenticationStatuses.Pending;

	private static async Task Revert(HostConfig hostConfig, string? previousServer, Action save,
		Func<Task> reconnectPrevious)
	{
		// previousServer may be null and is written back as is.
		hostConfig.MainUnitAddress = previousServer;
		save();
		if (hostConfig.IsSatellite)
		{
			try
			{
				// Failures are swallowed so the caller still gets the status or the original
				// connect exception.
				await reconnectPrevious();
			}
			catch
			{
				// Best-effort: keep the previously persisted target reachable again.
			}
		}
	}
}
