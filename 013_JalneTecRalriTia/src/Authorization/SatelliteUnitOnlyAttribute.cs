namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Only a Satellite Unit's own API credential (api_type claim Satellite) is admitted; overrides
/// every other rule on the action. See <see cref="PermissionAuthorizationFilter"/>.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class SatelliteUnitOnlyAttribute : Attribute { }
