/*
 * Immutable records that describe router state: a summary holds a threshold and per-protocol and
 * per-source lists, and each protocol entry holds counts, frame figures and universe statuses.
 */
using System.Collections.Generic;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

public record RouterSummary(
    int DetailUniverseThreshold,
    IReadOnlyList<RouterProtocolSummary> Protocols,
    IReadOnlyList<RouterSourceSummary> Sources);

public record RouterProtocolSummary(
    StreamPortTypes PortType,
    int SourceCount,
    int UniverseCount,
    int LiveCount,
    int StaleCount,
    double FramesPerSecond,
    long Frames,
    IReadOnlyList<RouterUniverseStatus> Universes);
