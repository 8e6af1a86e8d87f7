using Microsoft.AspNetCore.Mvc.Routing;
using System.Reflection;
using System.Text;

namespace JalneTec.RalriTia.UserActivities;

/// <summary>
/// The convention for recording a controller action as user activity - verb
/// and entity read from the action name - with <see cref="UserActivityAttribute"/>
/// overriding it where the convention misreads an action.
/// </summary>
public static class UserActivityNaming
{
	// Longest first, so a shorter verb never claims a name a longer one owns
	private static readonly string[] Verbs = new[]
	{
		"Abort", "Activate", "Apply", "Authenticate", "Blackout", "Blink", "Bootstrap",
		"Cancel", "Change", "Check", "Cleanup", "Clear", "Clone", "Combine", "Connect",
		"Create", "Deactivate", "Delete", "Discover", "Dismiss", "Download",
		"Execute", "Export", "Forget", "Get", "Import", "Install", "Jump", "List", "LogOn",
		"Login", "Logoff", "Move", "Navigate", "Pause", "Ping", "Play", "Preview", "Push",
		"Reboot", "Regenerate", "Release", "Reload", "Rename", "Resnapshot", "Restart",
		"Restore", "Resume", "Run", "Save", "Scan", "Select", "Set", "Split", "Start",
		"Stop", "Test", "Toggle", "Trigger", "Update", "Upgrade", "Upload",
	}.OrderByDescending(x => x.Length).ToArray();

	public static bool IsExcluded(MethodInfo action, Type controllerType)
	{
		return action.GetCustomAttribute<NoUserActivityAttribute>() != null
			|| controllerType.GetCustomAttribute<NoUserActivityAttribute>() != null;
	}

	/// <summary>
	/// The activity an action performs, or null when the convention has no
	/// confident reading and no attribute overrides it - callers leave those
	/// unrecorded rather than guess. <paramref name="httpMethod"/> supplies the
	/// verb when an attribute names none.
	/// </summary>
	public static (string? entity, string verb)? Resolve(MethodInfo action, string? httpMethod = null)
	{
		if (action.GetCustomAttribute<UserActivityAttribute>() is { } attribute)
		{
			// The attribute's verb wins. Otherwise the request's method is used, then the first
			// declared HTTP method. With none of these the verb is "Get". The attribute's entity
			// may be null.
			string verb = attribute.Verb ?? VerbFromHttpMethod(httpMethod ?? DeclaredHttpMethod(action));
			return (attribute.Entity, verb);
		}

		string name = action.Name;
		// "DeleteUserAsync" is read as "DeleteUser".
		if (name.EndsWith("Async", StringComparison.Ordinal))
		{
			name = name[..^"Async".Length];
		}

		foreach (string verb in Verbs)
		{
			// Case sensitive: "deleteUser" matches no verb.
			if (name.StartsWith(verb, StringComparison.Ordinal))
			{
				string entity = name[verb.Length..];
				//A verb must end the name or be followed by a capital letter -
				//"Starting" is not "Start" followed by "ing".
				if (entity.Length == 0 || char.IsUpper(entity[0]))
				{
					// "DeleteUserGroup" gives ("User Group", "Delete"). "Reboot" gives a null
					// entity. "LogOn" comes out as "Log On".
					return (entity.Length == 0 ? null : SplitWords(entity), SplitWords(verb));
				}
			}
		}

		// A name starting with no listed verb is left unrecorded.
		return null;
	}

	public static string Format(string? entity, string verb)
	{
		if (string.IsNullOrEmpty(entity))
		{
			return verb;
		}

		//Listing reads "List Users" rather than "Users > List"
		if (verb == "List")
		{
			return $"List {entity}";
		}

		return $"{entity} > {verb}";
	}

	public static string SplitWords(string pascalCase)
	{
		StringBuilder builder = new(pascalCase.Length + 8);
		for (int i = 0; i < pascalCase.Length; i++)
		{
			char c = pascalCase[i];
			if (i > 0 && char.IsUpper(c))
			{
				// "HttpServer" becomes "Http Server", "IPAddress" becomes "IP Address", and a
				// capital after a digit splits too: "Dmx512Port" becomes "Dmx512 Port".
				bool startsAfterLower = char.IsLower(pascalCase[i - 1]) || char.IsDigit(pascalCase[i - 1]);
				bool endsAcronym = char.IsUpper(pascalCase[i - 1]) && i + 1 < pascalCase.Length && char.IsLower(pascalCase[i + 1]);
				if (startsAfterLower || endsAcronym)
				{
					builder.Append(' ');
				}
			}

			builder.Append(c);
		}

		return builder.ToString();
	}

	/// <summary>
	/// The verb implied by the HTTP method: post, put and patch save, delete
	/// deletes, and everything else is a get.
	/// </summary>
	private static string VerbFromHttpMethod(string? httpMethod)
	{
		// A null method also falls to "Get".
		switch (httpMethod?.ToUpperInvariant())
		{
			case "POST":
			case "PUT":
			case "PATCH":
				return "Save";
			case "DELETE":
				return "Delete";
			default:
				return "Get";
		}
	}

	/// <summary>
	/// The first HTTP method the action's attributes declare, or null when
	/// none is declared.
	/// </summary>
	private static string? DeclaredHttpMethod(MethodInfo action)
	{
		return action.GetCustomAttributes<HttpMethodAttribute>().SelectMany(x => x.HttpMethods).FirstOrDefault();
	}
}
