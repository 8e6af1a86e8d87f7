/*
 * Plays timelines that hold one cue event and watches the server's sACN output on universe 1 to
 * see what reaches the wire. The first test follows the levels through a 2 s fade-out to dark. The
 * second saves a timeline that chases Art-Net timecode, then sends that timecode until the cue's
 * level appears. Event builds the single cue event both timelines use.
 */
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Job 6: a timeline's fade-out, and the timecode offset a new timeline is saved and chased with.</summary>
[Collection("Server")]
public class TimelineFadeOutAndOffsetTests(ServerFixture server)
{
    [Fact]
    public async Task TimelineFadesOutToDarkAtItsEnd()
    {
        // The listener is opened before playback so no output frame is missed.
        var listener = await server.SacnOutput();
        // The cue sets the first two channels to 240 and 120.
        var (_, cue) = await server.UploadCue("fadeout.pcap", 240, 120);
        var (id, _) = await server.SaveNew("/api/website/timeline", "Fade out", t =>
        {
            t["durationMS"] = 4000;
            // The last 2000 ms of the 4000 ms timeline fade out.
            t["fadeOutDurationMS"] = 2000;
            t["events"] = new JsonArray(Event(cue));
        });
        await server.Put($"/api/website/timeline/{id}/play");
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 240 && s[1] == 120));
        // Part way through the last 2 s the whole universe is dimmed alike, and at the end it is dark.
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] is > 60 and < 180 && Math.Abs(s[0] - 2 * s[1]) <= 2));
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 0 && s[1] == 0));
    }

    [Fact]
    public async Task NewTimelineChasesTimecodeFromTheOffsetItReadsBack()
    {
        var listener = await server.SacnOutput();
        var (_, cue) = await server.UploadCue("offset.pcap", 47);
        var (id, timeline) = await server.SaveNew("/api/website/timeline", "Offset", t =>
        {
            t["durationMS"] = 60000;
            t["timecodeChaseMode"] = "TIMECODEONLY";
            t["timecodeOnStart"] = "PLAYANDSTOP";
            t["timecodeStreamId"] = 3;
            t["events"] = new JsonArray(Event(cue));
        });
        // Neither offset nor freewheel is set above, so these are the values the new timeline is
        // saved with, and 3600000 ms is one hour, matching the 01:00:00:00 the sender starts from.
        Assert.Equal((3600000d, 500d), ((double)timeline["timecodeOffsetMS"], (double)timeline["timecodeFreewheelMS"]));
        // Art-Net timecode of stream 3 from 01:00:00:00 at 25 frames a second starts it.
        using var cts = new CancellationTokenSource();
        var timecode = ServerFixture.SendArtNetTimecode(3, cts.Token);
        try
        {
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 47));
        }
        finally
        {
            // The token is cancelled and the sending task awaited, so timecode has stopped before
            // the timeline is stopped and nothing keeps sending into later tests.
            cts.Cancel();
            await timecode;
            await server.Put($"/api/website/timeline/{id}/stop");
        }
    }

    /// <summary>
    /// One cue event at the start of the timeline, enabled, played once at full dimmer.
    /// </summary>
    private static JsonObject Event(string cue) =>
        new() { ["timestampMS"] = 0, ["type"] = "CUE", ["enabled"] = true, ["playCode"] = cue, ["loop"] = 1, ["dimmer"] = 1 };
}
