namespace RalriTia.Tests.Server;

/// <summary>Jobs 6 and 7: a 0 saved on a new timeline or preset is stored as 0, not as the column's default.</summary>
[Collection("Server")]
public class ZeroOnNewRowTests(ServerFixture server)
{
    [Fact]
    public async Task NewTimelineAndPresetKeepAZeroTheyAreSavedWith()
    {
        var (_, timeline) = await server.SaveNew("/api/website/timeline", "No offset", t =>
        {
            t["timecodeOffsetMS"] = 0;
            t["timecodeFreewheelMS"] = 0;
        });
        var (_, preset) = await server.SaveNew("/api/website/preset", "Dark", p => p["dimmer"] = 0);
        Assert.Equal((0d, 0d, 0d), ((double)timeline["timecodeOffsetMS"], (double)timeline["timecodeFreewheelMS"], (double)preset["dimmer"]));
    }
}
