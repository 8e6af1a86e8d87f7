/*
 * Checks output control on the shared server: the output switch, the health flag, master dimming
 * of cues, Art-Net input triggers, UDP output events, cue search, and the output monitor and
 * channel tester when there is no session. The DMX checks read the loopback sACN socket that
 * SacnOutput saves once. Each test that changes a global setting restores it in a finally block,
 * so later tests in the collection see the default.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Jobs 3, 4, 9 and 29: output off, output health, master dimmer on cues, Art-Net triggers, UDP output events, cue search, output monitor and channel tester sessions.</summary>
[Collection("Server")]
public class OutputTests(ServerFixture server)
{
    [Fact]
    public async Task OutputOffStopsThePacketsAndOnBringsThemBack()
    {
        var listener = await server.SacnOutput();
        // A 10 s cue with channel 1 at 9 marks its own packets.
        var (id, _) = await server.UploadCue("off.pcap", 9);
        await server.Put($"/api/website/cue/{id}/play");
        try
        {
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 9));
            await server.Put("/api/output/output?on=false");
            // Packets sent before the switch took effect can still be queued. The pause and the
            // drain below discard them, so the 3 s silence check sees only new traffic.
            await Task.Delay(1000);
            while (listener.Available > 0)
                await listener.ReceiveAsync();
            // Any packet at all within 3 s fails the test.
            Assert.Null(await ServerFixture.ReceiveSacn(listener, 1, _ => true, 3));
            await server.Put("/api/output/output?on=true");
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 9));
        }
        finally
        {
            // Output is turned back on here, so later tests still receive packets if an assert
            // ended this one while output was off.
            await server.Put("/api/output/output?on=true");
            await server.Put($"/api/website/cue/{id}/stop");
        }
    }

    [Fact]
    public async Task SendingOutputIsNotInError()
    {
        await server.SacnOutput();
        var outputs = (await server.Get("/api/website/output/list"))["data"].AsArray();
        Assert.False((bool)outputs.Single(o => (string)o["name"] == "Loopback sACN")["inError"], outputs.ToJsonString());
    }

    [Fact]
    public async Task MasterDimmerDimsCuesWhenTheSettingSaysSo()
    {
        var listener = await server.SacnOutput();
        var config = (await server.Get("/api/config/outputconfig")).AsObject();
        config["masterDimmerAppliedToCues"] = true;
        await server.Post("/api/config/outputconfig", config);
        await server.Put("/api/website/masterdimmer?value=0.5");
        var (id, _) = await server.UploadCue("dimmed.pcap", 200, 100);
        await server.Put($"/api/website/cue/{id}/play");
        try
        {
            // With the dimmer at 0.5, the cue's 200 and 100 come out as 100 and 50.
            Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[0] == 100 && s[1] == 50));
        }
        finally
        {
            await server.Put("/api/website/masterdimmer?value=1");
            config["masterDimmerAppliedToCues"] = false;
            await server.Post("/api/config/outputconfig", config);
            await server.Put($"/api/website/cue/{id}/stop");
        }
    }

    [Fact]
    public async Task ArtNetInputTriggerFiresItsAction()
    {
        var (_, code) = await server.UploadCue("artnet-trigger.pcap", 3);
        var (id, _) = await server.SaveNew("/api/website/inputtrigger", "Art-Net channel 1", t =>
        {
            t["type"] = "ARTNET";
            t["universeId"] = 1;
            t["channel"] = 1;
            t["threshold"] = 127;
            t["action"] = new JsonObject { ["type"] = "CUE", ["playCode"] = code };
        });
        using var udp = new UdpClient();
        // ArtDmx to Port-Address 0 (universe 1) with channel 1 at the given level.
        byte[] ArtDmx(byte level)
        {
            var packet = new byte[18 + 512];
            "Art-Net\0"u8.CopyTo(packet);
            (packet[9], packet[11], packet[16], packet[18]) = (0x50, 14, 2, level);
            return packet;
        }
        try
        {
            Assert.True(await ServerFixture.Eventually(async () =>
            {
                // Each poll sends channel 1 at 0 and then at 255, so the level passes the
                // threshold of 127 every round until the trigger states report a fire for this id.
                await udp.SendAsync(ArtDmx(0), new IPEndPoint(IPAddress.Loopback, 6454));
                await udp.SendAsync(ArtDmx(255), new IPEndPoint(IPAddress.Loopback, 6454));
                var states = (await server.Get("/api/website/inputtrigger/states"))["data"].AsArray();
                return states.Any(t => (int)t["inputTriggerId"] == id && (int)t["fireCount"] > 0);
            }));
            // The trigger's CUE action shows up as the status player code.
            Assert.True(await ServerFixture.Eventually(async () => (string)(await server.Get("/api/status"))["playerCode"] == code));
        }
        finally
        {
            await server.Delete($"/api/website/inputtrigger/{id}");
            await server.Put("/api/website/cuecontrol/stop");
        }
    }

    [Fact]
    public async Task UdpOutputEventSendsItsPacket()
    {
        // Port 0 lets the OS pick a free port, which is then read back for the event.
        using var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var (id, _) = await server.SaveNew("/api/website/outputevent", "Projector on", e =>
        {
            e["type"] = "UDP";
            e["destination"] = "127.0.0.1";
            e["port"] = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
            e["payload"] = "PWR ON";
        });
        var test = await server.Put($"/api/website/outputevent/{id}/test");
        Assert.True((bool)test["success"], test.ToJsonString());
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        // The whole datagram must equal the payload as ASCII. If nothing arrives, the token
        // cancels the receive after 5 s and the test fails.
        Assert.Equal("PWR ON", Encoding.ASCII.GetString((await receiver.ReceiveAsync(cts.Token)).Buffer));
    }

    [Fact]
    public async Task CueSearchReturnsTheMatchingCues()
    {
        await server.UploadCue("Green search.pcap", 1);
        var found = (await server.Post("/api/remote/listcues?searchPattern=green")).AsArray();
        Assert.Contains(found, c => (string)c["name"] == "Green search.pcap");
        // The lower-case pattern finds the capitalized name, and every result must contain green
        // in any case, so cues uploaded by other tests must not appear.
        Assert.All(found, c => Assert.Contains("green", ((string)c["name"]).ToLowerInvariant()));
    }

    [Fact]
    public async Task OutputMonitorAndChannelTesterWithNoSessionTakeNoRequestAsTheirs()
    {
        foreach (var page in new[] { "outputmonitor", "channeltester" })
        {
            // This request is built by hand because Raw cannot add the SignalR connection header;
            // the id test has no open session.
            var status = new HttpRequestMessage(HttpMethod.Get, $"/api/website/{page}/status") { Headers = { { "Authorization", "Bearer " + server.Token }, { "X-SignalR-ConnectionId", "test" } } };
            var answer = JsonNode.Parse(await (await server.Http.SendAsync(status)).Content.ReadAsStringAsync());
            // No session gives success false with no error text, not an error response.
            Assert.Equal((false, null), ((bool)answer["success"], (string)answer["errorText"]));
            Assert.Null((string)(await server.Put($"/api/website/{page}/select?cosmosId=1"))["errorText"]);
        }
    }
}
