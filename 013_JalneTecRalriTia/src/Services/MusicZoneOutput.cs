using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>What one music zone drives: the fixtures it targets and the effect it plays.</summary>
public sealed record MusicZoneOutput(int ZoneId, IReadOnlyDictionary<int, FixtureModifier> Targets, EffectGenerator Effect, string Description);
