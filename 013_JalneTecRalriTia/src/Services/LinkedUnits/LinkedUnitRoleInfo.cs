namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// The Linked Units role this unit is in right now: the role, and which Main Unit a
/// Satellite is paired to.
/// </summary>
public sealed record LinkedUnitRoleInfo(string? Role, Guid? MainUnitUuid, string? MainUnitName,
    string? MainUnitHardwareId = null)
{
    /// <summary>
    /// All three fields null; records compare by value, so any role info with no role equals this
    /// and Publish skips republishing it.
    /// </summary>
    public static readonly LinkedUnitRoleInfo Standalone = new LinkedUnitRoleInfo(null, null, null, null);

    public bool IsSatellite => Role == "SATELLITE";

    public bool IsMain => Role == "MAIN";

    /// <summary>
    /// The role, and the Main Unit's hardware ID on a Satellite, in the shape the cloud's
    /// phone home wants them.
    /// </summary>
    public (string LinkedUnitRole, string? MainUnitHardwareId) ToPhoneHome()
    {
        // An empty role stands for standalone; the hardware ID is sent only from a Satellite and
        // only when it is non-blank, so a Main Unit never reports one.
        return (Role ?? String.Empty, IsSatellite && !String.IsNullOrWhiteSpace(MainUnitHardwareId)
            ? MainUnitHardwareId
            : null);
    }
}
