namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Marks a permission that a role only holds when it is given explicitly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RestrictivePermissionAttribute : Attribute
    {
    }
}
