namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A person who logs in with a PIN or password; what they may do comes from their role.
    /// </summary>
    public class User : DataEntity
    {
        /// <summary>The PIN the first administrator is given.</summary>
        private const string DefaultPin = "1111";

        public int UserId { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; } = true;

        public string Pin { get; set; }

        public string PasswordHash { get; set; }

        public DateTimeOffset? CredentialsChanged { get; set; }

        public WebAuthMethods WebAuthMethod { get; set; }

#pragma warning disable CS0612
        public UserLevels? Level { get; set; }
#pragma warning restore CS0612

        public int? RoleId { get; set; }

        public Role Role { get; set; }

        public int AutoLogOffMinutes { get; set; }

        public int SortOrder { get; set; }

        public List<UserToken> Tokens { get; set; } = new();

        public bool HasPassword => !string.IsNullOrEmpty(PasswordHash);

        public bool UsesDefaultPin => Pin == DefaultPin;

        /// <summary>Disabled users and users without a role hold no permission.</summary>
        public bool HasPermission(UserPermissions permission)
            => Enabled && Role?.Permissions?.Contains(permission) == true;

        /// <summary>True when the user holds at least one of the permissions.</summary>
        public bool HasAnyPermissions(params UserPermissions[] permissions)
            => permissions.Any(HasPermission);
    }
}
