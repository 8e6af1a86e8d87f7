namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Policy for how the web UI authenticates users when no explicit
    /// user+password is supplied (login page / API auto-login). The
    /// browser Basic-Auth popup still accepts usernames with password-only.
    /// </summary>
    public enum WebAuthMethods
    {
        /// <summary>Username + PIN: explicit username is required plus PIN as the password.</summary>
        Pin,
        /// <summary>Username + real password: explicit username is required plus the user's enabled web password as the password.</summary>
        Password,
        /// <summary>Password login switched off; a stored password hash is cleared.</summary>
        None
    }
}
