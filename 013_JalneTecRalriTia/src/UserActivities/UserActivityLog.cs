using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.UserActivities;

/// <summary>
/// Writes a recorded activity as a log entry with a fixed shape - a single
/// message, and the structured fields carried as scope properties.
/// </summary>
public sealed class UserActivityLog : IUserActivityLog
{
	public const string CategoryName = "UserActivity";

	private readonly ILogger log;

	public UserActivityLog(ILoggerFactory loggerFactory)
	{
		log = loggerFactory.CreateLogger(CategoryName);
	}

	/// <summary>
	/// Logs at Debug; nothing is written when Debug is not enabled for the
	/// category.
	/// </summary>
	public void Write(UserActivityEvent activity)
	{
		// Checked first so nothing is allocated when the entry would be dropped.
		if (!log.IsEnabled(LogLevel.Debug))
		{
			return;
		}

		// Source and outcome are always present. The other properties are added only when set.
		Dictionary<string, object?> scope = new()
		{
			["ActivitySource"] = activity.Source.ToString(),
			["ActivityOutcome"] = activity.Outcome.ToString(),
		};
		AddIfSet(scope, "ActivityEntity", activity.Entity);
		AddIfSet(scope, "ActivityVerb", activity.Verb);
		AddIfSet(scope, "ActivityEntityId", activity.EntityId);
		AddIfSet(scope, "ActivityEntityName", activity.EntityName);
		AddIfSet(scope, "ActivityUserId", activity.UserId);
		AddIfSet(scope, "ActivityUserName", activity.UserName);
		AddIfSet(scope, "ActivityApiId", activity.ApiId);
		AddIfSet(scope, "ElapsedMs", activity.ElapsedMs);

		using (log.BeginScope(scope))
		{
			log.LogDebug("Activity {UserActivity}", Render(activity));
		}
	}

	public static string Render(UserActivityEvent activity)
	{
		// For example "Local > Users > Delete - id 5 (Denied)". A Completed outcome is left out.
		string text = $"{activity.Source} > {activity.Activity}";

		if (activity.EntityId != null)
		{
			text += " - id " + activity.EntityId;
		}

		if (activity.Outcome != ActivityOutcomes.Completed)
		{
			text += $" ({activity.Outcome})";
		}

		return text;
	}

	private static void AddIfSet(Dictionary<string, object?> properties, string name, object? value)
	{
		if (value != null)
		{
			properties[name] = value;
		}
	}
}
