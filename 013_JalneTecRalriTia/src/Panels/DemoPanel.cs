namespace JalneTec.RalriTia.Panels;

using System.Collections.Generic;

/// <summary>
/// A panel layout the server offers read-only: the design screen seeds one with a
/// double-click, and the panels screen starts it in demo mode.
/// </summary>
/// <remarks>
/// The layout travels as a panel document sample under <c>Samples/panels</c>.
/// <see cref="Presets"/> maps the sample's preset names to the scene names
/// the stand-in session seeds, and <see cref="ZoneCode"/> is the zone the sample's
/// widgets point at when the layout names one. Nothing here names a code:
/// <see cref="DemoPanels.Bind"/> takes the session's codes as arguments, and the preset
/// values are the scene names the console seeds, so the tables can never
/// drift from the seed data.
/// </remarks>
public sealed record DemoPanel(string Code, string Name, string SampleName,
                               IReadOnlyDictionary<string, string> Presets, string? ZoneCode = null);
