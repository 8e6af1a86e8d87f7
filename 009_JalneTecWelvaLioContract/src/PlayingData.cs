/*
 * Init-only record of one playing item, as stored by OperationStatus.StartPlaying.
 */
using System;
namespace JalneTec.WelvaLio.Contract;
public class PlayingData(PlayingDataTypes type, int internalId, string code, string name, Milliseconds? duration, bool hasLightOutput, bool hasSoundOutput, bool child, string instanceId)
{
    public PlayingDataTypes Type { get; init; } = type;
    public int InternalId { get; init; } = internalId;
    public string InstanceId { get; init; } = instanceId;
    public string Code { get; init; } = code;
    public string Name { get; init; } = name;
    public Milliseconds? Duration { get; init; } = duration;
    public bool HasLightOutput { get; init; } = hasLightOutput;
    public bool HasSoundOutput { get; init; } = hasSoundOutput;
    public bool Child { get; init; } = child;
    /// <summary>
    /// Stamped in UTC when the object is constructed and has no setter; the "last playing" queries
    /// sort on it.
    /// </summary>
    public DateTime CreatedAt { get; } = DateTime.UtcNow;
}
