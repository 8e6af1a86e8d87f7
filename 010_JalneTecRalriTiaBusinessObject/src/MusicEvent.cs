namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// One discrete musical occurrence with its musical strength (Activity).
/// </summary>
public readonly record struct MusicEvent(MusicEventKinds Kind, double Activity, DateTimeOffset Timestamp);
