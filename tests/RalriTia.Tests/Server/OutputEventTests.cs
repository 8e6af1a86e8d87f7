/*
 * Checks DMXCHANNEL output events on the shared server. One event is tested through the website
 * API and must set its channels on the loopback sACN socket and then return them to zero. Another
 * is turned on and off through the integration API with an API key, and it must report its state
 * between those commands.
 */
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Job 29: DMX Channel output events pulse, hold and release their channels.</summary>
[Collection("Server")]
public class OutputEventTests(ServerFixture server)
{
    /// <summary>
    /// Saves an event from the server's template on universe 1 with a 500 ms pulse width; the
    /// payload lists comma-separated levels from the given channel up.
    /// </summary>
    private Task<(int Id, JsonNode Item)> DmxChannelEvent(string name, int channel, string payload) =>
        server.SaveNew("/api/website/outputevent", name, e =>
        {
            e["type"] = "DMXCHANNEL";
            e["universeId"] = 1;
            e["channel"] = channel;
            e["payload"] = payload;
            e["pulseWidthMS"] = 500;
        });

    [Fact]
    public async Task DmxChannelEventTestPulsesItsChannelsThenReleasesThem()
    {
        var listener = await server.SacnOutput();
        var (id, _) = await DmxChannelEvent("Pulse 10", 10, "11,22,33");
        var test = await server.Put($"/api/website/outputevent/{id}/test");
        Assert.True((bool)test["success"], test.ToJsonString());
        // The slot array starts at channel 1, so channel 10 is s[9]: payload 11,22,33 lands on
        // channels 10, 11 and 12.
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[9] == 11 && s[10] == 22 && s[11] == 33));
        // This allows up to 5 s for the channels to drop to zero after the 500 ms pulse.
        Assert.NotNull(await ServerFixture.ReceiveSacn(listener, 1, s => s[9] == 0 && s[10] == 0 && s[11] == 0, 5));
    }

    [Fact]
    public async Task DmxChannelEventTurnedOnThroughTheIntegrationApiShowsItsStateUntilTurnedOff()
    {
        var (_, item) = await DmxChannelEvent("Hold 20", 20, "200");
        var code = "output." + (string)item["code"];
        var key = await server.CreateApiKey("Hold", "Integration");
        await server.SetHostConfig("integrationApiEnabled", true);
        async Task<bool?> IsOn() =>
            (bool?)JsonNode.Parse(await (await server.Raw(HttpMethod.Get, $"/api/integration/v1/state/{code}", token: key)).Content.ReadAsStringAsync())["isOn"];
        async Task Command(string command) =>
            Assert.True((await server.Raw(HttpMethod.Post, "/api/integration/v1/execute", new { code, command }, key)).IsSuccessStatusCode);
        try
        {
            await Command("turnOn");
            Assert.True(await ServerFixture.Eventually(async () => await IsOn() == true));
            // Waiting past the 500 ms pulse width shows that turnOn keeps the event on rather than
            // pulsing it.
            await Task.Delay(1500);
            Assert.True(await IsOn());
            await Command("turnOff");
            Assert.True(await ServerFixture.Eventually(async () => await IsOn() == false));
        }
        finally
        {
            // The server is shared by the whole collection, so the API switch is put back even
            // when an assert fails.
            await server.SetHostConfig("integrationApiEnabled", false);
        }
    }
}
