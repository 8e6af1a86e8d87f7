/*
 * Drives a running server through its HTTP API to set up show items and checks that each one reads
 * back or takes effect. Each test saves a new item through the fixture's SaveNew and reads it
 * back. Where the item acts, as a trigger, script or control value does, the test polls with
 * Eventually until the server's status shows the result. Tests in the "Server" collection share
 * one fixture and so one server. A test that starts playback therefore stops it in a finally
 * block, and asserts look for the new item's id among others rather than for an exact list.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Jobs 9, 10, 12 and 14 to 17: triggers, scripts, fixtures, control values, panels, visualizer, custom menus.</summary>
[Collection("Server")]
public class ShowSetupTests(ServerFixture server)
{
    [Fact]
    public async Task UdpInputTriggerPlaysItsCue()
    {
        // Uploads a capture as a cue with one channel level, 5, and keeps only its play code,
        // which both the trigger's action and the later status check refer to.
        var (_, code) = await server.UploadCue("trigger.pcap", 5);
        var port = ServerFixture.FreePort();
        var (id, trigger) = await server.SaveNew("/api/website/inputtrigger", "Door contact", t =>
        {
            t["type"] = "UDP";
            t["port"] = port;
            t["startPayload"] = "GO";
            t["action"] = new JsonObject { ["type"] = "CUE", ["playCode"] = code };
        });
        // The saved trigger must carry the name, port and play code it was given before any
        // datagram is sent.
        Assert.Equal(("Door contact", port, code), ((string)trigger["name"], (int)trigger["port"], (string)trigger["action"]["playCode"]));
        using var udp = new UdpClient();
        try
        {
            // The start payload is sent again on each attempt, since a datagram that arrives
            // before the trigger listens on the port is lost and a single send could leave the cue
            // unplayed.
            Assert.True(await ServerFixture.Eventually(async () =>
            {
                await udp.SendAsync("GO"u8.ToArray(), new IPEndPoint(IPAddress.Loopback, port));
                return (string)(await server.Get("/api/status"))["playerCode"] == code;
            }));
            // The trigger's runtime state must show at least one firing for this trigger's id,
            // tying the playback to the trigger rather than to anything else that might start the
            // cue.
            Assert.Contains((await server.Get("/api/website/inputtrigger/states"))["data"].AsArray(), t => (int)t["inputTriggerId"] == id && (int)t["fireCount"] > 0);
        }
        finally
        {
            // Playback is stopped even when an assert fails, so the cue doesn't stay running for
            // later tests on the shared server.
            await server.Put("/api/website/cuecontrol/stop");
        }
    }

    [Fact]
    public async Task ScriptRunsWithItsPayloadAndLogs()
    {
        var (id, _) = await server.SaveNew("/api/website/script", "Greeter", s =>
        {
            s["enabled"] = true;
            // The script logs the run's payload and a computed value: with payload "abc" the line
            // reads "got abc 42", since 6 * 7 is 42.
            s["source"] = "dmx.log('got ' + ctx.payload + ' ' + (6 * 7));";
        });
        await server.Post($"/api/website/script/{id}/run", new { payload = "abc" });
        // Assigned inside the polling lambda so the last status read is still at hand for the
        // asserts after it.
        JsonNode status = null;
        // The run is polled until the status is an object with lastRunSuccess set, that is, until
        // the run has finished either way.
        Assert.True(await ServerFixture.Eventually(async () =>
            (status = (await server.Get($"/api/website/script/{id}/status"))["data"]) is JsonObject && status["lastRunSuccess"] != null));
        // The whole status is the failure message, so a script error shows in the test output.
        Assert.True((bool)status["lastRunSuccess"], status.ToJsonString());
        Assert.Contains(status["lastLog"].AsArray(), l => ((string)l).Contains("got abc 42"));
    }

    [Fact]
    public async Task SavedFixtureReadsBackOnItsProfile()
    {
        // Uses whichever fixture profile the server lists first, and that profile's first
        // personality, or null when it has none.
        var profile = (await server.Get("/api/website/fixtureprofile/list"))["data"].AsArray().First();
        var (id, fixture) = await server.SaveNew("/api/website/fixturesettings", "Stage left", f =>
        {
            f["fixtureProfileId"] = (int)profile["fixtureProfileId"];
            f["personality"] = (string)profile["personalities"].AsArray().FirstOrDefault();
            f["startChannel"] = 17;
            // The first start's RGB Pixels fixture of this profile fills universe 1: the new one goes after it.
            f["cosmosId"] = 2;
            f["firstCosmosId"] = 2;
            f["lastCosmosId"] = 1;
        });
        Assert.Equal(("Stage left", 17, (int)profile["fixtureProfileId"]), ((string)fixture["name"], (int)fixture["startChannel"], (int)fixture["fixtureProfileId"]));
        Assert.Contains((await server.Get("/api/website/fixturesettings/list"))["data"].AsArray(), f => (int)f["fixtureInstanceId"] == id);
    }

    [Fact]
    public async Task ControlValueTakesTheLevelSet()
    {
        var (_, value) = await server.SaveNew("/api/website/controlvalue", "House lights", v => v["kind"] = "LEVEL");
        // The level is given on the query string as a fraction, 0.4, and is matched to the control
        // value by its code.
        await server.Put($"/api/website/controlvalue/level?code={value["code"]}&value=0.4");
        var status = (await server.Get("/api/website/controlvalue/statuses"))["data"].AsArray().Single(s => (string)s["code"] == (string)value["code"]);
        // Compared to three decimal places, so a value stored or returned with rounding still
        // passes.
        Assert.Equal(0.4, (double)status["value"], 3);
    }

    [Fact]
    public async Task ScenePanelShowsAPresetOfferedAsSceneAndTakesItsToggle()
    {
        var (id, _) = await server.SaveNew("/api/website/preset", "Dinner scene", p => p["availableAsScene"] = true);
        // Single fails the test if the preset is missing from the scene panel or appears there
        // twice.
        var scene = (await server.Get("/api/website/scenepanel"))["data"]["scenes"].AsArray().Single(s => (int)s["presetId"] == id);
        // A scene with no entries is shown as empty; toggling it is accepted.
        Assert.Equal(("Dinner scene", true), ((string)scene["name"], (bool)scene["isEmpty"]));
        var toggled = await server.Put("/api/website/scenepanel/toggle", new { presetId = id });
        Assert.True((bool)toggled["success"], toggled.ToJsonString());
    }

    [Fact]
    public async Task SavedVisualizerViewReadsBack()
    {
        // The view is saved by PUT, and the reply's data carries its new id, which is used to read
        // the view back alone and then to find it in the list.
        var saved = (await server.Put("/api/visualizer/view", new { name = "Ballroom", code = "BALLROOM", canvasAspect = 1.5, backgroundColor = "#101010" }))["data"];
        var view = (await server.Get($"/api/visualizer/view/{(int)saved["visualizerViewId"]}"))["data"];
        Assert.Equal(("Ballroom", 1.5), ((string)view["name"], (double)view["canvasAspect"]));
        Assert.Contains((await server.Get("/api/visualizer/views"))["data"].AsArray(), v => (string)v["name"] == "Ballroom");
    }

    [Fact]
    public async Task SavedCustomMenuReadsBackAndIsListed()
    {
        var (id, menu) = await server.SaveNew("/api/website/custommenu", "Bar controls", m => m["subTitle"] = "Front of house");
        Assert.Equal(("Bar controls", "Front of house"), ((string)menu["name"], (string)menu["subTitle"]));
        // The list must hold the new menu's id, not merely a menu of that name, because other
        // tests share the server.
        Assert.Contains((await server.Get("/api/website/custommenu/list"))["data"].AsArray(), m => (int)m["customMenuId"] == id);
    }
}
