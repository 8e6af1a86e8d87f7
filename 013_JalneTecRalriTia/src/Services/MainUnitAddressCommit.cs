using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Decides whether a new Main Unit address may be committed: the address is tested through the given connect callback first,
/// and when it turns out to be unreachable the previous address is restored.
/// </summary>
public static class MainUnitAddressCommit
{
    /// <summary>
    /// Commits <see cref="HostConfig.MainUnitAddress"/> when the new address can be reached and restores the previous address
    /// otherwise.<br /><br />
    /// A denied license still counts as reachable, so the address is kept and saved. When the host is not a satellite the
    /// address is saved without testing.
    /// </summary>
    public static async Task<AuthenticationStatuses> Run(HostConfig hostConfig, string? previousServer,
        Func<Task<AuthenticationStatuses>> connect, Action save, Func<Task> reconnectPrevious)
    {
        if (!hostConfig.IsSatellite)
        {
            save();
            return AuthenticationStatuses.SatelliteCommunicationDisabled;
        }

        // A thrown connect restores the previous address before the exception is rethrown, so a
        // failure never leaves the untested address saved.
        AuthenticationStatuses status;
        try
        {
            status = await connect();
        }
        catch
        {
            await Revert(hostConfig, previousServer, save, reconnectPrevious);
            throw;
        }

        // An accepted or pending unit, a denied license or disabled satellite communication
        // counts as reachable; every other status reverts.
        if (IsReachable(status))
        {
            save();
            return status;
        }

        await Revert(hostConfig, previousServer, save, reconnectPrevious);
        return status;
    }

    /// <summary>Determines whether the given authentication status means that the Main Unit can be reached with the tested address.</summary>
    public static bool IsReachable(AuthenticationStatuses status) => status is AuthenticationStatuses.Authenticated or AuthenticationStatuses.Pending or AuthenticationStatuses.LicenseDenied or AuthenticationStatuses.SatelliteCommunicationDisabled;

    private static async Task Revert(HostConfig hostConfig, string? previousServer, Action save, Func<Task> reconnectPrevious)
    {
        // The previous address is written back and saved even when it is null.
        hostConfig.MainUnitAddress = previousServer;
        save();

        // Reconnecting is attempted only for a satellite, and its failure is swallowed so the
        // revert itself never throws.
        if (hostConfig.IsSatellite)
            try
            {
                await reconnectPrevious();
            }
            catch
            {
                // The previous address stays configured even when it cannot be reconnected
            }
    }
}
