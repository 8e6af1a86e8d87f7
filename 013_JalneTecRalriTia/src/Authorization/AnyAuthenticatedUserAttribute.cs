namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Someone must be signed in, exactly like [Authorize], but the signed-in person need not hold any
/// particular permission. For data every role legitimately reads (config snapshots, settings,
/// directories) rather than data gated behind AppView or Network.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public sealed class AnyAuthenticatedUserAttribute : Attribute { }
