using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.DataAccess;

/// <summary>
/// Who is doing something, and where they are doing it from.
/// </summary>
public class AuditInfo
{
  /// <summary>
  /// Null when no user is associated with the action.
  /// </summary>
  public int? UserId { get; set; }

  public AuditSources Source { get; set; }

  public string ClientIP { get; set; }
}
