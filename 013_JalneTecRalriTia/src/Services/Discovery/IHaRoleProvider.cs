namespace JalneTec.RalriTia.Services.Discovery;

/// <summary>
/// The unit's high-availability role, advertised in discovery as "ha" when a provider is
/// registered and reports one.
/// </summary>
public interface IHaRoleProvider
{
    /// <summary>Null when the unit has no role.</summary>
    string? CurrentRole { get; }
}
