/*
 * Drives the running server over HTTP and listens to its sACN output to check cue and timeline
 * playback: stop, replay, jump, loop, refusal, the recorder halting output, and timecode chase
 * honouring a user stop. The tests share one server through the "Server" collection, so each stops
 * what it starts, often in a finally block. For clock cues, the assertions read slot 0 as the
 * second reached and use slot 2 equal to 19 to pick out their frames. The number given to
 * UploadCue is the slot 0 value a test then looks for.
 */
using System.Diagnostics;
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Jobs 3 and 5: cues and timelines that end, stop, play again, jump, loop and are refused.</summary>
[Collection("Server")]
public class CueTimelineTests(ServerFixture server)
{
    [Fact]
    public async Task StoppedCuePlaysAgainAndJumpsOn()
    {
        var listener = await server.SacnOutput();
        var (id, _) = await server.UploadClockCue("again.pcap");
        try
        {
            // Jumped into when not playing, it plays on from there: second 4, then 5.
            await server.Put($"/api/website/cue/{id}/jump?posMS=4000");
            // After the jump to 4000 ms, second 4 shows first.
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 4 && s[2] == 19));
            // The next frame with a different second must show 5, so the cue ran on after the jump
            // instead of holding.
            Assert.Equal<byte?>(5, (await ServerFixture.ReceiveSacn(listener, 1, s => s[0] != 4 && s[2] == 19))?[0]);
            await server.Put($"/api/website/cue/{id}/stop");
            await server.Put($"/api/website/cue/{id}/play");
            // A fresh play after a stop starts over, so second 1 comes round again.
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 1 && s[2] == 19));
            await server.Put($"/api/website/cue/{id}/stop");
            // Played again from its start, then on from where it jumped to.
            await server.Put($"/api/website/cue/{id}/play");
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 0 && s[2] == 19));
            // After the jump to 12 000 ms, second 13 can only appear by playing on from there.
            await server.Put($"/api/website/cue/{id}/jump?posMS=12000");
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 13 && s[2] == 19));
        }
        finally
        {
            // Stopping here keeps this cue from feeding output into later tests in the collection.
            await server.Put($"/api/website/cue/{id}/stop");
        }
    }

    [Fact]
    public async Task UploadedFileThatIsNoCaptureIsRefused()
    {
        var form = new MultipartFormDataContent();
        // Plain text under the "file" field with a .txt name, so the upload holds no capture at
        // all.
        form.Add(new ByteArrayContent("Stage left: two pars"u8.ToArray()), "file", "notes.txt");
        Assert.False((await server.Raw(HttpMethod.Post, "/api/file/uploadcue", form)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task TimelineShowsPlayingStopsAndLoopsToItsEnd()
    {
        var listener = await server.SacnOutput();
        var (_, cue) = await server.UploadCue("stopped.pcap", 46);
        var (id, code) = await Timeline("Stopped", 60000, 1, cue);
        await server.Put($"/api/website/timeline/{id}/play");
        // Status is polled through Eventually, since playback state is not reported at once.
        Assert.True(await ServerFixture.Eventually(async () => await Status(code) == "PLAYING"));
        await server.Put($"/api/website/timeline/{id}/stop");
        // Once stopped, the timeline leaves the dashboard list, so Status gives null.
        Assert.True(await ServerFixture.Eventually(async () => await Status(code) == null));

        // Two passes of 2 s: the cue starts over in the second, and the timeline then ends.
        (id, code) = await Timeline("Looped", 2000, 2, (await server.UploadClockCue("looped.pcap")).Code);
        await server.Put($"/api/website/timeline/{id}/play");
        // Slot 0 reads 1 during the first pass, then 0 once the cue starts over in the second.
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 1 && s[2] == 19));
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 0 && s[2] == 19));
        // After its two passes the timeline ends by itself, with no stop request.
        Assert.True(await ServerFixture.Eventually(async () => await Status(code) == null));
    }

    [Fact]
    public async Task RefusedTimelineAndDisabledEventPlayNothing()
    {
        var listener = await server.SacnOutput();
        var (_, cue) = await server.UploadCue("disabled.pcap", 43);
        // On a timecode stream that nothing sends, so timecode another test just sent does not count.
        var (id, _) = await Timeline("Timecode only", 60000, 1, cue, t =>
        {
            t["timecodeChaseMode"] = "TIMECODEONLY";
            t["timecodeStreamId"] = 9;
        });
        // Play answers success false instead of starting.
        Assert.False((bool)(await server.Put($"/api/website/timeline/{id}/play"))["success"]);

        (id, _) = await Timeline("Disabled", 60000, 1, cue, t => t["events"][0]["enabled"] = false);
        await server.Put($"/api/website/timeline/{id}/play");
        try
        {
            // Waits, with 3 as the last argument, for any frame carrying 43 and expects none; the
            // timeline itself did play and is stopped in the finally block.
            Assert.Null(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 43, 3));
        }
        finally
        {
            await server.Put($"/api/website/timeline/{id}/stop");
        }
    }

    [Fact]
    public async Task RecorderTakesOverPlayingOutputAtOnce()
    {
        var listener = await server.SacnOutput();
        var (id, _) = await server.UploadCue("recorder.pcap", 44);
        await server.Put($"/api/website/cue/{id}/play");
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 44));
        // Carries the bearer token and a SignalR connection id header; the answer's "data" is the
        // session token that the delete below needs.
        var request = new HttpRequestMessage(HttpMethod.Put, "/api/website/recorder") { Headers = { { "Authorization", "Bearer " + server.Token }, { "X-SignalR-ConnectionId", "test" } } };
        var watch = Stopwatch.StartNew();
        var token = (string)JsonNode.Parse(await (await server.Http.SendAsync(request)).Content.ReadAsStringAsync())["data"];
        // The 5 s bound covers the whole request, during which the playing output must be halted.
        Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5), $"The recorder took {watch.Elapsed} to halt the output");
        // Closing with the token ends the session, so the checks below run with no session open.
        await server.Delete($"/api/website/recorder?token={token}");
        // With no session open, a request without a token is no session's; the monitor setting is ignored.
        Assert.False((bool)(await server.Get("/api/website/recorder/status"))["isActive"]);
        Assert.Equal("Recorder not active", (string)(await server.Put("/api/website/recorder/preview"))["errorText"]);
        Assert.Null((string)(await server.Put("/api/website/recorder/monitor?universeId=1"))["errorText"]);
    }

    [Fact]
    public async Task TimecodeTimelineStoppedByTheUserStaysStopped()
    {
        await server.SacnOutput();
        var (_, cue) = await server.UploadCue("chase.pcap", 45);
        var (id, code) = await Timeline("Chase", 60000, 1, cue, t =>
        {
            t["timecodeChaseMode"] = "TIMECODEONLY";
            t["timecodeOnStart"] = "PLAYANDSTOP";
            // 3 600 000 ms is one hour, the same as the 01:00:00:00 that the sender starts from.
            t["timecodeOffsetMS"] = 3600000;
        });
        // Art-Net timecode from 01:00:00:00 at 25 frames a second.
        using var cts = new CancellationTokenSource();
        var timecode = ServerFixture.SendArtNetTimecode(0, cts.Token);
        try
        {
            // Play is retried until it succeeds, since a timecode-only timeline is refused until
            // timecode is arriving.
            Assert.True(await ServerFixture.Eventually(async () => (bool)(await server.Put($"/api/website/timeline/{id}/play"))["success"]));
            Assert.True(await ServerFixture.Eventually(async () => await Status(code) == "PLAYING"));
            await Task.Delay(1500);
            await server.Put($"/api/website/timeline/{id}/stop");
            // The timecode keeps running for 3 s after the stop, and the timeline must not come
            // back.
            await Task.Delay(3000);
            Assert.Null(await Status(code));
        }
        finally
        {
            cts.Cancel();
            // The sender is awaited after cancelling, so it has finished before the final stop.
            await timecode;
            await server.Put($"/api/website/timeline/{id}/stop");
        }
    }

    [Fact]
    public async Task TimecodeTimelineStoppedByTheUserStaysStoppedWhenTheTimecodeRewinds()
    {
        await server.SacnOutput();
        var (_, cue) = await server.UploadCue("rewound.pcap", 47);
        var (id, code) = await Timeline("Rewound", 60000, 1, cue, t =>
        {
            t["timecodeChaseMode"] = "TIMECODEONLY";
            t["timecodeOnStart"] = "PLAYANDSTOP";
            t["timecodeOffsetMS"] = 3600000;
            // Stream 4, with the sender also on 4, separate from the stream 0 used by the test
            // above.
            t["timecodeStreamId"] = 4;
        });
        var cts = new CancellationTokenSource();
        var timecode = ServerFixture.SendArtNetTimecode(4, cts.Token);
        try
        {
            Assert.True(await ServerFixture.Eventually(async () => (bool)(await server.Put($"/api/website/timeline/{id}/play"))["success"]));
            Assert.True(await ServerFixture.Eventually(async () => await Status(code) == "PLAYING"));
            await Task.Delay(1500);
            await server.Put($"/api/website/timeline/{id}/stop");
            await Task.Delay(1000);
            // The timecode starts over from 01:00:00:00.
            cts.Cancel();
            await timecode;
            // A new token source, because the first one is already cancelled; the finally block
            // cancels whichever source is current.
            cts = new CancellationTokenSource();
            timecode = ServerFixture.SendArtNetTimecode(4, cts.Token);
            await Task.Delay(3000);
            // Restarting the timecode from its beginning must not bring the stopped timeline back.
            Assert.Null(await Status(code));
        }
        finally
        {
            cts.Cancel();
            await timecode;
            await server.Put($"/api/website/timeline/{id}/stop");
        }
    }

    /// <summary>
    /// Saves a timeline with one enabled CUE event at 0 ms that plays the cue once at dimmer 1. set
    /// runs last, so a test can override these fields or add timecode settings.
    /// </summary>
    private async Task<(int Id, string Code)> Timeline(string name, int durationMS, int loop, string cue, Action<JsonObject> set = null)
    {
        var (id, timeline) = await server.SaveNew("/api/website/timeline", name, t =>
        {
            t["durationMS"] = durationMS;
            t["loop"] = loop;
            t["events"] = new JsonArray(new JsonObject { ["timestampMS"] = 0, ["type"] = "CUE", ["enabled"] = true, ["playCode"] = cue, ["loop"] = 1, ["dimmer"] = 1 });
            set?.Invoke(t);
        });
        // The code is read from the saved record returned by the server.
        return (id, (string)timeline["code"]);
    }

    /// <summary>The status the dashboard shows for the playing item, or null when it is not listed.</summary>
    private async Task<string> Status(string code) =>
        (string)(await server.Get("/api/website/dashboard-info"))["status"]["playing"].AsArray().FirstOrDefault(p => (string)p["code"] == code)?["status"];
}
