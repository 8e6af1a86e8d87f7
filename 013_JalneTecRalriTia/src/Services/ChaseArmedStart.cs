using JalneTec.WelvaLio;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// A chase instance together with the timeline its start was armed with.
/// </summary>
public readonly record struct ChaseArmedStart(int InstanceId, Timeline Timeline);
