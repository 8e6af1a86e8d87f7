/*
 * Checks that a FixtureChannel survives export to ExternalFixtureProfile, Newtonsoft JSON
 * serialization and conversion back through GetFixtureProfile with its per-range beam, name,
 * fallback value and range settings intact.
 */
using JalneTec.RalriTia.BusinessObject;
using Newtonsoft.Json;

namespace RalriTia.Tests.BusinessObject;

public class ExternalFixtureProfileTests
{
    /// <summary>
    /// Wraps the channel in a one-personality profile and returns the first channel after the full
    /// JSON round trip.
    /// </summary>
    private static FixtureChannel RoundTrip(FixtureChannel channel)
    {
        var profile = new FixtureProfile { Name = "Bar", Personalities = [new Personality { Name = "Mode", Channels = [channel] }] };
        var json = JsonConvert.SerializeObject(new ExternalFixtureProfile(profile));
        return JsonConvert.DeserializeObject<ExternalFixtureProfile>(json).GetFixtureProfile().Personalities[0].Channels[0];
    }

    [Fact]
    public void ExportedProfileKeepsTheBeamOfEachRange()
    {
        var channel = new FixtureChannel
        {
            Channel = 0,
            Ranges = [new(FixtureFunctions.Red, new FixtureRange()) { Beam = 0 }, new(FixtureFunctions.Red, new FixtureRange()) { Beam = 1 }],
        };

        var imported = RoundTrip(channel);

        Assert.Equal(new int?[] { 0, 1 }, imported.Ranges.Select(r => r.Beam));
        // Two Red ranges that differ only in Beam are expected not to count as a multi-function
        // channel.
        Assert.False(imported.IsMultiFunction());
    }

    [Fact]
    public void ExportedProfileKeepsChannelNameFallbackAndRangeSettings()
    {
        var range = new FixtureRange { Start = 10, End = 200, Continuous = true, Inverted = true, Color = "#FF0000" };

        var imported = RoundTrip(new FixtureChannel { Name = "Tilt", Channel = 3, FallbackValue = 128, Ranges = [new(FixtureFunctions.Custom, range)] });

        Assert.Equal(("Tilt", (byte?)128), (imported.Name, imported.FallbackValue));
        var read = imported.Ranges[0].Range;
        // Continuous is nullable, so its expected value is cast to bool? for the tuple comparison.
        Assert.Equal(((bool?)true, true, "#FF0000"), (read.Continuous, read.Inverted, read.Color));
    }
}
