/*
 * Exercises the server's system-level HTTP, WebSocket and key-based APIs against the shared
 * fixture. These cover user login, file transfer, discovery, satellite registration, plugin
 * upload, device monitoring, system info, the audit log, the switchable MCP and integration
 * endpoints, the SignalR connection hub and the remote control API. Most calls go through the
 * fixture's Get, Post and Put helpers, which return parsed JSON. Raw is used where a status code
 * or raw bytes matter, or where another token is sent. Endpoints switched on through the host
 * config are switched off again in a finally block, so other tests on the server find them off.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RalriTia.Tests.Server;

/// <summary>
/// Jobs 2 and 18 to 29: users, files, network, linked units, plugins, monitored devices, device
/// UI, system, audit, MCP, the integration API, SignalR and the remote control API.
/// </summary>
[Collection("Server")]
public class SystemTests(ServerFixture server)
{
    /// <summary>
    /// The Web defaults read camelCase JSON names case-insensitively, so pending, apiKey and apiId
    /// fill RegisterReply's properties.
    /// </summary>
    private static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);

    [Fact]
    public async Task SavedUserLogsInWithItsPinAndIsRefusedAnother()
    {
        // The Operator role is looked up by name, and First fails the test if the server has none.
        var roleId = (int)(await server.Get("/api/website/role/list"))["data"].AsArray().First(r => (string)r["name"] == "Operator")["roleId"];
        // Posting to user 0 saves a new user, and the reply carries the id it was given.
        var saved = await server.Post("/api/website/user/0", new { name = "Stage manager", enabled = true, roleId, pin = "2468", authMethod = "PIN" });
        Assert.True((bool)saved["success"], saved.ToJsonString());
        var id = (int)saved["id"];
        Assert.Equal(("Stage manager", roleId), ((string)(await server.Get($"/api/website/user/{id}"))["data"]["name"], (int)(await server.Get($"/api/website/user/{id}"))["data"]["roleId"]));

        // A wrong PIN is refused with a PIN-specific error text.
        var refused = await server.Post("/api/website/login", new { userId = id, pin = "1357" });
        Assert.Equal((false, "PIN authentication failure"), ((bool)refused["success"], (string)refused["errorText"]));
        // Logging in with the right PIN returns a session token, and a keepalive sent with that
        // token answers with this user's name, which ties the token to the new user.
        var token = await server.Login(id, "2468");
        var keepAlive = await server.Raw(HttpMethod.Post, "/api/website/keepalive", new { }, token);
        Assert.Equal("Stage manager", (string)JsonNode.Parse(await keepAlive.Content.ReadAsStringAsync())["data"]["user"]["name"]);
    }

    [Fact]
    public async Task UploadedFileIsListedAndDownloadsTheSameBytes()
    {
        var bytes = Encoding.UTF8.GetBytes("running order\n1. walk-in\n");
        var form = new MultipartFormDataContent { { new ByteArrayContent(bytes), "file", "order.txt" } };
        // An empty subFolder puts the file at the top of the transfer folder, where the list and
        // the download below look.
        await server.Send(HttpMethod.Post, "/api/website/files?type=transfer&subFolder=", form);
        Assert.Contains((await server.Get("/api/website/files/list?type=transfer&subFolder="))["data"].AsArray(), f => (string)f["filename"] == "order.txt");
        var download = await server.Raw(HttpMethod.Get, "/api/website/files/file?type=transfer&subFolder=&filename=order.txt");
        // The bytes are compared one for one, so any change of encoding or line endings on the
        // round trip fails.
        Assert.Equal(bytes, await download.Content.ReadAsByteArrayAsync());
    }

    [Fact]
    public async Task DiscoveryNamesThisUnitsWebPort()
    {
        var info = await server.Raw(HttpMethod.Get, "/api/discovery/info");
        Assert.True(info.IsSuccessStatusCode, $"{info.StatusCode} {await info.Content.ReadAsStringAsync()}");
        // The port the unit reports must be the one the fixture's HTTP client talks to.
        Assert.Equal(server.Http.BaseAddress.Port, (int)JsonNode.Parse(await info.Content.ReadAsStringAsync())["httpPort"]);
    }

    /// <summary>
    /// Shape of the registration reply, in which ApiKey is null while the satellite awaits
    /// approval.
    /// </summary>
    private record RegisterReply(bool Pending, string ApiKey, int ApiId);

    [Fact]
    public async Task SatelliteRegistersPendingAndIsGivenAKeyOnceApproved()
    {
        // Sends the same client key each time, so the second call is recognised as the satellite
        // approved after the first.
        async Task<RegisterReply> Register()
        {
            var body = new StringContent(JsonSerializer.Serialize(new { clientKey = "satellite-key-1", hostName = "foyer", protocolVersion = 1, appVersion = "1.0" }), Encoding.UTF8, "application/json");
            // Sent with an empty token rather than the fixture's session, because a satellite
            // registers before it has any token.
            var response = await server.Raw(HttpMethod.Post, "/api/linkedunits/register", body, token: "");
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, $"{response.StatusCode} {text}");
            return JsonSerializer.Deserialize<RegisterReply>(text, Web);
        }

        var first = await Register();
        Assert.Equal((true, null), (first.Pending, first.ApiKey));
        // Approval goes through the website API, addressed by the ApiId from the first reply.
        await server.Post($"/api/website/linkedunits/satellites/{first.ApiId}/approve");
        await Task.Delay(2100); // one registration per address every 2 s
        var second = await Register();
        Assert.False(second.Pending);
        Assert.False(string.IsNullOrEmpty(second.ApiKey));
    }

    [Fact]
    public async Task PluginPackageWithoutItsAssemblyIsRefused()
    {
        var zip = new MemoryStream();
        // leaveOpen keeps the memory stream usable once the archive is disposed, and the archive
        // must be disposed before ToArray so that its central directory is written.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using var writer = new StreamWriter(archive.CreateEntry("manifest.json").Open());
            // The manifest names an entry assembly that the package doesn't contain, which is what
            // the upload must refuse.
            writer.Write("""{ "id": "door-bell", "name": "Door bell", "entryAssembly": "DoorBell.dll" }""");
        }
        var form = new MultipartFormDataContent { { new ByteArrayContent(zip.ToArray()), "file", "door-bell.dmxplugin" } };
        var refused = await server.Send(HttpMethod.Post, "/api/website/plugins/upload", form);
        Assert.Equal((false, "The package does not contain the entry assembly DoorBell.dll"), ((bool)refused["success"], (string)refused["errorText"]));
        // The refused package must not appear among the plugins.
        Assert.DoesNotContain((await server.Get("/api/website/plugins"))["data"].AsArray(), p => (string)p["code"] == "door-bell");
    }

    [Fact]
    public async Task ManualMonitorOfThisMachineReadsBackAndIsChecked()
    {
        // A manual monitor is added directly, pointed at the loopback address of the machine
        // running the test.
        var saved = await server.Post("/api/website/monitoreddevice/manual", new { host = "127.0.0.1", name = "Loopback node", deviceType = "MONITOR" });
        Assert.True((bool)saved["success"], saved.ToJsonString());
        var device = (await server.Get($"/api/website/monitoreddevice/{(int)saved["id"]}"))["data"];
        Assert.Equal(("Loopback node", "127.0.0.1"), ((string)device["name"], (string)device["ipAddress"]));
        Assert.True((bool)(await server.Put($"/api/website/monitoreddevice/{(int)saved["id"]}/check"))["success"]);
    }

    [Fact]
    public async Task DeviceUiAnswersNotFoundWithoutTheTouchscreen()
    {
        // Both the screen list and a tap answer 404 when no touchscreen is present.
        Assert.Equal(HttpStatusCode.NotFound, (await server.Raw(HttpMethod.Get, "/api/deviceui/screens")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await server.Raw(HttpMethod.Post, "/api/deviceui/tap?x=0.5&y=0.5")).StatusCode);
    }

    [Fact]
    public async Task SystemInfoNamesTheProductAndTheDemoLicenceOfAnUnlicensedUnit()
    {
        // The info endpoint answers without a token, with a body that isn't empty.
        Assert.False(string.IsNullOrEmpty(await (await server.Raw(HttpMethod.Get, "/api/info", token: "")).Content.ReadAsStringAsync()));
        var info = (await server.Get("/api/website/info/util-info"))["data"].AsArray();
        // Single fails if the LICENSE key is missing or listed twice, and an unlicensed unit
        // reports DEMO.
        Assert.Equal("DEMO", (string)info.Single(i => (string)i["key"] == "LICENSE")["value"]);
    }

    [Fact]
    public async Task AuditLogRecordsLoginsAndTheirFailures()
    {
        // This login's result isn't checked. The newest 100 audit entries are searched for both a
        // success and a failure, which on the shared server may also come from earlier logins.
        await server.Post("/api/website/login", new { userId = server.AdminUserId, pin = "0000" });
        var audits = (await server.Get("/api/audit?take=100"))["data"].AsArray();
        Assert.Contains(audits, a => (string)a["type"] == "LOGINSUCCESS");
        Assert.Contains(audits, a => (string)a["type"] == "LOGINFAILURE");
    }

    [Fact]
    public async Task McpEndpointIsOffUntilTheHostConfigTurnsItOn()
    {
        Assert.Equal(HttpStatusCode.NotFound, (await server.Raw(HttpMethod.Post, "/mcp", new { })).StatusCode);
        await server.SetHostConfig("mcpServerEnabled", true);
        try
        {
            // A JSON-RPC initialize request, whose reply is checked only for serverInfo.
            var initialize = new StringContent("""{"jsonrpc":"2.0","id":1,"method":"initialize","params":{"protocolVersion":"2025-03-26","capabilities":{},"clientInfo":{"name":"test","version":"1"}}}""", Encoding.UTF8, "application/json");
            var request = new HttpRequestMessage(HttpMethod.Post, "/mcp") { Content = initialize };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", server.Token);
            // Both media types are accepted, because the reply may come as plain JSON or as an
            // event stream.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/event-stream"));
            var mcp = await server.Http.SendAsync(request);
            Assert.Contains("serverInfo", await mcp.Content.ReadAsStringAsync());
        }
        finally
        {
            // Switched off again even on failure, so later tests find the endpoint off.
            await server.SetHostConfig("mcpServerEnabled", false);
        }
    }

    [Fact]
    public async Task IntegrationApiIsOffUntilTheHostConfigTurnsItOnAndThenTakesItsKey()
    {
        // The key is created before the API is enabled, so the 404 below comes from the switch and
        // not from a bad key.
        var key = await server.CreateApiKey("Companion", "Integration");
        Assert.Equal(HttpStatusCode.NotFound, (await server.Raw(HttpMethod.Get, "/api/integration/v1/info", token: key)).StatusCode);
        await server.SetHostConfig("integrationApiEnabled", true);
        try
        {
            var info = await server.Raw(HttpMethod.Get, "/api/integration/v1/info", token: key);
            Assert.True(info.IsSuccessStatusCode, $"{info.StatusCode} {await info.Content.ReadAsStringAsync()}");
            // A user's session token is not an Integration key.
            Assert.False((await server.Raw(HttpMethod.Get, "/api/integration/v1/info")).IsSuccessStatusCode);
        }
        finally
        {
            await server.SetHostConfig("integrationApiEnabled", false);
        }
    }

    [Fact]
    public async Task ConnectionHubSendsTheTimecodeStatusToAJoiningClient()
    {
        using var socket = new ClientWebSocket();
        // The session token travels as the access_token query parameter, because a WebSocket
        // connect request here carries no Authorization header.
        var uri = new Uri($"ws://127.0.0.1:{server.Http.BaseAddress.Port}/api/signalr?access_token={server.Token}");
        await socket.ConnectAsync(uri, CancellationToken.None);
        // SignalR's JSON protocol ends each message with the record separator 0x1E.
        async Task Send(string json) => await socket.SendAsync(Encoding.UTF8.GetBytes(json + "\u001e"), WebSocketMessageType.Text, true, CancellationToken.None);
        var received = new StringBuilder();
        // Appends received frames until the text holds TimecodeStatus, and the 10 s token cancels
        // the wait, which fails the test with an exception if the status never arrives.
        async Task<string> Receive()
        {
            var buffer = new byte[65536];
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            while (!received.ToString().Contains("TimecodeStatus"))
                received.Append(Encoding.UTF8.GetString(buffer, 0, (await socket.ReceiveAsync(buffer, cts.Token)).Count));
            return received.ToString();
        }
        // The handshake choosing the JSON protocol goes first, before any hub method is invoked.
        await Send("""{"protocol":"json","version":1}""");
        // Message type 1 is an invocation, and joining the timecode updates should make the hub
        // send a TimecodeStatus.
        await Send("""{"type":1,"invocationId":"1","target":"JoinTimecodeUpdates","arguments":[]}""");
        Assert.Contains("\"target\":\"TimecodeStatus\"", await Receive());
    }

    [Fact]
    public async Task RemoteControlKeyIsExchangedForATokenThatListsCues()
    {
        // A ControlPanelV1 key is exchanged at authenticate for a token, and that token then works
        // on the remote test and listcues endpoints.
        var key = await server.CreateApiKey("Front desk", "ControlPanelV1");
        var auth = JsonNode.Parse(await (await server.Raw(HttpMethod.Post, "/api/remote/authenticate", new { apiKey = key }, token: "")).Content.ReadAsStringAsync());
        Assert.True((bool)auth["success"], auth.ToJsonString());
        var token = (string)auth["data"]["token"];
        Assert.Equal("Test ok", await (await server.Raw(HttpMethod.Get, "/api/remote/test", token: token)).Content.ReadAsStringAsync());
        Assert.True((await server.Raw(HttpMethod.Post, "/api/remote/listcues?searchPattern=", token: token)).IsSuccessStatusCode);

        // A made-up key is refused with the general authentication failure text.
        var refused = JsonNode.Parse(await (await server.Raw(HttpMethod.Post, "/api/remote/authenticate", new { apiKey = "not-a-key" }, token: "")).Content.ReadAsStringAsync());
        Assert.Equal("Authentication failure", (string)refused["errorText"]);
    }
}
