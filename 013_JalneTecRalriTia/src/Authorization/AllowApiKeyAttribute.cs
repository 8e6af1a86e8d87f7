namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Additively allows an API key (principal "API{id}") on a method or controller class that
/// already admits authenticated users.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public sealed class AllowApiKeyAttribute : Attribute { }
