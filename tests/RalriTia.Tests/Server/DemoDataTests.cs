/*
 * Asks the server which demo items it offers, creates all of them in one post, and checks that a
 * preset, an effect, a palette group and a panel appeared and point to each other.
 */
namespace RalriTia.Tests.Server;

/// <summary>Job 18: the demo content that ships with the server.</summary>
[Collection("Server")]
public class DemoDataTests(ServerFixture server)
{
    [Fact]
    public async Task ShippedDemoContentIsOfferedAndCreated()
    {
        var offered = (await server.Get("/api/website/demodata"))["data"].AsArray();
        // Distinct keeps first-seen order, so the five types must also arrive in this order.
        Assert.Equal(["PRESET", "EFFECT", "PALETTE", "PALETTEGROUP", "PANEL"], offered.Select(x => (string)x["type"]).Distinct());
        var created = await server.Post("/api/website/demodata", offered.Select(x => new { type = (string)x["type"], code = (string)x["code"] }).ToArray());
        Assert.True((bool)created["success"], created.ToJsonString());

        var preset = (await server.Get("/api/website/preset/list"))["data"].AsArray().Single(p => (string)p["name"] == "White");
        Assert.Contains((await server.Get("/api/website/effect/list"))["data"].AsArray(), e => (string)e["name"] == "Rainbow");
        var group = (await server.Get("/api/website/colorpalettegroup/list"))["data"].AsArray().Single(g => (string)g["code"] == "DEMO-BASIC");
        // The group must list both palettes, warm before cool.
        Assert.Equal(["DEMO-WARM", "DEMO-COOL"], group["paletteCodes"].AsArray().Select(c => (string)c));
        // The sample panel opens with its button bound to the preset just created.
        var panel = await server.Get("/api/website/panel/runtime?code=DEMO-ROOM");
        // The tap binding of the panel's "bright" record must play the code of the "White" preset
        // found above.
        Assert.Equal((string)preset["code"], (string)panel["document"]["records"]["bright"]["binding"]["tap"]["PlayCode"]);
    }
}
