/*
 * Tests users, the audit log and backups against the shared server. UploadBackup downloads a full
 * backup and puts it in a unit's transfer folder. From there a test restores a single item, or
 * restores the whole backup on a second fixture started just for that test. Tests that count names
 * expect exactly two: the original and the copy that was restored or imported.
 */
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>Jobs 2, 18 and 25: users and their login, the audit of what is created, backup and restore.</summary>
[Collection("Server")]
public class UserBackupTests(ServerFixture server)
{
    /// <summary>
    /// Looks up the Operator role by name, and First fails if there is none.
    /// </summary>
    private async Task<int> OperatorRoleId() =>
        (int)(await server.Get("/api/website/role/list"))["data"].AsArray().First(r => (string)r["name"] == "Operator")["roleId"];

    /// <summary>Downloads a full backup of the unit and puts it in the transfer folder of the given unit.</summary>
    private async Task UploadBackup(ServerFixture unit, string filename)
    {
        // The backup always comes from this test's server, whichever unit receives it.
        var zip = await (await server.Raw(HttpMethod.Get, "/api/website/backup")).Content.ReadAsByteArrayAsync();
        await unit.Send(HttpMethod.Post, "/api/website/files?type=transfer&subFolder=", new MultipartFormDataContent { { new ByteArrayContent(zip), "file", filename } });
    }

    [Fact]
    public async Task DeletedUserIsRefusedAsAnUnknownOneIs()
    {
        var saved = await server.Post("/api/website/user/0", new { name = "Relief operator", enabled = true, roleId = await OperatorRoleId(), pin = "8642", authMethod = "PIN" });
        await server.Delete($"/api/website/user/{(int)saved["id"]}");
        // A deleted user and an id never used must get the same refusal, so the reply can't tell
        // the two apart.
        foreach (var userId in new[] { (int)saved["id"], 9999 })
        {
            var refused = await server.Post("/api/website/login", new { userId, pin = "8642" });
            Assert.Equal((false, "Authentication failure"), ((bool)refused["success"], (string)refused["errorText"]));
        }
    }

    [Fact]
    public async Task UserWithAPasswordAndNoPinSavesAndLogsIn()
    {
        var saved = await server.Post("/api/website/user/0", new { name = "Lighting designer", enabled = true, roleId = await OperatorRoleId(), authMethod = "PASSWORD", newPassword = "follow-spot-9" });
        Assert.True((bool)saved["success"], saved.ToJsonString());
        // No PIN is given, so the login goes by password alone.
        await server.Login((int)saved["id"], null, "follow-spot-9");
    }

    [Fact]
    public async Task CreatedUserRoleAndScheduleAreInTheAuditLog()
    {
        // Posting to role 0 saves a new role, and its id comes back in the reply.
        var role = await server.Post("/api/website/role/0", new { name = "Follow spots", permissions = new[] { "EDITCUE" } });
        await server.Post("/api/website/user/0", new { name = "Spot operator", enabled = true, roleId = (int)role["id"], pin = "1357", authMethod = "PIN" });
        await server.SaveNew("/api/website/schedule", "Doors open");
        // Each entry becomes "type details", so one string check covers both the kind of change
        // and the name involved.
        var audits = (await server.Get("/api/audit?take=100"))["data"].AsArray().Select(a => $"{a["type"]} {a["details"]}").ToList();
        Assert.Contains(audits, a => a.StartsWith("UPDATEROLE") && a.Contains("Follow spots"));
        Assert.Contains(audits, a => a.StartsWith("UPDATEUSER") && a.Contains("Spot operator"));
        Assert.Contains(audits, a => a.StartsWith("UPDATESCHEDULE") && a.Contains("Doors open"));
    }

    [Fact]
    public async Task SingleCueRestoresFromAFullBackup()
    {
        await server.UploadCue("backed-up.cap", 10, 20, 30);
        await UploadBackup(server, "single-cue.zip");
        var items = (await server.Get("/api/website/files/file/backupinfo?type=transfer&subFolder=&filename=single-cue.zip"))["data"]["items"].AsArray();
        // The first item describes the backup as FULL, and the cue is then picked among the items
        // by its description.
        Assert.Equal("FULL", (string)items[0]["type"]);
        var cue = items.Single(i => (string)i["description"] == "backed-up.cap");
        // The item's type, zip folder and name, all taken from backupinfo, select what is
        // restored.
        var restored = await server.Post($"/api/website/files/restorebackup?type=transfer&subFolder=&filename=single-cue.zip&backupType={cue["type"]}&zipFolder={cue["folder"]}&name={cue["name"]}");
        Assert.True((bool)restored["success"], restored.ToJsonString());
        // Two cues of this name: the one uploaded above and its restored copy.
        Assert.Equal(2, (await server.Get("/api/website/cue/list"))["data"].AsArray().Count(c => (string)c["name"] == "backed-up.cap"));
    }

    [Fact]
    public async Task PanelBundleInTheFileListImportsAsAPanel()
    {
        // A minimal panel JSON imports as a panel named Foyer.
        var form = new MultipartFormDataContent { { new StringContent("""{ "code": "D9", "name": "Foyer" }"""), "file", "foyer.json" } };
        var panel = await server.Send(HttpMethod.Post, "/api/website/panel/import", form);
        var bundle = await (await server.Raw(HttpMethod.Get, $"/api/website/panel/export?id={panel["data"]["id"]}")).Content.ReadAsByteArrayAsync();
        await server.Send(HttpMethod.Post, "/api/website/files?type=transfer&subFolder=", new MultipartFormDataContent { { new ByteArrayContent(bundle), "file", "foyer.zip" } });
        // IMPORTBUNDLE imports a file that is already in the transfer folder.
        var imported = await server.Post("/api/website/files/file?type=transfer&subFolder=&filename=foyer.zip&action=IMPORTBUNDLE");
        Assert.True((bool)imported["success"], imported.ToJsonString());
        // Two panels named Foyer: the one imported from JSON and the one brought in from the file
        // list.
        Assert.Equal(2, (await server.Get("/api/website/panels"))["data"].AsArray().Count(p => (string)p["name"] == "Foyer"));
    }

    [Fact]
    public async Task FullBackupRestoredOnAFreshDataFolderBringsBackItsPresetsAndCues()
    {
        await server.SaveNew("/api/website/preset", "Restored wash");
        await server.UploadCue("restored.cap", 40, 50, 60);
        // A second fixture outside the shared collection, so restoring a full backup replaces
        // nothing that other tests use.
        var fresh = new ServerFixture();
        await fresh.InitializeAsync();
        try
        {
            await UploadBackup(fresh, "full.zip");
            // The restore is only prepared here, and the lists are read after StartAgain, once the
            // unit has started again.
            var prepared = await fresh.Post("/api/website/restorefullbackup?type=transfer&subFolder=&filename=full.zip");
            Assert.True((bool)prepared["success"], prepared.ToJsonString());
            await fresh.StartAgain();
            Assert.Contains((await fresh.Get("/api/website/preset/list"))["data"].AsArray(), p => (string)p["name"] == "Restored wash");
            Assert.Contains((await fresh.Get("/api/website/cue/list"))["data"].AsArray(), c => (string)c["name"] == "restored.cap");
        }
        finally
        {
            // The second unit is disposed even when an assert fails.
            await fresh.DisposeAsync();
        }
    }
}
