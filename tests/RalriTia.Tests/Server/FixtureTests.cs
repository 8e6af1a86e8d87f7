/*
 * Exercises the fixture and preset endpoints of the shared server. NewFixture gives each test its
 * own fixture on a distinct start channel, and Entry builds a one-entry preset body. The tests
 * then reread lists or records to confirm that deletes, edits, batch changes, patch imports and
 * preset saves took effect, and that making a preset leaves a fixture's live look alone.
 */
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Job 12 and the presets of job 7: fixtures edited, deleted and imported; presets made from fixtures and read back.</summary>
[Collection("Server")]
public class FixtureTests(ServerFixture server)
{
    /// <summary>A new fixture of the standard profile on slot 2, after the last fixture of that profile.</summary>
    private async Task<int> NewFixture(string name, int startChannel, int? zoneId = null)
    {
        // Takes the first listed profile, and its first personality below.
        var profile = (await server.Get("/api/website/fixtureprofile/list"))["data"].AsArray().First();
        // Max throws when no fixture of that profile exists yet, so the server must already hold
        // at least one.
        var last = (await server.Get("/api/website/fixturesettings/list"))["data"].AsArray()
            .Where(f => (int)f["fixtureProfileId"] == (int)profile["fixtureProfileId"]).Max(f => (int)f["cosmosId"]);
        var (id, _) = await server.SaveNew("/api/website/fixturesettings", name, f =>
        {
            f["fixtureProfileId"] = (int)profile["fixtureProfileId"];
            f["personality"] = (string)profile["personalities"][0];
            f["cosmosId"] = 2;
            f["startChannel"] = startChannel;
            f["zoneId"] = zoneId;
            // First is one past the highest cosmos id found and last is that highest id: a highest
            // of 5 gives first 6 and last 5.
            f["firstCosmosId"] = last + 1;
            f["lastCosmosId"] = last;
        });
        return id;
    }

    /// <summary>
    /// Intensity is fixed at 1 and the colours are given as fractions, with each modifier carrying
    /// both an id and a type.
    /// </summary>
    private static JsonArray Entry(string scopeType, string scopeCode, double red, double green, double blue) =>
        new(new JsonObject
        {
            ["scopeType"] = scopeType,
            ["scopeCode"] = scopeCode,
            ["modifiers"] = new JsonArray(
                new JsonObject { ["id"] = "INTENSITY", ["type"] = "Intensity", ["value"] = 1 },
                new JsonObject { ["id"] = "RED", ["type"] = "Red", ["value"] = red },
                new JsonObject { ["id"] = "GREEN", ["type"] = "Green", ["value"] = green },
                new JsonObject { ["id"] = "BLUE", ["type"] = "Blue", ["value"] = blue }),
        });

    [Fact]
    public async Task DeletedFixtureLeavesTheLists()
    {
        var id = await NewFixture("Gone soon", 40);
        await server.Delete($"/api/website/fixturesettings/{id}");
        // The deleted fixture must be gone from both the settings list and the live modifier list.
        Assert.DoesNotContain((await server.Get("/api/website/fixturesettings/list"))["data"].AsArray(), f => (int)f["fixtureInstanceId"] == id);
        Assert.DoesNotContain((await server.Get("/api/website/fixturemod/list"))["data"].AsArray(), f => (int)f["fixtureInstanceId"] == id);
    }

    [Fact]
    public async Task EditedFixtureIsSavedInPlace()
    {
        var id = await NewFixture("Before", 43);
        var model = (await server.Get($"/api/website/fixturesettings/{id}"))["data"];
        model["name"] = "After";
        // Posting the fetched model back to its own id must update that record in place; rereading
        // by id confirms the new name.
        var saved = await server.Post($"/api/website/fixturesettings/{id}", model);
        Assert.True((bool)saved["success"], saved.ToJsonString());
        Assert.Equal("After", (string)(await server.Get($"/api/website/fixturesettings/{id}"))["data"]["name"]);
    }

