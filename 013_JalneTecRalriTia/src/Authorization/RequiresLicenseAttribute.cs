using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// The action is served only when the unit's licence includes <see cref="Feature"/>
/// (<see cref="LicenseTiers.IsLicensed(BusinessObject.Interfaces.IConfigManager, LicensedFeature)"/>);
/// <see cref="PermissionAuthorizationFilter"/> refuses it otherwise, anonymous actions included.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public sealed class RequiresLicenseAttribute : Attribute
{
    public RequiresLicenseAttribute(LicensedFeature feature)
    {
        Feature = feature;
    }

    public LicensedFeature Feature { get; }
}
