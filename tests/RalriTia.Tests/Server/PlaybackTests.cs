/*
 * Runs playback end to end on the shared server. It covers cues played to the loopback sACN
 * socket, outputs saved and read back, blackout, sounds, timelines, presets, schedules, effects
 * and the metronome. Items are created with SaveNew or by upload, then read back and checked field
 * by field. Tests that start playback or change output state stop or restore it in finally blocks.
 */
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Jobs 1, 3 to 8, 11 and 13: outputs, cues, sounds, timelines, presets, schedules, effects, music.</summary>
[Collection("Server")]
public class PlaybackTests(ServerFixture server)
{
    [Fact]
    public async Task StartedServerStreamsTheConfiguredUniverseAndHoldsTheLastLookOfAStoppedCue()
    {
        // An empty token makes Raw send no Authorization header, so this checks that status
        // answers without a login.
        var status = await server.Raw(HttpMethod.Get, "/api/status", token: "");
        Assert.True(status.IsSuccessStatusCode);
        var listener = await server.SacnOutput();
        // The cue's first two channels are 44 and 55 in all 400 frames.
        var (id, _) = await server.UploadCue("held.pcap", 44, 55);
        await server.Put($"/api/website/cue/{id}/play");
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 44 && s[1] == 55));
        await server.Put($"/api/website/cue/{id}/stop");
        // Status is polled until the player reports inactive, before any packet counts as coming
        // after the stop.
        Assert.True(await ServerFixture.Eventually(async () => !(bool)(await server.Get("/api/status"))["playerActive"]));
        // Drains packets queued while the cue played, so the check below sees only frames sent
        // after the stop.
        while (listener.Available > 0)
            listener.Client.Receive(new byte[1024]);
        // End of data repeats the last frame by default, so the universe keeps the stopped cue's look.
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 44 && s[1] == 55, 3));
    }

    [Fact]
    public async Task SavedOutputReadsBackAndBlackoutDarkensThePlayingUniverse()
    {
        var listener = await server.SacnOutput();
        var artNet = await server.OutputInstanceId("ARTNET");
        var (id, output) = await server.SaveNew("/api/website/output", "Art-Net node", o =>
        {
            o["outputInstanceId"] = artNet;
            o["destination"] = "127.0.0.2";
            o["startUniverseId"] = 7;
        });
        // The saved Art-Net output must read back with the name, destination and start universe
        // that were set.
        Assert.Equal(("Art-Net node", "127.0.0.2", 7), ((string)output["name"], (string)output["destination"], (int)output["startUniverseId"]));
        Assert.Contains((await server.Get("/api/website/output/list"))["data"].AsArray(), o => (int)o["outputId"] == id);

        var (cueId, _) = await server.UploadCue("blackout.pcap", 200, 100);
        await server.Put($"/api/website/cue/{cueId}/play");
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 200));
        // Send goes without a body, unlike Put, which posts an empty JSON object.
        await server.Send(HttpMethod.Put, "/api/output/blackout?on=true");
        try
        {
            // Blackout turns the cue's 200 and 100 on channels 1 and 2 into 0.
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 0 && s[1] == 0));
        }
        finally
        {
            // Blackout and playback are undone even on failure, so later tests in the collection
            // get live output.
            await server.Send(HttpMethod.Put, "/api/output/blackout?on=false");
            await server.Put("/api/website/cuecontrol/stop");
        }
    }

    [Fact]
    public async Task UploadedCuePlaysOutToTheSocket()
    {
        var listener = await server.SacnOutput();
        var (id, code) = await server.UploadCue("show.pcap", 11, 22, 33);
        await server.Put($"/api/website/cue/{id}/play");
        try
        {
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 11 && s[1] == 22 && s[2] == 33));
            // Status names the playing cue by the code the upload returned.
            Assert.Equal(code, (string)(await server.Get("/api/status"))["playerCode"]);
        }
        finally
        {
            await server.Put($"/api/website/cue/{id}/stop");
        }
    }

    [Fact]
    public async Task ImportedSoundListsWithItsLengthAndWaveformAndPlaysToItsEnd()
    {
        var sound = await server.ImportSound(ServerFixture.SilentWav(), "beep.wav");
        // SilentWav holds 16000 data bytes at 8000 samples a second of 2 bytes each: 8000 samples,
        // or 1000 ms, on one channel.
        Assert.Equal((1000d, 1), ((double)sound["durationMS"], (int)sound["channels"]));
        var id = (int)sound["soundId"];
        Assert.NotEmpty(await (await server.Raw(HttpMethod.Get, $"/api/website/sound/{id}/waveform")).EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync());
        var played = await server.Put($"/api/website/sound/{id}/play");
        Assert.True((bool)played["success"], played.ToJsonString());
        // This is checked at once after play, while the 1 s sound still runs.
        Assert.True((bool)(await server.Get("/api/status"))["soundActive"]);
        // The sound ends by itself at its length.
        Assert.True(await ServerFixture.Eventually(async () => !(bool)(await server.Get("/api/status"))["soundActive"], 5));
    }

    [Fact]
    public async Task SavedTimelineReadsBackAndPlaysItsCueOut()
    {
        var listener = await server.SacnOutput();
        var (_, cue) = await server.UploadCue("timeline.pcap", 77, 66);
        var (id, timeline) = await server.SaveNew("/api/website/timeline", "Evening", t =>
        {
            t["durationMS"] = 60000;
            // One enabled CUE event at 0 ms plays the uploaded cue, with loop and dimmer both set
            // to 1.
            t["events"] = new JsonArray(new JsonObject { ["timestampMS"] = 0, ["type"] = "CUE", ["enabled"] = true, ["playCode"] = cue, ["loop"] = 1, ["dimmer"] = 1 });
        });
        // Durations read back as JSON numbers, so 60000 is compared as a double.
        Assert.Equal(("Evening", 60000d, cue), ((string)timeline["name"], (double)timeline["durationMS"], (string)timeline["events"][0]["playCode"]));
        var played = await server.Put($"/api/website/timeline/{id}/play");
        Assert.True((bool)played["success"], played.ToJsonString());
        try
        {
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 77 && s[1] == 66));
        }
        finally
        {
            // Both the timeline and cue control are stopped, because the timeline started a cue.
            await server.Put($"/api/website/timeline/{id}/stop");
            await server.Put("/api/website/cuecontrol/stop");
        }
    }

    [Fact]
    public async Task SavedPresetReadsBackAndPlays()
    {
        // Saved from the template with only its name set.
        var (id, preset) = await server.SaveNew("/api/website/preset", "Warm wash");
        Assert.Equal("Warm wash", (string)preset["name"]);
        Assert.True((bool)(await server.Put($"/api/website/preset/{id}/play"))["success"]);
        Assert.Contains((await server.Get("/api/website/preset/list"))["data"].AsArray(), p => (int)p["presetId"] == id);
    }

    [Fact]
    public async Task SavedScheduleReadsBackAndToggles()
    {
        var (id, schedule) = await server.SaveNew("/api/website/schedule", "Opening", s =>
        {
            s["enabled"] = true;
            s["startTime"] = "19:30:00";
            s["days"] = new JsonArray("MONDAY", "FRIDAY");
        });
        Assert.Equal(("Opening", "19:30:00", 2), ((string)schedule["name"], (string)schedule["startTime"], schedule["days"].AsArray().Count));
        // Toggle flips the saved enabled flag from true to false.
        await server.Put($"/api/website/schedule/toggle/{id}");
        Assert.False((bool)(await server.Get($"/api/website/schedule/{id}"))["data"]["enabled"]);
        // Status still lists the schedule by its code after it is disabled.
        Assert.Contains((await server.Get("/api/status"))["schedules"].AsArray(), s => (string)s["code"] == (string)schedule["code"]);
    }

    [Fact]
    public async Task SavedEffectReadsBack()
    {
        var code = (string)(await server.Get("/api/website/effect/nextcode"))["code"];
        // Effects are saved from a plain object with the code from nextcode, not from the SaveNew
        // template.
        var saved = await server.Post("/api/website/effect/0", new { code, name = "Rainbow chase", generator = "RAINBOW" });
        var effect = (await server.Get($"/api/website/effect/{(int)saved["id"]}"))["data"];
        Assert.Equal((code, "Rainbow chase"), ((string)effect["code"], (string)effect["name"]));
        // Compared in upper case, so the generator passes whatever casing the server stores.
        Assert.Equal("RAINBOW", ((string)effect["generator"]).ToUpperInvariant());
    }

    [Fact]
    public async Task MetronomeTakesTheBpmSet()
    {
        var set = await server.Post("/api/website/metronome/setbpm", new { bpm = 128 });
        Assert.True((bool)set["success"], set.ToJsonString());
        // Precision 1 compares the bpm rounded to one decimal place.
        Assert.Equal(128d, (double)(await server.Get("/api/website/metronome/state"))["data"]["bpm"], 1);
    }
}
