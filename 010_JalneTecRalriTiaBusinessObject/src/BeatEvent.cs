namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// One beat of the [1,2,3,4] cycle from the audio analyzer.
/// </summary>
public record BeatEvent(int BeatNumber, double Bpm, DateTimeOffset Timestamp, long AirTimestamp = 0);
