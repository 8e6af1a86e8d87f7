/*
 * Exercises a running server through ServerFixture, shared by the "Server" collection, over its
 * HTTP API. The tests cover control values, panels, custom menus, scripts, level drives, network
 * MIDI surfaces, the MCP endpoint and device monitors. ControlValue creates an internal control
 * value and returns its code. Status picks that value out of the status list. Panel imports a
 * one-widget panel bound to whatever the test supplies. Effects that the server applies in the
 * background are awaited with ServerFixture.Eventually, which retries until the check holds. The
 * server is shared, so every test creates its own named entities instead of reusing another
 * test's.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Panels, custom menus, control values, network MIDI surfaces, MCP and device monitors.</summary>
[Collection("Server")]
public class ControlTests(ServerFixture server)
{
    /// <summary>
    /// The controlId is the name itself, and each choice gets its index as value: choices "Day" and
    /// "Night" become values 0 and 1.
    /// </summary>
    private async Task<string> ControlValue(string name, string kind, params string[] choices)
    {
        var (_, value) = await server.SaveNew("/api/website/controlvalue", name, v =>
        {
            v["kind"] = kind;
            v["pluginName"] = "INTERNAL";
            v["controlId"] = name;
            v["choices"] = new JsonArray(choices.Select((c, i) => (JsonNode)new JsonObject { ["name"] = c, ["value"] = i }).ToArray());
        });
        return (string)value["code"];
    }

    /// <summary>
    /// Single throws unless exactly one status carries the code.
    /// </summary>
    private async Task<JsonNode> Status(string code) =>
        (await server.Get("/api/website/controlvalue/statuses"))["data"].AsArray().Single(s => (string)s["code"] == code);

    /// <summary>Imports a one-page panel holding the widget "w" with the given type and binding.</summary>
    private async Task Panel(string code, string type, JsonObject binding)
    {
        // A version 2 panel document on an 800 by 480 canvas, whose records are keyed by id.
        // Widget "w" hangs under page "p" through parentId.
        var document = new JsonObject
        {
            ["version"] = 2, ["code"] = code, ["name"] = code, ["canvas"] = new JsonObject { ["width"] = 800, ["height"] = 480 },
            ["records"] = new JsonObject
            {
                ["p"] = new JsonObject { ["id"] = "p", ["kind"] = "page", ["order"] = "V" },
                ["w"] = new JsonObject { ["id"] = "w", ["kind"] = "widget", ["parentId"] = "p", ["order"] = "V", ["type"] = type, ["binding"] = binding },
            },
        };
        // The document is posted as a multipart file named after the panel code.
        var form = new MultipartFormDataContent { { new StringContent(document.ToJsonString(), Encoding.UTF8, "application/json"), "file", code + ".json" } };
        (await server.Raw(HttpMethod.Post, "/api/website/panel/import", form)).EnsureSuccessStatusCode();
    }

    [Fact]
    public async Task PanelToggleTapCyclesItsControlValue()
    {
        var lamp = await ControlValue("Panel lamp", "TOGGLE");
        await Panel("PTOGGLE", "toggle", new JsonObject { ["state"] = new JsonObject { ["controlValue"] = lamp } });
        // The JSON of the reply is passed as the assertion message, so a failure shows the
        // server's answer.
        var tap = await server.Post("/api/website/panel/execute", new { code = "PTOGGLE", widgetId = "w", kind = "Tap" });
        Assert.True((bool)tap["success"], tap.ToJsonString());
        // One tap on the toggle is expected to leave the control value at 1.
        Assert.Equal(1d, (double)(await Status(lamp))["value"]);
    }

    [Fact]
    public async Task PanelPartSetsItsChoiceAndPressPlaysUntilReleased()
    {
        var scene = await ControlValue("Panel scene", "SELECTOR", "Day", "Night");
        await Panel("PSEGMENT", "segmented", new JsonObject { ["state"] = new JsonObject { ["controlValue"] = scene } });
        // SetPart takes the choice by name, and the status reports the chosen name back.
        await server.Post("/api/website/panel/execute", new { code = "PSEGMENT", widgetId = "w", kind = "SetPart", argument = "Night" });
        Assert.Equal("Night", (string)(await Status(scene))["choiceName"]);

        var (cueId, cue) = await server.UploadCue("panelpress.pcap", 1);
        // The button is bound in FLASH mode, so the cue should play only while pressed.
        await Panel("PPRESS", "button", new JsonObject { ["tap"] = new JsonObject { ["Type"] = "CUE", ["PlayCode"] = cue, ["Mode"] = "FLASH" } });
        await server.Post("/api/website/panel/press", new { code = "PPRESS", widgetId = "w", kind = "PressStart" });
        Assert.True(await ServerFixture.Eventually(async () => (string)(await server.Get("/api/status"))["playerCode"] == cue));
        await server.Post("/api/website/panel/press", new { code = "PPRESS", widgetId = "w", kind = "PressEnd" });
        // The release is detected in the server's log output, since the stopped cue no longer
        // shows in the status.
        Assert.True(await ServerFixture.Eventually(() => Task.FromResult(server.Output.Contains($"Flash release: stopping cue {cueId}"))));
    }

    [Fact]
    public async Task CustomMenuSelectorListsItsChoices()
    {
        var mode = await ControlValue("Menu mode", "SELECTOR", "Show", "Rehearsal");
        // itemsJson is itself a JSON string. The $$ raw string interpolates only {{mode}} and
        // keeps the single braces literal.
        var (id, _) = await server.SaveNew("/api/website/custommenu", "Modes",
            m => m["itemsJson"] = $$"""[{"Name":"Mode","Type":"SELECTOR","ControlValueCode":"{{mode}}"}]""");
        var menu = (await server.Get("/api/website/custommenu"))["data"].AsArray().Single(m => (int)m["customMenuId"] == id);
        Assert.Equal(["Show", "Rehearsal"], menu["items"][0]["choices"].AsArray().Select(c => (string)c));
    }

    [Fact]
    public async Task CustomMenuSliderSetsTheLevelOfItsControlValue()
    {
        var fader = await ControlValue("Menu fader", "LEVEL");
        // With $$$, only triple braces interpolate, so the JSON's single braces pass through
        // unchanged.
        var (id, _) = await server.SaveNew("/api/website/custommenu", "Faders",
            m => m["itemsJson"] = $$$"""[{"Name":"Fader","Type":"SLIDER","Continuous":{"Target":"CONTROLVALUELEVEL","TargetCode":"{{{fader}}}","MaxValue":1.0}}]""");
        // itemPath [0] addresses the first top-level item of the menu.
        var set = await server.Post("/api/website/custommenu/value", new { menuId = id, itemPath = new[] { 0 }, value = 0.7 });
        Assert.True((bool)set["success"], set.ToJsonString());
        // The level is compared with a 0.001 tolerance, as it comes back as a floating-point
        // number.
        Assert.True(await ServerFixture.Eventually(async () => Math.Abs((double)(await Status(fader))["value"] - 0.7) < 0.001));
    }

    [Fact]
    public async Task ScriptStepsAControlValueUp()
    {
        var fader = await ControlValue("Script fader", "LEVEL");
        await server.Put($"/api/website/controlvalue/level?code={fader}&value=0.4");
        var (id, _) = await server.SaveNew("/api/website/script", "Fader up", s => { s["enabled"] = true; s["source"] = $"dmx.controlValue.up(\"{fader}\", 10);"; });
        // Starting from 0.4, the script's up step of 10 is expected to raise the level to 0.5.
        await server.Post($"/api/website/script/{id}/run");
        Assert.True(await ServerFixture.Eventually(async () => Math.Abs((double)(await Status(fader))["value"] - 0.5) < 0.001));
    }

    [Fact]
    public async Task DrivenLevelFollowsAControlValueMovingInFineSteps()
    {
        var target = await ControlValue("Drive target", "LEVEL");
        var (_, saved) = await server.SaveNew("/api/website/controlvalue", "Drive source", v =>
        {
            v["kind"] = "LEVEL";
            v["pluginName"] = "INTERNAL";
            v["controlId"] = "Drive source";
            v["drives"] = new JsonObject { ["target"] = "ControlValueLevel", ["targetCode"] = target, ["maxValue"] = 1.0 };
        });
        var source = (string)saved["code"];
        // FormattableString.Invariant writes the value with a dot in the query string, whatever
        // the current culture.
        async Task Level(string code, double value) => await server.Put(FormattableString.Invariant($"/api/website/controlvalue/level?code={code}&value={value}"));
        // Alternating 0.2 and 0.4 forces a change on every try, until the drive has been seen
        // carrying the source's level to the target.
        Assert.True(await ServerFixture.Eventually(async () =>
        {
            await Level(source, 0.2);
            await Task.Delay(300);
            await Level(source, 0.4);
            return Math.Abs((double)(await Status(target))["value"] - 0.4) < 0.001;
        }));
        // Each step is below the drive's step, but together they pass it; the pause lets each
        // step be published on its own.
        foreach (var value in new[] { 0.404, 0.408, 0.412 })
        {
            await Task.Delay(300);
            await Level(source, value);
        }
        // The source ends at 0.412, and the target must pass 0.405, which it can only do if the
        // small steps are not each dropped on their own.
        Assert.True(await ServerFixture.Eventually(async () => (double)(await Status(target))["value"] > 0.405, 3));
    }

    [Fact]
    public async Task ControlValueOfKindListIsASelector()
    {
        var list = await ControlValue("List mode", "LIST", "A", "B");
        // A LIST control value is expected to be reported with the SELECTOR kind.
        Assert.Equal("SELECTOR", (string)(await Status(list))["kind"]);
    }

    [Fact]
    public async Task LocalRtpMidiSurfaceListensOnTheUdpPortItReserves()
    {
        // A LOCAL RTP-MIDI surface should make the server reserve a UDP port, which is listed per
        // surface id.
        var (id, _) = await server.SaveNew("/api/website/controlsurface", "Network pad", s => { s["transport"] = "RTPMIDI"; s["rtpMidiMode"] = "LOCAL"; });
        var port = (int)(await server.Get("/api/website/controlsurface/reservedports"))["data"].AsArray()
            .First(r => (int?)r["controlSurfaceId"] == id)["port"];
        Assert.True(await ServerFixture.Eventually(() =>
        {
            // If the bind succeeds, the port is free and the check retries. A SocketException
            // shows the server already holds the port.
            try { new UdpClient(new IPEndPoint(IPAddress.Any, port)).Dispose(); return Task.FromResult(false); }
            catch (SocketException) { return Task.FromResult(true); }
        }));
    }

    [Fact]
    public async Task McpReadsTheStateOfAnEntityThatHasNone()
    {
        // A timeline is created only so the MCP tool has an entity to look up, one that has no
        // runtime state.
        var (_, timeline) = await server.SaveNew("/api/website/timeline", "Mcp evening", t => t["durationMS"] = 1000);
        var config = (await server.Get("/api/config/hostconfig")).AsObject();
        config["mcpServerEnabled"] = true;
        await server.Send(HttpMethod.Post, "/api/config/hostconfig", config);
        try
        {
            // A JSON-RPC tools/call request for get_entity_state, with the timeline's code as the
            // reference.
            var call = JsonContent.Create(new { jsonrpc = "2.0", id = 1, method = "tools/call", @params = new { name = "get_entity_state", arguments = new { reference = (string)timeline["code"] } } });
            var request = new HttpRequestMessage(HttpMethod.Post, "/mcp") { Content = call };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", server.Token);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The request accepts both JSON and an event stream, so the server may answer in
            // either form.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/event-stream"));
            var text = await (await server.Http.SendAsync(request)).Content.ReadAsStringAsync();
            Assert.Contains($"\\u0022code\\u0022:\\u0022timeline.{timeline["code"]}\\u0022", text);
            Assert.DoesNotContain("isError\":true", text);
        }
        finally
        {
            // The MCP server is turned off again even if an assertion failed, so other tests find
            // the host config as it was.
            config["mcpServerEnabled"] = false;
            await server.Send(HttpMethod.Post, "/api/config/hostconfig", config);
        }
    }

    [Fact]
    public async Task ManualMonitorOfAnyOtherTypeIsCheckedAutomatically()
    {
        var saved = await server.Post("/api/website/monitoreddevice/manual", new { host = "127.0.0.3", name = "Loopback box" });
        var device = (await server.Put($"/api/website/monitoreddevice/{(int)saved["id"]}/check"))["data"];
        // A manual device with no stated check method is expected to get AUTO and be found
        // CONNECTED.
        Assert.Equal(("AUTO", "CONNECTED"), ((string)device["checkMethod"], (string)device["status"]));
    }
}