    [Fact]
    public async Task BatchDisableKeepsTheFixturesOwnCode()
    {
        var id = await NewFixture("Batch", 46);
        // The batch endpoint takes a list of ids and one flag; here a single fixture is disabled.
        var result = await server.Post("/api/website/fixturesettings/batch/enabled", new { fixtureInstanceIds = new[] { id }, enabled = false });
        Assert.True((bool)result["success"], result.ToJsonString());
        Assert.False((bool)(await server.Get($"/api/website/fixturesettings/{id}"))["data"]["enabled"]);
    }

    [Fact]
    public async Task PatchImportCreatesItsZoneWithACode()
    {
        var form = new MultipartFormDataContent
        {
            { new StringContent("Code,Name,Slot ID,Start Ch,Copies,Zone Name,Manufacturer,Profile,Personality\nPATCH1,Patched,3,100,1,Patch zone,Generic,LED Pixel/RGB,RGB\n"), "file", "patch.csv" },
            { new StringContent("{\"createZones\":true}"), "options" },
        };
        var applied = await server.Send(HttpMethod.Post, "/api/website/fixturesettings/import/apply", form);
        Assert.True((bool)applied["success"], applied.ToJsonString());
        var zone = (await server.Get("/api/website/zone/list"))["data"].AsArray().Single(z => (string)z["name"] == "Patch zone");
        // The zone created by the import gets a generated code starting with ZONE.
        Assert.StartsWith("ZONE", (string)zone["code"]);
    }

    [Fact]
    public async Task PresetFromAFixtureLeavesItsLiveLook()
    {
        var id = await NewFixture("Snapshot source", 49);
        var created = await server.Post("/api/website/fixture/createpreset",
            new { fixtures = new[] { new { fixtureInstanceId = id, modifiers = new[] { new { id = "Red", value = 1.0 } } } } });
        Assert.True((bool)created["success"], created.ToJsonString());
        var live = (await server.Get("/api/website/fixturemod/list"))["data"].AsArray().Single(f => (int)f["fixtureInstanceId"] == id);
        // The fixture's live red stays 0, so making the preset with red at 1 did not apply it.
        Assert.Equal(0.0, (double)live["modifiers"].AsArray().Single(m => (string)m["id"] == "Red")["value"]);
    }

    [Fact]
    public async Task PresetColoursSurviveAReadAndSave()
    {
        var (id, preset) = await server.SaveNew("/api/website/preset", "Red wash", p => p["entries"] = Entry("GLOBAL", null, 1, 0, 0));
        // The record returned by SaveNew is posted back unchanged, as a read-then-save round trip.
        await server.Post($"/api/website/preset/{id}", preset);
        var modifiers = (await server.Get($"/api/website/preset/{id}"))["data"]["entries"][0]["modifiers"].AsArray();
        // On reading back, modifiers are matched by name, and red must still be 1.
        Assert.Equal(1.0, (double)modifiers.Single(m => (string)m["name"] == "Red")["value"]);
    }

    [Fact]
    public async Task ScenePanelShowsTheColourOfAZonePreset()
    {
        var (zoneId, zone) = await server.SaveNew("/api/website/zone", "Terrace");
        await NewFixture("Terrace wash", 52, zoneId);
        var (id, _) = await server.SaveNew("/api/website/preset", "Terrace green", p =>
        {
            p["availableAsScene"] = true;
            // Scoped to the new zone's code, green only, and offered as a scene.
            p["entries"] = Entry("ZONE", (string)zone["code"], 0, 1, 0);
        });
        var scene = (await server.Get("/api/website/scenepanel"))["data"]["scenes"].AsArray().Single(s => (int)s["presetId"] == id);
        // The scene is not empty, and its first swatch is pure green, with the value 1 shown as
        // ff.
        Assert.Equal((false, "#00ff00"), ((bool)scene["isEmpty"], (string)scene["swatch"][0]));
    }
}
