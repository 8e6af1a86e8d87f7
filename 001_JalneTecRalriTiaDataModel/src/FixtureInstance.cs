/*
 * Entity class for one placed fixture. It holds the fixture's name, code, start channel, copy
 * count, personality and option strings, with optional links to a FixtureProfile and a Zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the FixtureInstance table; the compiled model binds each property by its backing field.
/// </summary>
public class FixtureInstance
{
    [Key]
    public int FixtureInstanceId { get; set; }
    /// <summary>
    /// This int? pairs with the FixtureProfile navigation below, and both may be null.
    /// FixtureProfile.FixtureInstances holds the other side of the link.
    /// </summary>
    public int? FixtureProfileId { get; set; }
    public string? PluginProfileCode { get; set; }
    public int? ZoneId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public int StartChannel { get; set; }
    public int CosmosId { get; set; }
    public string Personality { get; set; }
    public int Copies { get; set; }
    public bool Enabled { get; set; }
    public string? CustomOptions { get; set; }
    public string? HiddenFunctions { get; set; }
    public string? IntensityTrims { get; set; }
    public string? DimmerCurve { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    /// <summary>
    /// These navigations stay null until they are loaded or set.
    /// </summary>
    public FixtureProfile? FixtureProfile { get; set; }
    public Zone? Zone { get; set; }
}
