namespace JalneTec.RalriTia.UserActivities;

/// <summary>
/// Marks an API action for automatic logging. Entity is the thing being worked on; Verb is the
/// operation.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class UserActivityAttribute : Attribute
{
	/// <summary>
	/// A null verb leaves the operation unnamed on the attribute.
	/// </summary>
	public UserActivityAttribute(string entity, string? verb = null)
	{
		Entity = entity;
		Verb = verb;
	}

	public string Entity { get; }
	public string? Verb { get; }
}

/// <summary>
/// Opts an API action out of automatic logging.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
public sealed class NoUserActivityAttribute : Attribute;
