using System.Collections.Generic;

namespace JalneTec.RalriTia.Models;

/// <summary>Result of resolving a fader page: the strips and the members that were skipped.</summary>
public class FaderPageResolution
{
    /// <summary>
    /// Strips are in resolution order, and Skipped keeps each member's id with the reason it was
    /// left out.
    /// </summary>
    public List<FaderStrip> Strips { get; } = new();

    /// <summary>Members that could not be resolved, with the reason, for display alongside the strips.</summary>
    public List<(int Id, string Reason)> Skipped { get; } = new();
}
