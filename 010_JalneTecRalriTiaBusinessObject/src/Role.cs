namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A named set of permissions given to users.
    /// </summary>
    public class Role : DataEntity
    {
        public int RoleId { get; set; }

        public string Name { get; set; }

        public bool IsAdmin { get; set; }

        public HashSet<UserPermissions> Permissions { get; set; } = new();
    }
}
