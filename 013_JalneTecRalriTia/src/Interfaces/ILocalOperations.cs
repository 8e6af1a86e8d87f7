using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.DataAccess;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Audit logging, database checks and local-user lookups used by the server's local sign-in paths.
/// </summary>
public interface ILocalOperations
{
    /// <summary>
    /// Sets the ambient audit identity that AddAuditSimple and AddAuditModel rely on, since those
    /// take no user, source or IP.
    /// </summary>
    void SetAuditInfo(int? userId, AuditSources source, string clientIP);
    /// <summary>
    /// Reflects the values last passed to SetAuditInfo.
    /// </summary>
    AuditInfo CurrentAuditInfo { get; }
    /// <summary>
    /// Explicit form: every audit field is supplied by the caller, so it does not depend on
    /// CurrentAuditInfo.
    /// </summary>
    Task<int> AddAudit(AuditTypes type, AuditSources source, int? userId, string clientIP, string details);
    /// <summary>
    /// Nullable id, unlike AddAudit, so callers must handle a missing audit row.
    /// </summary>
    Task<int?> AddAuditSimple(AuditTypes type, string details);
    Task<int?> AddAuditModel(AuditTypes type, IAuditModel auditModel);
    /// <summary>
    /// Database startup check; run before other operations that touch the database.
    /// </summary>
    Task CheckDatabase();
    /// <summary>
    /// Writes buffered API key last-use times to storage; call on shutdown so recent uses are not
    /// lost.
    /// </summary>
    Task FlushApiKeyUseTimestamps();

    /// <summary>
    /// Authenticate a local-only user by PIN. Local-users PIN is their only
    /// credential, so the query uses the isAdmin=0 arm of the central getUsers
    /// SPL — the unified admin PIN is deliberately not a credential for a
    /// local-only user. Returns null when the PIN does not match any local-only
    /// account.
    /// </summary>
    Task<User?> AuthenticateLocalPin(string pin);

    /// <summary>
    /// Fetch a single user record by id. Returns null when no matching record
    /// exists. Used by the server's local-fallback login path after a
    /// hardware-PIN match to resolve the user's role (Administrator / Operator)
    /// and the FixtureUser flag — both of which drive JWT claims and access
    /// gates downstream. Promoted from internal admin-flow helper per
    /// docs/projects/local-pin-auth-fix.md.
    /// </summary>
    Task<User?> GetLocalUser(int userId);

    /// <summary>
    /// List the users eligible to appear in the client login user picker:
    /// the local-only population (isAdmin=0) up to the cap that stays open
    /// with no stored PIN. Empty unless every one of them is PIN-open — the
    /// operational gate that keeps a protected user from ever being exposed
    /// to a tablet.
    /// </summary>
    Task<IList<User>> ListLocalLoginUsers();

    /// <summary>
    /// True while the unified cloud Administrator PIN (the dedicated
    /// <c>registry365.admin.pin</c>) still equals the factory default — so the
    /// local-first admin sign-in must still accept the default PIN, which the
    /// clients also use offline. Once an administrator sets a custom PIN the
    /// default is no longer accepted and this returns false.
    /// </summary>
    Task<bool> LocalAdminUsesDefaultPin();
} // interface ILocalOperations
