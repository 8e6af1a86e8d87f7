/*
 * Immutable record describing one entity, where only Code, Name and Kind must be set.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.Integration;
public sealed record IntegrationEntityModel
{
    public required string Code { get; init; }

    public required string Name { get; init; }

    public required string Kind { get; init; }

    /// <summary>
    /// Left null when not given; nothing in this record ties it to Kind.
    /// </summary>
    public IReadOnlyList<string>? Choices { get; init; }

    public double? Min { get; init; }

    public double? Max { get; init; }

    public double? Step { get; init; }
}
