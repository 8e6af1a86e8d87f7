/*
 * Runs the shared fixture as a Main Unit and starts a second server process whose host config
 * names the Main Unit's loopback address. LinkedSatellite finds that new unit in the Main Unit's
 * satellite list by an apiId that was not there before, approves it and waits until the satellite
 * reports itself connected. The tests then check both directions: playback, dimmer and
 * control-value changes on one unit show up on the other. They also check revoking, clearing the
 * address, approving again and which address is stored. Each second process is disposed in a
 * finally or catch block, so its process is stopped even when an assertion fails.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR.Client;

namespace RalriTia.Tests.Server;

/// <summary>Job 20: a second server process, a Satellite Unit of the first through its host config, follows it and sends its changes up.</summary>
[Collection("Server")]
public class LinkedUnitTests(ServerFixture server)
{
    /// <summary>
    /// Reads the Main Unit's satellite list; the tests tell a new unit apart by its apiId, compared
    /// with a snapshot taken before that unit started.
    /// </summary>
    private async Task<JsonArray> Units() => (await server.Get("/api/website/linkedunits/satellites"))["data"]["units"].AsArray();

    [Fact]
    public async Task ApprovedSatelliteFollowsItsMainUnitUntilRevoked()
    {
        // Raw is used instead of Post because Send asserts a success status, and the body must be
        // read whatever the status is; the unknown id 99 must give this error text.
        var unknown = JsonNode.Parse(await (await server.Raw(HttpMethod.Post, "/api/website/linkedunits/satellites/99/approve")).Content.ReadAsStringAsync());
        Assert.Equal("No such Satellite Unit.", (string)unknown["errorText"]);
        // The control value is created on the Main Unit before the satellite starts; its code is
        // later used to set a level through the satellite's hub.
        var code = (string)(await server.SaveNew("/api/website/controlvalue", "Satellite fader", v => v["kind"] = "LEVEL")).Item["code"];

        var (satellite, apiId) = await LinkedSatellite();
        try
        {
            // Ten seconds of a capture whose first slot is 61; played on the Main Unit, its code
            // must become the satellite's playerCode, and after stop it must stop being it.
            var (cueId, cue) = await server.UploadCue("linked.pcap", 61);
            await server.Put($"/api/website/cue/{cueId}/play");
            Assert.True(await ServerFixture.Eventually(async () => (string)(await satellite.Get("/api/status"))["playerCode"] == cue), satellite.Output);
            await server.Put($"/api/website/cue/{cueId}/stop");
            Assert.True(await ServerFixture.Eventually(async () => (string)(await satellite.Get("/api/status"))["playerCode"] != cue), satellite.Output);

            // The satellite has no users of its own, so it signs in with the Main Unit's
            // administrator id and PIN.
            var token = await satellite.Login(server.AdminUserId, "1111");
            double dimmer = 0;
            await using var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(satellite.Http.BaseAddress, "/api/signalr"), o => o.AccessTokenProvider = () => Task.FromResult(token))
                .Build();
            // The handler is registered before StartAsync so no CurrentServerState is missed; each
            // state overwrites dimmer with its masterDimmer.
            hub.On<JsonElement>("CurrentServerState", state => dimmer = state.GetProperty("masterDimmer").GetDouble());
            await hub.StartAsync();
            // The Main Unit sets 0.3 and the satellite's hub must report 0.3; SetMasterDimmer
            // below goes the other way, from satellite to Main Unit.
            await server.Put("/api/website/masterdimmer?value=0.3");
            try
            {
                Assert.True(await ServerFixture.Eventually(() => Task.FromResult(dimmer == 0.3)), $"Satellite shows master dimmer {dimmer}\n{satellite.Output}");
                await hub.InvokeAsync("SetMasterDimmer", 0.6, (int?)null);
                Assert.True(await ServerFixture.Eventually(async () => (double)(await server.Get("/api/website/dimmers"))["data"]["master"] == 0.6), satellite.Output);
            }
            finally
            {
                // Every test in the "Server" collection shares this Main Unit, so the master
                // dimmer is set back to 1 even when an assertion fails.
                await server.Put("/api/website/masterdimmer?value=1");
            }

            await hub.InvokeAsync("SetControlValueLevel", code, 0.4, (int?)null);
            // A level of 0.4 set through the satellite's hub must show on the Main Unit in the
            // status row whose code matches.
            Assert.True(await ServerFixture.Eventually(async () => (double)(await server.Get("/api/website/controlvalue/statuses"))["data"].AsArray().Single(s => (string)s["code"] == code)["value"] == 0.4), satellite.Output);

            // After a revoke the satellite must log that it lost the connection.
            await server.Post($"/api/website/linkedunits/satellites/{apiId}/revoke");
            Assert.True(await ServerFixture.Eventually(() => Task.FromResult(satellite.Output.Contains("Lost the connection to Main Unit"))), satellite.Output);
        }
        finally
        {
            await satellite.DisposeAsync();
        }
    }

    /// <summary>Starts a Satellite Unit of the Main Unit, approves it and waits until it is linked; returns it and its API id.</summary>
    private async Task<(ServerFixture Satellite, int ApiId)> LinkedSatellite()
    {
        // Snapshot of the apiIds known before the satellite starts.
        var known = (await Units()).Select(u => (int)u["apiId"]).ToList();
        // With MainUnitAddress set, InitializeAsync writes host-config.json before the start and
        // skips the login, so the satellite has no Token and AdminUserId stays 0.
        var satellite = new ServerFixture { MainUnitAddress = $"127.0.0.1:{server.Http.BaseAddress.Port}" };
        await satellite.InitializeAsync();
        try
        {
            JsonNode unit = null;
            // The lambda assigns unit on each poll; when the loop ends it holds the first unit
            // missing from the snapshot.
            Assert.True(await ServerFixture.Eventually(async () => (unit = (await Units()).FirstOrDefault(u => !known.Contains((int)u["apiId"]))) != null), satellite.Output);
            await server.Post($"/api/website/linkedunits/satellites/{(int)unit["apiId"]}/approve");
            // Linking can take longer than the default, so the wait is 30 s.
            Assert.True(await ServerFixture.Eventually(async () => (bool?)(await satellite.Get("/api/website/main-info"))["data"]["mainUnitConnected"] == true, 30), satellite.Output);
            return (satellite, (int)unit["apiId"]);
        }
        catch
        {
            // On a failure the process is stopped before the exception is rethrown, since the
            // caller never gets the satellite to dispose.
            await satellite.DisposeAsync();
            throw;
        }
    }

    /// <summary>
    /// Saving an empty Main Unit address on the satellite must make the Main Unit list it as not
    /// connected.
    /// </summary>
    [Fact]
    public async Task SatelliteThatClearsItsMainUnitClosesItsHubConnection()
    {
        var (satellite, apiId) = await LinkedSatellite();
        try
        {
            async Task<bool> Connected() => (bool)(await Units()).Single(u => (int)u["apiId"] == apiId)["connected"];
            Assert.True(await ServerFixture.Eventually(Connected), satellite.Output);
            // The satellite has no Token after its start, and without one the settings posts would
            // go out without authorization.
            satellite.Token = await satellite.Login(server.AdminUserId, "1111");
            // The hidelinkedunits switch is turned off before the mainunit setting is saved, in
            // the same order as in the address test below.
            await satellite.Post("/api/website/settings", new { settings = new[] { new { id = "hidelinkedunits", value = false } } });
            await satellite.Post("/api/website/settings", new { settings = new[] { new { id = "mainunit", value = "" } } });
            Assert.True(await ServerFixture.Eventually(async () => !await Connected()), satellite.Output);
        }
        finally
        {
            await satellite.DisposeAsync();
        }
    }

    /// <summary>
    /// A unit that is revoked and then approved again must link up without reporting an error.
    /// </summary>
    [Fact]
    public async Task SatelliteApprovedAgainAfterARevokeShowsNoError()
    {
        var (satellite, apiId) = await LinkedSatellite();
        try
        {
            await server.Post($"/api/website/linkedunits/satellites/{apiId}/revoke");
            Assert.True(await ServerFixture.Eventually(() => Task.FromResult(satellite.Output.Contains("Lost the connection to Main Unit"))), satellite.Output);
            await server.Post($"/api/website/linkedunits/satellites/{apiId}/approve");
            Assert.True(await ServerFixture.Eventually(async () => (bool?)(await satellite.Get("/api/website/main-info"))["data"]["mainUnitConnected"] == true, 30), satellite.Output);
            // The link is back about 10 s after it was lost, before the 12 s after which a link still down is reported as not answering.
            string error = null;
            // Assert.False passes only if mainUnitLastError stays null for the whole 5 s; the last
            // error read is the failure message.
            Assert.False(await ServerFixture.Eventually(async () => (error = (string)(await satellite.Get("/api/website/main-info"))["data"]["mainUnitLastError"]) != null, 5), error);
        }
        finally
        {
            await satellite.DisposeAsync();
        }
    }

    /// <summary>
    /// An ordinary unit, given the Main Unit's address through its settings, must keep that address
    /// both while pending and once approved.
    /// </summary>
    [Fact]
    public async Task UnitKeepsTheMainUnitAddressItIsPendingOrApprovedAt()
    {
        var address = $"127.0.0.1:{server.Http.BaseAddress.Port}";
        var known = (await Units()).Select(u => (int)u["apiId"]).ToList();
        // Without MainUnitAddress this unit starts on its own and logs in as its own
        // administrator.
        var unit = new ServerFixture();
        await unit.InitializeAsync();
        try
        {
            // The user model is read, given PIN 2580 and saved back; the new token below replaces
            // the ended session.
            var admin = (await unit.Get($"/api/website/user/{unit.AdminUserId}"))["data"].AsObject();
            admin["pin"] = "2580";
            await unit.Post($"/api/website/user/{unit.AdminUserId}", admin);
            // A changed PIN ends the sessions that were signed in before it.
            unit.Token = await unit.Login(unit.AdminUserId, "2580");
            await unit.Post("/api/website/settings", new { settings = new[] { new { id = "hidelinkedunits", value = false } } });
            Task<JsonNode> SaveMainUnit(string value) => unit.Post("/api/website/settings", new { settings = new[] { new { id = "mainunit", value } } });
            async Task<string> Stored() => (string)(await unit.Get("/api/config/hostconfig"))["mainUnitAddress"];

            // Saved before any approval, so the unit is only pending; the address must still be
            // stored in the host config.
            var pending = await SaveMainUnit(address);
            Assert.True((bool)pending["success"], pending.ToJsonString());
            Assert.Equal(address, await Stored());

            JsonNode satellite = null;
            Assert.True(await ServerFixture.Eventually(async () => (satellite = (await Units()).FirstOrDefault(u => !known.Contains((int)u["apiId"]))) != null), unit.Output);
            await server.Post($"/api/website/linkedunits/satellites/{(int)satellite["apiId"]}/approve");
            // Cleared and then saved again after the approval; the same address must be accepted
            // and stored once more.
            await SaveMainUnit("");
            var approved = await SaveMainUnit(address);
            Assert.True((bool)approved["success"], approved.ToJsonString());
            Assert.Equal(address, await Stored());
        }
        finally
        {
            await unit.DisposeAsync();
        }
    }
}
