using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// The outcome of matching a patch sheet: the preview shown to the user and what applying it saves.
/// </summary>
public class FixturePatchImportResult
{
    public FixturePatchPreviewModel Preview { get; init; }

    public List<FixtureInstance> ToSave { get; } = new();

    public List<FixtureInstance> ToDelete { get; } = new();

    public List<Zone> NewZones { get; } = new();
}
