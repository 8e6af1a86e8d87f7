/*
 * Immutable records describing router state: a per-source status that nests one entry per
 * universe, and a flatter per-source summary that replaces that list with counts, a frame rate, a
 * frame total and a priority range.
 */
using System.Collections.Generic;
using System.Net;

namespace JalneTec.WelvaLio
{
    /// <summary>
    /// Positional record, so value equality compares every field, including AgeMS and Frames.
    /// </summary>
    public record RouterUniverseStatus(
        int UniverseId,
        int CosmosId,
        byte Priority,
        double FramesPerSecond,
        int AgeMS,
        bool Live,
        string SourceKey,
        long Frames);

    public record RouterSourceStatus(
        string Key,
        JalneTec.WelvaLio.Contract.StreamPortTypes PortType,
        IPAddress Address,
        string Name,
        bool Staging,
        IReadOnlyList<RouterUniverseStatus> Universes);

    public record RouterSourceSummary(
        string Key,
        JalneTec.WelvaLio.Contract.StreamPortTypes PortType,
        IPAddress Address,
        string Name,
        bool Staging,
        int UniverseCount,
        int LiveCount,
        int StaleCount,
        double FramesPerSecond,
        long Frames,
        int PriorityMin,
        int PriorityMax);
}
