namespace JalneTec.RalriTia.Models;

/// <summary>
/// One strip as the page receives it: plain identifiers the page can render and send back,
/// with no reference to live server objects.
///
/// Strips are identified by FixtureInstanceId, the fixture instance's primary key.
/// </summary>
public record FaderPageFixture(
    int FixtureInstanceId,
    string Code,
    string Name,
    bool Enabled,
    bool CanBeDimmed,
    bool HasColor);
