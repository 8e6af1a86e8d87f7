using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// The signed-in user must hold at least one of the listed permissions. Read by
/// <see cref="PermissionAuthorizationFilter"/>; a method-level rule replaces the class-level one.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public sealed class RequiresPermissionAttribute : Attribute
{
    public RequiresPermissionAttribute(params UserPermissions[] anyOf)
    {
        AnyOf = anyOf;
    }

    /// <summary>Holding any one of these is enough.</summary>
    public IReadOnlyList<UserPermissions> AnyOf { get; }
}
