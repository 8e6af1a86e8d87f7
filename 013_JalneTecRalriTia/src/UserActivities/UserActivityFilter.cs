using JalneTec.RalriTia.BusinessObject;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace JalneTec.RalriTia.UserActivities;
/// <summary>
/// Action filter that records user activity. Every controller endpoint passes
/// through it, and the outcome (success / rejection / failure) is read from the
/// executed result. <see cref="UserActivityAttribute"/> refines the naming
/// convention where the default reading is wrong, and
/// <see cref="NoUserActivityAttribute"/> opts an endpoint out.
/// </summary>
public sealed class UserActivityFilter : IAsyncActionFilter
{
	private const string UserIdentityPrefix = "USR";
	private const string ApiIdentityPrefix = "API";

	/// <summary>
	/// Request header marking a call as machine initiated rather than made by a
	/// person. The filter leaves such requests out of the activity log.
	/// </summary>
	public const string BackgroundRequestHeader = "X-Background-Request";

	private readonly IUserActivityLog activityLog;

	public UserActivityFilter(IUserActivityLog activityLog)
	{
		this.activityLog = activityLog;
	}

	public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
	{
		// Checked before anything is measured, so excluded calls cost only the attribute lookups.
		if (context.ActionDescriptor is not ControllerActionDescriptor actionDescriptor
			|| UserActivityNaming.IsExcluded(actionDescriptor.MethodInfo, actionDescriptor.ControllerTypeInfo)
			|| context.HttpContext.Request.Headers.ContainsKey(BackgroundRequestHeader))
		{
			//Not a controller endpoint, opted out, or a machine-initiated call -
			//not user activity either way
			await next();
			return;
		}

		(string? entity, string verb)? name = UserActivityNaming.Resolve(actionDescriptor.MethodInfo, context.HttpContext.Request.Method);
		if (name == null)
		{
			//Not entity shaped - leave it out of the log rather than guess
			await next();
			return;
		}

		// ElapsedMs covers the argument scan and the action with its inner filters.
		Stopwatch stopwatch = Stopwatch.StartNew();
		// Read before the action runs, from the bound arguments.
		string? entityId = FindEntityId(context.ActionArguments);
		string? entityName = FindEntityName(context.ActionArguments);

		ActionExecutedContext executed = await next();

		// Create knows nothing of the arguments or timing, so those fields are added with `with`.
		UserActivityEvent activity = Create(context.HttpContext, name.Value.entity, name.Value.verb,
			GetOutcome(executed)) with
		{
			EntityId = entityId,
			EntityName = entityName,
			ElapsedMs = stopwatch.ElapsedMilliseconds,
		};

		activityLog.Write(activity);
	}

	public static UserActivityEvent Create(HttpContext httpContext, string? entity, string verb, ActivityOutcomes outcome)
	{
		string identity = httpContext.User.Identity?.Name ?? string.Empty;
		User? user = httpContext.TryGetAuthenticatedUser();

		int? apiId = null;
		ActivitySources source = ActivitySources.Local;
		// "API12" gives source Mcp and ApiId 12. A non-numeric suffix still gives Mcp, with no
		// ApiId. An empty identity stays Local.
		if (identity.StartsWith(ApiIdentityPrefix, StringComparison.Ordinal))
		{
			source = ActivitySources.Mcp;
			if (int.TryParse(identity.AsSpan(ApiIdentityPrefix.Length), out int parsed))
			{
				apiId = parsed;
			}
		}

		//Take the id from the authenticated user first; the number in a USR
		//identity name is only used when no user could be looked up.
		int? userId = user?.UserId;
		if (userId == null && identity.StartsWith(UserIdentityPrefix, StringComparison.Ordinal)
			&& int.TryParse(identity.AsSpan(UserIdentityPrefix.Length), out int parsedUserId))
		{
			userId = parsedUserId;
		}

		return new UserActivityEvent(source, UserActivityNaming.Format(entity, verb))
		{
			Entity = entity,
			Verb = verb,
			Outcome = outcome,
			UserId = userId,
			UserName = user?.Name,
			ApiId = apiId,
		};
	}

	private static ActivityOutcomes GetOutcome(ActionExecutedContext executed)
	{
		// An exception another filter marked handled falls through to the result checks.
		if (executed.Exception != null && !executed.ExceptionHandled)
		{
			return ActivityOutcomes.Failed;
		}

		if (executed.Result is ObjectResult { Value: ErrorResponse error })
		{
			// Any ErrorResponse is Failed whatever its status code, unless its ErrorType names
			// UnauthorizedAccessException, which makes it Denied.
			return error.ErrorType?.Contains(nameof(UnauthorizedAccessException), StringComparison.Ordinal) == true
				? ActivityOutcomes.Denied
				: ActivityOutcomes.Failed;
		}

		// Results that carry no status code count as Completed.
		if (executed.Result is IStatusCodeActionResult { StatusCode: >= 400 })
		{
			return ActivityOutcomes.Failed;
		}

		return ActivityOutcomes.Completed;
	}

	/// <summary>
	/// The entity an endpoint acted on - preferring a bare <c>id</c> argument,
	/// then a single <c>xxxId</c> one. When several <c>xxxId</c> arguments are
	/// present, or none, no id is reported rather than a guess.
	/// </summary>
	public static string? FindEntityId(IDictionary<string, object?> arguments)
	{
		foreach (KeyValuePair<string, object?> argument in arguments)
		{
			(string? name, object? value) = argument;
			// The "id" match ignores case. A non-scalar id is skipped and never counted among the
			// xxxId candidates either.
			if (string.Equals(name, "id", StringComparison.OrdinalIgnoreCase) && IsScalar(value))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		List<KeyValuePair<string, object?>> keys = arguments
			.Where(x => x.Key.EndsWith("Id", StringComparison.Ordinal) && IsScalar(x.Value))
			.ToList();
		if (keys.Count != 1)
		{
			return null;
		}

		return Convert.ToString(keys[0].Value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The display name of the entity an endpoint acted on, taken from the first
	/// non-scalar argument with a non-empty public string <c>Name</c> property.
	/// </summary>
	public static string? FindEntityName(IDictionary<string, object?> arguments)
	{
		foreach (object? argument in arguments.Values)
		{
			if (argument == null || IsScalar(argument))
			{
				continue;
			}

			PropertyInfo? name = argument.GetType().GetProperty("Name", BindingFlags.Public | BindingFlags.Instance);
			// The property must be declared as string. An empty name moves on to the next
			// argument.
			if (name?.PropertyType == typeof(string) && name.GetValue(argument) is string namedValue && namedValue.Length > 0)
			{
				return namedValue;
			}
		}

		return null;
	}

	/// <summary>
	/// Other numeric types and enums are not scalars here, so arguments of those types are never
	/// reported as ids.
	/// </summary>
	private static bool IsScalar(object? value) => value is int or long or short or string or Guid;
}
