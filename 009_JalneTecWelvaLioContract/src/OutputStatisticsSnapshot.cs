/*
 * Init-only classes that describe output statistics at one moment. There is an overall snapshot
 * with optional health and per-universe detail, plus per-protocol and per-port summaries.
 */
using System;
using System.Collections.Generic;
namespace JalneTec.WelvaLio.Contract;
public class OutputStatisticsSnapshot
{
    public DateTime TimestampUtc { get; init; }
    public double WindowSeconds { get; init; }
    public bool OutputActive { get; init; }
    public int UniverseCount { get; init; }
    /// <summary>
    /// Defaults to 10 unless it is set at initialisation.
    /// </summary>
    public int DetailUniverseThreshold { get; init; } = 10;
    public NetworkHealth? Health { get; init; }
    /// <summary>
    /// Universes stays null unless it is supplied. Protocols and Ports default to empty arrays, so
    /// they can be enumerated without a null check.
    /// </summary>
    public IReadOnlyList<OutputUniverseStatistics>? Universes { get; init; }
    public IReadOnlyList<OutputProtocolStatistics> Protocols { get; init; } = Array.Empty<OutputProtocolStatistics>();
    public IReadOnlyList<OutputPortStatistics> Ports { get; init; } = Array.Empty<OutputPortStatistics>();
}

public class OutputProtocolStatistics
{
    public StreamPortTypes PortType { get; init; }
    public int UniverseCount { get; init; }
    public long PacketsWindow { get; init; }
    public long PacketsTotal { get; init; }
    public double PacketsPerSecond { get; init; }
    public int DroppedWindow { get; init; }
    public int FullQueueWindow { get; init; }
    public int QueueLength { get; init; }
    public long DroppedTotal { get; init; }
    public long FullQueueTotal { get; init; }
    public double SendP95Ms { get; init; }
    public double AgeP95Ms { get; init; }
    public TrafficLights TrafficLight { get; init; }
    /// <summary>
    /// A TimeSpan here, whereas NetworkHealth stores its active duration as a double in seconds.
    /// </summary>
    public TimeSpan ActiveDuration { get; init; }
}

public class OutputPortStatistics
{
    /// <summary>
    /// OutputId may be null, while OutputInstanceId is always present on every entry.
    /// </summary>
    public int? OutputId { get; init; }
    public int OutputInstanceId { get; init; }
    public StreamPortTypes PortType { get; init; }
    public string Name { get; init; }
    public int UniverseCount { get; init; }
    public long PacketsWindow { get; init; }
    public long PacketsTotal { get; init; }
    public double PacketsPerSecond { get; init; }
}

public class OutputUniverseStatistics
{
    public StreamPortTypes PortType { get; init; }
    public int? OutputId { get; init; }
    public int OutputInstanceId { get; init; }
    public int UniverseIdOrSubPort { get; init; }
    public int CosmosId { get; init; }
    public int? ZoneId { get; init; }
    public long PacketsWindow { get; init; }
    public long PacketsTotal { get; init; }
    public double PacketsPerSecond { get; init; }
    /// <summary>
    /// Nullable, so a universe can be reported without an age.
    /// </summary>
    public int? AgeMS { get; init; }
}
