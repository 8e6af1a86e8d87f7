using JalneTec.RalriTia.BusinessObject;
using Newtonsoft.Json;

namespace RalriTia.Tests.BusinessObject;

public class ExternalFixtureProfileTests
{
    [Fact]
    public void ExportedProfileKeepsTheBeamOfEachRange()
    {
        var channel = new FixtureChannel
        {
            Channel = 0,
            Ranges = [new(FixtureFunctions.Red, new FixtureRange()) { Beam = 0 }, new(FixtureFunctions.Red, new FixtureRange()) { Beam = 1 }],
        };
        var profile = new FixtureProfile { Name = "Bar", Personalities = [new Personality { Name = "2 beams", Channels = [channel] }] };

        var json = JsonConvert.SerializeObject(new ExternalFixtureProfile(profile));
        var imported = JsonConvert.DeserializeObject<ExternalFixtureProfile>(json).GetFixtureProfile().Personalities[0].Channels[0];

        Assert.Equal(new int?[] { 0, 1 }, imported.Ranges.Select(r => r.Beam));
        Assert.False(imported.IsMultiFunction());
    }
}
