/*
 * An immutable record of one logged activity, where the source and activity text are required and
 * every other property is init-only, so it is set once in an object initializer.
 */
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.UserActivities;

/// <summary>
/// One recorded activity.
/// </summary>
public sealed record UserActivityEvent(ActivitySources Source, string Activity)
{
	public string? Entity { get; init; }
	public string? Verb { get; init; }
	public string? EntityId { get; init; }
	public string? EntityName { get; init; }
	public ActivityOutcomes Outcome { get; init; }

	public int? UserId { get; init; }
	public string? UserName { get; init; }

	public int? ApiId { get; init; }
	public long? ElapsedMs { get; init; }
}
