namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// The Music Mode state saved before a punch takes over, so a momentary punch can put
/// back what was playing.
/// </summary>
public sealed record MusicModeSavedState(bool On, string? ShowCode, Dictionary<string, int> ZoneIndexes, int GroupIndex);
