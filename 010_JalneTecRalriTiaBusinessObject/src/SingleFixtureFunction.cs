namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// A function that one channel (or a coarse and fine pair) carries on its own, with the copies of
/// it on the other beams of the fixture.
/// </summary>
public class SingleFixtureFunction
{
    public string Id { get; set; }
    public string Name { get; set; }
    public FixtureFunctions Function { get; set; }
    public FixtureChannelRange? ChannelRange { get; set; }
    public FixtureChannelRange? ChannelRangeFine { get; set; }
    public byte? FallbackValue { get; set; }
    public List<SingleFixtureFunction> BeamFunctions { get; set; }
}
